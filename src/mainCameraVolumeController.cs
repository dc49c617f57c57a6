using UnityEngine;

public class mainCameraVolumeController : MonoBehaviour {
	AudioSource s;
	// Use this for initialization
	void Start () {
		s = GetComponent<AudioSource> ();
		// Music volume comes only from the settings and is not scaled by the listener volume.
		s.ignoreListenerVolume = true;
	}
	
	// Update is called once per frame
	void Update () {
		s.volume = Loader.currentSettings.musicVolume;
	}
}
