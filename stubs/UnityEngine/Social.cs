// Stand-in of the Unity engine: Social, forwarding to the active platform, and a plain in-memory
// local platform (the default): signing in always succeeds; reported achievements and scores are
// kept in its public collections, which a test may read or fill.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public class LocalUser : ILocalUser
	{
		public string userName { get { return "Local user"; } }
		public string id { get { return "0"; } }
		public bool underage { get { return false; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		/// <summary>Progress reported, by achievement id.</summary>
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

		/// <summary>Scores reported, by board id, in order.</summary>
		public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

		/// <summary>The screens shown, in order: "achievements", "leaderboard" or "leaderboard:" + a board id.</summary>
		public readonly List<string> Shown = new List<string>();

		public ILocalUser localUser { get { return user; } }

		/// <summary>Fails while signed out; keeps the highest progress reported.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				double known;
				Achievements.TryGetValue(achievementID, out known);
				Achievements[achievementID] = Math.Max(known, progress);
			}
			callback(user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				if (!Scores.ContainsKey(board)) Scores[board] = new List<long>();
				Scores[board].Add(score);
			}
			callback(user.authenticated);
		}

		/// <summary>Every achievement with progress reported, with its progress; completed only at 100.</summary>
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> known = new List<IAchievement>();
			foreach (KeyValuePair<string, double> a in Achievements)
				known.Add(new Achievement { id = a.Key, percentCompleted = a.Value });
			callback(known.ToArray());
		}

		public void ShowAchievementsUI() { Show("achievements"); }

		public void ShowLeaderboardUI() { Show("leaderboard"); }

		protected void Show(string screen)
		{
			Debug.Log("Social: show " + screen);
			Shown.Add(screen);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		static Social() { Host.WorldReset += delegate { active = null; }; }

		/// <summary>The platform the calls go to; a new Local one when none is set.</summary>
		public static ISocialPlatform Active
		{
			get
			{
				if (active == null) active = new Local();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
