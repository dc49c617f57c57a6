/// <summary>
/// Enemy AI states.
/// </summary>
public enum enemieState
{
	IDLE,  // Reposo
	WAIT,  // Espera
	PATROL, // Patrulla
	ALERT, // Alerta
	ATTACKING,// Ataca
	FLEE, // huye
	WAITDYING, // Espera para morir
	WAITPATH, // Espera a que se actualice la AI
	STOPPED
}
