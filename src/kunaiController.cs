/*
 * Flies a thrown blade forward and sticks it into what it hits. launch sets the target tag,
 * enables the collider and trail, and aims the blade. Update moves it and expires it after
 * timeFlying, or impacts when it is within 0.1 of the target. impact parents the blade to an
 * anchor on the hit object so it travels with it, and removes the anchor after timeDestroy.
 */
using UnityEngine;

public class kunaiController : MonoBehaviour {
	
	public float speed=5;
	public float timeDestroy=3;
	/// <summary>
	/// The flight limit is not serialized, so it stays at 3 s unless a subclass changes it.
	/// </summary>
	protected float timeFlying=3;
	public GameObject target;
	public GameObject parent;
	public Vector3 correction;

	public bool launched;
	/// <summary>
	/// Time stamp reused for both flight expiry and post-hit removal. Both launch and impact reset
	/// it.
	/// </summary>
	protected float timeDestroyAux;
	protected bool hitted;
	protected GameObject anchor;
	protected string targetTag;

	private MeshRenderer rendererKunai;
	private BoxCollider colliderKunai;
	private TrailRenderer trailKunai;

    
    
	void Start(){
		launched=false;
		timeDestroyAux=Time.time;

	}
	
	private void launchKunai(){
		launched=true;

	}
	void Update(){
		if(launched){

			transform.position+=(transform.forward*Time.deltaTime*speed);
			// An unhit blade destroys itself once it has flown too long. A blade that has hit is
			// owned by its anchor.
			if(Time.time>timeDestroyAux+timeFlying){
				Destroy(anchor);
				if(!hitted)
					Destroy(gameObject);
			}
			if(target!=null&&Vector3.Distance(target.transform.position,transform.position)<0.1f)
				impact(target.GetComponent<Collider>());
			
		}
		else if(hitted){
			if(Time.time>(timeDestroy+timeDestroyAux))
				Destroy(anchor);
			
		}

	}

	public void launch(string tag){
		this.targetTag=tag;
		launched=true;
        
		GetComponent<BoxCollider>().enabled=true;
		GetComponent<TrailRenderer>().enabled=true;
		if(target!=null){
			transform.LookAt(target.transform.position+correction);
		}
		else{
			// Without a target the blade keeps its current facing.
			transform.LookAt(transform.position+transform.forward);
		}
		timeDestroyAux=Time.time;
	}

	void OnTriggerEnter(Collider other){
		// Only solid colliders whose tag matches the launch tag count as hits.
		if(!other.isTrigger&&other.tag==targetTag){
			impact(other);
		}
	}

	public void impact(Collider other){
		anchor = new GameObject("aux");
		anchor.transform.parent=other.gameObject.transform;		
		launched=false;
		if(other.tag=="enemie"||other.tag=="boss"||other.tag=="player"){
			// Characters anchor to their pelvis bone. Only these three tags receive a damage
			// message, with 1 damage along the blade's facing.
			anchor.transform.parent=other.transform.FindChild("Bip001/Bip001 Pelvis");
			other.SendMessage("damage", new damageStruct (parent,1,transform.forward), SendMessageOptions.DontRequireReceiver);
		}
		anchor.transform.localPosition=Vector3.zero;
		// Once parented to the anchor, the blade is destroyed along with it when the anchor is
		// removed.
		transform.parent = anchor.transform;
		hitted=true;
		timeDestroyAux=Time.time;
		GetComponent<BoxCollider>().enabled=false;
		GetComponent<TrailRenderer>().enabled=false;
		// Removing the rigidbody keeps physics from moving the stuck blade.
		Destroy(GetComponent<Rigidbody>());
	}
}
