using UnityEngine;

/// <summary>
/// Katana of the pepino soldiers. In hand it follows the hand bone and cuts through dmgCapsule;
/// released (on death or reset) it loses its kinematic body and falls where it is.
/// </summary>
public class katanaPepinoController : MonoBehaviour {

	public weaponDamageBehaviour dmgCapsule;
	// Bone that holds the katana; the katana's first parent when not set.
	public Transform hand;

	private Vector3 handLocalPosition;
	private Quaternion handLocalRotation;
	private bool stored;

	void Awake() {
		storeHandPose();
		if (dmgCapsule == null) {
			dmgCapsule = GetComponentInChildren<weaponDamageBehaviour>();
		}
	}

	private void storeHandPose() {
		if (stored) {
			return;
		}
		if (hand == null) {
			hand = transform.parent;
		}
		handLocalPosition = transform.localPosition;
		handLocalRotation = transform.localRotation;
		stored = true;
	}

	/// <summary>
	/// true puts the katana back in the hand, kinematic; false drops it free, unable to hurt.
	/// </summary>
	public void setHand(bool value) {
		storeHandPose();
		Rigidbody body = GetComponent<Rigidbody>();

		if (value) {
			if (hand != null) {
				transform.parent = hand;
				transform.localPosition = handLocalPosition;
				transform.localRotation = handLocalRotation;
			}
			if (body != null) {
				body.isKinematic = true;
				body.velocity = Vector3.zero;
			}
		} else {
			transform.parent = null;
			if (body != null) {
				body.isKinematic = false;
			}
			if (dmgCapsule != null) {
				dmgCapsule.force = 0;
				Collider c = dmgCapsule.GetComponent<Collider>();
				if (c != null) {
					c.enabled = false;
				}
			}
		}
	}
}
