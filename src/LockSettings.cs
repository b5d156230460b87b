/*
 * Keeps unlock progress in PlayerPrefs. Each level stores an integer under "L_<level>" holding the
 * highest unlocked ScoreMode value, and each stage stores a flag under "Stage_<stage>_Unlock". A
 * missing key reads as 0.
 */
using UnityEngine;

using System.Collections.Generic;

public class LockSettings {

  /// <summary>
  /// A mode is unlocked when its numeric value is at most the stored value. With no key stored,
  /// only modes whose value is 0 or less pass.
  /// </summary>
  public static bool IsLevelModeUnlocked(int level, ScoreMode mode) {

    int unlockLevel = GetUnlockLevelP(level);

    return (int) mode <= unlockLevel;

  }

  public static void SetLevelLockedP(int level) {

    // Clear out the info in PlayerPrefs.

    PlayerPrefs.DeleteKey("L_" + level);

  }

  public static void SetLevelModeUnlockedP(int level, ScoreMode mode) {

    int unlockLevel = (int)mode;

    int presentUnlockLevel = GetUnlockLevelP(level);

    // Only raises the stored value: unlocking mode 1 when 2 is stored leaves 2.
    if (unlockLevel > presentUnlockLevel) {

      SetUnlockLevelP(level, unlockLevel);

    }

  }

  // STAGES *******************************************

  public static bool IsStageUnlocked(int stage) {

    // Stages 1 and -1 are always open. Stages above MaxPlayStage are locked whatever flag is
    // stored.
    if (stage == 1 || stage == -1) {

      return true;

    }

    if (stage > LevelsInfo.MaxPlayStage) {

      return false;

    }

    return PlayerPrefs.GetInt("Stage_" + stage + "_Unlock", 0) != 0;

  }

  public static void SetStageUnlockedP(int stage) {

    PlayerPrefs.SetInt("Stage_" + stage + "_Unlock", 1);

  }

  public static void SetStageLockedP(int stage) {

    PlayerPrefs.DeleteKey("Stage_" + stage + "_Unlock");

  }


  #region Bot Unlocking

  /// <summary>
  /// Counts bonus-stage levels whose stored unlock value is above 0.
  /// </summary>
  public static int UnlockedHiddenLevelCount { get {

    int count = 0;

    List<int> hiddenLevels = LevelsInfo.GetLevels(LevelsInfo.BonusStage);

    foreach (int hiddenLevel in hiddenLevels) {

      int unlockLevel = GetUnlockLevelP(hiddenLevel);

      if (unlockLevel > 0) {

        count += 1;

      }

    }

    return count;

  }}


  // PREFS HELPERS ****************************************
  private static int GetUnlockLevelP(int level) {

    return PlayerPrefs.GetInt("L_" + level, 0);

  }

  public static void SetUnlockLevelP(int level, int unlock) {

    PlayerPrefs.SetInt("L_" + level, unlock);

    // Auto-unlock Tork (bot) when unlocking the first hidden level.

    if (unlock >= 1 && level > 50) {

      GameStats.SetHasBotIdP(BotId.Tork,true);

    }

  }

  #endregion

}
