/*
 * Wraps Unity's Social API, backed by Google Play Games, as a lazily created singleton that
 * survives scene loads. Callers authenticate, then post achievements and leaderboard scores by ID,
 * by index into socialData, or by key name; every post is skipped while the user is not signed in.
 * A successful sign-in triggers a two-way achievement sync between the server list and flags kept
 * in PlayerPrefs under ACHIEVEMENT_ plus the entry index. The last leaderboard posted to is
 * remembered so the leaderboard view can open on it.
 */
using UnityEngine;
using System;
using GooglePlayGames;

public class SocialHub : MonoBehaviour
{
	#region Properties
	public static SocialHub Instance
	{
		get
		{
			if(instance == null)
			{
				// AddComponent runs Awake at once, which finds instance still null, claims it and
				// marks the new object DontDestroyOnLoad.
				instance = new GameObject("[_SocialHub]").AddComponent<SocialHub>();
			}
			return instance;
		}
	}

	public string LastLeaderboardID
	{
		get { return lastLeaderboardID; }
		set { lastLeaderboardID = value; }
	}
	#endregion

	#region Public data
	public SocialData socialData;
	#endregion 

	#region Private data
	static SocialHub instance;

	string lastLeaderboardID;

	static Action<bool> kr;
	static Action<bool> ks;
	#endregion

	#region Monobehaviour Callback
	// Use this for initialization
	public void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			// A second hub, such as one placed in a later scene, destroys itself so only the first
			// one persists.
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
	public void Start()
	{
	}

	#endregion
	
	#region Public Methods
	public void Initialize()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Play Games the Social.Active platform, which ShowLeaderboardUI casts to
		// when a leaderboard ID is remembered.
		PlayGamesPlatform.Activate();
	}
	
	public void Authenticate()
	{
		Social.localUser.Authenticate((bool success) => {
			if(success) {
				Debug.Log("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log (userInfo);
				
				SyncAchievement();
			}
			else
				Debug.Log ("Authentication failed");
		});
	}
	
	public void PostAchievement(string achievementID)
	{
		if(!IsAuthenticated()) return;
		
		Social.ReportProgress (achievementID, 100.0f, (bool success) => {
			// handle success or failure
			Debug.Log (success ? "Reported achievement successfully" : "Failed to report achievement");
		});
	}
	
	public void PostLeaderboard (string leaderboardID, int score)
	{
		if(!IsAuthenticated()) return;

		// Remembered as soon as the user is authenticated, before the report's result is known.
		LastLeaderboardID = leaderboardID;

		Social.ReportScore(score, leaderboardID, (bool success) => {
			// handle success or failure
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
	}
	
	public bool IsAuthenticated()
	{
		return Social.localUser.authenticated;
	}
	#endregion

	#region Private methods
	void SyncAchievement()
	{
		Debug.Log ("Syncing Achievement...");
		Social.LoadAchievements((achievements) => {
			Debug.Log ("Syncing [Server to Local]...");
			// Server to local: each completed server achievement whose id equals an entry's
			// AchievementID sets that entry's index flag to 1.
			for(int i=0; i<achievements.Length; i++)
			{
				for(int j=0; j<socialData.AchievementData.Count; j++)
				{
					// find match achievementID
					if(achievements[i].completed && achievements[i].id.CompareTo (socialData.AchievementData[j].AchievementID) == 0)
					{
						Debug.Log("Set [ON] achievement : [" + achievements[i].id + "] to [Local]");
						PlayerPrefs.SetInt("ACHIEVEMENT_" + j, 1);
					}
				}
			}
			
			Debug.Log ("Syncing [Local to Sever]...");
			// Local to server: every flagged entry with no completed match on the server is posted
			// again at 100% progress, then the flags are saved.
			for(int j=0; j<socialData.AchievementData.Count; j++)
			{
				int achieveStatus = PlayerPrefs.GetInt("ACHIEVEMENT_" + j, 0);
				if(achieveStatus == 1)
				{
					bool isOnServer = false;
					for(int i=0; i<achievements.Length; i++)
					{
						// find match achievementID
						if(achievements[i].completed && achievements[i].id.CompareTo (socialData.AchievementData[j].AchievementID) == 0)
						{
							isOnServer = true;
						}
					}
					if(!isOnServer) {
						Debug.Log("Post [ON] achievement : [" + socialData.AchievementData[j].AchievementID + "] to [Server]");
						PostAchievementByIndex(j);
					}
				}	// achieveStatus == 1
			}	// for loop
			
			PlayerPrefs.Save();
		});
	}

	public void PostAchievementByIndex(int achievementIndex)
	{
		// Rejects indices outside 0 to Count-1, such as index 5 with 5 entries, with only a log
		// message.
		if(achievementIndex < 0 || socialData.AchievementData.Count <= achievementIndex)
		{
			Debug.Log("Error : Achievement Index was out of range");
			return;
		}

		Debug.Log ("PostAchivement ID = " + socialData.AchievementData[achievementIndex].AchievementID);
		PostAchievement(socialData.AchievementData[achievementIndex].AchievementID);
	}

	public void PostLeaderboardByKeyname(string keyName, int score)
	{
		for(int i=0; i<socialData.LeaderboardData.Count; i++)
		{
			// Compares the key name exactly; only the first match is posted, so a duplicate key
			// name later in the list is never used.
			if(socialData.LeaderboardData[i].leaderboardKeyName.CompareTo(keyName) == 0)
			{
				Debug.Log ("PostLeaderboard ID = " + socialData.LeaderboardData[i].LeaderboardID + 
				           " | Score = " + score +
				           " | keyname = " + keyName);
				PostLeaderboard(socialData.LeaderboardData[i].LeaderboardID, score);
				break;
			}
		}
	}

	public void ShowAchivementUI()
	{
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderboardUI()
	{
			// With no leaderboard posted to yet, the generic view opens; otherwise the Play Games
			// view opens on the last one.
			if(string.IsNullOrEmpty(LastLeaderboardID))
			{
				Social.ShowLeaderboardUI();
			}
			else
			{
				GooglePlayGames.PlayGamesPlatform gamePlatform = (GooglePlayGames.PlayGamesPlatform) Social.Active;
				gamePlatform.ShowLeaderboardUI(LastLeaderboardID);
			}
	}

	#endregion

	#region For Debug
	void PostAllAchievement()
	{
		for(int achievementIndex=0; achievementIndex < socialData.AchievementData.Count; achievementIndex++)
		{
			PostAchievementByIndex(achievementIndex);
		}
	}
	
	void PostAllLeaderboard()
	{
		for(int i=0; i<socialData.LeaderboardData.Count; i++)
		{
			// Posts the fixed score 999 to every leaderboard through its key name.
			PostLeaderboardByKeyname(socialData.LeaderboardData[i].leaderboardKeyName, 999);
		}
	}

	#endregion
}
