/*
 * Controls one garlic bulb while it is apart from its group, and carries out the steps of joining.
 * The parent IAGarlicGroupOld calls the three Step_*_Unification methods to merge it and
 * ActiveFreeMovement to release it with an attack type, a position and a teleport delay. Once
 * released, a melee bulb (type 0) appears and chases its target. A ranged bulb (type 1) teleports
 * to its point, throws kunai while it sees a player, and asks the group for a new point when a
 * player gets too close or drops out of sight. Show and Hide switch the renderers, collider and
 * NavMeshAgent together, and visible records which one applied last.
 */
using UnityEngine;

public class IAGarlicOld : IABase {

	/// <summary>
	/// Static, so it is shared by every bulb. Each Step_2_Unification adds one, the group waits for
	/// 4, and the group resets it on a split.
	/// </summary>
	public static int		countUnification			= 0;

	/// <summary>
	/// Where the bulb reappears once its teleport delay has passed; set by ActiveFreeMovement.
	/// </summary>
	public Vector3			attackPosition				= Vector3.zero ;
	/// <summary>
	/// 0 means melee chase and 1 means ranged teleport-and-throw, as chosen by the group.
	/// </summary>
	public int				attackType ;
	
	public weaponDamageBehaviour		ObjectKunaiL ;
	public weaponDamageBehaviour		ObjectKunaiR ;
	public float			timeShoot					= 4f ;
	protected float			timeShootAux;
	
	public GameObject		kunaiSource;
	public Transform		kunaiPosition;
	protected kunaiController		kunai;
	protected bool			lockRotation;
	
	protected IAGarlicGroupOld		iaGarlicGroup;
	
	public ParticleSystem	teletransport ;
	
	/// <summary>
	/// True while joined; idle does nothing until ActiveFreeMovement clears it.
	/// </summary>
	public bool				unification							= true;
	protected float				timeChangePosition ;
	/// <summary>
	/// Delay after hiding before the bulb reappears at attackPosition.
	/// </summary>
	protected float				timeTeletransport ;
	protected float				timeTeletransportAux;
	protected bool				visible;

	protected float				timeJumpAux ;
	public float				timeJump					= 2f ;
	
	/// <summary>
	/// Extra distance added to the chase threshold after the bulb has stopped by its target.
	/// </summary>
	public float				distanceReaction			= 0f ;
	
	protected bool				firstTime					= true ;
	
	/// <summary>
	/// A ranged bulb relocates when a target comes closer than this.
	/// </summary>
	public float				changePositionDistance		= 3.5f ;
	
	public GameObject			kunaiR;
	protected float				timeAnimTeletransportAux;
	public float				timeAnimTeletransport		= 1f;

	/// <summary>
	/// Result of the last line-of-sight check; true before any check has run.
	/// </summary>
	protected bool				seen						= true;

	protected bool				firstShoot					= true;

    [HideInInspector]
    public Vector3 positionInGroup;
    [HideInInspector]
    public Quaternion rotationInGroup;

	/// <summary>
	/// Runs before the group's Start reads these values, so the bulb's placement under its parent
	/// becomes its slot in the joined form. The parent is taken to be the group.
	/// </summary>
	void Awake(){
		this.positionInGroup = this.transform.localPosition;
		this.rotationInGroup = this.transform.localRotation;
		this.iaGarlicGroup = this.transform.parent.gameObject.GetComponent<IAGarlicGroupOld>();
	}

	// Use this for initialization
	void Start () {
		
		base.Start();

        state						= enemieState.IDLE;
		this.actualSpeed			= 0f;
		this.timeAttackAux			= 0f;
		nav.stoppingDistance		= attackDistance ;
		// Bulbs start hidden; only the group is shown until the first split.
		this.Hide();
		SelectTarget();
	}
	
	// Update is called once per frame
	void Update () {
		// Until timeWaitReceiveDamage has passed since the last hit, the state machine is skipped
		// and the bulb freezes.
		if( Time.time > timeWaitReceiveDamage + timeWaitReceiveDamageAux)
		base.Update();
	}
	
	void LateUpdate(){
	}
	
	public override void alert(){
		Debug.Log("<<<<<<<<<<<<<<<<<<<< ALERT >>>>>>>>>>>>>>>>>>>>>>");
	}
	
