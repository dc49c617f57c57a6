/// <summary>
/// Eleven enemy kinds; enemieTypeImg reuses four names, so their numeric values differ.
/// </summary>
public enum enemieType
{
	PEPINO1,  // Combat1
	ARQUERO,  // Arquero
	ACORAZADO, // Energumeno
	NABO, // Renacuajo
	RENEGADO1,
	RENEGADO2,
	CHILI,
	PUERRO,
	COLIFLOR,
	SHOGUN,
	CHILIBOSS
}
public enum enemieTypeImg
{
  PUERRO,
  COLIFLOR,
  SHOGUN,
  CHILIBOSS
}
