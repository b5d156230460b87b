/*
 * Loads the Main or Credits GUI level 0.3 seconds after its button is clicked, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class EndGameMenu : MonoBehaviour {
	public Button MainButton;
	public Button CreditsButton;

	void OnEnable() {
		MainButton.ButtonClickedEvent += OnMainButtonClicked;
		CreditsButton.ButtonClickedEvent += OnCreditsButtonClicked;
	}
	
	void OnDisable() {
		MainButton.ButtonClickedEvent -= OnMainButtonClicked;
		CreditsButton.ButtonClickedEvent -= OnCreditsButtonClicked;
	}

	void OnMainButtonClicked(Button button, bool on) {
		StartCoroutine(LoadGuiLevelSoon(0.3f, "Main"));
	}

	void OnCreditsButtonClicked(Button button, bool on) {
		StartCoroutine(LoadGuiLevelSoon(0.3f, "Credits"));
	}
	
	IEnumerator LoadGuiLevelSoon(float seconds, string guiLevel) {
		yield return new WaitForSeconds(seconds);
		GameStateController.LoadGuiLevel(guiLevel);
	}
}
