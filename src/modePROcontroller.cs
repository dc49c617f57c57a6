using UnityEngine;

/// <summary>
/// In scenes named with "LEVEL" this is set once at start; in other scenes it follows the setting
/// every frame.
/// </summary>
public class modePROcontroller : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName.Contains("LEVEL")){
			GetComponent<Renderer>().enabled = Loader.currentSettings.playingPRO;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!Application.loadedLevelName.Contains("LEVEL")){
			GetComponent<Renderer>().enabled = Loader.currentSettings.playingPRO;
		}
	}
}
