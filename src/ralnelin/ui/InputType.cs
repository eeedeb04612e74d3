namespace ralnelin.ui
{
	/// <summary>
	/// Where a value comes from: a fixed Vector3, or a Transform read when it is used.
	/// </summary>
	public enum InputType
	{
		Vector3,
		Transform
	}
}