	public override void wait(){
		// Once the teleport animation has run for timeAnimTeletransport seconds, the bulb vanishes
		// and the group gives it a new point through ActiveFreeMovement. attacking then counts the
		// teleport delay from this moment.
		if(Time.time > this.timeAnimTeletransport + timeAnimTeletransportAux){
			this.Hide();
			this.iaGarlicGroup.ChangePosition(this.gameObject);
			this.timeTeletransportAux = Time.time;
			
			this.state = enemieState.ATTACKING;
		}
	}
	
	public override void idle(){
		
		if(!unification){
			// Waits timeJump after the jump started in ActiveFreeMovement, or acts at once during
			// the first timeJump seconds of play.
			if(Time.time > this.timeJumpAux + timeJump || Time.time < this.timeJump){
				this.distanceReaction 						= 0f;
				// A ranged bulb plays the vanish effect only if it is visible, then goes through
				// wait to hide and relocate.
				if(this.attackType == 1){
					
					this.anim.SetBool("inShoot", false);
					if(this.visible){
						this.anim.SetTrigger("teletransport");
						ParticleSystem tele				=  Instantiate(teletransport, transform.position, Quaternion.identity);
						tele.Play();
						Destroy(tele.gameObject, 3f);
					}
					
					this.state 									= enemieState.WAIT;
					this.timeAnimTeletransportAux				= Time.time;
					
				}
				else if(this.attackType == 0){
					// A melee bulb appears where it stands and chases the target.
					this.Show(true);
					this.nav.SetDestination (target.transform.position) ;
					this.state 								= enemieState.ATTACKING;
				}
			}
				
		}
		
	}
	
	public override void attacking(){
		if(!visible){
			// While hidden, the bulb reappears after timeTeletransport seconds. The effect spawns
			// at the destination, the bulb turns only about the vertical axis, and
			// timeChangePosition starts the out-of-sight timer.
			if(Time.time > this.timeTeletransportAux + timeTeletransport && timeTeletransport < Time.time){
				ParticleSystem tele				=  Instantiate(teletransport, this.attackPosition, Quaternion.identity);
				tele.Play();
				Destroy(tele.gameObject, 3f);
				
				this.transform.position		= this.attackPosition;
				
				
				this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
				this.timeChangePosition					= Time.time;
				this.Show(true);

			}
		}
		else{
			if(attackType == 0){
				// Chase while farther than stoppingDistance + 0.5 + distanceReaction; stop and
				// strike when closer than stoppingDistance + 0.5. With stoppingDistance 1 the bulb
				// stops inside 1.5, then distanceReaction becomes 2, so it chases again only
				// beyond 3.5. Between those distances neither branch runs.
				if(Vector3.Distance(transform.position, target.transform.position) > nav.stoppingDistance + 0.5f + this.distanceReaction){
					this.nav.SetDestination (target.transform.position) ;
					this.actualSpeed				= this.runSpeed;
				}
				else if(Vector3.Distance(transform.position, target.transform.position) < nav.stoppingDistance + 0.5f){
					this.nav.Stop ();
					this.nav.ResetPath();
					this.distanceReaction = 2f;
					this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
					this.actualSpeed		= 0f;
					// Strikes every timeAttack seconds. firstShoot lets the first strike through
					// even while Time.time is still below timeAttack.
					if(Time.time > this.timeAttackAux + timeAttack || (Time.time < timeAttack && this.firstShoot)){
						this.attack();
					}
				}
			}
			else if(attackType == 1){
				this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
				if(Vector3.Distance(transform.position, target.transform.position) < this.changePositionDistance){
					this.anim.SetBool("inShoot", false);
					this.anim.SetTrigger("teletransport");
					ParticleSystem tele				=  Instantiate(teletransport, transform.position, Quaternion.identity);
					tele.Play();
					Destroy(tele.gameObject, 3f);
					
					this.state 						= enemieState.WAIT;
					this.timeAnimTeletransportAux	= Time.time;
				}
				else{
					this.lookingForTargetFromMinDistance();
					// If no player has been seen for timeShoot seconds since the bulb reappeared,
					// it vanishes and the group gives it another point.
					if(!this.seen){
                        if (Time.time > this.timeChangePosition + this.timeShoot)
                        {
							ParticleSystem tele				=  Instantiate(teletransport, transform.position, transform.rotation);
							tele.Play();
							Destroy(tele.gameObject, 3f);
							
							this.Hide();
							this.state 	= enemieState.IDLE;
							this.iaGarlicGroup.ChangePosition(this.gameObject);
						}
					}
					else{
						// While a player is in sight, the bulb shoots every timeShoot seconds.
						if(Time.time > this.timeShootAux + timeShoot ){
							this.Shoot();
						}
					}
					
					
				}
				
			}
			
			
		}
	}

