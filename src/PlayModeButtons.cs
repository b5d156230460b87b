/*
 * Lets the player choose a scoring mode for the current level from three buttons and saves the
 * choice for that level. Start tags each button's Memo with its ScoreMode and restores the stored
 * mode. Until the level has a StrokesPar medal, Start also disables both attack modes. Click reads
 * the mode back from Memo and persists it.
 */
using UnityEngine;

public class PlayModeButtons : MonoBehaviour 
{
	#region Serialized
	public Button BtnStrokesPar;
	public Button BtnStrokesAtk;
	public Button BtnTimeAtk;
	#endregion


	#region Public
	#endregion
	
	
	#region Unity functions
	void Start () 
	{
Debug.Log ("PlayModeButtons Start");
		
		BtnStrokesPar.Memo = ScoreMode.StrokesPar;
		BtnStrokesAtk.Memo = ScoreMode.StrokesAttack;
		BtnTimeAtk.Memo = ScoreMode.TimeAttack;
		_levelId = GameStats.CurrentLevelIdP;
		ScoreMode sm = GameStats.GetScoreModeP(_levelId);
		// A best StrokesPar medal of at least 1 counts as having played the level. With 0, both
		// attack buttons are disabled and neither is turned on, whatever mode is stored.
		int bestMedal = GameStats.GetPreviousBestMedal(_levelId, ScoreMode.StrokesPar);
		bool doneAPlay = bestMedal >= 1;
		
		if (sm == ScoreMode.StrokesPar)
		{
			BtnStrokesPar.ButtonOn = BtnStrokesPar.InitiallyOn = true;
		}

		if (doneAPlay)
		{
			// Turn enabled buttons ON according to the modes last played
			// with any previous tries.
			switch (sm)
			{
			case ScoreMode.StrokesAttack:
				BtnStrokesAtk.ButtonOn = BtnStrokesAtk.InitiallyOn = true;
				break;
			case ScoreMode.TimeAttack:	
				BtnTimeAtk.ButtonOn = BtnTimeAtk.InitiallyOn = true;
				break;
			}
		}
		else
		{
			BtnStrokesAtk.ButtonEnabled = BtnStrokesAtk.InitiallyEnabled = false;
			BtnTimeAtk.ButtonEnabled = BtnTimeAtk.InitiallyEnabled = false;
		}
		
		BtnStrokesAtk.SetLook();
		BtnTimeAtk.SetLook();
		
		ScoreMode = sm;
	}
	
	void OnEnable()
	{
		BtnStrokesPar.ButtonClickedEvent += Click;
		BtnStrokesAtk.ButtonClickedEvent += Click;
		BtnTimeAtk.ButtonClickedEvent += Click;
	}
	
	void OnDisable()
	{
		BtnStrokesPar.ButtonClickedEvent -= Click;
		BtnStrokesAtk.ButtonClickedEvent -= Click;
		BtnTimeAtk.ButtonClickedEvent -= Click;
	}
	#endregion 
	
	#region Event handlers
	void Click(Button button, bool on)
	{
		// Memo holds the ScoreMode set in Start, so this cast recovers the mode without comparing
		// button references.
		ScoreMode = (ScoreMode)button.Memo;
		GameStats.SetScoreModeP(_levelId, ScoreMode);
	}
	#endregion


	#region Properties
	public ScoreMode ScoreMode;
	#endregion 
	
	#region Private
	int _levelId;
	#endregion

}
