/// <summary>
/// Game modes, with NONE at 0, KARAOKE set to 1 and RHYTHM following at 2.
/// </summary>
public enum GAMETYPE
{
	NONE,
	KARAOKE = 1,
	RHYTHM
}
