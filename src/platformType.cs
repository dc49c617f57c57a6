/// <summary>
/// Platform kinds basic, breakable or movable; basic is the zero default.
/// </summary>
public enum platformType
{
	basic,
	breakable,
	movable,
}
