/// <summary>
/// Abstract base whose subclasses must supply InitialCleanConfig; protected constructor.
/// </summary>
public abstract class SceneConfig
{
	public abstract void InitialCleanConfig ();

	protected SceneConfig ()
	{
	}
}
