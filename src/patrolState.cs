/// <summary>
/// Four patrol states: idle, attacking, dead, and waiting for a path.
/// </summary>
public enum patrolState
{
	idle,
	attacking,
	dead,
	waitPath
}
