namespace ralnelin.Enum {
	/// <summary>
	/// The songs of the shipped data; None is no song. A member's name is also the stem of the
	/// song's performance record file.
	/// </summary>
	public enum Song {
		None,
		MorningSong,
		SummerBreeze,
		StarlightWaltz
	}
}
