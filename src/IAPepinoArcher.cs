using UnityEngine;

/// <summary>
/// Archer enemy: stays at range, shoots arrows, and fires a push when a player gets within
/// doPushDistance. Its state moves between FLEE and ATTACKING.
/// </summary>
public class IAPepinoArcher : IABase {
	
	public GameObject arrowSource;
	//Distancia a la que el enemigo para de atacar a distancia
	public float shootStoppingDistance = 5;
	public float pushDistance = 5;
	//Distancia a la que el enemigo hace el escudo
	public float doPushDistance = 2;
	//Tiempo de espera de ataque
	public float timeWaitAttack = 6;
	//Tiempo de espera entre posiciones
	public float timeWaitChangePosition = 4;
	public GameObject pushGO;
	public bool nextPosition=true;
	//Sirve para que el topo sólo cambie de posición después del disparo
	public float offsetAttack=2;
	public Transform arrowPosition;
	//Controla que el arco no sigue al enemigo tras el disparo
	public float offsetChangePosition;
	public float timeVisiblePlayer;
	//Tiempo para no resetear el escudo de golpe
	public float timeResetPush=3;
	public float timeResetPushAux;
	//Si está haciendo escudo
	public bool doPush;
	//Tiempo en cambio de puntos
	public float timeNextPosition = 10;
	//Tiempo en cambio de puntos
	public float timeNextPositionAux;
	//Tiempo para hacer el escudo
	public float timeDoPush = 3;
	//Tiempo para hacer el escudo
	public float timeDoPushAux;
	//Tiempo para comprobar la distancia
	public float timeElegirPunto = 5;
	//Tiempo para comprobar la distancia
	public float timeElegirPuntoAux;
	//Comprueba si el enemigo está buscando al jugador
	public bool lookingFor=true;
	public GameObject arrow;
	public bool shootArrow;
	public bool lockRotation;
	//tiempo mínimo entre target
	public float timeLookTarget = 1;
	//tiempo mínimo entre target
	public float timeLookTargetAux;

	public override void Start (){
		base.Start ();
		isLooking = true;
		enemieSeen=false;
		shootArrow = false;
		timeAttackAux = 0;
		patrolIndex=0;
		peso = 0;
		// If patrolPoints is null or empty, no destination is set here. flee and attacking still
		// index patrolPoints later.
		if (patrolPoints != null && patrolPoints.Count > 0) {
			nav.SetDestination (patrolPoints [0].transform.position);
		} 
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();

	}

	void LateUpdate(){
		// The arrow follows the bow socket only until ShootArrow sets shootArrow. After that the
		// arrow moves by itself.
		if (arrow != null && !shootArrow) {
			arrow.transform.position = arrowPosition.position;
			arrow.transform.rotation = arrowPosition.rotation;
		}
	}

	//En huida, si el jugador está más cerca de un umbral muy bajo se para y dispara,
	//sino comprueba si el jugador está lejos, en caso afirmativo busca al jugador y le persigue,
	//en casso contrario busca la casilla más alejada y huye de ella al mismo tiempo que comprueba si el player está visible
	public override void flee(){
		//para
		if (this.isInAttack) {
			// While an attack animation runs the agent is held still. setInAttack, driven by the
			// animation, clears the flag again.
			actualSpeed = 0;
			this.nav.Stop ();
			return;
		}

		actualSpeed = 1.5f;

		// The push can only be re-armed timeResetPush seconds after the last one. For example, a
		// push at t=10 with timeResetPush=3 allows the next after t=13.
		if (Time.time > timeResetPush + timeResetPushAux && doPush) {
			doPush = false;
		}

		// On reaching a flee point, turn and shoot from there. timeAttackAux=0.5 lets the
		// early-game shot condition in attacking fire straight away.
		if (nav.hasPath && nav.remainingDistance <= 2) {
			nextPosition = true;
			offsetChangePosition = Time.time;
			state = enemieState.ATTACKING;
			lookingFor = true;
			actualSpeed = 0;
			nav.Stop ();
			timeAttackAux = 0.5f;
		}
		 
		lookingForTargetFromMinDistance ();
		if (distanceToTarget () < doPushDistance) {
			if (!doPush) {
				pushDefence ();
				nextPosition = false;
			}
		} else if (distanceToTarget () >= shootStoppingDistance + 0.5f) {
			lookingForTargetFromMinDistance ();
			// lookingFor is false only when a raycast has just seen a player, so the archer
			// attacks only with a clear line of sight.
			if (!lookingFor) {
				nextPosition = false;
				doPush = false;
				offsetChangePosition = Time.time;
				timeVisiblePlayer = Time.time;
				state = enemieState.ATTACKING;
				timeAttackAux = 0.5f;
			}
			
		} else if(Time.time > timeElegirPunto + timeElegirPuntoAux){
			float farthestDistance = 0;
			int farthestIndex = 0;
			for(int i=0; i<patrolPoints.Count; i++){
				if(farthestDistance < Vector3.Distance(patrolPoints[i].transform.position, target.transform.position)){
					farthestDistance = Vector3.Distance(patrolPoints[i].transform.position, target.transform.position);
					farthestIndex=i;
				}
			}
			nav.Stop();
			nav.ResetPath ();
			nav.SetDestination(patrolPoints[farthestIndex].transform.position);
			timeElegirPuntoAux = Time.time;
		}
	}

