/// <summary>
/// Two difficulty levels, Normal and Hard.
/// </summary>
public enum Difficulty
{
	Normal,
	Hard,
}
