using UnityEngine;

/// <summary>
/// Hit zone of a hand weapon (nunchakus, katanas, sickles, kunai, edges). The owner's animation
/// events set force (0 switches it off). A hero's weapon hurts enemies and bosses; anyone
/// else's hurts the heroes, with a hard blow (knock down) when isHard, which a blocking onion
/// still stops unless isUnblockable.
/// </summary>
public class weaponDamageBehaviour : MonoBehaviour {

	public int force;
	public bool isHard;
	public bool isUnblockable;
	public float pushForce = 0.2f;

	// Owner of the weapon; when not set, the nearest interfaceLife up the hierarchy.
	public GameObject parent;

	// The same body is hit once per swing even when it has several colliders.
	protected GameObject lastHit;
	protected float lastHitTime = -100f;
	public float timeBetweenHits = 0.3f;

	protected void OnEnable() {
		lastHit = null;
	}

	protected void OnTriggerEnter(Collider other) {
		if (force <= 0) {
			return;
		}
		GameObject owner = getOwner();
		if (owner == null || other.gameObject == owner) {
			return;
		}
		if (other.gameObject == lastHit && Time.time < lastHitTime + timeBetweenHits) {
			return;
		}

		if (owner.GetComponent<basePlayerController>() != null) {
			// Heroes' blows land on the enemies' hit triggers, like the other hero triggers.
			if (other.isTrigger && (other.tag == "enemie" || other.tag == "boss")) {
				registerHit(other.gameObject);
				other.gameObject.SendMessage("damage", new damageStruct(owner, force + (gameManager.ProMode ? 2 : 0), getPushDir(owner, other)), SendMessageOptions.DontRequireReceiver);
			}
		} else if (other.tag == "player") {
			registerHit(other.gameObject);
			hitPlayer(owner, other);
		}
	}

	protected void registerHit(GameObject target) {
		lastHit = target;
		lastHitTime = Time.time;
	}

	/// <summary>
	/// Hard blows knock the hero down; an onion blocking a blockable blow takes it as a soft one,
	/// so the block stops it.
	/// </summary>
	protected virtual void hitPlayer(GameObject owner, Collider other) {
		damageStruct d = new damageStruct(owner, force, getPushDir(owner, other), true, isHard, isUnblockable);
		onionController onion = other.GetComponent<onionController>();
		bool blocked = onion != null && onion.isBlocking && !isUnblockable;
		if (isHard && !blocked) {
			other.gameObject.SendMessage("hardDamaged", d, SendMessageOptions.DontRequireReceiver);
		} else {
			other.gameObject.SendMessage("damage", d, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Flat push from the owner towards the one hit.
	/// </summary>
	protected virtual Vector3 getPushDir(GameObject owner, Collider other) {
		Vector3 dir = other.transform.position - owner.transform.position;
		dir.y = 0;
		if (dir == Vector3.zero) {
			dir = owner.transform.forward;
		}
		return dir.normalized * pushForce;
	}

	public GameObject getOwner() {
		if (parent == null) {
			Transform t = transform;
			while (t != null) {
				if (t.GetComponent<interfaceLife>() != null) {
					parent = t.gameObject;
					break;
				}
				t = t.parent;
			}
		}
		return parent;
	}
}
