// Stand-in of Google Play Games' PlayGamesPlatform: a plain sign-in service, the in-memory local
// social platform that can also show one leaderboard by id. There is one platform per world (its
// achievements and scores are the server's), so a test may fill it before the game activates it.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		static PlayGamesPlatform() { Host.WorldReset += delegate { instance = null; }; }

		public static bool DebugLogEnabled { get; set; }

		/// <summary>The platform of this world.</summary>
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		/// <summary>Makes the platform the active social platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ShowLeaderboardUI(string leaderboardId) { Show("leaderboard:" + leaderboardId); }
	}
}
