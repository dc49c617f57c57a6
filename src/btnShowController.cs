using UnityEngine;

public class btnShowController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This button is only visible after the game has been completed.
		gameObject.SetActive (Loader.currentSettings.gameCompleted);
	}
}
