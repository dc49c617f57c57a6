/*
 * Plays the attached AudioSource on every setActive call, true or false alike.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class audioFX : externalActivationInterface {

	public override void setActive (bool active)
	{
		base.setActive (active);
		GetComponent<AudioSource>().Play();
	}
}
