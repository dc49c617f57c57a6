/// <summary>
/// Three camera position values: center, center_up and center_down; center is the zero default.
/// </summary>
public enum CameraPositions
{
	center,
	center_up,
	center_down
}
