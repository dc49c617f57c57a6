/*
 * Moves a scripted character through a list of steps, where each step is a walk along NavMesh
 * waypoints or a pose facing an attack target. Each setActive call advances to the next step.
 * Walking steps follow their waypoints in order and notify lvlManagerController after the last
 * one. During a cinematic the agent is halted every frame.
 */
using UnityEngine;
using System.Collections.Generic;


public enum maestroState {IDLE, WALKING, ATTACKING};
[System.Serializable]
public class transformList{
	public maestroState stepStatus;
	public List<Transform> stepList;
	public GameObject attackTarget;
	
}
public class IAMaestro : externalActivationInterface {

	public int currentStep;
	public int currentPoint;
	public bool canAttack;
	
	public maestroState currentState;
	
	public Animator anim;
	public NavMeshAgent nav;
	
	
	
	
	public List<transformList> steps = new List<transformList>();
	// Use this for initialization
	void Start () {
		nav 	= GetComponent<NavMeshAgent>();
		anim 	= GetComponent<Animator>();
		this.currentStep 	= 0 ;
		this.currentState	= maestroState.WALKING;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (lvlManagerController.isInCinematic) {
			nav.Stop() ;
			nav.speed		= 0f ;
			anim.SetFloat ("speed", 0f);
			nav.ResetPath();
			return;
		}
		
		if(!this.active) return;
		
		switch(this.currentState){
			case maestroState.IDLE:
				this.anim.Play("IDLE");
				this.anim.SetFloat("speed", 0f);
				break;

		    case maestroState.WALKING:
				this.walk();
				break;
				
			case maestroState.ATTACKING:
				this.attack();
				break;
		}
	}
	
	/// <summary>
	/// Turns only about the vertical axis toward the current step's target, and only after
	/// setCanAttack(1).
	/// </summary>
	public void attack(){
		if(this.canAttack){
			Vector3 lookPos = new Vector3(steps[currentStep].attackTarget.transform.position.x, this.transform.position.y, steps[currentStep].attackTarget.transform.position.z);
			this.transform.LookAt(lookPos);	
		}
	}
	public void walk(){
		this.anim.SetFloat("speed", 0.5f);
		nav.speed		= 0.5f ;
		// With three points, reaching index 2 makes currentPoint 3, which calls ActivateObjects
		// once. On later frames 3 is not below the count, so it does not fire again.
		if(this.agentReachedTarget() && this.currentStep > -1 && currentStep < steps.Count && currentPoint < steps[currentStep].stepList.Count ){
			currentPoint++;	
			if(currentPoint > steps[currentStep].stepList.Count-1){
				lvlManagerController.ActivateObjects(this.gameObject, true);
			}
			else{
				this.nav.SetDestination(steps[currentStep].stepList[currentPoint].position);
			}
		}
	}
	
	/// <summary>
	/// Each call moves on by one step, so from the 0 set in Start the first activation picks
	/// steps[1]; currentStep must stay below steps.Count.
	/// </summary>
	public void nextStep(){
		this.anim.Play("IDLE");
		this.currentStep++;
		this.currentPoint = 0;
		this.currentState = steps[currentStep].stepStatus;
		if(this.currentState == maestroState.WALKING){
			this.nav.SetDestination(steps[currentStep].stepList[currentPoint].position);
		}
		
	}
	
	/// <summary>
	/// True once no path is being computed, the remaining distance is within stoppingDistance, and
	/// the agent either has no path or has stopped.
	/// </summary>
	public bool agentReachedTarget()
	{
		if (!nav.pathPending) 
		{
			if (nav.remainingDistance <= nav.stoppingDistance) 
			{
				if (!nav.hasPath || nav.velocity.sqrMagnitude == 0f) 
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public void setAttackTarget(GameObject newTarget){
		this.steps[this.currentStep].attackTarget	= newTarget;
		
	}
	public void setCanAttack(int value) {
	    this.canAttack = value == 1;
	}

	public override void setActive(bool active, int stepNumber, int player){
		base.setActive(active, stepNumber, player);
		this.nextStep();
	}

	public override void setActive(bool active){
		base.setActive(active);
		this.nextStep();
	}

}
