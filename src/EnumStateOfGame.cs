/// <summary>
/// Minigame progress states.
/// </summary>
public enum EnumStateOfGame 
{
	FAILED,  // Se ha fallado 
	SHOWING,  //Secuencia visible
	PLAYING,  //Jugando	
	FINISHED  // Se ha completado el minijuego
}
