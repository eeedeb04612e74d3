/*
 * Stores platform IDs for achievements, leaderboards and in-app purchases as a ScriptableObject,
 * with one ID string per language. Setting the language on SocialData pushes its integer value
 * into every entry. Each entry's ID property then picks the string at that index, or the first
 * string when the index is past the end. Achievement and leaderboard strings hold an iOS ID and an
 * Android ID separated by a semicolon, while in-app strings are returned whole.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SOCIAL_ACHIVEMENT_DATA
{
	public string achievementKeyName;
	[SerializeField]
	string[] achievementID;

	#region private data
	[SerializeField, HideInInspector]
	int currentLanguage;
	#endregion

	#region Property
	public string AchievementKeyName
	{
		get { return achievementKeyName; }
		set { achievementKeyName = value; }
	}

	public string AchievementID
	{
		get 
		{
			if(achievementID.Length > currentLanguage)
			{
				// Splits "a;b" into the iOS part "a" (index 0) and the Android part "b" (index 1);
				// other platforms get an empty string, as does Android when the string has no
				// semicolon.
				string[] ids = achievementID[currentLanguage].Split(';');
				if(Application.platform == RuntimePlatform.IPhonePlayer) return ids[0];
				else if(Application.platform == RuntimePlatform.Android) 
				{
					if(ids.Length > 1) return ids[1];
					else return string.Empty;
				}
				else return string.Empty;
			}
			else if(achievementID.Length > 0)
			{
				// When the language index is past the end, the first entry is returned whole,
				// without splitting on ';', so both platform IDs come back joined.
				return achievementID[0];
			}
			else
			{
				return string.Empty;
			}
		}
	}

	public int CurrentLanguage
	{
		get { return currentLanguage; }
		set { currentLanguage = value; }
	}
	#endregion
}

[Serializable]
public class SOCIAL_LEADERBOARD_DATA
{
	public string leaderboardKeyName;
	[SerializeField]
	string[] leaderboardID;
	
	#region private data
	[SerializeField, HideInInspector]
	int currentLanguage;
	#endregion
	
	#region Property
	public string LeaderboardKeyName
	{
		get { return leaderboardKeyName; }
		set { leaderboardKeyName = value; }
	}
	
	public string LeaderboardID
	{
		get 
		{
			// Same selection as AchievementID: with entries {"x;y"} and language 0, iOS gets "x"
			// and Android gets "y".
			if(leaderboardID.Length > currentLanguage)
			{
				string[] ids = leaderboardID[currentLanguage].Split(';');
				if(Application.platform == RuntimePlatform.IPhonePlayer) return ids[0];
				else if(Application.platform == RuntimePlatform.Android) 
				{
					if(ids.Length > 1) return ids[1];
					else return string.Empty;
				}
				else return string.Empty;
			}
			else if(leaderboardID.Length > 0)
			{
				return leaderboardID[0];
			}
			else
			{
				return string.Empty;
			}
		}
	}
	
	public int CurrentLanguage
	{
		get { return currentLanguage; }
		set { currentLanguage = value; }
	}
	#endregion
}

[Serializable]
public class SOCIAL_INAPP_DATA
{
	[SerializeField]
	string[] inappID;

	#region private data
	[SerializeField, HideInInspector]
	int currentLanguage;
	#endregion
	
	#region Property
	public string InAppID
	{
		get 
		{
			// No ';' split here: the string for the language, or the first one as fallback, is the
			// ID on every platform.
			if(inappID.Length > currentLanguage)
			{
				return inappID[currentLanguage];
			}
			else if(inappID.Length > 0)
			{
				return inappID[0];
			}
			else
			{
				return string.Empty;
			}
		}
	}
	
	public int CurrentLanguage
	{
		get { return currentLanguage; }
		set { currentLanguage = value; }
	}
	#endregion
}

public class SocialData : ScriptableObject
{
	#region Property
	public List<SOCIAL_ACHIVEMENT_DATA> AchievementData
	{
		get
		{
			return achievementData;
		}
	}

	public List<SOCIAL_LEADERBOARD_DATA> LeaderboardData
	{
		get
		{
			return leaderboardData;
		}
	}

	public SOCIAL_INAPP_DATA InappData
	{
		get
		{
			return inappData;
		}
	}

	public LANGUAGE CurrentLanguage
	{
		get { return currentLanguage; }
		set 
		{ 
			// The enum's integer value becomes the array index in each entry, so the order of
			// strings in every ID array must follow the LANGUAGE enum order.
			currentLanguage = value;
			foreach(SOCIAL_ACHIVEMENT_DATA data in achievementData)
			{
				data.CurrentLanguage = (int) currentLanguage;
			}
			foreach(SOCIAL_LEADERBOARD_DATA data in leaderboardData)
			{
				data.CurrentLanguage = (int) currentLanguage;
			}
			
			inappData.CurrentLanguage = (int) currentLanguage;
		}
	}

	#endregion

	#region Private data
	[SerializeField, HideInInspector]
	LANGUAGE currentLanguage;

	[SerializeField]
	List<SOCIAL_ACHIVEMENT_DATA> achievementData;
	[SerializeField]
	List<SOCIAL_LEADERBOARD_DATA> leaderboardData;
	[SerializeField]
	SOCIAL_INAPP_DATA inappData;

	#endregion
}
