/// <summary>
/// Movement modes NONE, LOOP or SWITCH; NONE is the zero default value.
/// </summary>
public enum Movements
{
	NONE,
	LOOP,
	SWITCH,
}