	//Si el jugador está cerca ejecuta su ataque a distancia, en caso contrario avanza hacia el jugador,
	//si se cumple el tiempo de espera sale de esta condición
	public override void attacking(){
		if (this.isInAttack) {
			actualSpeed = 0;
			this.nav.Stop ();
			return;
		}
		anim.SetFloat ("speed", nav.velocity.sqrMagnitude);

		Debug.DrawLine(eyes.transform.position, eyes.transform.position + (eyes.transform.forward * this.viewDistance), Color.blue);

		// A player counts as visible for offsetAttack seconds after the last sighting. For
		// example, with offsetAttack=2, a sighting at t=7 stays valid until t=9.
		if (offsetAttack > Time.time - timeVisiblePlayer) {
			lookingForTargetFromMinDistance ();

			offsetChangePosition = Time.time;

			if (!lockRotation) {
				if (this.target == null) {
					SelectTarget ();
				}
				if (this.target == null) {
					return;
				}

				Vector3 pos = new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z);
				this.transform.LookAt (pos);
			} else if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot arrow")) {
				lockRotation = false;
			}

			// Too close to shoot, so flee to the next patrol point. The index wraps to 0 after the
			// last point.
			if (distanceToTarget () < shootStoppingDistance) {
				
				state = enemieState.FLEE;
				if (nextPosition) {
					nextPosition = false;
					this.patrolIndex++;
					if (this.patrolIndex > this.patrolPoints.Count - 1) {
						this.patrolIndex = 0;
					}
				}
				timeNextPositionAux = Time.time;
				nav.SetDestination (this.patrolPoints [this.patrolIndex].transform.position);


			} else if (Time.time > timeAttackAux + timeWaitAttack || (Time.time < timeWaitAttack && timeAttackAux > 0)) {
				// Dead or dying players are never shot.
				if(target.GetComponent<basePlayerController>().state != playerStates.DYING && target.GetComponent<basePlayerController>().state != playerStates.DIE){

					this.anim.SetTrigger ("shoot");
					Vector3 pos = new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z);
					this.transform.LookAt (pos);
					timeAttackAux = Time.time;
					this.setInAttack(1);
				}
			}
		} else {
			lookingForTargetFromMinDistance();
			// The archer relocates only after losing sight of players, after the position wait,
			// and after the attack cooldown.
			if (lookingFor && Time.time > offsetChangePosition + timeWaitChangePosition && Time.time > timeAttackAux + timeWaitAttack) {
				state = enemieState.FLEE;
				if (nextPosition) {
					nextPosition = false;
					this.patrolIndex++;
					if (this.patrolIndex > this.patrolPoints.Count - 1) {
						this.patrolIndex = 0;
					}
				}
				nav.SetDestination (this.patrolPoints [this.patrolIndex].transform.position);
			}
		}
	}

	//Método que se llamará cuando pase un tiempo desde que vio a un enemigo
	public override void patrol(){ 
		state = enemieState.ALERT;
	}

	//Busca a los jugadores, ve el más cercano y le ataca a él,sólo ataca a jugadores vivos
	private void lookingForTarget(){

		if (Time.time > timeLookTargetAux + timeLookTarget) {
			lookingFor = true;
			RaycastHit onionHit, broccoliHit;
			float onionDistance = 0;
			eyes.transform.LookAt (onionTarget.transform.position + correction);
			Debug.DrawLine (eyes.transform.position, eyes.transform.position + (eyes.transform.forward * this.viewDistance), Color.red);
			// Layer 23 is removed from the mask, so the ray ignores that layer.
			int layerMask = 1 << 23;
			// Bit shift the index of the layer (23) to get a bit mask
			layerMask = ~layerMask;
			// Does the ray intersect any objects excluding the player layer
			if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out onionHit, viewDistance, layerMask)) {
				// An arrow blocking the ray ends the whole check, and timeLookTargetAux is not
				// refreshed, so the check runs again next frame.
				if (onionHit.transform.name.Contains ("Arrow")) {
					return;
				}
				if (onionHit.collider.tag == "player" && onionHit.collider.gameObject == onionTarget) {
					timeVisiblePlayer = Time.time;
					lookingFor = false;
					onionDistance = Vector3.Distance (this.transform.position, onionTarget.transform.position);
					if (onionBaseController.state != playerStates.DYING && onionBaseController.state != playerStates.DIE) {
						target = onionTarget;
					}
				}
			}
			eyes.transform.LookAt (broccoliTarget.transform.position + correction);
			Debug.DrawLine (eyes.transform.position, eyes.transform.position + (eyes.transform.forward * this.viewDistance), Color.red);
			if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out broccoliHit, viewDistance, layerMask)) {
				if (broccoliHit.collider.tag == "player" && broccoliHit.collider.gameObject == broccoliTarget) {
					timeVisiblePlayer = Time.time;
					lookingFor = false;
					float broccoliDistance = Vector3.Distance (this.transform.position, broccoliTarget.transform.position);
					// Here broccoliTarget wins only if it is farther than onionTarget. onionDistance stays
					// 0 when onion is unseen, so a visible broccoli then always wins.
					if (broccoliDistance > onionDistance && broccoliBaseController.state != playerStates.DYING && broccoliBaseController.state != playerStates.DIE) {
						target = broccoliTarget;
					}
				}
			}
			timeLookTargetAux = Time.time;
		}
	}

	/// <summary>
	/// Same as lookingForTarget, but it picks the nearer visible living player. onionDistance starts at
	/// 1000, so a visible broccoli wins when onion is unseen.
	/// </summary>
	private void lookingForTargetFromMinDistance(){
		if (Time.time > timeLookTargetAux + timeLookTarget) {
			lookingFor = true;
			RaycastHit onionHit, broccoliHit;
			float onionDistance = 1000;
			eyes.transform.LookAt (onionTarget.transform.position + correction);
			Debug.DrawLine (eyes.transform.position, eyes.transform.position + (eyes.transform.forward * this.viewDistance), Color.red);
			int layerMask = 1 << 23;
			// Bit shift the index of the layer (23) to get a bit mask
			layerMask = ~layerMask;
			// Does the ray intersect any objects excluding the player layer
			if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out onionHit, viewDistance, layerMask)) {
				if (onionHit.transform.name.Contains ("Arrow")) {
					return;
				}
				if (onionHit.collider.tag == "player" && onionHit.collider.gameObject == onionTarget) {
					lookingFor = false;
					timeVisiblePlayer = Time.time;
					if (onionBaseController.state != playerStates.DYING && onionBaseController.state != playerStates.DIE) {
						onionDistance = Vector3.Distance (this.transform.position, onionTarget.transform.position);
						target = onionTarget;
					}
				}
			}
			eyes.transform.LookAt (broccoliTarget.transform.position + correction);
			Debug.DrawLine (eyes.transform.position, eyes.transform.position + (eyes.transform.forward * this.viewDistance), Color.red);
			if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out broccoliHit, viewDistance, layerMask)) {
				if (broccoliHit.collider.tag == "player" && broccoliHit.collider.gameObject == broccoliTarget) {
					lookingFor = false;
					timeVisiblePlayer = Time.time;
					float broccoliDistance = Vector3.Distance (this.transform.position, broccoliTarget.transform.position);
					if (broccoliDistance < onionDistance && broccoliBaseController.state != playerStates.DYING && broccoliBaseController.state != playerStates.DIE) {
						target = broccoliTarget;
					}
				}
			}
			timeLookTargetAux = Time.time;
		}
	}
	//Cambia a modo ataque cuando ve un enemigo
	public override void sawEnemie(){
		enemieSeen = true;
		state = enemieState.ATTACKING;
		timeVisiblePlayer = Time.time;
		anim.SetBool ("attack",true);
	}

	public override void sawEnemieGroup(){
		SelectTarget ();
		enemieSeen = true;
		state = enemieState.FLEE;
		timeVisiblePlayer = Time.time;
	}

	//Cuando le dañan cambia a modo ataque
	public override void damage (damageStruct d){
		this.timeWaitReceiveDamageAux = Time.time;
		this.anim.SetTrigger ("damage");
		base.damage (d);
		this.anim.SetTrigger ("idle");
		// A held arrow that has not been shot is still parented to the archer by the name Unity
		// gives the clone. It is destroyed so it is not left behind after the hit.
		if (this.transform.Find ("Arrow(Clone)")) {
			Destroy (this.transform.Find ("Arrow(Clone)").gameObject);
		}
		if (!enemieSeen) {
			sawEnemie ();
		}
		changeTargetWhenDamaged (d.parent);
	}

	public override void pushed (Vector3 dir){
		base.pushed (dir);
	}


	//Hace el escudo cuando se ejecuta
	public void pushDefence(){
		Vector3 pos = new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z);
		this.transform.LookAt (pos);
		this.anim.SetTrigger ("push");
		doPush = true;
		timeResetPushAux = Time.time;
		// Resetting timeElegirPuntoAux delays the next flee-point choice, so the archer does not
		// run off in the middle of a push.
		timeElegirPuntoAux = Time.time;
		this.setInAttack(1);
	}


	public override void Die(GameObject killer = null){
		GameObject.Destroy (GameObject.Instantiate (targetDeath, transform.position,transform.rotation), 4);
		base.Die (killer);
	}

	public void NewEvent(){}

	/// <summary>
	/// Called from animation events, which pass an int. 1 sets the flag and any other value clears
	/// it.
	/// </summary>
	public void setInAttack(int value){
		if (value == 1) {
			this.isInAttack = true;
		} else {
			this.isInAttack = false;
		}
	}

	/// <summary>
	/// Animation event. The new arrow is parented to the archer so it moves with it until
	/// ShootArrow detaches it.
	/// </summary>
	public void TakeArrow(){
		arrow = Instantiate (arrowSource, arrowPosition.position, Quaternion.identity);
		arrow.GetComponent<Arrow>().padre = gameObject;
		arrow.GetComponent<Arrow> ().transform.parent = transform;
		shootArrow = false;
	}

	/// <summary>
	/// Animation event. 1 enables the push trigger and anything else disables it. The push
	/// direction is taken from the archer's current facing.
	/// </summary>
	public void pushTrigger(int activateTrigger){
		pushGO.SetActive (activateTrigger == 1);
		pushGO.GetComponent<pushTriggerArcherController>().dir = this.transform.forward;
	}

	public void ShootArrow(){
		shootArrow = true;
		if (arrow != null) {
			arrow.GetComponent<Arrow> ().Shoot ();
			arrow.GetComponent<Arrow> ().transform.parent = null;
		}
	}

	/// <summary>
	/// Animation event. It fixes the facing and gives the arrow its aim point before release.
	/// target must not be null.
	/// </summary>
	public void LockRotation(){
		lockRotation = true;
		transform.LookAt (target.transform);
		if (arrow != null) {
			arrow.GetComponent<Arrow> ().SetPositionShoot (target.transform.position);
		}
	}

}
