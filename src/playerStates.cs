/// <summary>
/// Player states.
/// </summary>
public enum playerStates
{
	IDLE,  // Reposo
	FOLLOWING,  // Sigue
	ATTACKING, // Ataca
	PUZZLE, // Esta resolviendo puzzle
	JUMPING, // Salta
	WAIT,  // Espera
	DYING, // Se esta muriendo caida
	DIE, // Se ha muerto
	JUMPINGTOATTACK // Salta para atacar
}
