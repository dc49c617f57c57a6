/*
 * Drives a melee enemy wielding a katana. It patrols between points, and once alerted it chases
 * its target and picks random attacks whose strength scales with level. The attack cooldown, the
 * combo flag and the isInAttack and damage flags are shared across attacking, attack, damage and
 * the setter methods, which switch hits and movement on and off by integer flags. While attacking,
 * a set waitForAttackPatrol makes it only follow and face the target.
 */
using UnityEngine;

public class IAPepinoBase : IABase {
	public bool muere;
	public katanaPepinoController katana;


	public override void Start (){
		base.Start ();
		// The agent is fetched again here, so nav is this object's NavMeshAgent even if the base
		// set something else; patrolling later overrides the stopping distance.
		this.attackStoppingDistance = attackDistance;
		this.nav = GetComponent<NavMeshAgent> ();
		this.nav.stoppingDistance = stoppingDistanceNoCascar;
		peso = 1;
		if (this.hasPatrol) {
			this.patrolIndex = 0;
			// When hasPatrol is set, patrolPoints must hold at least one point, as index 0 is read
			// directly.
			nav.SetDestination (patrolPoints [patrolIndex].transform.position);
			state = enemieState.PATROL;
			actualSpeed = walkSpeed;
			this.nav.stoppingDistance = patrolStoppingDistance;
		}
		this.doCombo = false;
		SelectTarget ();
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();
		if (muere) {
			// While muere stays set, the enemy sends itself a damage message every frame until
			// something stops it; DontRequireReceiver avoids an error if no damage handler
			// answers.
			gameObject.SendMessage ("damage", new damageStruct (this.gameObject, 10, Vector3.zero * 0.2f, true, true, false), SendMessageOptions.DontRequireReceiver);
		}
	}
	//comprueba si ha llegado a un punto de patrulla y se queda parado x segundos
	public override void patrol(){
		// stopped makes the arrival time record once per point, so the timeWait pause counts from
		// the first frame within patrolStoppingDistance.
		if (nav.remainingDistance <= patrolStoppingDistance && !stopped) {
			stopped = true;
			timeWaitAux = Time.time;
		}
		if (Time.time > timeWait + timeWaitAux && stopped) {
			stopped = false;
			this.patrolIndex++;
			// Wraps the index back to the first point after the last.
			if (this.patrolIndex > this.patrolPoints.Count - 1) {
				this.patrolIndex = 0;
			}
			nav.SetDestination (patrolPoints [patrolIndex].transform.position);
			actualSpeed = walkSpeed;

		}
	}
	//persigue y ataca al enemigo
	public override void attacking(){
		if (isInAttack || !active) {
			return;
		}
		base.attacking ();
		// In this mode it only shadows the target: it stops and faces it under 5 units, runs
		// beyond 12, walks in between, and never reaches the attack logic below.
		if (waitForAttackPatrol) {
			nav.SetDestination (target.transform.position);
			if (distanceToTarget () < 5f) {
				actualSpeed = 0f;
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			} else if (distanceToTarget () > 12) {
				actualSpeed = runSpeed;
			} else {
				actualSpeed = walkSpeed;
			}
			return;
		}
		if (target != null && target.GetComponent<basePlayerController> ().state != playerStates.DYING && target.GetComponent<basePlayerController> ().state != playerStates.DIE) {
			
			if (distanceToTarget () > nav.stoppingDistance) {
				nav.SetDestination (target.transform.position);
				if (distanceToTarget () > 3) {
					actualSpeed = runSpeed;
				} else {
					 actualSpeed = walkSpeed;
				}
				
			} else {
				nav.Stop ();
				nav.ResetPath ();
				actualSpeed = 0;
			}
			if (distanceToTarget () < attackDistance) {
				canAttack = false;
				if (Time.time > timeAttackAux + timeAttack) {
					canAttack = true;
				}

				// Random.Range with ints returns 0 to 9, so at level 0 an attack goes ahead on
				// rolls 4 to 9, six times in ten.
				if (canAttack && Random.Range (0, 10) + level > 3) {

					int hitIndex = 1;
					int rnd = Random.Range (0, 10);
					// Worked example at level 0: roll 9 gives hit 3; roll 6 flips doCombo and
					// gives hit 2; roll 3 clears doCombo and gives hit 1.
					if (rnd + level >= 8) {
						hitIndex = 3;
					} else {
						if (!doCombo && (rnd + level > 3)) {
							doCombo = true; 
						} else {
							doCombo = false;
						}
						if (rnd + level >= 5) {
							hitIndex = 2;
						}

					}
					attack (hitIndex);
				}	
			}
		}
	
	}
	//Si ha visto un enemigo ataca al jugador, y le llaman a los aliados si les escucha
	public override void sawEnemie(){
		base.sawEnemie ();
		if (nav.isActiveAndEnabled) {
			nav.ResetPath ();
			actualSpeed = 0;
			this.anim.SetTrigger ("alarm");
			this.nav.Stop ();
			this.nav.ResetPath ();
			state = enemieState.ATTACKING;
			this.nav.stoppingDistance = this.stoppingDistanceNoCascar;
			doCombo = false;
			this.hasPatrol = false;
		}
	}
	//igual pero para enemigos en grupo, ignora la función base
	public override void sawEnemieGroup(){
		this.actualSpeed = 0;
		this.anim.SetTrigger ("alarm");
		this.state = enemieState.ATTACKING;
		this.nav.stoppingDistance = this.stoppingDistanceNoCascar;
		this.doCombo = false;
		this.hasPatrol = false;
	}
	//rutina si ha sido golpeado, hace animación de golpeo y resetea ataques para evitar bugs
	public override void damage (damageStruct d){
		this.timeWaitReceiveDamageAux = Time.time;
		this.anim.SetTrigger ("damage");
		//rutina anti bugs
		this.anim.SetTrigger ("backToIdle");
		this.setCanDamage (0);
		this.setInAttack (0);
		actualSpeed = 0;
		base.damage (d);
		if (enemieSeen == false) {
			sawEnemie ();
		}
		changeTargetWhenDamaged (d.parent);
	}
	//empuje
	public override void pushed (Vector3 dir){
		base.pushed (dir);
	}

