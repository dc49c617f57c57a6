/// <summary>
/// Lists input buttons A, B, X and Y, plus a separate BUTTON_QTE value.
/// </summary>
public enum Button
{
    BUTTON_A,
    BUTTON_B,
    BUTTON_X,
    BUTTON_Y,
    BUTTON_QTE
}
