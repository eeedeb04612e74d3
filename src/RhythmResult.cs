public enum RhythmResult
{
	/// <summary>
	/// Results ordered from worst to best, from Missed at 0 to Perfect at 3.
	/// </summary>
	Missed,
	Okay,
	Good,
	Perfect
}
