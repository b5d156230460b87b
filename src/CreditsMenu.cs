/*
 * Returns to the Main GUI level when the Done button is clicked.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour {
	public Button DoneButton;

	void OnEnable() {
		DoneButton.ButtonClickedEvent += DoneButtonClickedEvent;
	}
	
	void OnDisable() {
		DoneButton.ButtonClickedEvent -= DoneButtonClickedEvent;
	}

	void DoneButtonClickedEvent(Button button, bool on) {
		GameStateController.LoadGuiLevel("Main");
	}
}
