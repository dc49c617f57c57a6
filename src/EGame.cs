/// <summary>
/// Identifies six kinds of game or puzzle, including SIMON, SPIKES and DOOR.
/// </summary>
public enum EGame
{
    SIMON,
    SPIKES,
    DOOR,
    OTHER,
    CHILIBOSS,
    PUZZLELEVEL4,
}
