namespace ralnelin.ui
{
	/// <summary>
	/// The direction a scroll arrow moves its panel.
	/// </summary>
	public enum ScrollType
	{
		Left,
		Right
	}
}
