/*
 * Sends a "damage" message to trigger colliders this hit volume touches, credited to the player
 * from gameManager.getPlayer(false). Enemies and bosses take force plus 2 in ProMode with a 0.4
 * push along the player's facing. Players take plain force with 0.2, unless this volume's parent
 * is tagged player.
 */
using UnityEngine;

public class pushTriggerController : MonoBehaviour {

	public GameObject parent;
	public Vector3 dir;
	public int force;

	// Use this for initialization
	void Start () {
		parent = gameManager.getPlayer (false);
	}

	void OnTriggerEnter(Collider other) {
		if(other.isTrigger){
			if (other.tag == "enemie" || other.tag=="boss") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.4f), SendMessageOptions.DontRequireReceiver);
			} else if (other.tag == "player" && this.transform.parent.tag !="player") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force , (parent.transform.forward.normalized)* 0.2f), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
