public struct LEVEL2_IDENTIFIER
{
	/// <summary>
	/// The identifiers are digit strings from "1" to "4", not integers.
	/// </summary>
	public const string IPAD_LUDO = "1";
	public const string IPHONE_LUDO = "2";
	
	public const string ANDROID_TAB_LUDO = "3";
	public const string ANDROID_MOB_LUDO = "4";
}
