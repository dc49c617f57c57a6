/// <summary>
/// Two camera input sources, CONTROLLER or MOUSE; CONTROLLER is the zero default.
/// </summary>
public enum CameraType
{
	CONTROLLER,
	MOUSE,
}
