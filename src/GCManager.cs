/*
 * Holds static state shared across scenes; sign-in sets the authenticated flag and caches
 * achievement and leaderboard metadata.
 */
using System.Collections.Generic;
using Prime31;


public static class GCManager
{
	public static List<GPGLeaderboardMetadata> _leaderboards;

	public static List<GPGAchievementMetadata> _achievementMetadata = null;

	public static bool _hasAchievementData;

	public static bool _hasLeaderboardData;

	public static bool _Authenticated;
	    
}
