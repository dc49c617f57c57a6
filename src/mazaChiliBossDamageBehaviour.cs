using UnityEngine;

/// <summary>
/// Mace of the chili boss. IAChiliBoss sets force and the swing: the spinning area swing throws
/// heroes outward from the boss, the heavy swing throws them along its facing (both hard and
/// unblockable), and the normal swing is hard but can be blocked.
/// </summary>
public class mazaChiliBossDamageBehaviour : weaponDamageBehaviour {

	public bool isArea;
	public bool isNormal;

	public float empujeArea = 0.5f;
	public float empujeHard = 0.8f;
	public float empujeNormal = 0.3f;

	protected override Vector3 getPushDir(GameObject owner, Collider other) {
		Vector3 dir;
		if (isArea) {
			dir = other.transform.position - owner.transform.position;
			dir.y = 0;
			return dir.normalized * empujeArea;
		}
		dir = owner.transform.forward;
		dir.y = 0;
		return dir.normalized * (isNormal ? empujeNormal : empujeHard);
	}
}
