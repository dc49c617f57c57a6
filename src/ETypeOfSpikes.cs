/// <summary>
/// Four spike kinds: ACTIVATION, TIME, SIMPLE, and NONE for no kind.
/// </summary>
public enum ETypeOfSpikes
{
    ACTIVATION,
    TIME,
    NONE,
    SIMPLE,
}
