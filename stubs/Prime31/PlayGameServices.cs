// Stand-in for the Prime31 Play Game Services plugin, not its code: a plain sign-in service that keeps what it is told.
using System.Collections.Generic;

namespace Prime31
{
	public class GPGAchievementMetadata
	{
	}

	public class GPGLeaderboardMetadata
	{
	}

	/// <summary>
	/// The sign-in service. The host sets SignInAnswer (the player accepts by default) and reads what
	/// the game sent: unlocks and scores are kept only while signed in, as the real service drops them
	/// silently otherwise.
	/// </summary>
	public static class PlayGameServices
	{
		public static bool SignInAnswer = true;
		public static bool SignedIn;
		public static List<string> UnlockedAchievements = new List<string>();
		public static List<(string board, long score, string tag)> SubmittedScores = new List<(string board, long score, string tag)>();

		public static void authenticate()
		{
			if (SignInAnswer)
			{
				SignedIn = true;
				GPGManager.raiseAuthentication(true, string.Empty);
			}
			else
			{
				GPGManager.raiseAuthentication(false, "sign-in refused");
			}
		}

		public static bool isSignedIn()
		{
			return SignedIn;
		}

		public static void signOut()
		{
			SignedIn = false;
			GPGManager.raiseUserSignedOut();
		}

		public static void unlockAchievement(string id, bool showNotification)
		{
			if (SignedIn)
			{
				UnlockedAchievements.Add(id);
			}
		}

		public static void submitScore(string board, long score, string tag)
		{
			if (SignedIn)
			{
				SubmittedScores.Add((board, score, tag));
			}
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return new List<GPGAchievementMetadata>();
		}

		public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata()
		{
			return new List<GPGLeaderboardMetadata>();
		}
	}
}
