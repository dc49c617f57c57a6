/// <summary>
/// Eight states named for a shogun, with IDLE as the zero default.
/// </summary>
public enum ShogunState
{
	IDLE,
	ATTACKING,
	FOLLOWING,
	DEFENDING,
	RAGING,
	DEFEAT,
	SHOUTING,
	RECOVERING
}
