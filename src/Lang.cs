/// <summary>
/// Enum with two values, JP and EN.
/// </summary>
public enum Lang
{
	JP,
	EN,
}
