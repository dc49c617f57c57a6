/*
 * Shows this object only when both allCollectibles and gameCompleted are set.
 */
using UnityEngine;

public class btnShowController2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive (Loader.currentSettings.allCollectibles && Loader.currentSettings.gameCompleted);
	}
}
