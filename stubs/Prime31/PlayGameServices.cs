// Stand-in for Prime31's Play Games (PlayGameServices, GPGManager): a local player signs in when asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		public const string localPlayerId = "local_player";
		static bool signedIn;
		public static List<string> unlockedAchievements = new List<string>();
		// What was opened: "achievements" or "leaderboard:<id>".
		public static List<string> shownScreens = new List<string>();

		/// <summary>
		/// Sign-in always succeeds at once with the fixed localPlayerId; authenticationFailedEvent
		/// is never raised.
		/// </summary>
		public static void authenticate()
		{
			signedIn = true;
			Debug.Log("PlayGameServices: signed in as " + localPlayerId);
			GPGManager.raiseAuthenticationSucceeded(localPlayerId);
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void signOut()
		{
			signedIn = false;
			Debug.Log("PlayGameServices: signed out");
		}

		/// <summary>
		/// showsCompletionNotification is ignored; no notification appears.
		/// </summary>
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!unlockedAchievements.Contains(achievementId))
				unlockedAchievements.Add(achievementId);
			Debug.Log("PlayGameServices: achievement unlocked " + achievementId);
		}

		public static void showAchievements()
		{
			shownScreens.Add("achievements");
			Debug.Log("PlayGameServices: show achievements");
		}

		public static void showLeaderboard(string leaderboardId)
		{
			shownScreens.Add("leaderboard:" + leaderboardId);
			Debug.Log("PlayGameServices: show leaderboard " + leaderboardId);
		}
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
#pragma warning disable 67
		public static event Action<string> authenticationFailedEvent;
#pragma warning restore 67

		internal static void raiseAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null)
				authenticationSucceededEvent(playerId);
		}
	}
}
