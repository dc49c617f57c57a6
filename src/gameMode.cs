/// <summary>
/// One-player or two-player mode; onePlayerMode is the zero default value.
/// </summary>
public enum gameMode
{
	onePlayerMode,
	twoPlayerMode,
}
