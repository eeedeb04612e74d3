/// <summary>
/// Empty message info type holding no data, only a constructor.
/// </summary>
public class MessageInfo
{
	public MessageInfo()
	{
	}
}
