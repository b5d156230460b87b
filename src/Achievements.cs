/*
 * A single persistent Unity object signs the player in to Play Game Services, maps each
 * AchievementTypes value to its configured AchievementID, and turns game counters into achievement
 * unlocks and leaderboard scores. Awake builds the lookup from the inspector arrays, and Start
 * begins sign-in unless a failed sign-in was saved earlier. The Record and Check methods compare a
 * counter with fixed thresholds and call RecordAchievement for each one reached. RecordAchievement
 * keeps per-type progress in PlayerPrefs, so a type stops being sent once an unlock call returns
 * without throwing while signed in. Other code reaches the instance through TheAchievements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Google Play Game Services lets you unlock achievements and post scores to a leader board. Achievement unlocking and score posting will
/// fail silently if the app is not authenticated. It is up to you to ensure this doesn't happen. Google SAYS that the authentication process
/// will occur automatically whenever you attempt to do either of these but it fails to mention that if you are not already authenticated and
/// try to do either of these, they will fail to post.
/// </summary>
public class Achievements : MonoBehaviour
{
	public string GoogleID;

	public string LeaderBoardID = string.Empty;
	public string AndroidLeaderBoardID = string.Empty;
	/// <summary>
	/// These are bit flags combined in one PlayerPrefs int per type: 0 is untouched, 1 is achieved
	/// but not sent, and 3 is achieved and sent.
	/// </summary>
	private const int UNACHIEVED = 0;
	private const int ACHIEVED = 1;
	private const int RECORDED = 2;
	/// <summary>
	/// The first Awake sets this, and later copies destroy themselves, so it always points at the
	/// surviving instance.
	/// </summary>
	static public Achievements TheAchievements = null;
	
	/// <summary>
	/// Awake merges these inspector tables into _dictTypesIDs in the order listed in the AddTables
	/// call, so the array an entry sits in matters only for duplicates.
	/// </summary>
	public AchievementID[] Comics;
	public AchievementID[] Hours;
	public AchievementID[] Strokes;
	public AchievementID[] HoleInOnes;
	public AchievementID[] Medals;
	public AchievementID[] Plugins;
	public AchievementID[] Levels;
	public AchievementID[] Points;
	public AchievementID[] UnlockBots;
	public AchievementID[] HiddenKeysFound;
	public AchievementID[] GameModes;

	/// <summary>
	/// RecordAchievement looks up the service ID here by type; a type with no entry is logged and
	/// never unlocked.
	/// </summary>
	Dictionary<AchievementTypes, AchievementID> _dictTypesIDs = new Dictionary<AchievementTypes, AchievementID>();

	void Awake()
	{
		// Return straight away so a second copy, for example one from reloading the starting
		// scene, neither replaces the instance nor rebuilds the tables.
		if (TheAchievements != null)
		{
			Destroy(gameObject);
			return;
		}
		TheAchievements = this;

		DontDestroyOnLoad(gameObject);
		AddTables(Comics,Hours,Strokes,HoleInOnes,Medals,Plugins,Levels, Points, UnlockBots, HiddenKeysFound, GameModes);
		// Every enum value except NONE should appear in some table; a missing one only logs a
		// warning here.
		foreach (AchievementTypes id in Enum.GetValues(typeof(AchievementTypes)))
		{
			if (id == AchievementTypes.None) continue;
			if (_dictTypesIDs.ContainsKey(id) == false)
			{
				Debug.LogWarning("Achievement type " + id + " is not being configured.");
			}
		}
	}
	void Start()
	{
		// A missing key or 0 means no failed sign-in is stored; after a failure the game skips
		// automatic sign-in on later launches until a sign-in succeeds.
		if (!PlayerPrefs.HasKey("GPGS_SignInRefused") || PlayerPrefs.GetInt("GPGS_SignInRefused") == 0) // singing in has not been refused
		{
			PlayGameServices.authenticate();
		}

		// On success the metadata is cached in GCManager and the refusal flag is cleared, so
		// automatic sign-in resumes on the next launch.
		GPGManager.authenticationSucceededEvent += delegate(string succeeded)
		{
			Debug.Log(@"GPGS: Authentication success; " + succeeded);
			GCManager._Authenticated = true;
			GCManager._achievementMetadata = PlayGameServices.getAllAchievementMetadata();
			GCManager._leaderboards = PlayGameServices.getAllLeaderboardMetadata();
			PlayerPrefs.SetInt("GPGS_SignInRefused", 0);	
		};
		
		GPGManager.authenticationFailedEvent += delegate(string msg)
		{
			Debug.Log(@"GPGS: Authentication failure; " + msg);
			PlayerPrefs.SetInt("GPGS_SignInRefused", 1);
		};
		
		GPGManager.userSignedOutEvent += delegate()
		{
			Debug.Log(@"GPGS: Signed out voluntarily");
		};
	}

	private void AddTables(params AchievementID[][] tables)
	{
		foreach (var entry in tables)
		{
			AddTable(entry);
		}
	}

	private void AddTable(AchievementID[] achievements)
	{
		foreach (AchievementID aid in achievements)
		{
			if (aid.Type == AchievementTypes.None) 
			{
				Debug.LogError("Why is there an achievement setup for " + aid.Type + "?");
				continue;
			}
			// A duplicate is logged but still replaces the earlier entry, so the table listed last
			// wins.
			if (_dictTypesIDs.ContainsKey(aid.Type))
			{
				Debug.LogError("Achievement setup for " + aid.Type + " is duplicated.");
			}
			_dictTypesIDs[aid.Type] = aid;
		}
	}

	void Update()
	{
	}

	public void RecordLeaderboard(int score)
	{
		// The score is widened to long for submitScore and sent to AndroidLeaderBoardID with an
		// empty tag.
		PlayGameServices.submitScore(AndroidLeaderBoardID, score, string.Empty);
	}
	public void RecordAchievement(AchievementTypes achievementType)
	{
		if (achievementType == AchievementTypes.None)
		{
			Debug.LogError("Achievement type NONE trying to be recorded?!?  Check the caller.");
			return;
		}
		// The key is "Achieved_" plus the enum name. For example, a stored 0 becomes 1 here, and
		// then 3 after a successful unlock.
		int storedIDbits = PlayerPrefs.GetInt("Achieved_" + achievementType.ToString(), 0);
		if ((storedIDbits & ACHIEVED) == 0) // never achieved yet
		{
			Debug.Log("Achievement " + achievementType + " is newly ACHIEVED");
			storedIDbits |= ACHIEVED;
			PlayerPrefs.SetInt("Achieved_" + achievementType.ToString(), storedIDbits);
		}
		// An already-sent type returns before the lookup, so repeated threshold checks cost only a
		// PlayerPrefs read.
		if ((storedIDbits & RECORDED) != 0) // already recorded it
		{
			Debug.Log("Ignoring already recorded achievement " + achievementType);
			return;
		}

		AchievementID achievement;
		if (_dictTypesIDs.TryGetValue(achievementType, out achievement))
		{
			try
			{
				Debug.Log("HURRAH! Recording achievement " + achievementType);
				PlayGameServices.unlockAchievement(achievement.AndroidID, true);			
				// RECORDED is saved only after unlockAchievement returns while signed in, as the
				// service drops an unlock otherwise. If not, or if the call throws, the value stays 1
				// and the next call tries again.
				if (PlayGameServices.isSignedIn())
				{
					PlayerPrefs.SetInt("Achieved_" + achievementType.ToString(),storedIDbits | RECORDED);
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Error during recording achievement: " + e.Message);
			}
		}
		else
		{
			Debug.LogError("There is no achievement in the tables for " + achievementType);
		}
	}

	/// <summary>
	/// The thresholds are cumulative. For example, 30 hours records the 5, 10 and 24 hour
	/// achievements, and the ones already sent return early.
	/// </summary>
	public void RecordHours(int hours)
	{
		// Some achievements are cumulative and can be confirmed again by Google's achievement mechanism but we
		// call Google Play Achievements only if needed to minimize the number of calls being made during the game
		if (hours >= 5)
		{
			RecordAchievement(AchievementTypes.Played_Hours_5);
		}
		if (hours >= 10)
		{
			RecordAchievement(AchievementTypes.Played_Hours_10);
		}
		if (hours >= 24)
		{
			RecordAchievement(AchievementTypes.Played_Hours_24);
		}
		if (hours >= 50)
		{
			RecordAchievement(AchievementTypes.Played_Hours_50);
		}
		if (hours >= 100)
		{
			RecordAchievement(AchievementTypes.Played_Hours_100);
		}
		if (hours >= 250)
		{
			RecordAchievement(AchievementTypes.Played_Hours_250);
		}
		if (hours >= 500)
		{
			RecordAchievement(AchievementTypes.Played_Hours_500);
		}
	}

	public void RecordStrokes(int strokes)
	{
		if (strokes >= 30)
		{
			RecordAchievement(AchievementTypes.Strokes_30);
		}
		if (strokes >= 50)
		{
			RecordAchievement(AchievementTypes.Strokes_50);
		}
		if (strokes >= 100)
		{
			RecordAchievement(AchievementTypes.Strokes_100);
		}
	}	
	
	/// <summary>
	/// The thresholds are checked from highest to lowest but are still cumulative. For example, 7
	/// holes-in-one records the 5 and 1 achievements.
	/// </summary>
	public void CheckHolesInOne(int holesInOne)
	{
		if (holesInOne >= 30)
		{
			RecordAchievement(AchievementTypes.HoleInOne_30);
		}
		if (holesInOne >= 20)
		{
			RecordAchievement(AchievementTypes.HoleInOne_20);
		}
		if (holesInOne >= 10)
		{
			RecordAchievement(AchievementTypes.HoleInOne_10);
		}
		if (holesInOne >= 5)
		{
			RecordAchievement(AchievementTypes.HoleInOne_5);
		}
		if (holesInOne >= 1)
		{
			RecordAchievement(AchievementTypes.HoleInOne_1);
		}
	}

	/// <summary>
	/// Bronze, like any value not listed, unlocks nothing.
	/// </summary>
	public void RecordMedals(MedalLevel medal)
	{
		switch (medal)
		{
		case MedalLevel.Bronze:
			break;
		case MedalLevel.Silver:
			RecordAchievement(AchievementTypes.First_Silver_Medal);			
			break;
		case MedalLevel.Gold:
			RecordAchievement(AchievementTypes.First_Gold_Medal);
			break;
		}
	}

	/// <summary>
	/// Only exact levels 1 to 3 match, and each unlocks just its own achievement; other values do
	/// nothing.
	/// </summary>
	public void RecordPluginAcquired(int level)
	{
		if (level == 1)
		{
			RecordAchievement(AchievementTypes.Plugin_Acquired_L1);
		}
		if (level == 2)
		{
			RecordAchievement(AchievementTypes.Plugin_Acquired_L2);
		}
		if (level == 3)
		{
			RecordAchievement(AchievementTypes.Plugin_Acquired_L3);
		}
	}

	/// <summary>
	/// Below 36 the thresholds are cumulative, so 32 records levels 10, 20 and 30. Exactly 50
	/// unlocks the bonus achievement, and 36 to 49 or above 50 unlock nothing.
	/// </summary>
	public void RecordLevelCompleted(int levelCompleted)
	{
		if (levelCompleted < 36)
		{
			if (levelCompleted >= 10)
			{
				RecordAchievement(AchievementTypes.Complete_Level_10);
			}
			if (levelCompleted >= 20)
			{
				RecordAchievement(AchievementTypes.Complete_Level_20);
			}
			if (levelCompleted >= 30)
			{
				RecordAchievement(AchievementTypes.Complete_Level_30);
			}
			if (levelCompleted >= 35)
			{
				RecordAchievement(AchievementTypes.Completed_Level_35);
			}
		}
		else if (levelCompleted == 50)
		{
			RecordAchievement(AchievementTypes.Completed_Bonus_Levels);
		}
	}

	/// <summary>
	/// The thresholds are cumulative. For example, 90000 points records 20k, 40k and 80k.
	/// </summary>
	public void RecordPoints(int points)
	{
		if (points >= 20000)
		{
			RecordAchievement(AchievementTypes.Points_20k);
		}
		if (points >= 40000)
		{
			RecordAchievement(AchievementTypes.Points_40k);
		}
		if (points >= 80000)
		{
			RecordAchievement(AchievementTypes.Points_80k);
		}
		if (points >= 100000)
		{
			RecordAchievement(AchievementTypes.Points_100k);
		}
		if (points >= 200000)
		{
			RecordAchievement(AchievementTypes.Points_200k);
		}
		if (points >= 500000)
		{
			RecordAchievement(AchievementTypes.Points_500k);
		}
		if (points >= 1000000)
		{
			RecordAchievement(AchievementTypes.Points_1000k);
		}
		// The score is posted on every call, even below the first threshold.
		RecordLeaderboard(points);
	}

	/// <summary>
	/// Only Tork and Tess have unlock achievements; other bots are ignored.
	/// </summary>
	public void RecordUnlockBot(BotId bot)
	{
		if (bot == BotId.Tork)
		{
			RecordAchievement(AchievementTypes.Unlock_Tork);
		}
		if (bot == BotId.Tess)
		{
			RecordAchievement(AchievementTypes.Unlock_Tess);
		}
	}

	/// <summary>
	/// Only TimeAttack and StrokesAttack have achievements; other modes are ignored.
	/// </summary>
	public void RecordGameMode(ScoreMode playMode)
	{
		if (playMode == ScoreMode.TimeAttack)
		{
			RecordAchievement(AchievementTypes.Played_TimeAttack);
		}
		if (playMode == ScoreMode.StrokesAttack)
		{
			RecordAchievement(AchievementTypes.Played_StrokesAttack);
		}
	}

	/// <summary>
	/// The thresholds are cumulative. For example, 12 hidden levels records the 5 and 10
	/// achievements.
	/// </summary>
	public void RecordHiddenLevelsUnlocked(int levelCount)
	{
		if (levelCount >= 5)
		{
			RecordAchievement(AchievementTypes.Hidden_Level_Unlock_5);
		}
		if (levelCount >= 10)
		{
			RecordAchievement(AchievementTypes.Hidden_Level_Unlock_10);
		}
		if (levelCount >= 15)
		{
			RecordAchievement(AchievementTypes.Hidden_Level_Unlock_15);
		}
	}
}
