/*
 * The player's statistics and progress. The static ...P members are kept in PlayerPrefs, the ...S
 * members last for the session, and the instance in each level (TheGameStats) counts the run being
 * played: strokes, the clock, points, pickups, effector hits and deaths. Write(), called when the
 * ball drops, saves the run for the level and the player's totals and leaves the run's results in
 * the ...S members for the win screen. StrokesChanged, ScoreChanged and TimeChanged are raised as
 * the run's values change.
 *
 * Rules the callers leave open:
 * - Holing out gives 1000 points, plus 500 for each stroke under par.
 * - A run's score never drops below zero, so damage can't cost coins on the win screen.
 * - A level never given a mode plays StrokesPar, the only mode open before its first medal.
 * - Bests are kept per level whatever the mode: fewest strokes, shortest time, most points. A value
 *   of 0 means no record. With no record, PreviousBestStrokesS and PreviousBestTimeS hold the
 *   largest value, so a first run counts as a record.
 * - Write() adds the run's points, seconds, pickups, effector hits and deaths to all-time totals.
 * - DeleteProgress (New Game) wipes the levels reached and unlocked, bests, medals, fail counts,
 *   modes, coins, totals, holes in one, owned bots, JustGotTess and plugins. It keeps the settings,
 *   achievements, the app version, the fun ratings and the current bot (its callers reset that).
 */
using UnityEngine;
using System;

public class GameStats : MonoBehaviour, IRewindable
{
	public static GameStats TheGameStats;

	public static event IntChangedHandler ScoreChanged;
	public static event IntChangedHandler StrokesChanged;
	public static event FloatChangedHandler TimeChanged;

	const int HolePoints = 1000;
	const int HolePointsPerStrokeUnderPar = 500;

	int _level;
	int _strokes;
	float _points;
	int _pickups;
	int _effectors;
	int _deaths;
	bool _clockStarted;
	bool _clockStopped;
	float _startTime;
	float _stopTime;
	int _rewindStrokes;
	float _rewindPoints;

	#region Session

	public static bool IsDemo;
	public static bool DebugScoreModeS;

	public static ScoreMode ScoringModeS { get; private set; }
	public static int StrokesS { get; private set; }
	public static int PointsS { get; private set; }
	public static float LevelTimeS { get; private set; }
	public static int StrokesParS { get; private set; }
	public static int PreviousBestStrokesS { get; private set; }
	public static float PreviousBestTimeS { get; private set; }

	public static void DebugSetTime(float time)
	{
		LevelTimeS = time;
	}

	public static void DebugSetPoints(int points)
	{
		PointsS = points;
	}

	public static void DebugSetStrokes(int strokes)
	{
		StrokesS = strokes;
	}

	public static void DebugSetPar(int par)
	{
		StrokesParS = par;
	}

	#endregion

	#region Kept in PlayerPrefs

	public static int CurrentLevelIdP
	{
		get { return PlayerPrefs.GetInt("CurrentPlayLevelID", 0); }
		set { PlayerPrefs.SetInt("CurrentPlayLevelID", value); }
	}

	public static int CampaignLevelIdP
	{
		get { return PlayerPrefs.GetInt("CampaignLevel", 1); }
		set { PlayerPrefs.SetInt("CampaignLevel", value); }
	}

	public static int CurrentBotIdP
	{
		get { return PlayerPrefs.GetInt("CurrentBotID", (int)BotId.Orbit); }
		set { PlayerPrefs.SetInt("CurrentBotID", value); }
	}

	public static int CoinsP
	{
		get { return PlayerPrefs.GetInt("Coins", 0); }
		set { PlayerPrefs.SetInt("Coins", value); }
	}

	public static int UserTotalPointsP
	{
		get { return PlayerPrefs.GetInt("UserTotalPoints", 0); }
		set { PlayerPrefs.SetInt("UserTotalPoints", value); }
	}

	// Seconds.
	public static int UserTotalTimeP
	{
		get { return PlayerPrefs.GetInt("UserTotalTime", 0); }
		set { PlayerPrefs.SetInt("UserTotalTime", value); }
	}

	public static int UserHolesInOneP
	{
		get { return PlayerPrefs.GetInt("UserHolesInOne", 0); }
		set { PlayerPrefs.SetInt("UserHolesInOne", value); }
	}

	public static string AppVersionP
	{
		get { return PlayerPrefs.GetString("AppVersion"); }
		set { PlayerPrefs.SetString("AppVersion", value); }
	}

