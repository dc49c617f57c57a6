using UnityEngine;

/// <summary>
/// Mace of the chili monster. IAChili sets force and the kind of swing: the area swing is soft
/// and blockable and throws heroes away from the chili; the heavy swing is hard and
/// unblockable and throws them along the chili's facing.
/// </summary>
public class mazaChiliDamageBehaviour : weaponDamageBehaviour {

	public float empujeArea = 0.3f;
	public float empujeHard = 0.5f;

	protected override Vector3 getPushDir(GameObject owner, Collider other) {
		if (isHard) {
			Vector3 forward = owner.transform.forward;
			forward.y = 0;
			return forward.normalized * empujeHard;
		}
		Vector3 dir = other.transform.position - owner.transform.position;
		dir.y = 0;
		return dir.normalized * empujeArea;
	}
}
