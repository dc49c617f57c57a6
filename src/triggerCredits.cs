/*
 * On any trigger entry, shows o and swaps source1 and the voice for source2.
 */
using UnityEngine;

public class triggerCredits : MonoBehaviour {
	public GameObject o;
	public GameObject source1;
	public GameObject source2;
	public GameObject voice;

	void OnTriggerEnter(){
		o.SetActive(true);
		source1.SetActive(false);
		voice.SetActive(false);
		source2.SetActive(true);
	}

}
