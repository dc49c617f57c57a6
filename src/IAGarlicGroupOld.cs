/*
 * Runs a group of four garlic bulbs that take turns fighting apart and fighting as one spinning
 * body. Through the inherited state machine, idle moves to WAIT, and while in WAIT the bulbs act
 * on their own. After timeUnification seconds, wait hides the bulbs, attaches them under this
 * transform and enters ATTACKING, where the group chases the target, spins and throws kunai. After
 * timeSeparate seconds, Separation gives each bulb an attack type and a patrol point and releases
 * it. Bulbs report back through ChangePosition, LowerAttack and Dead, and the static
 * IAGarlicOld.countUnification tells the group when all four are attached.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAGarlicGroupOld : IABase {

	/// <summary>
	/// Seconds spent apart before rejoining. The rejoin fires 0.25 s after this, and the vanish
	/// animation plays 1.2 s before it.
	/// </summary>
	public float	timeUnification			= 20f ;
	/// <summary>
	/// Seconds spent joined before splitting again, and also the delay before the first split after
	/// Start.
	/// </summary>
	public float	timeSeparate			= 6f ;
	
	public GameObject				kunaiSource;
	public Transform				kunaiPosition;
	public GameObject				kunai;
    /// <summary>
    /// Time of the last join or split; both phase timers count from it.
    /// </summary>
    public float timeUnificationAux;
	
	public GameObject[]				bulbGarlic					= new GameObject[4] ;
	/// <summary>
	/// Per-bulb records keyed by the bulb object and filled in Start from bulbGarlic; every lookup
	/// below uses one of those bulbs as the key.
	/// </summary>
	public Dictionary<GameObject, InfoGarlic>	garlics					= new Dictionary<GameObject, InfoGarlic>();
	/// <summary>
	/// Cleared by Dead, after which wait never rejoins the bulbs.
	/// </summary>
	public bool 		canBind						= true;
	
	public float		speed_turn					= 1000f ;
	/// <summary>
	/// Current spin rate in degrees per second, eased toward speed_turn while joined.
	/// </summary>
	public float		speed_aux					= 10f ;
	
	/// <summary>
	/// Bounds of the random delay, passed to each bulb, before it reappears at its patrol point.
	/// </summary>
	public float		timeMinTeletransport;
	public float		timeMaxTeletransport		= 6f ;
	
	public bool			shootKunai;
	public float		timeWaitAttack				= 0.18f;
	public float		timeWaitAttackAux;
	
	/// <summary>
	/// Stays true until wait has started the vanish animation, so Step_0_Unification runs once per
	/// separation; it is set back to true at each split.
	/// </summary>
	public bool			unification					= true;
	
	/// <summary>
	/// True while a spawned kunai is waiting to be thrown.
	/// </summary>
	public bool			ready;
	
	/// <summary>
	/// Group-side record of one bulb: its slot offset and rotation relative to the group, its
	/// chosen attack type and patrol-point index, and whether it is weakened. The static count
	/// gives increasing ids shared by all groups.
	/// </summary>
	public class InfoGarlic {
		public static int count = 0;
		public int					id ;
		public bool					lowerAttack	;
		public int					attackType ;
		public int					positionAttack ;
		public GameObject			garlic;
		public Quaternion			unificationRotation;
		public Vector3				unificationPosition;
		
		public InfoGarlic(GameObject go, Vector3 position, Quaternion rotation){
			this.id						= count++;
			this.attackType 			= 0;
			this.positionAttack 		= 0;
			this.garlic					= go;
			this.lowerAttack			= false;
			this.unificationPosition	= position;
			this.unificationRotation	= rotation;
			
		}
	}

	// Use this for initialization
	void Start (){
		foreach(GameObject item in this.bulbGarlic){
			// IAGarlicOld.Awake has already stored each bulb's local pose, and that pose becomes
			// its slot in the joined form.
			this.garlics.Add(item, new InfoGarlic(item, item.GetComponent<IAGarlicOld>().positionInGroup, item.GetComponent<IAGarlicOld>().rotationInGroup));
		}
		
		nav							= GetComponent<NavMeshAgent>() ;
		state						= enemieState.IDLE;
		nav.stoppingDistance		= attackDistance ;
		nav.enabled					= false ;

		// Starting the phase clock here makes the first split wait timeSeparate seconds.
		this.timeUnificationAux		= Time.time;
		this.timeAttackAux			= Time.time;
		SelectTarget();
		
	}
	
	// Update is called once per frame
	void Update (){
		base.Update();
	}
	
	public override void wait(){
		// Rejoin timeUnification + 0.25 s after the split; timeWaitAttackAux then holds back
		// movement for timeWaitAttack.
		if(canBind && Time.time > this.timeUnificationAux + this.timeUnification + 0.25f){
			Debug.Log("-------------------------- UNIFICATION -----------------------");
			state = enemieState.ATTACKING;
			this.timeUnificationAux	= Time.time;
			GetComponent<Collider>().enabled = true;
			Unification();
			nav.enabled								= true ;
			this.timeWaitAttackAux		= Time.time;
		}
		else if(canBind && Time.time > this.timeUnificationAux + this.timeUnification  - 1.2f && unification){
			foreach(GameObject item in this.bulbGarlic){
				this.garlics[item].garlic.GetComponent<IAGarlicOld>().Step_0_Unification();
			}
			this.unification = false;
		}
	}
	
	public override void idle(){

		// The second test is true while Time.time is below timeSeparate, so early in play the
		// group splits on its first idle frame.
		if(Time.time > this.timeUnificationAux + this.timeSeparate  || Time.time < this.timeSeparate){
			this.unification 						= true;
			state 										= enemieState.WAIT;
			this.timeUnificationAux						= Time.time;
			nav.enabled 								= false ;
			Separation();
		}
	}

	public override void attacking(){
		
		base.attacking();
		
		if(Time.time > this.timeUnificationAux + this.timeSeparate || Time.time < this.timeSeparate){
			Debug.Log("-------------------------- SEPARATION -----------------------");
			this.unification 							= true;
			GetComponent<Collider>().enabled 		= false;
			state = enemieState.WAIT;
			this.timeUnificationAux						= Time.time;
			// Resetting the shared counter lets the next join count the four bulbs from zero.
			IAGarlicOld.countUnification				= 0;
			nav.enabled 								= false ;
			Separation();
		}
		else{
			// Movement, spinning and throwing all wait until four bulbs have run
			// Step_2_Unification and timeWaitAttack has passed.
			if(Time.time > this.timeWaitAttackAux + this.timeWaitAttack && IAGarlicOld.countUnification == 4){
				if(this.distanceToTarget() > nav.stoppingDistance){
					nav.SetDestination (target.transform.position) ;
				}
				else{	
					this.firstAttack = false;
				}
			// In the last 0.6 s before a split, the spin eases toward zero; otherwise it eases
			// toward speed_turn.
			if((this.timeUnificationAux + this.timeSeparate) - Time.time < 0.6f){
				this.speed_aux =  Mathf.Lerp(this.speed_aux, 0f, Time.deltaTime);
			}
			else{

				this.speed_aux =  Mathf.Lerp(this.speed_aux, this.speed_turn, Time.deltaTime);
				}
			transform.Rotate (this.speed_aux * Vector3.up * Time.deltaTime);
				// Every timeAttack seconds a kunai is spawned. PrepareKunai leaves timeAttackAux
				// unchanged, so the next frame throws the kunai and restarts the timer.
				if(Time.time > this.timeAttackAux + timeAttack){
					if(this.ready){
						this.Shoot();
					}
					else{
						this.PrepareKunai();
					}
				}
			}

		}
	}

	public void Shoot(){
		this.ShootKunai();
		this.timeAttackAux = Time.time;
	}
	
	public void Unification(){
		foreach(GameObject item in this.bulbGarlic){
			this.garlics[item].garlic.GetComponent<IAGarlicOld>().Step_1_Unification();
		}
		
		// Step_1 has already detached every bulb, so moving the group does not drag them along.
		// Setting the group to the leader's position minus its stored offset keeps the leader in
		// place at its slot, and Step_2 then snaps the other bulbs around it.
		this.transform.position = this.bulbGarlic[0].transform.position - this.garlics[this.bulbGarlic[0]].unificationPosition;
		this.transform.rotation = Quaternion.identity;
		
		foreach(GameObject item in this.bulbGarlic){
			this.garlics[item].garlic.GetComponent<IAGarlicOld>().Step_2_Unification(this.transform, this.bulbGarlic[0]);
		}

        // While joined, the bulb colliders are off, and the group collider enabled in wait is used
        // instead.
        foreach (GameObject item in this.bulbGarlic)
        {
            item.GetComponent<CapsuleCollider>().enabled = false;
        }
	}
	
	public void Separation(){
		// Each attack type is capped at three. For example, if three bulbs roll ranged,
		// rangedCount reaches 3 and the fourth is forced to melee. A weakened bulb becomes melee
		// unless the other three already are, and a lone bulb is ranged.
		int meleeCount = 0, rangedCount = 0;
		foreach(GameObject item in this.bulbGarlic){
			InfoGarlic garlic = 	this.garlics[item];
			if(this.bulbGarlic.Length == 1) garlic.attackType = 1;
			else if(this.garlics[item].lowerAttack && this.bulbGarlic.Length > meleeCount + 1) garlic.attackType = 0;
			else if(rangedCount > 2) garlic.attackType = 0;
			else if(meleeCount > 2) garlic.attackType = 1;
			else garlic.attackType = Random.Range(0,2);
			
			if(garlic.attackType == 1) rangedCount++;
			else if(garlic.attackType == 0) meleeCount++;
			
			int index;
			bool indexTaken;
			// Draws indices until one matches none of the four bulbs' current indices, including
			// this bulb's own. All records start at 0, so index 0 is excluded at first.
			// patrolPoints needs more entries than the indices in use, or the loop never ends.
			do{
				index = Random.Range(0, this.patrolPoints.Count);
				if(index == this.garlics[this.bulbGarlic[0]].positionAttack) indexTaken = true;
				else if(index == this.garlics[this.bulbGarlic[1]].positionAttack) indexTaken = true;
				else if(index == this.garlics[this.bulbGarlic[2]].positionAttack) indexTaken = true;
				else if(index == this.garlics[this.bulbGarlic[3]].positionAttack) indexTaken = true;
				else indexTaken = false;
			}while(indexTaken);
			
			
			garlic.positionAttack = index;
			// The teleport delay is drawn from timeMinTeletransport to timeMaxTeletransport.
			garlic.garlic.GetComponent<IAGarlicOld>().ActiveFreeMovement(garlic.attackType, patrolPoints[garlic.positionAttack].transform.position, Random.Range(timeMinTeletransport, timeMaxTeletransport));
		}
        foreach (GameObject item in this.bulbGarlic)
        {
            item.GetComponent<CapsuleCollider>().enabled = true;
        }


	}
	
	/// <summary>
	/// Called by a bulb to relocate; picks a free point in the same way as Separation and keeps the
	/// bulb's attack type.
	/// </summary>
	public void ChangePosition(GameObject go){
		InfoGarlic garlic = this.garlics[go];
		
		int index;
		bool indexTaken;
		
		do{
			index = Random.Range(0, this.patrolPoints.Count);
			if(index == this.garlics[this.bulbGarlic[0]].positionAttack) indexTaken = true;
			else if(index == this.garlics[this.bulbGarlic[1]].positionAttack) indexTaken = true;
			else if(index == this.garlics[this.bulbGarlic[2]].positionAttack) indexTaken = true;
			else if(index == this.garlics[this.bulbGarlic[3]].positionAttack) indexTaken = true;
			else indexTaken = false;
		}while(indexTaken);
		
		garlic.positionAttack = index;
		go.GetComponent<IAGarlicOld>().ActiveFreeMovement(garlic.attackType, patrolPoints[garlic.positionAttack].transform.position, Random.Range(timeMinTeletransport, timeMaxTeletransport));
	}
	
	/// <summary>
	/// Called from a bulb's Die. It stops future rejoining, and the group is destroyed once it has
	/// at most one child.
	/// </summary>
	public void Dead(){
	
			this.canBind = false;
			
			if(this.transform.childCount <= 1){

				Destroy(gameObject);
			}

	}
	
	/// <summary>
	/// Called when a bulb is down to 1 life, so Separation will prefer melee for it.
	/// </summary>
	public void LowerAttack(GameObject go){
		this.garlics[go].lowerAttack = true;
	
	}
	
	/// <summary>
	/// Spawns a kunai at kunaiPosition; ready makes the next timer check throw it.
	/// </summary>
	public void PrepareKunai(){
		this.kunai				= Instantiate(this.kunaiSource, this.kunaiPosition.position, this.kunaiPosition.rotation);
		this.shootKunai			= false;
		this.ready				= true;
		
	}
	
	public void ShootKunai(){
		this.shootKunai			= true;
		this.kunai.GetComponent<kunaiController>().launch("player");
		this.ready				= false;
		
	}

	/// <summary>
	/// Activation is also forwarded to every bulb.
	/// </summary>
	public override void setActive(bool active){
		base.setActive(active);
		foreach(GameObject garlic in this.bulbGarlic){
			garlic.GetComponent<externalActivationInterface>().setActive(active);
		}
	}
}
