/*
 * Hit volume that sends a "damage" message to the first enemy, boss or player trigger collider it
 * touches, then disables itself, so each activation lands one hit. Damage is force plus 2 in
 * ProMode; the push along parent's facing is 0.1 for enemies and 0.2 for players. Players are
 * skipped when the volume's parent is tagged player.
 */
using UnityEngine;

public class soryukenTriggerController : MonoBehaviour {

	public GameObject parent;
	public Vector3 dir;
	public int force;
  public Quaternion initRotation ;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			// Reapplying initRotation each frame keeps the volume's world orientation fixed while
			// its parent turns.
			this.transform.rotation = initRotation; 
	}

	void OnTriggerEnter(Collider other) {
		if(other.isTrigger){
			if (other.tag == "enemie" || other.tag=="boss") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.1f),SendMessageOptions.DontRequireReceiver);
				this.gameObject.SetActive (false);
			} else if (other.tag == "player" && this.transform.parent.tag !="player") {
				other.gameObject.SendMessage ("damage", new damageStruct (parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.2f),SendMessageOptions.DontRequireReceiver);
				this.gameObject.SetActive (false);
			}
		}
	}
}
