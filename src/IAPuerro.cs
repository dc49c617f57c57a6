/*
 * Runs a boss enemy that fights at three distance bands, blocks some hits instead of taking them,
 * and reports its life to GUIBossLifeScript. Attack cooldowns share timeAttackAux, which each
 * attack sets to the current time plus its own pause, so the next attack waits timeAttack plus
 * that pause. Damage either opens a timed block or applies base damage, and a blocked hit only
 * pushes it back. Die slows time to a tenth and freezes the boss through defeated, and endDefeat
 * restores time and hides it.
 */
using UnityEngine;

public class IAPuerro : IABase {

	public weaponDamageBehaviour weaponL, weaponR, weaponStick;

	public bool blocking = false;
	public float timeBlocking = 1;
	public float timeBlockingAux = 0;

	public float sleepSimple = 3;
	public float sleepHard = 4;
	public float sleepArea = 6;

	public float distSimple = 3;
	public float distHard = 4;
	public float distArea = 6;
	public float distOne, distTwo, distToTarget;

	public float timeChangeState = 15;
	public float timeChangeStateAux;

	public bool wasPushing = false;
	public bool isFirstHit = true;
	public Transform lookAtDamage;

	public override void Start (){
		base.Start ();
		changeWeapon (0);
		this.nav.stoppingDistance = 3;
		SelectTarget ();
		// The target chosen by SelectTarget is replaced by player one at start.
		target = gameManager.instance.playerOne.gameObject;
		timeChangeStateAux = Time.time;
	}

	public bool defeated = false;
	public override void Update () {
		if (defeated) {
			return;
		}
		base.Update ();
		// wasPushing is cleared once the base push has ended.
		if (wasPushing && pushed_bool == false) {
			wasPushing = false;
		}

		// The block ends at timeBlockingAux. With level 0, rolls 0 to 4 then switch to ATTACKING.
		if (blocking && Time.time > timeBlockingAux) {
			blocking = false;
			this.anim.SetTrigger ("cancelBlock");
			this.anim.ResetTrigger ("block");
			this.anim.ResetTrigger ("attack");
			this.anim.ResetTrigger ("hardAttack");
			this.anim.ResetTrigger ("areaAttack");
			if (Random.Range (0, 10) + level <= 4) {
				state = enemieState.ATTACKING;
			}
		}
		if (blocking) {
			transform.LookAt (target.transform.position);
		}
	}

	public override void idle(){
		base.idle ();
	}

	public override void alert(){
		transform.LookAt (target.transform.position);

		if (!blocking) {
			distOne = Vector3.Distance (gameManager.instance.playerOne.transform.position, transform.position);
			distTwo = Vector3.Distance (gameManager.instance.playerTwo.transform.position, transform.position);
			// The target here is whichever player is farther away, and distToTarget holds the
			// larger distance.
			target = distOne > distTwo ? gameManager.instance.playerOne.gameObject : gameManager.instance.playerTwo.gameObject;
			distToTarget = (distOne > distTwo) ? distOne : distTwo;


			if (distToTarget < distSimple) {
				if (Time.time > timeAttack + timeAttackAux && Random.Range (0, 10) + level > 5) {
					this.anim.SetTrigger ("attack");
					timeAttackAux = Time.time + sleepSimple;
				}
			}

			if (distToTarget < distArea) {
				if (Time.time > timeAttack + timeAttackAux && Random.Range (0, 10) + level > 3) {
					this.anim.SetTrigger ("areaAttack");
					timeAttackAux = Time.time + sleepArea;
				}
			}
		}
	}

	public override void attacking(){
		if (blocking) {
			//conseguimos un efecto warrior mientras contraatacamos
			transform.LookAt (lookAtDamage);
			actualSpeed = 0;
		}

		distOne = Vector3.Distance (gameManager.instance.playerOne.transform.position, transform.position);
		distTwo = Vector3.Distance (gameManager.instance.playerTwo.transform.position, transform.position);
		distToTarget = (distOne <= distTwo) ? distOne : distTwo;

		if (!blocking) {
			// With distHard 4: over 4 it chases, 3.2 to 4 gives a hard attack, 1.2 to 3.2 an area
			// attack, and below that both close triggers fire. Beyond distHard during cooldown no
			// branch matches but the last, so it stands and faces the target.
			if (distanceToTarget () > distHard && Time.time > timeAttack + timeAttackAux && !blocking) {
				nav.SetDestination (target.transform.position);
				actualSpeed = 1;
			} else if (distanceToTarget () < distHard && distanceToTarget () > distHard * 0.8f) {
				nav.Stop ();
				nav.ResetPath ();
				actualSpeed = 0;
				if (Time.time > timeAttack + timeAttackAux) {
					
					transform.LookAt (target.transform.position);
					this.anim.SetTrigger ("hardAttack");
					// Example: a hard attack at t=10 with sleepHard 4 allows the next attack after
					// 14 plus timeAttack.
					timeAttackAux = Time.time + sleepHard;
				}
			} else if (distanceToTarget () < distHard * 0.8f && distanceToTarget () > distHard * 0.3f) {
				if (Time.time > timeAttack + timeAttackAux) {
					nav.Stop ();
					nav.ResetPath ();
					actualSpeed = 0;
					transform.LookAt (target.transform.position);
					this.anim.SetTrigger ("areaAttack");
					timeAttackAux = Time.time + sleepSimple;
				}
			} else {
				nav.Stop ();
				nav.ResetPath ();
				actualSpeed = 0;
				transform.LookAt (target.transform.position);
				if (Time.time > timeAttack + timeAttackAux) {
					transform.LookAt (target.transform.position);
					this.anim.SetTrigger ("attack");
					this.anim.SetTrigger ("areaAttack");
					timeAttackAux = Time.time + sleepSimple;
				}
			}
		}

		// Every timeChangeState seconds it stops and clears its path once.
		if (Time.time > timeChangeState + timeChangeStateAux){
			timeChangeStateAux = Time.time;
			nav.Stop ();
			nav.ResetPath ();
			actualSpeed = 0;
		}
	}

