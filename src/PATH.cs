public struct PATH
		{
	/// <summary>
	/// Holds two path names; the second uses mixed-case naming, unlike the first.
	/// </summary>
	public const string AVATAR_PIC = "Avatar";
	public const string RankingTitleData = "RankingTitleData";
}
