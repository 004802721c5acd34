// Stand-in for the Prime31 Google Play Games plug-in (sign-in, plain): signed out until
// authenticate; silent sign-in only for a player who signed in before; scores and achievements
// are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { AllTime }

	public class GPGPlayerInfo
	{
		public string playerId;
	}

	public class GPGScore
	{
		public string leaderboardId, playerId;
		public long value;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string, string> loadScoresFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;

		internal static void Authenticated(string id) => authenticationSucceededEvent?.Invoke(id);
		internal static void ScoresFailed(string board, string error) => loadScoresFailedEvent?.Invoke(board, error);
		internal static void ScoresLoaded(List<GPGScore> scores) => loadScoresSucceededEvent?.Invoke(scores);

		public static void Reset()
		{
			authenticationSucceededEvent = null;
			loadScoresFailedEvent = null;
			loadScoresSucceededEvent = null;
		}
	}

	public static class PlayGameServices
	{
		public const string localPlayer = "local-player";
		public static bool signedIn, signedInBefore;
		public static readonly List<GPGScore> scores = new List<GPGScore>();
		public static readonly Dictionary<string, int> achievements = new Dictionary<string, int>();

		public static bool isSignedIn() => signedIn;

		public static void authenticate()
		{
			signedIn = signedInBefore = true;
			GPGManager.Authenticated(localPlayer);
		}

		public static void attemptSilentAuthentication()
		{
			if (signedInBefore) authenticate();
		}

		public static GPGPlayerInfo getLocalPlayerInfo() => new GPGPlayerInfo { playerId = signedIn ? localPlayer : null };

		public static void submitScore(string leaderboardId, long score, string tag)
		{
			if (signedIn) scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = localPlayer, value = score });
		}

		/// <summary>
		/// The scope, social and personal-best arguments are ignored: every stored score for the
		/// board comes back, where the plug-in filters by them.
		/// </summary>
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope, bool social, bool personalBest)
		{
			if (!signedIn) { GPGManager.ScoresFailed(leaderboardId, "not signed in"); return; }
			GPGManager.ScoresLoaded(scores.Where(s => s.leaderboardId == leaderboardId).ToList());
		}

		public static void unlockAchievement(string id, bool showsCompletion) => achievements[id] = Math.Max(1, achievements.GetValueOrDefault(id));
		public static void incrementAchievement(string id, int steps) => achievements[id] = achievements.GetValueOrDefault(id) + steps;
		/// <summary>
		/// Both screens are empty bodies here and show nothing; the plug-in opens the Play Games
		/// screens.
		/// </summary>
		public static void showLeaderboards() { }
		public static void showAchievements() { }
	}
}
