/*
 * Plays a looping sound through a virtual audio source from Start; playFx and playFxLoop set the
 * clip and loop flag and start playback only when nothing is playing, while stopFx stops the
 * underlying source.
 */
using UnityEngine;


//Script que controla el comportamiento de la cascada de agua

public class waterfall : MonoBehaviour
{
    public VirtualAudioSource_NormalizedMultiSources realAudio;
    public Object audioClip;
    private void Start(){
        playFxLoop(audioClip);
    }

    public void playFx(Object o)
    {
        // A non-null argument that is not an AudioClip throws at this cast.
        realAudio.mySource.clip = (AudioClip)o;
        realAudio.mySource.loop = false;
        if (!realAudio.isPlaying)
        {
            realAudio.Play();
        }
    }

    public void playFxLoop(Object o)
    {
        realAudio.mySource.clip = (AudioClip)o;
        realAudio.mySource.loop = true;
        if (!realAudio.isPlaying)
        {
            realAudio.Play();
        }
    }

    public void stopFx()
    {
        realAudio.mySource.Stop();
        realAudio.mySource.loop = false;
    }
}
