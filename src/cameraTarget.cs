/// <summary>
/// Two camera targets, BROCCOLI and ONION; BROCCOLI is the zero default.
/// </summary>
public enum cameraTarget
{
	BROCCOLI,
	ONION
}
