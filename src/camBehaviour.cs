/// <summary>
/// Camera behaviours: static, moving to a point, or rotating around one.
/// </summary>
public enum camBehaviour
{
  staticCamera,
  goToPoint,
  rotateAroundPoint
}
