using UnityEngine;

/// <summary>
/// One blow: who struck it (parent), how much life it takes (dmg) and the knockback vector (dir).
/// push says whether the receiver is knocked back by dir; hard and unblockable describe the blow
/// (a heavy hit that knocks down, and one that a block does not stop).
/// </summary>
public struct damageStruct {

	public GameObject parent;
	public int dmg;
	public Vector3 dir;
	public bool push;
	public bool hard;
	public bool unblockable;

	// Soft blows (three arguments) push by default, as the melee triggers expect.
	public damageStruct(GameObject parent, int dmg, Vector3 dir, bool push = true, bool hard = false, bool unblockable = false) {
		this.parent = parent;
		this.dmg = dmg;
		this.dir = dir;
		this.push = push;
		this.hard = hard;
		this.unblockable = unblockable;
	}
}
