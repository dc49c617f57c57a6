/// <summary>
/// A bubble is either TEXT or SOUND; TEXT is the zero default.
/// </summary>
public enum bubbleType
{
    TEXT,
    SOUND
}
