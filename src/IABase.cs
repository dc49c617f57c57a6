using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base enemy AI: state machine, sight and nearness detection of both heroes, group combat through
/// the patrol and combat manager, pushes and reset.
/// </summary>
public class IABase : interfaceLife {

	#region comun
	public Material materialOriginal;
	protected IABase initialState;
	public enemieState state;

	public GameObject target;
	[HideInInspector]
	public GameObject onionTarget,broccoliTarget;
	[HideInInspector]
	public basePlayerController onionBaseController,broccoliBaseController;

	[HideInInspector]
	public GameObject eyes;

	public GameObject targetDeath;

	[HideInInspector]
	public bool isLooking;

	public List<GameObject> patrolPoints;
	[HideInInspector]
	public int patrolIndex;


	[HideInInspector]
	public NavMeshAgent nav;
	public bool debeMorir;
	public float fov;
	public float viewDistance;
	public float timeWait;


	internal float timeWaitAux;

	public float timeAttack;
	internal float timeAttackAux;

	public float angle;
	//Podemos atacar o no.

	public bool canAttack;
	[HideInInspector]
	public bool canDamage = false;
	public bool waitForAttackPatrol;
	public bool hasPatrol;

	protected float _actualSpeed;
	public enemieType type;
	public RaycastHit hit;
	protected bool _enemieSeen,_stopped,_doCombo;
	public int level;
	[HideInInspector]
	public bool isInAttack;
	[HideInInspector]
	public bool isDodging;

	public float patrolStoppingDistance = 0.5f;
	public float attackStoppingDistance = 5.0f;

	[HideInInspector]
	public Animator anim;

	protected float timeSelectTargetAux;


	public PatrolBean patrolPadre;

	public float attackDistance = 2f;

	public float walkSpeed = 0.1f;
	public float runSpeed = 0.5f;

	public float radiusEnemy = 0.5f;

	[HideInInspector]
	public bool canMove = true;

	[HideInInspector]
	protected Vector3 correction = Vector3.up * 0.925f;
	[HideInInspector]
	public float distanceChangeTarget = 5f;
	public float timeSelectTarget = 4f;

	public float timeWaitReceiveDamage = 1;
	public float timeWaitReceiveDamageAux;


	public int peso;

	public bool isSeleccionado;


	public basePlayerController pjSelecciona;
	[HideInInspector]
	public bool firstAttack = true;
	public enemieState firstState;

	public bool isLookPathIncomplete = true;

	public float stoppingDistanceNoCascar = 1.5f;
	public Quaternion firstRotation;


	#endregion


	/// <summary>
	/// Speed is kept the same in the agent and the animator; assign through this property, not the
	/// field.
	/// </summary>
	public float actualSpeed{
		get { return _actualSpeed; }
		set {
			_actualSpeed = value;
			nav.speed = value;
			anim.SetFloat("speed",value);
		}
	}
	
	public bool enemieSeen{
		get { return _enemieSeen; }
		set {
			_enemieSeen = value;

			anim.SetBool("alarm",value);
		}
	}

	/// <summary>
	/// Stopping sets speed to zero; resuming always goes back to walking speed, not running.
	/// </summary>
	public bool stopped{
		get { return _stopped; }
		set {
			_stopped = value; 
			anim.SetBool("waitInPoint",value);
			
			actualSpeed = value ? 0f : walkSpeed;		
			
		}
		
	}
	
	public bool doCombo{
		get { return _doCombo; }
		set { _doCombo = value; anim.SetBool("doCombo",value);}
	}


	/// <summary>
	/// Keeps the starting state and rotation so reset can bring them back.
	/// </summary>
	void Awake() {
		firstState = state;
		firstRotation = transform.rotation;
		initialState = this;
		anim = GetComponent<Animator> ();
		nav = GetComponent<NavMeshAgent>();
		// Also finds the patrol parent, which must exist before Start runs.
		setActive (active);
		onionTarget = gameManager.instance.playerOne.gameObject;
		broccoliTarget = gameManager.instance.playerTwo.gameObject;
		onionBaseController = onionTarget.GetComponent<basePlayerController>();
		broccoliBaseController = broccoliTarget.GetComponent<basePlayerController>();

		anim.enabled = true;
	}

