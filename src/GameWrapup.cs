using UnityEngine;

/// <summary>
/// On GameStateController's Wrapup prefab, made when a level ends: the RatingsDlg in its family asks the player to
/// rate the level, and Proceed then goes on to the results, the PostScene with its WinScreen and PostLevelMenu.
/// </summary>
public class GameWrapup : MonoBehaviour {

	void Awake() {
		GoFamily.GetComponentInFamily<RatingsDlg>(gameObject).Wrapup = this;
	}

	public void Proceed() {
		GameStateController.LoadGuiLevel("PostScene");
	}
}
