/// <summary>
/// Plane behaviours: stays static, moves to a point, or rotates in place.
/// </summary>
public enum planeBehaviour
{
  staticPlane,
  goToPoint,
  rotate
}
