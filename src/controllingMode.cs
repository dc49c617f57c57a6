/// <summary>
/// Two modes, controlled or IA; controlled is the zero default value.
/// </summary>
public enum controllingMode
{
	controlled,
	IA
}