	public static bool JustGotTessP
	{
		get { return PlayerPrefs.GetInt("JustGotTess", 0) == 1; }
		set { PlayerPrefs.SetInt("JustGotTess", value ? 1 : 0); }
	}

	// Orbit is always owned.
	public static bool GetHasBotIdP(int botId)
	{
		return botId == (int)BotId.Orbit || PlayerPrefs.GetInt("HasBot_" + botId, 0) != 0;
	}

	public static bool GetHasBotIdP(BotId bot)
	{
		return GetHasBotIdP((int)bot);
	}

	public static void SetHasBotIdP(BotId bot, bool has)
	{
		PlayerPrefs.SetInt("HasBot_" + (int)bot, has ? 1 : 0);
	}

	public static ScoreMode GetScoreModeP(int level)
	{
		return (ScoreMode)PlayerPrefs.GetInt("ScoreMode_" + level, (int)ScoreMode.StrokesPar);
	}

	public static void SetScoreModeP(int level, ScoreMode mode)
	{
		PlayerPrefs.SetInt("ScoreMode_" + level, (int)mode);
	}

	public static int GetLevelStrokesP(FLB flb, int level)
	{
		return PlayerPrefs.GetInt(GetLevelKey("Strokes", flb, level), 0);
	}

	public static float GetLevelTimeP(FLB flb, int level)
	{
		return PlayerPrefs.GetFloat(GetLevelKey("Time", flb, level), 0);
	}

	public static int GetLevelPointsP(FLB flb, int level)
	{
		return PlayerPrefs.GetInt(GetLevelKey("Points", flb, level), 0);
	}

	public static int GetPreviousBestMedal(int level, ScoreMode mode)
	{
		return PlayerPrefs.GetInt(GetMedalKey(level, mode), (int)MedalLevel.None);
	}

	public static void SetPreviousBestMedal(int level, ScoreMode mode, int medal)
	{
		PlayerPrefs.SetInt(GetMedalKey(level, mode), medal);
	}

	public static int GetFailCount(int level)
	{
		return PlayerPrefs.GetInt("FailCount_" + level, 0);
	}

	public static void SetFailCount(int level, int count)
	{
		PlayerPrefs.SetInt("FailCount_" + level, count);
	}

	public static void SetLevelFunP(int level, int rating)
	{
		PlayerPrefs.SetInt("LevelFun_" + level, rating);
	}

	public static void DeleteProgress()
	{
		PlayerPrefs.DeleteKey("CurrentPlayLevelID");
		PlayerPrefs.DeleteKey("CampaignLevel");
		foreach (string key in new [] { "Coins", "UserTotalPoints", "UserTotalTime", "UserHolesInOne",
			"UserTotalPickups", "UserTotalEffectors", "UserTotalDeaths", "JustGotTess" })
		{
			PlayerPrefs.DeleteKey(key);
		}

		for (int stage = 1; stage <= LevelsInfo.MaxStage; stage++)
		{
			LockSettings.SetStageLockedP(stage);
		}
		for (int level = 1; level <= LevelsInfo.MaxLevel; level++)
		{
			LockSettings.SetLevelLockedP(level);
			PlayerPrefs.DeleteKey("ScoreMode_" + level);
			PlayerPrefs.DeleteKey("FailCount_" + level);
			foreach (FLB flb in Enum.GetValues(typeof(FLB)))
			{
				PlayerPrefs.DeleteKey(GetLevelKey("Strokes", flb, level));
				PlayerPrefs.DeleteKey(GetLevelKey("Time", flb, level));
				PlayerPrefs.DeleteKey(GetLevelKey("Points", flb, level));
			}
			foreach (ScoreMode mode in Enum.GetValues(typeof(ScoreMode)))
			{
				PlayerPrefs.DeleteKey(GetMedalKey(level, mode));
			}
		}

		foreach (BotId bot in Enum.GetValues(typeof(BotId)))
		{
			PlayerPrefs.DeleteKey("HasBot_" + (int)bot);
		}
		foreach (PluginKind kind in Enum.GetValues(typeof(PluginKind)))
		{
			PluginLookup.SetPluginAvailLevelP(kind, 0);
			PluginLookup.SetPluginActiveLevelP(kind, 0);
			PluginLookup.SetPluginSlotP(kind, -1);
		}
	}

	static string GetLevelKey(string stat, FLB flb, int level)
	{
		return "Level_" + level + "_" + flb + stat;
	}

