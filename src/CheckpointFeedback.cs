using UnityEngine;

/// <summary>
/// Sign on a side-scrolling checkpoint. The first time a hero reaches it, it lights up (litObject,
/// by default its first child, switches on) and its sound plays. Later visits do nothing.
/// </summary>
public class CheckpointFeedback : MonoBehaviour {

	public bool activated;
	public GameObject litObject;
	public AudioClip sound;

	void Start() {
		if (litObject == null && transform.childCount > 0)
			litObject = transform.GetChild(0).gameObject;
		if (litObject != null)
			litObject.SetActive(activated);
	}

	public void activate() {
		if (activated) {
			return;
		}
		activated = true;
		if (litObject != null)
			litObject.SetActive(true);
		AudioSource source = GetComponent<AudioSource>();
		if (source != null) {
			if (sound != null)
				source.clip = sound;
			source.Play();
		}
	}
}
