/*
 * Keeps one language choice and pushes it to every localized data asset the app uses, so all of
 * them switch language together. The CurrentLanguage setter is the only place that spreads the
 * value; the other properties just expose or replace the asset references.
 */
using ralnelin.data;
using UnityEngine;

public class AppDataLocalizer : ScriptableObject
{
	/// <summary>
	/// Serialized but hidden in the Inspector, so the stored language is changed only through
	/// CurrentLanguage and stays in step with the assets.
	/// </summary>
	[SerializeField][HideInInspector] private LANGUAGE currentLanguage;
	
	#region PUBLIC_ATTRIBUTES

	public AchievementData achievementData;
	public SocialData socialData;
	public SongData songData;
	public StoreItemData storeItemData;
	public RhythmSongLocalizer rhythmSongLocalizer;
	public LocalizationData localizationData;
	public UpsightData upsightData;
	public RankingTitleDataScriptableObject rankTitleData;
	public KaraokeDataScriptableObject karaokeData;
	public VideoDataScriptableObject videoData;
	public IconDataScriptableObject iconData;

	#endregion

	#region PROPERTIES

	public LANGUAGE CurrentLanguage
	{
		get
		{
			return currentLanguage;
		}
		// Every one of the eleven asset fields is dereferenced here, so each must be assigned
		// before setting a language or a NullReferenceException stops the loop of assignments
		// partway through.
		set
		{
			// The local copy is stored first, so the getter already reports the new value even if
			// a later asset assignment throws.
			currentLanguage = value;

			achievementData.currentLanguage = currentLanguage;
			socialData.CurrentLanguage = currentLanguage;
			songData.currentLanguage = currentLanguage;
			storeItemData.CurrentLanguage = currentLanguage;
			rhythmSongLocalizer.CurrentLanguage = currentLanguage;
			localizationData.CurrentLanguage = currentLanguage;
			upsightData.currentLanguage = currentLanguage;
			rankTitleData.currentLanguage = currentLanguage;
			karaokeData.currentLanguage = currentLanguage;
			videoData.currentLanguage = currentLanguage;
			iconData.currentLanguage = currentLanguage;
		}
	}

	public AchievementData AchievementData
	{
		get
		{
			return achievementData;
		}
	}

	public SocialData SocialData
	{
		get
		{
			return socialData;
		}
	}

	public SongData SongData
	{
		get
		{
			return songData;
		}
	}
	
	public StoreItemData StoreItemData
	{
		get
		{
			return storeItemData;
		}
	}

	public RhythmSongLocalizer RhythmSongLocalizer
	{
		get
		{
			return rhythmSongLocalizer;
		}

		// Replacing an asset through this or the other setters does not hand it the current
		// language; it keeps its own until CurrentLanguage is set again.
		set
		{
			rhythmSongLocalizer = value;
		}
	}

	public LocalizationData LocalizationData
	{
		get
		{
			return localizationData;
		}

		set
		{
			localizationData = value;
		}
	}

	public UpsightData UpsightData
	{
		get
		{
			return upsightData;
		}

		set
		{
			upsightData = value;
		}
	}

	public RankingTitleDataScriptableObject RankTitleData
	{
		get
		{
			return rankTitleData;
		}

		set
		{
			rankTitleData = value;
		}
	}

	public KaraokeDataScriptableObject KaraokeData
	{
		get
		{
			return karaokeData;
		}
		
		set
		{
			karaokeData = value;
		}
	}
	
	public VideoDataScriptableObject VideoData
	{
		get
		{
			return videoData;
		}
		
		set
		{
			videoData = value;
		}
	}

	public IconDataScriptableObject IconData
	{
		get
		{
			return iconData;
		}
		
		set
		{
			iconData = value;
		}
	}

	#endregion
}
