/*
 * A developer panel whose buttons change saved progress directly. Each ButtonClickedEvent handler
 * resets or grants one kind of progress through GameStats, LockSettings, PlayerPrefs or the
 * Achievements component. Start wires all twelve Button fields, so each must be assigned; a null
 * field throws there, and the buttons after it stay unwired. The handlers ignore the clicked flag,
 * so a button set up as a checkbox would act on both its on and off clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DevPanel : MonoBehaviour {

	public Button ResetScore;
	public Button UnlockScore;

	public Button ResetCoins;
	public Button UnlockCoins;

	public Button ResetLevels;
	public Button UnlockLevels;
	
	public Button ResetBots;
	public Button UnlockBots;
	
	public Button ResetAchievments;
	public Button UnlockAchievements;

	
    public Button ResetAll;
	public Button Back;

	void Start () {
		ResetScore.ButtonClickedEvent += new ButtonClickedHandler (ResetScorePressed);
		UnlockScore.ButtonClickedEvent += new ButtonClickedHandler (UnlockScorePressed);
		ResetCoins.ButtonClickedEvent += new ButtonClickedHandler (ResetCoinsPressed);
		UnlockCoins.ButtonClickedEvent += new ButtonClickedHandler (UnlockCoinsPressed);
		ResetLevels.ButtonClickedEvent += new ButtonClickedHandler (ResetLevelsPressed);
		UnlockLevels.ButtonClickedEvent += new ButtonClickedHandler (UnlockLevelsPressed);
		ResetBots.ButtonClickedEvent += new ButtonClickedHandler (ResetBotsPressed);
		UnlockBots.ButtonClickedEvent += new ButtonClickedHandler (UnlockBotsPressed);
		ResetAchievments.ButtonClickedEvent += new ButtonClickedHandler (ResetAchievmentsPressed);
		UnlockAchievements.ButtonClickedEvent += new ButtonClickedHandler (UnlockAchievementsPressed);
		Back.ButtonClickedEvent += new ButtonClickedHandler(BackPressed);
		ResetAll.ButtonClickedEvent += new ButtonClickedHandler (ResetAllPressed);
	}
	
	/// <summary>
	/// DeleteAll clears every PlayerPrefs key, not only game stats, and then stores Orbit as the
	/// current bot id.
	/// </summary>
	private void ResetAllPressed (Button button, bool clicked) {
		Debug.LogWarning("Resetting game data");
        PlayerPrefs.DeleteAll();		
        GameStats.CurrentBotIdP = (int)BotId.Orbit;
	}

	private void BackPressed (Button button, bool clicked) {
		GameStateController.LoadGuiLevel("Main");
	}


	private void ResetScorePressed (Button button, bool clicked) {
		// Each handler prints the new value so the result shows in the console.
		GameStats.UserTotalPointsP = 0;
		print (GameStats.UserTotalPointsP);
	}

	private void UnlockScorePressed (Button button, bool clicked) {
		// Adds on each press, so three presses from zero give 3000.
		GameStats.UserTotalPointsP += 1000;
		print (GameStats.UserTotalPointsP);
	}

	
	private void ResetCoinsPressed (Button button, bool clicked) {
		GameStats.CoinsP = 0;
		print (GameStats.CoinsP);
	}

	private void UnlockCoinsPressed (Button button, bool clicked) {
		GameStats.CoinsP += 100;
		print (GameStats.CoinsP);
	}

		
	private void ResetLevelsPressed (Button button, bool clicked) {
		// Stages run from 1 to MaxStage inclusive; every stage and every level in it is locked.
		for (int i = 1; i <= LevelsInfo.MaxStage; i++) {
			LockSettings.SetStageLockedP(i);
			List<int> levelsOnStage = LevelsInfo.GetLevels(i);
			foreach (int level in levelsOnStage) {
				LockSettings.SetLevelLockedP(level);	
			}
		}

		// Also removes the saved current level and campaign position, so play does not resume on a
		// level that is now locked.
		PlayerPrefs.DeleteKey("CurrentPlayLevelID");
		PlayerPrefs.DeleteKey("CampaignLevel");

	}

	private void UnlockLevelsPressed (Button button, bool clicked) {
		for (int i = 1; i <= LevelsInfo.MaxStage; i++) {
			LockSettings.SetStageUnlockedP(i);
			List<int> levelsOnStage = LevelsInfo.GetLevels(i);
			foreach (int level in levelsOnStage) {
				// Only the TimeAttack mode is unlocked for each level; no other ScoreMode is
				// touched.
				LockSettings.SetLevelModeUnlockedP(level, ScoreMode.TimeAttack);	
			}
		}
	}

	
	private void ResetBotsPressed (Button button, bool clicked) {
		GameStats.SetHasBotIdP(BotId.Tess, false);
		GameStats.SetHasBotIdP(BotId.Tork, false);
        // Orbit becomes the current bot, so the selection cannot point at a bot that was just
        // taken away.
        GameStats.CurrentBotIdP = (int)BotId.Orbit;
	}
	
	private void UnlockBotsPressed (Button button, bool clicked) {
		GameStats.SetHasBotIdP(BotId.Tess, true);
		GameStats.SetHasBotIdP(BotId.Tork, true);		
	}
	
	private void ResetAchievmentsPressed (Button button, bool clicked) {
		// Removes the "Achieved_" key for every AchievementTypes value, named through ToString.
		foreach (AchievementTypes achievementType in System.Enum.GetValues(typeof(AchievementTypes))) {
			PlayerPrefs.DeleteKey("Achieved_" + achievementType.ToString());
		}
	}
	
	private void UnlockAchievementsPressed (Button button, bool clicked) {
		// Needs a GameObject named "Achievements" with that component in the scene; if Find
		// returns null, GetComponent throws.
		Achievements achievements = GameObject.Find("Achievements").GetComponent<Achievements>();
		// Feeds large values to each Achievements record method; what each value unlocks is
		// decided inside Achievements.
		achievements.RecordHours(500);
		achievements.RecordHiddenLevelsUnlocked(15);
		achievements.RecordGameMode(ScoreMode.StrokesAttack);
		achievements.RecordGameMode(ScoreMode.StrokesPar);
		achievements.RecordGameMode(ScoreMode.TimeAttack);
		achievements.RecordGameMode(ScoreMode.TimePar);
		achievements.RecordMedals(MedalLevel.Bronze);
		achievements.RecordMedals(MedalLevel.Silver);
		achievements.RecordMedals(MedalLevel.Gold);
		achievements.RecordUnlockBot(BotId.Tess);
		achievements.RecordUnlockBot(BotId.Tork);
		achievements.RecordPoints(1000000);
		achievements.RecordLevelCompleted(50);
		achievements.RecordPluginAcquired(1);
		achievements.RecordPluginAcquired(2);
		achievements.RecordPluginAcquired(3);
		achievements.CheckHolesInOne(30);
		achievements.RecordStrokes(100);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
