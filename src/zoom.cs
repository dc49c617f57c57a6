/// <summary>
/// Four zoom levels from CLOSER to FAR; CLOSER is the zero default.
/// </summary>
public enum zoom
{
	CLOSER,
	CLOSE,
	MEDIUM,
  FAR
}
