/// <summary>
/// Boss stage compares stateChili against WALKING's integer value.
/// </summary>
public enum maestroState
{
  IDLE,
  WALKING,
  ATTACKING
}
