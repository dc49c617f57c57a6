/*
 * Sends a "damage" message, without disabling itself, to each enemy, boss or player trigger
 * collider it enters. Every hit deals force plus 2 in ProMode, pushing enemies 0.4 and players 0.2
 * along parent's facing. Players are skipped when this volume's parent is tagged player.
 */
using UnityEngine;

public class wushuTriggerController : MonoBehaviour {

	public GameObject parent;
	public Vector3 dir;
	public int force;
	public Quaternion initRotation ;

	void OnTriggerEnter(Collider other) {
		if(other.isTrigger){
			if (other.tag == "enemie" || other.tag=="boss") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.4f),SendMessageOptions.DontRequireReceiver);
			} else if (other.tag == "player" && this.transform.parent.tag !="player") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.2f),SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