	// Use this for initialization
	public virtual void Start () {
		onionTarget = gameManager.instance.playerOne.gameObject;
		broccoliTarget = gameManager.instance.playerTwo.gameObject;
		nav = GetComponent<NavMeshAgent> ();
		anim = GetComponent<Animator> ();
		nav.stoppingDistance = 0.5f;

		// A patrol overrides the state set in the inspector.
		if (hasPatrol) {
			patrolIndex = 0;
			nav.SetDestination (patrolPoints [patrolIndex].transform.position);
			state = enemieState.PATROL;
		}
		doCombo = false;
		actualSpeed = 0;	
		// Enemies that begin attacking join combat at once without seeing anyone.
		if (state == enemieState.ATTACKING) {
			sawEnemie();
		}
	}

	// Update is called once per frame
	public virtual void Update () {
#if UNITY_EDITOR
		if(Input.GetKey(KeyCode.N)) {
			Die();
		}
#endif
		// The order of checks matters: sleeping, cinematic and stopped enemies do nothing, and a
		// handler may switch to STOPPED mid frame, so that is checked again.
		if (!active) {
			return;
		}
		if (lvlManagerController.isInCinematic) {
			return;
		}
		if(state == enemieState.STOPPED) {
			return;
		}

		switch (state) {
		case enemieState.IDLE:
			idle();
			break;
		case enemieState.ALERT:
			alert();
			break;
		case enemieState.WAIT:
			wait ();
			break;
		case enemieState.PATROL:
			patrol ();
			break;
		case enemieState.ATTACKING:
			attacking ();
			break;
		case enemieState.FLEE:
			flee ();
			break;
		case enemieState.WAITDYING:
			waitDying();
			break;
		case enemieState.WAITPATH:
			waitPath();
			break;
		case enemieState.STOPPED:
			break;
		default:
			break;
		}
		if(state == enemieState.STOPPED) {
			return;
		}

		if(isLooking && !enemieSeen) {
			lookFor();
		
		}
		// A push fades out over its time window: each frame a part of it is removed and the rest
		// moves the enemy.
		if(pushed_bool) {
			if(Time.time > timePushAux) pushed_bool = false;
			else{
				pushDirection = Vector3.Lerp(pushDirection,Vector3.zero,Time.deltaTime * 3f);
				transform.position += pushDirection * Time.deltaTime * 3.0f;
			}
		}

	}

	public virtual void idle() {

	}

	public virtual void wait() {
		
	}

	public virtual void patrol() {
		
	}

	public virtual void alert() {

		lookFor ();
	}

	public virtual void waitPath() {

		actualSpeed = 0;
		// If the target is near but has no path, the enemy only turns to face it; otherwise the
		// patrol is reported to the combat manager.
		if (target != null && distanceToTarget() < 20 && isLookPathIncomplete) {
			transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
		}
		else {
			combatManager.setPatrullaWaittingPath(patrolPadre);
		}

	}

	public virtual void waitDying() {

	}

	public virtual void attacking () {
		// Targets are chosen again only every timeSelectTarget seconds, and not in the first
		// seconds of the game.
		if (Time.time > timeSelectTargetAux + timeSelectTarget && Time.time > timeSelectTarget) {
			if(patrolPadre != null) {
				SelectTarget();
				timeSelectTargetAux = Time.time;
			}
				
		}
	}

	public virtual void flee() {

	}

