/*
 * Records this scene's achievement when the scene starts, and leaves for the post-comic level when
 * Done is clicked.
 */
using UnityEngine;

public class ComicsMenu : MonoBehaviour {
	public Button DoneButton;
	public AchievementTypes Achievement;
	
	void Start() {
		Achievements.TheAchievements.RecordAchievement(Achievement);
	}
	
	void OnEnable() {
		DoneButton.ButtonClickedEvent += DoneButtonClickedEvent;
	}
	
	void OnDisable() {
		DoneButton.ButtonClickedEvent -= DoneButtonClickedEvent;
	}
	
	void DoneButtonClickedEvent(Button button, bool on) {
		GameStateController.LoadPostComicLevel();
	}
}
