/// <summary>
/// Difficulties in rising order: Easy 0, Medium 1, Hard 2.
/// </summary>
public enum LEVEL_DIFFICULTY
{
	Easy,
	Medium,
	Hard
}
