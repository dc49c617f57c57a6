/*
 * Turns on the audio source and subtitles when any collider enters.
 */
using UnityEngine;

public class startTrigger : MonoBehaviour {
	public GameObject source1;
	public GameObject subs;

	void OnTriggerEnter(){
		source1.SetActive(true);
		subs.SetActive(true);
	}
}