	//función para matar al enemigo
	public override void Die(GameObject killer = null){
		Destroy (Instantiate(targetDeath, this.transform.position,this.transform.rotation), 4);
		base.Die (killer);
		katana.setHand (false);
	}


	/// <summary>
	/// Ataque del enemigo, con un parámetro opcional para animación distinta.
	/// Si no hay parámetro por defecto usa el índice 0
	/// </summary>
	/// <param name="hitIndex">Índice de ataque</param>
	public void attack(int hitIndex=0){
		
		if(waitForAttackPatrol) {
			return;
		}
		if (this.anim.GetBool ("armed")) {
			
			nav.Stop ();
			nav.ResetPath ();
			this.anim.SetFloat ("speed", 0);
			transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			this.anim.SetTrigger ("hit" + hitIndex);
			this.canAttack = false;
			// With a combo pending, the next attack waits an extra 1.5 seconds beyond timeAttack.
			timeAttackAux = Time.time + (doCombo ? 1.5f : 0);
			if (hitIndex == 2 && doCombo) {
				doCombo = false;
			}
		} else {
			// An unarmed enemy plays the alarm animation instead of attacking.
			this.anim.SetTrigger ("alarm");
		}

	}
	//a parte de atacar también puede defenderse del ataque
	public void playerAttack(){
		if (isInAttack) {
			return;
		}
		int rnd = Random.Range (0, 10);
		// At level 0, rolls 8 to 9 dodge, 1 to 7 counterattack with hit 0, and 0 does nothing;
		// higher levels shift rolls toward dodging and away from countering.
		if (rnd + level >= 8) {
			this.dodge ();
		} else if (rnd - level >= 1) {
			attack (0);
		}
	}
	//utilidad de esquivar
	public void dodge(){
		if (distanceToTarget () < attackDistance) {
			transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));

			this.anim.SetTrigger ("block");
		} else if (enemieSeen == false) {
			sawEnemie ();
		}
	}

	public override void reset (){
		base.reset ();
		this.katana.setHand (false);
	}



	//funciones control de ataques y empujes

	public void setInAttack(int value){
		// Any change of attack state also clears firstAttack.
		firstAttack = false;
		if (value == 1) {
			this.isInAttack = true;
		} else {
			this.isInAttack = false;
		}
	}



	public void setDodging(bool value){
		this.isDodging = value;
	}

	public void setHandKatana(){
		this.katana.setHand(true);
	}

	public void setArmed(){
		this.anim.SetBool ("armed", true);
	}
	public void setCanMove(int value){
		if (value == 1) {
			this.canMove = true;
		} else {
			this.canMove = false;
		}
	}
	public void setCanDamage(int value){
		// The katana only hurts while its capsule collider is enabled, so 0 disables both the
		// collider and the force.
		katana.dmgCapsule.gameObject.GetComponent<Collider> ().enabled = value>0;
		katana.dmgCapsule.force = value;
		
	}
	public void cleanAttack(){
		setCanDamage (0);
		setInAttack (0);
	}

	public void playFx(Object o){
		realAudio.mySource.clip = (AudioClip)o;
		realAudio.mySource.loop = false;
		// The clip is swapped in every time, but playback starts only when nothing is already
		// playing.
		if(!realAudio.isPlaying){
			realAudio.Play ();
		}
	}
}
