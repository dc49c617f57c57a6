/// <summary>
/// Shogun behaviour phases.
/// </summary>
public enum ShogunBehavState
{
	ST1,
	ST2,
	ST3,
	STBEGIN,
	END
}