	/// <summary>
	/// Both heroes are checked every call. A hero is seen when inside half the fov and the first
	/// raycast hit, with layer 23 ignored, is a player on layer 11. Anyone within 5 units is
	/// noticed whatever the angle.
	/// </summary>
	public virtual void lookFor() {
		//Detecta a los dos players a la vez. Es mas natural
		eyes.transform.LookAt (onionTarget.transform.position + correction);
		Debug.DrawLine (eyes.transform.position, eyes.transform.position + eyes.transform.forward * viewDistance, Color.red);
		Debug.DrawLine (transform.position, transform.position + transform.forward * viewDistance, Color.green);
		angle = Vector3.Angle (transform.forward, eyes.transform.forward);
		if(angle < fov/2) {
			LayerMask mask = 1 << 23;
			mask =~ mask;
			if (Physics.Raycast(eyes.transform.position,eyes.transform.forward,out hit,viewDistance,mask)) {
				if(hit.collider.tag == "player" && hit.transform.gameObject.layer == 11) {
					if(patrolPadre == null) {
						target = hit.collider.gameObject;
						sawEnemie();
					}
					else{
						sawEnemieCombatManager(onionTarget);
					}
				}		
			}			
		}
		eyes.transform.LookAt (broccoliTarget.transform.position + correction);
		Debug.DrawLine (eyes.transform.position, eyes.transform.position + eyes.transform.forward * viewDistance, Color.red);
		Debug.DrawLine (transform.position, transform.position + transform.forward * viewDistance, Color.green);
		angle = Vector3.Angle (transform.forward, eyes.transform.forward);
		if(angle < fov/2) {
			LayerMask mask = 1 << 23;
			mask =~ mask;
			if (Physics.Raycast(eyes.transform.position,eyes.transform.forward,out hit,viewDistance,mask)) {
				if(hit.collider.tag == "player" && hit.transform.gameObject.layer == 11) {
					if(patrolPadre == null) {
						target = hit.collider.gameObject;
						sawEnemie();
					}
					else{
						sawEnemieCombatManager(broccoliTarget);
					}
				}		
			}			
		}
		float distanceVision = 5f;
		float distOnion = Vector3.Distance(transform.position,onionTarget.transform.position);
		float distBroccoli = Vector3.Distance(transform.position,broccoliTarget.transform.position);
		// If both are near, onion is chosen.
		if(distOnion <= distanceVision || distBroccoli <= distanceVision) {
			if(patrolPadre == null) {
				target = distOnion <= distanceVision ? onionTarget : broccoliTarget;
				sawEnemie();
			}
			else{
				sawEnemieCombatManager(distOnion <= distanceVision ? onionTarget : broccoliTarget);
			}
		}
	}
	/// <summary>
	/// If enemie has a patrol and a complete path to the target, makes the patrol attack it.
	/// </summary>
	public void sawEnemieCombatManager(GameObject target){
		// Only starts patrol combat when a complete NavMesh path exists; archers still attack
		// without a path since they shoot from range.
		if (patrolPadre != null && patrolPadre.state != patrolState.attacking) {			
			audioManager.startCombat();
			NavMeshPath path = new NavMeshPath();
			nav.CalculatePath(target.transform.position, path);
			if(path.status == NavMeshPathStatus.PathComplete) {
				enemieSeen = true;
				patrolPadre.setEnemiesAttacking(target);
			}
			else {
				enemieSeen = false;
				if (GetType () == typeof(IAPepinoArcher)) {
					enemieSeen = true;
					sawEnemie();
				}
			}
		}
	}
	
	/// <summary>
	/// If enemie has patrol gets combatmanager reference and changes children states,
	/// else, add onto combatManager enemies list.
	/// </summary>
	public virtual void sawEnemie() {
		
		enemieSeen = true;
		
		// Patrol members wake the whole patrol once; lone enemies join the combat manager list.
		if (patrolPadre != null && patrolPadre.state != patrolState.attacking) {
			audioManager.startCombat();
			patrolPadre.setEnemiesAttacking();
		} else if (patrolPadre == null) {
			combatManager.addEnemies (this);
		}
	}	
	
	public virtual void sawEnemieGroup() {

	}

