using UnityEngine;

/// <summary>
/// Life and knockback shared by heroes and enemies. A blow takes life, can push, and kills at
/// less than 1 life; a kill by a hero is counted for the enemy's type.
/// </summary>
public class interfaceLife : externalActivationInterface {

	public int actualLife;
	public int totalLife;

	// Hit effect; loaded from prefabs/particles when none is set.
	public GameObject particlesDamage;

	// Knockback: pushDirection is consumed by the owner's Update while pushed_bool lasts (until
	// timePushAux), or while in damage for a hard push.
	public Vector3 pushDirection;
	public bool pushed_bool;
	public bool hardpushed_bool;
	public float timePushAux;
	public float timePush = 1f;

	/// <summary>
	/// Heals without going over totalLife (when totalLife is set).
	/// </summary>
	public void increaseActualLife(int value) {
		actualLife += value;
		if (totalLife > 0 && actualLife > totalLife) {
			actualLife = totalLife;
		}
	}

	/// <summary>
	/// Takes d.dmg, shows the hit, pushes along d.dir when d.push, and dies below 1 life with the
	/// striker as killer. Blows on something already without life are ignored.
	/// </summary>
	public virtual void damage(damageStruct d) {
		if (actualLife <= 0) {
			return;
		}
		actualLife -= d.dmg;

		if (d.dmg > 0) {
			if (particlesDamage == null)
				particlesDamage = (GameObject)Resources.Load("prefabs/particles");
			if (particlesDamage != null) {
				GameObject p = Instantiate(particlesDamage, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
				Destroy(p, 3f);
			}
		}

		if (d.push) {
			pushed(d.dir);
		}

		if (actualLife < 1) {
			actualLife = 0;
			Die(d.parent);
		}
	}

	/// <summary>
	/// Soft knockback for timePush seconds.
	/// </summary>
	public virtual void pushed(Vector3 dir) {
		pushDirection = dir;
		pushed_bool = true;
		timePushAux = Time.time + timePush;
	}

	/// <summary>
	/// Hard knockback: replaces any soft push and lasts while the owner is in damage.
	/// </summary>
	public void pushedHard(Vector3 dir) {
		pushDirection = dir;
		pushed_bool = false;
		hardpushed_bool = true;
	}

	/// <summary>
	/// Leaves life at 0. An enemy killed by a hero counts for that hero in enemiesCount.
	/// </summary>
	public virtual void Die(GameObject killer = null) {
		actualLife = 0;
		pushed_bool = false;

		IABase enemy = this as IABase;
		if (enemy != null && killer != null) {
			basePlayerController player = killer.GetComponent<basePlayerController>();
			if (player != null) {
				playerNumber slot = (gameManager.instance != null && player == gameManager.instance.playerTwo) ? playerNumber.PLAYER_TWO : playerNumber.PLAYER_ONE;
				enemiesCount.add(enemy.type, slot, player.mode);
			}
		}
	}

	/// <summary>
	/// Clears pending triggers and goes back to IDLE.
	/// </summary>
	public virtual void resetAnimator() {
		Animator a = GetComponent<Animator>();
		if (a == null) {
			return;
		}
		foreach (AnimatorControllerParameter p in a.parameters) {
			if (p.type == AnimatorControllerParameterType.Trigger) {
				a.ResetTrigger(p.name);
			}
		}
		a.Play("IDLE");
	}
}
