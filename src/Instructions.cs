/*
 * A paged instruction menu. Only the current screen is active, and Prev and Next are disabled at
 * the ends. On enable it activates itself, sets up the pages and buttons, and subscribes to its
 * buttons. Done unsubscribes, reactivates the conflicting objects, deactivates itself and raises
 * DoneEvent.
 */
using UnityEngine;

public class Instructions : Menu {
	public Button NextButton;
	public Button PrevButton;
	public Button DoneButton;
	
	public GameObject[] InstructionScreens;

	private int _pageIndex = 0;

	public DoneHandler DoneEvent;
	
	void Awake() {
	}

	void SetButtonsEnabled() {
		bool prevEnabled = _pageIndex > 0;
		// With one screen, or none, both Prev and Next end up disabled.
		bool nextEnabled = _pageIndex < (InstructionScreens.Length - 1);
		PrevButton.ButtonEnabled = prevEnabled;
		NextButton.ButtonEnabled = nextEnabled;
	}
	
	void SetScreensEnabled() {
		for (int i = 0; i < InstructionScreens.Length; i += 1) {
			// Each screen is switched on or off recursively, so its children follow it.
			InstructionScreens[i].ExtSetActiveRecursively(i == _pageIndex);
		}
	}
	
	void OnEnable() {
		// The conflicting objects are disabled here and re-enabled only in OnDoneButtonClick. The
		// button subscriptions are also removed only there, since OnDisable is empty.
		DisableConflictingThings();
		gameObject.ExtSetActiveRecursively(true);
		SetButtonsEnabled();
		SetScreensEnabled();
		PrevButton.ButtonClickedEvent += OnPrevButtonClick;
		DoneButton.ButtonClickedEvent += OnDoneButtonClick;
		NextButton.ButtonClickedEvent += OnNextButtonClick;
	}
	
	void OnDisable() {
	}
	
	void OnPrevButtonClick(Button button, bool on) {
		// The bounds are checked again here, not just through the buttons' enabled state.
		if (_pageIndex > 0) {
			_pageIndex -= 1;
			SetScreensEnabled();
			SetButtonsEnabled();
		}
	}
	
	void OnDoneButtonClick(Button button, bool on) {
		PrevButton.ButtonClickedEvent -= OnPrevButtonClick;
		DoneButton.ButtonClickedEvent -= OnDoneButtonClick;
		NextButton.ButtonClickedEvent -= OnNextButtonClick;
		EnableConflictingThings();
		gameObject.ExtSetActiveRecursively(false);
		if (DoneEvent != null) {
			DoneEvent();
		}
	}
	
	void OnNextButtonClick(Button button, bool on) {
		if (_pageIndex < (InstructionScreens.Length - 1)) {
			_pageIndex += 1;
			SetScreensEnabled();
			SetButtonsEnabled();
		}
	}
}
