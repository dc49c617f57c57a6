using UnityEngine;

public class objVolumeController : MonoBehaviour {
	AudioSource s;
	// Use this for initialization
	void Start () {
		s = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Copied every frame so changes to the setting take effect at once.
		s.volume = Loader.currentSettings.fxVolume;
	}
}
