/// <summary>
/// Holds the save-data key names as string constants, grouped by the comments above each block.
/// Most values repeat the identifier. A few values differ from their name or begin or end with an
/// underscore. Only those keys that match their name can be found by searching for the identifier's
/// text.
/// </summary>
public struct SAVEDATA
{
	//LEVEL & SCORE REPORT
	public const string LEVEL_RANK = "LEVEL_RANK";
	public const string LEVEL_SCORE = "LEVEL_SCORE";
	
	//ROOM OBJECT
	public const string STOREITEM_SOLD		= "STOREITEM_SOLD";
	
	public const string CURRENT_COIN = "CURRENT_COIN";
	public const string SCORE_CUMULATIVE = "SCORE_CUMULATIVE";
	
	/// <summary>
	/// Unlike the keys around it, this value starts with an underscore.
	/// </summary>
	public const string ROOM_OBJECT_BUTTON_GROUP = "_BUTTON_GROUP";
	
	//ACHIEVEMENT
	public const string ACHIEVEMENT = "ACHIEVEMENT_";
	
	//TUTORIALS
	public const string TEMP_PLACE_FIRST_OBJECT = "TEMP_PLACE_FIRST_OBJECT";
	public const string TEMP_MISS_ONE_NOTE = "TEMP_MISS_ONE_NOTE";
	public const string TEMP_SCORE_CUMULATIVE = "TEMP_SCORE_CUMULATIVE";
	
	//AUDIO MIC
	public const string MUSIC_VOLUME = "AUDIO_VOLUME_0";
	public const string SFX_VOLUME = "AUDIO_VOLUME_2";
	
	//LYRIC
	public const string ON_OFF_KARAOKE_LYRIC = "ON_OFF_KARAOKE_LYRIC";
	
	//Inapp Purchase
	public const string INAPP_UNLOCK_ALL = "INAPP_UNLOCK_ALL";
	
	//Decible for Microphone
	public const string MINIMUM_ACCEPTABLE_DECIBEL = "MINIMUM_ACCEPTABLE_DECIBEL";
	
	
	//ALVOFEN START

	public const string ALVOFEN_USER = "ALVOFEN_USER";
	/// <summary>
	/// The ALVOFEN keys each keep their identifier as their value.
	/// </summary>
	public const string ALVOFEN_PASS = "ALVOFEN_PASS";
	
	public const string ALVOFEN_TOKEN_APP = "ALVOFEN_TOKEN_APP";
	public const string ALVOFEN_TOKEN_USER = "ALVOFEN_TOKEN_USER";
	
	public const string ALVOFEN_ISAUTHEN_APP = "ALVOFEN_ISAUTHEN_APP";
	public const string ALVOFEN_ISAUTHEN_USER = "ALVOFEN_ISAUTHEN_USER";

	public const string ALVOFEN_ID = "ALVOFEN_ID";
	public const string ALVOFEN_AGE = "ALVOFEN_AGE";

	//ALVOFEN END
}
