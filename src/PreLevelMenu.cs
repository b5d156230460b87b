/*
 * Screen shown before a level. Start shows the current level's title and its best strokes and
 * time. Play loads that level and Main loads scene 0, each after DoDone detaches the handlers
 * attached in OnEnable.
 */
using UnityEngine;

public class PreLevelMenu : MonoBehaviour
{
	public Button PlayButton;
	public Button MainButton;
	public GUIText Title, Best;
		
	
	void Start()
	{
		// The level is the next level to be played on the top or home screen
		int levelId = GameStats.CurrentLevelIdP;

		Title.text = LevelsInfo.GetTitle(levelId);

		
		// Show shots/time
		string timeStr, strokeStr;
		int strokes = GameStats.GetLevelStrokesP(FLB.Best, levelId);
		float time = GameStats.GetLevelTimeP(FLB.Best, levelId);
		
		// A zero stroke count or time is treated as no record and shown as "?".
		if (strokes == 0) {
			strokeStr = "?";
		} else {
			strokeStr = strokes.ToString();
		}
		
		if (time == 0) {
			timeStr = "?";
		} else {
			// Times show two decimals, e.g. 12.3 becomes "12.30".
			timeStr = string.Format("{0:f2}", time);
		}
		
		string origBestStr = Best.text;
		// Best's initial text is the format template, with {0} receiving the strokes and {1} the
		// time.
		Best.text = string.Format(origBestStr, strokeStr, timeStr);
	}
	
	void OnPlayClicked(Button button, bool on)
	{
		int levelId = GameStats.CurrentLevelIdP;
		Debug.Log(">>>>>> LoadLevel for " + levelId);
		DoDone();
		if (OSUtil.IsLowMemory) {
			Application.LoadLevel("Loading");
		} else {
			// The level id is used directly as the scene build index.
			Application.LoadLevel(levelId);
		}
	}
	
	void OnMainClicked(Button button, bool on)
	{
		Debug.Log(">>>>>> Called LoadLevel for MAIN");
		DoDone();
		Application.LoadLevel(0);
	}
	
	void OnUseButtonClickedEvent(Button button, bool on)
	{
		if (on) {
			button.ButtonOn = false;
			Debug.Log("Going to Plugins menu");
		}
	}
	
    void OnEnable()
	{
		PlayButton.ButtonClickedEvent += OnPlayClicked;
		MainButton.ButtonClickedEvent += OnMainClicked;
	}
	
	void DoDone()
	{
		Debug.Log("Removing handlers from PRE buttons");
		PlayButton.ButtonClickedEvent -= OnPlayClicked;
		MainButton.ButtonClickedEvent -= OnMainClicked;
	}
}
