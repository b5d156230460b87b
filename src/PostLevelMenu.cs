/*
 * Drives the post-level screen's buttons and picks the scene to load next. Handlers are attached
 * in OnEnable, and each handler first calls DoDone to detach all four. As a result, only the first
 * click during the 0.3 second slide-out takes effect. Next leads to the next unlocked level, the
 * end screen after the final stage, or stage choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PostLevelMenu : MonoBehaviour 
{
	#region Serialized
	public Button PluginsButton;
	public Button MainButton;
	
	public Button RetryButton;
	public Button NextButton;
	
	public GUIText Title;

	public FrameSlider FrameSlider;
	
	public WinScreen WinScreen;
	#endregion
	
	#region Unity functions
	// Use this for initialization
	void Start () 
	{
		// Set the title right here
		int level = GameStats.CurrentLevelIdP;
		string title = LevelsInfo.GetCurrentTitle();
		// Example: level 7 titled Canyon shows "7: Canyon".
		Title.text = level + ": " + title;
	}
	#endregion
	
	#region Event handlers
	void OnNextClicked(Button button, bool on)
	{
		Debug.Log(">>>>>> Called NEXT");
		DoDone();

		// If there is a next level, go there.
		// Else, go to the end-of-game screen.
		int nextLevel, nextStage;

		int current = GameStats.CurrentLevelIdP;
		int currentStage = LevelsInfo.GetStage(current);
		List<int> levelsInThisStage = LevelsInfo.GetLevels(currentStage);
		int index = levelsInThisStage.IndexOf(current);
		// If current is missing from the list, IndexOf gives -1, which counts as last only for an
		// empty list.
		bool isLastLevelInStage = (index == levelsInThisStage.Count - 1);
		
		// After the last level of the last playable stage, the full game goes to EndGame and the
		// demo goes to PurchaseGame.
		if (currentStage == LevelsInfo.MaxPlayStage && isLastLevelInStage)
		{
			if (!GameStats.IsDemo)
			{
				StartCoroutine(LoadGuiLevelSoon(0.3f, "EndGame"));
			}
			else
			{
				StartCoroutine(LoadGuiLevelSoon(0.3f, "PurchaseGame"));
			}
		}
		else if (    LevelsInfo.GetNextLevel(current, out nextLevel, out nextStage)
		          && LockSettings.IsStageUnlocked(nextStage)
		          && LockSettings.IsLevelModeUnlocked(nextLevel, ScoreMode.StrokesPar))
		{
			// Reached only when a next level exists, its stage is unlocked and its StrokesPar mode
			// is unlocked; otherwise stage choice is shown.
			GameStats.CurrentLevelIdP = nextLevel;
			StartCoroutine(LoadPlaySoon(0.3f));
		}
		else
		{
			StartCoroutine(LoadGuiLevelSoon(0.3f, "ChooseStage"));
		}
		
		// Silences the win screen's counting and fanfare sounds while the frame slides out.
		WinScreen.AudioSrcCounting.mute = true;
		WinScreen.AudioSrcFanfare.mute = true;
	}
	
	void OnRetryClicked(Button button, bool on)
	{
		Debug.Log(">>>>>> Called RETRY");
		DoDone();
		
		StartCoroutine(LoadPlaySoon(0.3f));
	}
	
	void OnMainClicked(Button button, bool on)
	{
		Debug.Log(">>>>>> Called LoadLevel for MAIN");
		DoDone();
		
		StartCoroutine(LoadMainSoon(0.3f));
	}
	
	void OnPluginsClicked(Button button, bool on)
	{
		// Storing the loaded level lets the plugin screen's Done button come back here.
		PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
		DoDone();

		StartCoroutine(LoadPluginsSoon(0.3f));
	}
	#endregion
	
	#region Load sequences
	IEnumerator LoadPlaySoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadPlayLevel();
	}
	
	IEnumerator LoadMainSoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel("Main");
	}
	
	IEnumerator LoadPluginsSoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel("Plugins");
	}

	IEnumerator LoadGuiLevelSoon(float seconds, string guiLevel)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel(guiLevel);
	}
	#endregion
	
	#region Init & Shutdown
	void OnEnable()
	{
		PluginsButton.ButtonClickedEvent += OnPluginsClicked;
		MainButton.ButtonClickedEvent += OnMainClicked;
		
		RetryButton.ButtonClickedEvent += OnRetryClicked;
		NextButton.ButtonClickedEvent += OnNextClicked;
	}
	#endregion
	
	#region Private
	void DoDone()
	{
		Debug.Log("Removing handlers from POST buttons");

		PluginsButton.ButtonClickedEvent -= OnPluginsClicked;
		MainButton.ButtonClickedEvent -= OnMainClicked;
		
		RetryButton.ButtonClickedEvent -= OnRetryClicked;
		NextButton.ButtonClickedEvent -= OnNextClicked;
	}
	#endregion
}
