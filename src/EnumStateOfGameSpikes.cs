/// <summary>
/// Two states for the spikes game: still PLAYING, or FINISHED.
/// </summary>
public enum EnumStateOfGameSpikes 
{
  PLAYING,
  FINISHED
}
