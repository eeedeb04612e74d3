/// <summary>
/// Empty message header type with only a parameterless constructor.
/// </summary>
public class MessageHeader
{
    public MessageHeader()
    {
    }
}
