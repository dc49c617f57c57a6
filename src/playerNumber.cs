/// <summary>
/// Identifies the first or second player; PLAYER_ONE is the zero default.
/// </summary>
public enum playerNumber
{
	PLAYER_ONE,
	PLAYER_TWO,
}
