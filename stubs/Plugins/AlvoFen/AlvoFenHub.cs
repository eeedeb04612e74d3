// Stand-in of the AlvoFen portal hub (sign-in and leaderboard service): there is no portal here. It
// signs in any user given a non-empty name and password, answers on the next frame, and keeps each
// user's best score for the generic leaderboard. Everything resets with the world.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlvoFenHub
{
	static AlvoFenHub instance;

	public Action<bool> OnAuthenticateReturnHandler;
	public Action<Dictionary<string, int>> OnRequestLeaderboardGenericCompleteHandler;

	readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();
	readonly List<string> users = new List<string>();
	readonly List<Action> answers = new List<Action>();
	string user = "";

	static AlvoFenHub()
	{
		Host.WorldReset += delegate { instance = null; };
		Host.FrameStarted += delegate
		{
			if (instance == null) return;
			Action[] due = instance.answers.ToArray();
			instance.answers.Clear();
			foreach (Action answer in due)
			{
				try
				{
					answer();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		};
	}

	/// <summary>The one hub, kept across scenes; a new one after a world reset.</summary>
	public static AlvoFenHub Instance
	{
		get
		{
			if (instance == null) instance = new AlvoFenHub();
			return instance;
		}
	}

	/// <summary>The user name signed in, "" when none.</summary>
	public string UserID { get { return user; } }

	/// <summary>The account number of the user signed in (1 for the first user seen), "" when none.</summary>
	public string ID { get { return user.Length == 0 ? "" : (users.IndexOf(user) + 1).ToString(); } }

	/// <summary>The stand-in portal knows no ages.</summary>
	public int Age { get { return 0; } }

	public bool IsAuthenticated() { return user.Length > 0; }

	/// <summary>Signs in when both are non-empty, else signs out; answers OnAuthenticateReturnHandler on the next frame.</summary>
	public void Login(string userName, string password)
	{
		Debug.Log("AlvoFenHub: login " + userName);
		answers.Add(delegate
		{
			bool ok = !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password);
			user = ok ? userName : "";
			if (ok && !users.Contains(userName)) users.Add(userName);
			if (OnAuthenticateReturnHandler != null) OnAuthenticateReturnHandler(ok);
		});
	}

	public void Logout()
	{
		Debug.Log("AlvoFenHub: logout " + user);
		user = "";
	}

	public void RenewToken() { Debug.Log("AlvoFenHub: token renewed for " + user); }

	/// <summary>Keeps the signed-in user's best score; ignored when no one is signed in.</summary>
	public void ReportScore(int score)
	{
		Debug.Log("AlvoFenHub: score " + score + " for " + user);
		int best;
		if (user.Length == 0 || (bestScores.TryGetValue(user, out best) && best >= score)) return;
		bestScores[user] = score;
	}

	/// <summary>Answers OnRequestLeaderboardGenericCompleteHandler on the next frame: user to best score, best first.</summary>
	public void LoadLeaderboard_Generic()
	{
		answers.Add(delegate
		{
			List<KeyValuePair<string, int>> ranked = new List<KeyValuePair<string, int>>(bestScores);
			ranked.Sort(delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
			{
				return a.Value != b.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key);
			});
			Dictionary<string, int> board = new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> entry in ranked) board.Add(entry.Key, entry.Value);
			if (OnRequestLeaderboardGenericCompleteHandler != null) OnRequestLeaderboardGenericCompleteHandler(board);
		});
	}
}