	public override void sawEnemie(){
		isLooking = false;

		base.sawEnemie ();
		state = enemieState.ATTACKING;

		distOne = Vector3.Distance (gameManager.instance.playerOne.transform.position, transform.position);
		distTwo = Vector3.Distance (gameManager.instance.playerTwo.transform.position, transform.position);
		
		target = distOne <= distTwo ? gameManager.instance.playerOne.gameObject : gameManager.instance.playerTwo.gameObject;
		distToTarget = (distOne > distTwo) ? distOne : distTwo;

		timeChangeStateAux = Time.time;
		// The boss life bar is shown with the current values when combat begins.
		GUIBossLifeScript.setBossLife (totalLife, actualLife);
	}

	public override void damage (damageStruct d){
		if (defeated) {
			return;
		}
		// Each hit brings the next attack 0.5 to 1 second sooner.
		timeAttackAux -= Random.Range(0.5f,1f);
		actualSpeed = 0;
		d.dir = d.dir * 0.5f;
		// At level 0 a random block happens on rolls 8 to 9. Once blocking, every hit is blocked
		// until the block ends.
		if (Random.Range (0, 10) + level > 7 || blocking) {
			lookAtDamage = d.parent.transform;
			this.transform.LookAt (d.parent.transform);
			this.anim.SetTrigger ("block");
			// Only the first blocked hit sets the end time, so further hits do not extend the
			// block.
			if(blocking==false){
				timeBlockingAux = Time.time + timeBlocking;
			}
			blocking = true;
			pushed (d.dir);
		} else {
			if (isFirstHit) {
				isFirstHit = false;
				// Runs once per activation, since setActive resets isFirstHit.
				gameManager.subirDeNivel (3);
			}
			// Unblocked hits always push the boss.
			d.push = true;
			base.damage (d);
			GUIBossLifeScript.damage (d.dmg);
			nav.Stop ();
			nav.ResetPath ();
			wasPushing = true;
			distOne = Vector3.Distance (gameManager.instance.playerOne.transform.position, transform.position);
			distTwo = Vector3.Distance (gameManager.instance.playerTwo.transform.position, transform.position);

			target = distOne <= distTwo ? gameManager.instance.playerOne.gameObject : gameManager.instance.playerTwo.gameObject;
			distToTarget = (distOne > distTwo) ? distOne : distTwo;
		}

	}

	public override void Die(GameObject killer = null){
		defeated = true;
		gameManager.instance.endingCombat = true;
		// Time stays at a tenth of normal speed until endDefeat sets it back to 1.
		Time.timeScale = 0.1f;

		// killer must carry a basePlayerController, as its mode is read. The kill counts for
		// player one if it matches, otherwise for player two.
		basePlayerController player = killer.GetComponent<basePlayerController> ();
		playerNumber playNum = player == gameManager.instance.playerOne ? playerNumber.PLAYER_ONE : playerNumber.PLAYER_TWO;
		enemiesCount.add( type, playNum, player.mode);
		GUIBossLifeScript.die ();
		this.anim.SetTrigger ("defeat");
	}

	/// <summary>
	/// The base setActive is not called. This only toggles the animator, rearms the first-hit level
	/// change, and caches a parent PatrolBean if one exists.
	/// </summary>
	public override void setActive (bool active){
		if (this.anim != null) {
			this.anim.enabled = active;
		}
		isFirstHit = true;

		if (this.transform.parent != null &&  this.transform.parent.GetComponent<PatrolBean> () != null) {
			this.patrolPadre = this.transform.parent.GetComponent<PatrolBean>();
		}
	}

	public void changeWeapon(int change){
		// A value of 1 shows the left weapon and hides the right and the stick; any other value
		// does the reverse.
		weaponL.transform.parent.gameObject.SetActive(change==1);
		weaponR.transform.parent.gameObject.SetActive(!(change==1));
		weaponStick.transform.parent.gameObject.SetActive(!(change==1));
	}

	public void setCanDamageEdge(int damage){
		// The flags are cleared first so they reflect only the current animator state. The
		// "unblockable" tag also makes the hit hard.
		weaponR.isHard = false;
		weaponR.isUnblockable = false;
		weaponL.isHard = false;
		weaponL.isUnblockable = false;
		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("hard")) {
			weaponR.isHard = true;
			weaponL.isHard = true;
		}
		if(anim.GetCurrentAnimatorStateInfo(0).IsTag("unblockable")){
			weaponR.isHard = true;
			weaponR.isUnblockable = true;
			weaponL.isHard = true;
			weaponL.isUnblockable = true;
		}
		weaponR.force = damage;
		// The weapon objects stay active only while damage is positive.
		weaponR.gameObject.SetActive(damage>0);
		weaponL.force = damage;
		weaponL.gameObject.SetActive(damage>0);
	}

	public void setCanDamageStick(int damage){
		weaponStick.force = damage;
		weaponStick.gameObject.SetActive(damage>0);
	}

	public void endDefeat(){
		Time.timeScale = 1;
		lvlManagerController.ActivateObjects (this.transform.gameObject, true);
		// Deactivates itself after lvlManagerController is told to activate objects for it.
		this.gameObject.SetActive (false);
	}
}
