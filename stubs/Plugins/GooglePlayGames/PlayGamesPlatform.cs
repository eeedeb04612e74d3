// Stand-in of Google Play Games' PlayGamesPlatform: a plain sign-in service, the in-memory local
// social platform that can also show one leaderboard by id.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static bool DebugLogEnabled { get; set; }

		/// <summary>Makes a new instance the active social platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void ShowLeaderboardUI(string leaderboardId) { Show("leaderboard:" + leaderboardId); }
	}
}
