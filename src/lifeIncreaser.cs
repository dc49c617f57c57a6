/*
 * Inner pickup of a life orb. When a human-controlled player touches it, it heals that player by
 * the parent orb's lifeValue, heals a human partner too, and spawns particles on the player. It
 * then destroys the whole orb.
 */
using UnityEngine;

public class lifeIncreaser : MonoBehaviour {
	
	lifeOrbOuterSphere outer;
	public Vector3 positionShoot;
	
	void OnEnable(){
		positionShoot=transform.position+(transform.forward*-2);
		// Requires a parent with the outer-sphere component, which supplies the heal amount and
		// particle prefab.
		outer=transform.parent.GetComponent<lifeOrbOuterSphere>();
	}
	void OnTriggerEnter(Collider other){
		if(other.tag=="player"&&other.gameObject.GetComponent<basePlayerController>().mode!=controllingMode.IA){
			basePlayerController pl=other.GetComponent<basePlayerController>();
			if(pl.state!=playerStates.DYING&&pl.state!=playerStates.DIE){
				other.gameObject.GetComponent<interfaceLife>().increaseActualLife(outer.lifeValue);
				if(pl.otherPlayer.mode!=controllingMode.IA){
					pl.otherPlayer.increaseActualLife(outer.lifeValue);
				}
				GameObject instPs= Instantiate(outer.particles, other.transform.position, Quaternion.identity) as GameObject;
				instPs.transform.parent=other.transform;
			}
			// The orb is removed even when the touching player is dying, in which case no healing
			// happens.
			Destroy(transform.parent.gameObject);
		}
	}
	
}