	/// <summary>
	/// Puts the outline materials back and clears selection before the base death, so no hero keeps
	/// a dead target.
	/// </summary>
	public override void Die(GameObject killer = null){
		isSeleccionado = false;
		pjSelecciona = null;
		foreach (Transform child in transform) {
			if(child.tag == "PintarOutline") {
				child.GetComponent<Renderer>().material =  child.parent.GetComponent<IABase>().materialOriginal;
			}
		}
		if (patrolPadre != null) {
			combatManager.deleteEnemy(this);
		}
		base.Die (killer);
		if (killer != null && killer.GetComponent<basePlayerController> () != null) {
			
			killer.GetComponent<basePlayerController> ().enemigoMaterial = null;
		}
		// Enemies that are not meant to die for good are only hidden, so reset can bring them
		// back.
		if (!debeMorir)
			gameObject.SetActive (false);
		else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Only lone enemies pick their own target: the nearer hero when none is set, and later the
	/// other hero once the current one is farther than distanceChangeTarget.
	/// </summary>
	public void SelectTarget() {
		if (patrolPadre == null) {
			//Si el target es null, porque se le han apagado el generador del spawner, lo ponemos como...
			//si tuviera target.
			if(target == null) {
				if(Vector3.Distance(onionTarget.transform.position,transform.position) <= Vector3.Distance(broccoliTarget.transform.position,transform.position)) {
					target = onionTarget;
				}
				else  {
					target = broccoliTarget;
				}
			}
			else {
				if(!firstAttack && Vector3.Distance(target.transform.position,transform.position) > distanceChangeTarget) {
					if (target == onionTarget) {
						target = broccoliTarget;
					} else {
						target = onionTarget;
					}
				}
				
			}
		}
	}

	public float distanceToTarget() {
		if (target == null) {
			// A large value so a missing target counts as out of every range.
			return 100000;
		}
		else {
			return Vector3.Distance (target.transform.position, transform.position);
		}
	}

	/// <summary>
	/// Sleeping enemies stop animating and turn off every child collider so they cannot be hit.
	/// </summary>
	public override void setActive(bool active)
	{
		base.setActive (active);

		// Cuando se duerme al enemigo, no se sigue actualizando su animator
		if (anim != null)
		{
			anim.enabled = active ;
		}
		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach (Collider col in cols) {
			col.enabled = active;
		}

		if (transform.parent != null && transform.parent.GetComponent<PatrolBean>() != null) {
			patrolPadre = transform.parent.GetComponent<PatrolBean>();
		}
	}

	/// <summary>
	/// Being hit by the other hero swaps the target and asks the combat manager to regroup.
	/// </summary>
	public void changeTargetWhenDamaged(GameObject golpeador) {
		if (target != null && target != golpeador) {
			if (target == onionTarget) {
				target = broccoliTarget;
			} else {
				target = onionTarget;
			}
			combatManager.aumentaTiempoReorganizar(0);
		}

	}

	/// <summary>
	/// Restores life, state and rotation and puts the patrol back to idle; position is not restored
	/// here.
	/// </summary>
	public virtual void reset() {
		if (nav!= null && nav.isActiveAndEnabled && nav.isOnNavMesh) {
			nav.Stop();
		}
		target = null;
		isLooking = true;
		enemieSeen = false;
		isInAttack = false;
		actualLife = totalLife;
		state = firstState;
		transform.rotation = firstRotation;
		if (patrolPadre != null) {
			patrolPadre.state = patrolState.idle;
		}

	}

	public void Stop() {
		state = enemieState.STOPPED;
		actualSpeed = 0;
		nav.Stop();
		nav.speed = 0;
		anim.SetFloat ("speed", 0);
	}

	public void setToAlert() {
		state = enemieState.ALERT;
		actualSpeed = 0;
		nav.Stop();
		nav.speed = 0;
		anim.SetFloat ("speed", 0);
	}
}
