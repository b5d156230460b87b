/*
 * Parses the Levels text resource, or LevelsDemo in demo mode, into level records keyed by number
 * and ordered level lists per stage. It answers title, thumbnail, stage, par and next-level
 * queries from these. The static constructor calls Initialize, and calling it again rebuilds
 * everything from the resource. Lookups of unknown levels return defaults, but GetLevels throws
 * for an unknown stage.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelsInfo
{
    /// <summary>
    /// Maps each stage number to its levels in file order; GetNextLevel depends on this order.
    /// </summary>
    private static Dictionary<int, List<int>> Stages;
    private static Dictionary<int, LevelInfo> Levels;
	
	/// <summary>
	/// The highest stage and level numbers seen while parsing; MaxPlayStage is fixed by demo mode
	/// instead.
	/// </summary>
	public static int MaxStage;
	public static int MaxPlayStage;
	public static int MaxLevel;
	
    public static int BonusStage {
        get
        {
            return 5;
        }
    }

    static LevelsInfo() {
    	Initialize();
    }

    /// <summary>
    /// Each line has the form level|stage|title|thumb|par|optional hint, and blank or // lines are
    /// skipped. For example, "3|1|Name|img3|4" adds level 3 to stage 1 with par 4. A line that
    /// fails is logged and skipped, though MaxLevel or MaxStage may already have been raised by it.
    /// </summary>
    public static void Initialize() {
		Stages = new Dictionary<int, List<int>>();
		Levels = new Dictionary<int, LevelInfo>();
		MaxStage = 0;
		MaxLevel = 0;
		string path;
		if (GameStats.IsDemo)
		{
			path = "LevelsDemo";
			MaxPlayStage = 2;
		}
		else
		{
			path = "Levels";
			MaxPlayStage = 5;
		}
		TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		var lines = textAsset.text.Split('\n');
		foreach (var line in lines) {
			var trimmed = line.Trim();
			if (trimmed == string.Empty) continue;
			if (trimmed.StartsWith("//")) continue;
			try {
				// decode csv format
				LevelInfo info = new LevelInfo();
				var parts = trimmed.Split('|');
				int level = int.Parse(parts[0]);
				info.Level = level;
				if (level > MaxLevel)
				{
					MaxLevel = level;
				}
				int stage = int.Parse(parts[1]);
				info.Stage = stage;
				if (stage > MaxStage) 
				{
					MaxStage = stage;
				}
				info.Title = parts[2].Trim(); 
				info.Thumb = parts[3].Trim(); 
				info.Par = int.Parse(parts[4]);
				if (parts.Length > 5)
				{
					string hint = parts[5].Trim();
					// A literal backslash-n in the file becomes a real line break in the hint.
					hint = hint.Replace("\\n", "\n");
					info.Hint = hint;
				}
				// A repeated level number replaces the earlier record but is added to its stage
				// list a second time.
				Levels[level] = info;
				List<int> stageLevels;
				if (!Stages.TryGetValue(stage, out stageLevels)) {
					stageLevels = new List<int>();
					Stages[stage] = stageLevels;
				}
				Debug.Log ("Adding level " + level + " to stage " + stage);
				stageLevels.Add(level);
			}
			catch (Exception e) {
				Debug.LogError("LevelsInfo error parsing '" + trimmed + "' upon load: " + e.Message);
			}
		}
	}

    public static string GetCurrentTitle() {
        int level = GameStats.CurrentLevelIdP;
        return GetTitle(level);
    }

    public static string GetTitle(int level) {
        LevelInfo levelInfo;
        if (Levels.TryGetValue(level, out levelInfo)) {
            return levelInfo.Title;
        }
        return "Untitled";
    }

    public static Texture2D GetCurrentThumb() {
        int level = GameStats.CurrentLevelIdP;
        return GetThumb(level);
    }

    public static Texture2D GetThumb(int level) {
        LevelInfo levelInfo;
        if (Levels.TryGetValue(level, out levelInfo)) {
            // Thumbnails are loaded from the LevelImages resource folder; an unknown level gives
            // null.
            return (Texture2D)Resources.Load("LevelImages/" + levelInfo.Thumb, typeof(Texture2D));
        }
        return null;
    }

    public static int GetStage(int level) {
        LevelInfo levelInfo;
        if (Levels.TryGetValue(level, out levelInfo)) {
            return levelInfo.Stage;
        }
        return 0;
    }

    public static LevelInfo GetLevel(int level) {
        LevelInfo levelInfo;
        Levels.TryGetValue(level, out levelInfo);
        return levelInfo;
    }

    /// <summary>
    /// If stage 1 holds [1,2,3], level 2 gives 3 in stage 1. Level 3 gives the first level of stage
    /// 2 if that stage exists; otherwise both outputs are 0 and the result is false.
    /// </summary>
    public static bool GetNextLevel(int currentLevel, out int nextLevel, out int nextStage) {
        int myStage = GetStage(currentLevel);
        List<int> myStageLevels = GetLevels(myStage);
        int index = myStageLevels.IndexOf(currentLevel);
        if (index == myStageLevels.Count - 1) {
            // last level in stage, go to next stage if possible
            nextStage = myStage + 1;
            if (Stages.ContainsKey(nextStage)) {
                List<int> nextStageLevels = GetLevels(myStage + 1);
                nextLevel = nextStageLevels[0];
                return true;
            }
        	// we are at the end
        	nextStage = 0;
        	nextLevel = 0;
        	return false;
        }
        // go to the next level in same stage
        nextStage = myStage;
        nextLevel = myStageLevels[index + 1];
        return true;
    }

    /// <summary>
    /// Indexes the dictionary directly, so a stage that is not present throws.
    /// </summary>
    public static List<int> GetLevels(int stage) {
        Debug.Log("Getting levels for stage " + stage);
        return Stages[stage];
    }
    
    public static int GetPar(int level) {
        LevelInfo levelInfo;
        if (Levels.TryGetValue(level, out levelInfo))
            return levelInfo.Par;
        return 0;
    }
}
