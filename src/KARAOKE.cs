public struct KARAOKE
{
	/// <summary>
	/// A file-name fragment that starts with an underscore and ends in a .wav extension.
	/// </summary>
	public const string KARAOKE_PERFORMANCE_RECORD_FILE = "_PERFORMANCE_RECORD.wav";
}
