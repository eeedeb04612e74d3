namespace ralnelin.ui
{
	/// <summary>
	/// The delayed action of WaitAndExecuteFunction.
	/// </summary>
	public enum FunctionType
	{
		EnableObject,
		DisableObject,
		DestroyObject,
		SendMessage
	}
}