	static string GetMedalKey(int level, ScoreMode mode)
	{
		return "Medal_" + level + "_" + mode;
	}

	static void AddToTotalP(string key, int amount)
	{
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + amount);
	}

	#endregion

	#region This run

	public int Strokes
	{
		get { return _strokes; }
	}

	// The seconds the clock has run, in the engine's scaled time, so a pause stops it.
	public float LevelTime
	{
		get
		{
			if (!_clockStarted) return 0;
			return (_clockStopped ? _stopTime : Time.time) - _startTime;
		}
	}

	void Awake()
	{
		TheGameStats = this;
		// A level's id is its build index.
		_level = Application.loadedLevel;
		ScoringModeS = GetScoreModeP(_level);
		StrokesParS = LevelsInfo.GetPar(_level);
	}

	void Update()
	{
		if (_clockStarted && !_clockStopped && TimeChanged != null)
		{
			TimeChanged(LevelTime);
		}
	}

	public void AddStroke()
	{
		_strokes++;
		if (StrokesChanged != null)
		{
			StrokesChanged(_strokes);
		}
	}

	// Called on every touch of the ball; only the first starts the clock.
	public void StartClock()
	{
		if (_clockStarted) return;
		_clockStarted = true;
		_startTime = Time.time;
	}

	public void StopClock()
	{
		if (!_clockStarted || _clockStopped) return;
		_stopTime = Time.time;
		_clockStopped = true;
		if (TimeChanged != null)
		{
			TimeChanged(LevelTime);
		}
	}

	public void AddPoints(float points)
	{
		_points = Mathf.Max(0, _points + points);
		if (ScoreChanged != null)
		{
			ScoreChanged((int)_points);
		}
	}

	public void AddHolePoints()
	{
		int underPar = Math.Max(0, StrokesParS - _strokes);
		AddPoints(HolePoints + HolePointsPerStrokeUnderPar * underPar);
	}

	public void AddPickup()
	{
		_pickups++;
	}

	public void AddEffector()
	{
		_effectors++;
	}

	public void AddDeath()
	{
		_deaths++;
	}

	public void Write()
	{
		int bestStrokes = GetLevelStrokesP(FLB.Best, _level);
		float bestTime = GetLevelTimeP(FLB.Best, _level);
		int bestPoints = GetLevelPointsP(FLB.Best, _level);
		PreviousBestStrokesS = bestStrokes == 0 ? int.MaxValue : bestStrokes;
		PreviousBestTimeS = bestTime == 0 ? float.MaxValue : bestTime;

		StrokesS = _strokes;
		PointsS = (int)_points;
		LevelTimeS = LevelTime;

		if (!PlayerPrefs.HasKey(GetLevelKey("Strokes", FLB.First, _level)))
		{
			WriteLevel(FLB.First, StrokesS, LevelTimeS, PointsS);
		}
		WriteLevel(FLB.Last, StrokesS, LevelTimeS, PointsS);
		WriteLevel(FLB.Best,
			StrokesS < PreviousBestStrokesS ? StrokesS : bestStrokes,
			LevelTimeS < PreviousBestTimeS ? LevelTimeS : bestTime,
			Math.Max(PointsS, bestPoints));

		UserTotalPointsP += PointsS;
		UserTotalTimeP += (int)Mathf.Round(LevelTimeS);
		AddToTotalP("UserTotalPickups", _pickups);
		AddToTotalP("UserTotalEffectors", _effectors);
		AddToTotalP("UserTotalDeaths", _deaths);
	}

	// A Mulligan takes back the shot's stroke and the points it won.
	public void SetRewindMark()
	{
		_rewindStrokes = _strokes;
		_rewindPoints = _points;
	}

	public void Rewind()
	{
		_strokes = _rewindStrokes;
		_points = _rewindPoints;
		if (StrokesChanged != null)
		{
			StrokesChanged(_strokes);
		}
		if (ScoreChanged != null)
		{
			ScoreChanged((int)_points);
		}
	}

	void WriteLevel(FLB flb, int strokes, float time, int points)
	{
		PlayerPrefs.SetInt(GetLevelKey("Strokes", flb, _level), strokes);
		PlayerPrefs.SetFloat(GetLevelKey("Time", flb, _level), time);
		PlayerPrefs.SetInt(GetLevelKey("Points", flb, _level), points);
	}

	#endregion
}
