/*
 * Loops a clip from Start, using this object's virtual audio source when none is assigned. playFx
 * plays a clip once and only starts it when nothing is playing. stopFx stops the underlying source
 * and clears looping.
 */
using UnityEngine;

public class audioAutoPlay : MonoBehaviour {

    public AudioClip audio;

    [HideInInspector]
    public VirtualAudioSource_PanByListenerIndex realAudio;
   

	// Use this for initialization
	void Start () {
        if (realAudio == null)
            realAudio = GetComponent<VirtualAudioSource_PanByListenerIndex>();

        playFxLoop(audio);

	}
	
    public void playFx(Object o)
    {
        realAudio.mySource.clip = (AudioClip)o;
        realAudio.mySource.loop = false;
        if (!realAudio.isPlaying)
            realAudio.Play();
    }

    public void playFxLoop(Object o)
    {
        realAudio.mySource.clip = (AudioClip)o;
        realAudio.mySource.loop = true;
        realAudio.Play();
    }

    public void stopFx()
    {
        realAudio.mySource.Stop();
        realAudio.mySource.loop = false;
    }
}
