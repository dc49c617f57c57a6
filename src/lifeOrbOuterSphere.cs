/*
 * Outer shell of a life orb that, once touched by a living human-controlled player, homes in on a
 * player each LateUpdate. Its lifeValue scales with the starting level stage and is read by the
 * inner pickup.
 */
using UnityEngine;

public class lifeOrbOuterSphere : MonoBehaviour {
	
	public int lifeValue=1;
	[HideInInspector]
	public int lifeValueMax=3;
	public float speed=1;
	public bool hitted;
	public GameObject target;
	public basePlayerController targetBPC;
	public GameObject particles;
	
	void OnEnable(){
		// Integer halving then clamping, e.g. stage 7 gives 3, stage 0 gives 1 and stage 12 gives
		// 5. This overwrites any serialized value.
		lifeValueMax=Mathf.Clamp((gameManager.instance.levelStageInicio/2),1,5);
		lifeValue=lifeValueMax;

	}
	
	void OnTriggerEnter(Collider other){
		// hitted latches on the first valid touch and is never cleared here, so the first toucher
		// becomes the target.
		if(!hitted&&other.tag=="player"&&other.gameObject.GetComponent<basePlayerController>().mode!=controllingMode.IA){
			basePlayerController pl=other.GetComponent<basePlayerController>();
			if(pl.state!=playerStates.DYING&&pl.state!=playerStates.DIE){
				hitted=true;
				target=other.gameObject;
				targetBPC=pl;
			}
		} 
	}
	
	void LateUpdate(){
		// In one-player mode the orb flies to whichever player is active, though it still stops
		// while the original toucher is dying.
		if(gameManager.instance.isOnePlayerMode){
			if(hitted&&targetBPC.state!=playerStates.DIE&&targetBPC.state!=playerStates.DYING){
				transform.LookAt(gameManager.instance.activePlayer.transform.position+new Vector3(0,0.5f,0));
				transform.position+=transform.forward*speed*Time.deltaTime;
			}
		}
		else{
			if(hitted&&targetBPC.state!=playerStates.DIE&&targetBPC.state!=playerStates.DYING){
				// Aims half a unit above the target and moves speed units per second.
				transform.LookAt(target.transform.position+new Vector3(0,0.5f,0));
				transform.position+=transform.forward*speed*Time.deltaTime;
			}

		}
	}
}
