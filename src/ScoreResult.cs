/// <summary>
/// Ordered worst to best, valued as RhythmResult: Missing is 0, Good 1, Great 2, Perfect 3.
/// </summary>
public enum ScoreResult
{
	Missing,
	Good,
	Great,
	Perfect
}
