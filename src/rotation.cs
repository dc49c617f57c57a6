/// <summary>
/// Sixteen rotation labels, four each grouped under BEHIND, RIGHT, FRONT and LEFT.
/// </summary>
public enum rotation
{
    BEHIND,
    BEHIND22X2,
    RIGHT45,
    RIGHT22,
    RIGHT,
    RIGHT22X2,
    FRONT45,
    FRONT22,
    FRONT,
    FRONT22X2,
    LEFT45,
    LEFT22,
    LEFT,
    LEFT22X2,
    BEHIND45,
    BEHIND22
}
