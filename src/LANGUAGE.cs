/// <summary>
/// Two languages: English is 0 and French is 1.
/// </summary>
public enum LANGUAGE
{
	English,
	French,
}