	/// <summary>
	/// Casts one ray at each player, onion first, up to viewDistance. A player counts as seen only
	/// if the first hit is that player's collider tagged "player". If both are seen, the nearer one
	/// becomes target; minDistance starts at 1000 so a visible broccoli wins when onion is unseen.
	/// If neither is seen, target is left as it was.
	/// </summary>
	void lookingForTargetFromMinDistance(){
		RaycastHit hitInfo;
		float minDistance = 1000f;

		this.seen = false;
        eyes.transform.LookAt(onionTarget.transform.position + correction);
        Debug.DrawLine(eyes.transform.position, eyes.transform.position + eyes.transform.forward * viewDistance, Color.red);
		if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out hitInfo, viewDistance)) {
			if(hitInfo.collider.tag == "player" && hitInfo.collider.gameObject == onionTarget.gameObject){
				this.seen = true;
				minDistance = Vector3.Distance(this.transform.position, onionTarget.transform.position);
				this.target = this.onionTarget;
			}
		}
        eyes.transform.LookAt(broccoliTarget.transform.position + correction);
        Debug.DrawLine(eyes.transform.position, eyes.transform.position + eyes.transform.forward * viewDistance, Color.red);
		if (Physics.Raycast (eyes.transform.position, eyes.transform.forward, out hitInfo, viewDistance)) {
			if(hitInfo.collider.tag == "player" && hitInfo.collider.gameObject == broccoliTarget.gameObject){
				this.seen = true;
				float broccoliDistance = Vector3.Distance(this.transform.position, broccoliTarget.transform.position);
				if(broccoliDistance < minDistance){
					this.target = this.broccoliTarget;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Records the hit time for the freeze in Update. At exactly 1 life left the group is told, so
	/// the next split favours melee for this bulb.
	/// </summary>
	public override void damage(damageStruct d){
		this.timeWaitReceiveDamageAux	= Time.time;
		this.anim.SetTrigger("damage");
		base.damage(d);
		if(actualLife == 1){
			iaGarlicGroup.LowerAttack(this.gameObject);
		}
	}
	
	/// <summary>
	/// Called by the group 1.2 s before joining: stops shooting and, if visible, plays the vanish
	/// animation and effect.
	/// </summary>
	public void Step_0_Unification(){
		this.anim.SetBool("inShoot", false);
		if(this.visible){
			this.anim.SetTrigger("teletransport");
			ParticleSystem tele				=  Instantiate(teletransport, transform.position, Quaternion.identity);
			tele.Play();
			Destroy(tele.gameObject, 3f);
		}
		
	}
	
	/// <summary>
	/// Hides the bulb and detaches it so the group can move without carrying it; unification set to
	/// true keeps idle inert.
	/// </summary>
	public void Step_1_Unification(){
		this.Hide();
		
		this.unification = true;
		this.state = enemieState.IDLE;
		
		this.transform.parent = null;
		
	}
	
	/// <summary>
	/// Re-attaches the bulb to the moved group. Other bulbs snap to their recorded local pose,
	/// while the leader keeps its world position and only resets its local rotation. The bulb then
	/// reappears with navigation off, adds itself to the shared count and starts turning.
	/// </summary>
	public void Step_2_Unification(Transform parent, GameObject leader){
		this.transform.parent = parent;
		if(leader != this.gameObject){
			this.transform.localPosition = this.positionInGroup;
			this.transform.localRotation = this.rotationInGroup;
		}
		else{
			this.transform.localRotation = Quaternion.identity;
		}

		ParticleSystem tele				=  Instantiate(teletransport, transform.position, Quaternion.identity);
		tele.Play();
		Destroy(tele.gameObject, 3f);
		
		Show(false);
		
		IAGarlicOld.countUnification++;
		this.anim.SetBool("turn", true);
	}
	
	/// <summary>
	/// Releases the bulb from the joined form. If the animator is in the Turn state, the bulb stops
	/// turning and jumps, and timeJumpAux starts idle's timer; otherwise the old timestamp stays.
	/// attacking uses the position and delay once the bulb is hidden.
	/// </summary>
	public void ActiveFreeMovement(int type, Vector3 attackPos, float time){
		bool jump = false;
		this.unification = false;
		if(this.anim.GetCurrentAnimatorStateInfo(0).IsName("Turn")){
			this.anim.SetBool("turn", false);
			jump = true;
		}
		this.attackType = type;
		this.attackPosition = attackPos;
		this.timeTeletransport = time;
		

		if(jump){
			this.timeJumpAux = Time.time;
            this.anim.SetTrigger("jump");
		}
		
	}
	
	/// <summary>
	/// Melee strike: halts the agent, faces the target horizontally and restarts the attack
	/// cooldown.
	/// </summary>
	public void attack(){
		nav.Stop();
		nav.ResetPath();
		this.anim.SetTrigger("hit");
		this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
		this.firstShoot		= false;
		this.timeAttackAux			= Time.time;
	}
	
	public override void pushed(Vector3 dir){
		base.pushed(dir);
	}
	
	/// <summary>
	/// After the base death handling, the group is told, so it stops rejoining and may remove
	/// itself.
	/// </summary>
	public override void Die(GameObject killer = null){
		Debug.Log("revenge");
		base.Die(killer);
		iaGarlicGroup.Dead();
	}

    /// <summary>
    /// Only triggers the animation and restarts the cooldown; PrepareKunai and ShootKunai create
    /// and launch the kunai.
    /// </summary>
    public void Shoot()
    {
        this.anim.SetTrigger("shoot");
        this.timeShootAux = Time.time;
	}

       
    
    /// <summary>
    /// The parameter decides whether the NavMeshAgent is turned on; joining passes false so the
    /// group does the moving.
    /// </summary>
    private void Show(bool enableNavMeshAgent){
		if(enableNavMeshAgent) gameObject.GetComponent<NavMeshAgent>().enabled = true;
		foreach(Renderer ren in gameObject.GetComponentsInChildren<Renderer>()){
			ren.enabled = true;
		}
		gameObject.GetComponent<CapsuleCollider>().enabled = true;
		this.visible = true;
	}
	
	/// <summary>
	/// Also clears the shooting, speed and teleport animator parameters so the bulb reappears in a
	/// neutral pose.
	/// </summary>
	private void Hide(){
		gameObject.GetComponent<NavMeshAgent>().enabled = false;
		foreach(Renderer ren in gameObject.GetComponentsInChildren<Renderer>()){
			ren.enabled = false;
		}
		gameObject.GetComponent<CapsuleCollider>().enabled = false;
		this.visible					= false;
		
		this.anim.SetBool("inShoot", false);
		this.anim.SetFloat("speed", 0f);
		this.anim.SetBool("inTeletransport", false);
		
	}
	
	/// <summary>
	/// A value of 1 sets the attack flag; any other value clears it.
	/// </summary>
	public void setInAttack(int value)
    {
        firstAttack = false;
		isInAttack = value == 1;
		anim.SetBool("inAttack",isInAttack);
		
	}
	
	/// <summary>
	/// Clears pending hit and shoot triggers so they cannot fire after a teleport.
	/// </summary>
	public void inTeletransport(int value){
		this.anim.ResetTrigger("hit");
		this.anim.ResetTrigger("shoot");
	}
	
	
	/// <summary>
	/// Any positive value turns on the right weapon and becomes its force; 0 or less turns it off.
	/// </summary>
	public void setCanDamageR(int value){
		ObjectKunaiR.gameObject.SetActive(value > 0);
		ObjectKunaiR.force =  value ;
	}
	
	public void setCanDamageL(int value){
		ObjectKunaiL.gameObject.SetActive(value > 0);
		ObjectKunaiL.force = value ;
	}
	/// <summary>
	/// Hides the held kunai model and spawns a live kunai parented to kunaiPosition with a zeroed
	/// local pose, so it follows that point until thrown.
	/// </summary>
	public void PrepareKunai(){
		this.kunaiR.SetActive(false);
		this.kunai						= Instantiate (this.kunaiSource).GetComponent<kunaiController>();
		this.kunai.transform.parent		= this.kunaiPosition;
		
		this.kunai.transform.localPosition	= Vector3.zero;
		this.kunai.transform.localRotation	= Quaternion.identity;
	}
	
	
	/// <summary>
	/// Detaches the kunai, hands it the current target, and aims it at a point 1000 units straight
	/// ahead of the bulb before launch.
	/// </summary>
	public void ShootKunai(){
		this.kunai.transform.parent		= null;
		this.kunai.target				= this.target;
		
		this.kunai.transform.LookAt(this.transform.position + this.transform.forward * 1000f);
		this.kunai.launch("player");
	}

	/// <summary>
	/// 0 shows the held kunai model again.
	/// </summary>
	public void InShoot(int value){
		if(value == 0){
			this.kunaiR.SetActive(true);
		}
	}
	
	
}
