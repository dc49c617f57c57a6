/// <summary>
/// Colours, with NONE last.
/// </summary>
public enum EColor
{
	BLUE,    // Azul
	YELLOW,  // Amarillo
	RED,     // Rojo
	GREEN,	 // Verde
	NONE	// Ninguno
}
