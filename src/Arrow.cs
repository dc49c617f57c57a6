/*
 * An arrow projectile that Start points at the object named "BROCCOLI"; SetPositionShoot then sets
 * the aim point, and Shoot launches the arrow on a ballistic arc toward it. In flight, Update
 * turns the arrow along its velocity. A trigger hit on anything but enemies, arrows or the
 * repulsion object removes its physics and parents it to a helper object on what it struck. Update
 * then destroys that helper, and the arrow with it, timeNailed seconds after it stopped.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	//Variables

	public float gravity = -1f;
	public float vSpeed;
	public float speed;	
	protected float timeNailed = 5;
	public float failRange;
	//Control de patron
	public Vector3 direction;
	public GameObject target;
	protected Vector3 lookDirection;
	protected bool stopped;

	protected float timeNailedAux;
	//Patron ante distancia lejana
	public float thresholdDistance = 20;
	public float minimumAngle = 10;
	public float maximumAngle = 35;
	protected float dist;
	protected float angle;
	public float lifetimeMax;
	protected float lifetimeAux;
	protected Vector3 positionShoot;
	protected bool hit;

	protected bool shoot;
	protected GameObject nailHolder;


	public GameObject padre;
	public VirtualAudioSource_NormalizedMultiSources realAudio;
	public Object audioClip;

	void Start(){
		target = GameObject.Find ("BROCCOLI");
		transform.LookAt (target.transform.position);
		direction = transform.forward;
		dist = Vector3.Distance (transform.position, target.transform.position);
		if (dist <= thresholdDistance) {
			angle = minimumAngle;
		} else {
			angle = maximumAngle;
		}

	}		
		
	void Update () {
		if (GetComponent<Rigidbody> () && GetComponent<Rigidbody> ().velocity != Vector3.zero) {
			transform.LookAt (transform.position + GetComponent<Rigidbody> ().velocity);
			// After LookAt, this quarter turn leaves transform.right pointing against the
			// velocity, so -transform.right is the flight direction that the damage push below
			// uses.
			transform.Rotate (Vector3.up, 90);
		}
		// Once stopped for timeNailed seconds, the helper parent is destroyed, which takes the
		// stuck arrow with it.
		if (stopped && Time.time > timeNailedAux + timeNailed) {
			DestroyImmediate (nailHolder);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (shoot) {
			stopped = true;
			if (other.gameObject.tag != "enemie" && other.gameObject.tag != "arrow" && other.name != "repulsion") {
					
					if(GetComponent<Rigidbody>() != null) {
						GetComponent<Rigidbody> ().velocity = Vector3.zero;
						Destroy (GetComponent<Rigidbody>());
					}
					stopped = true;
					Destroy (GetComponent<SphereCollider>());
					Destroy(GetComponent<TrailRenderer>());
					// The arrow hangs from a new helper rather than the struck object itself, so
					// destroying the helper later removes only the arrow.
					nailHolder = new GameObject("aux");
					nailHolder.transform.parent = other.gameObject.transform;

					if(other.gameObject.tag == "player") {
						// On a player the helper sits on the pelvis bone at local zero, so the
						// arrow follows the animated body.
						nailHolder.transform.parent = other.transform.FindChild ("Bip001/Bip001 Pelvis");
						other.gameObject.SendMessage("damage",new damageStruct(padre, 1, -transform.right.normalized*0.1f, false, false, false),SendMessageOptions.DontRequireReceiver);
						
						hit = true;
						timeNailedAux = Time.time;
						nailHolder.transform.localPosition = Vector3.zero;
						
					}

					else {
						lifetimeAux = Time.time;
						timeNailedAux = Time.time;
						stopped = true;
					}
					// Setting parent keeps the arrow's world position, so it stays where it hit.
					transform.parent = nailHolder.transform;
			}
		}
	}

	void OnTriggerExit (Collider other){
		if (shoot) { 
			if (other.gameObject.tag != "enemie") {
				if (other.gameObject.tag == "player" || other.transform.parent == null || other.transform.parent.tag != "player") {
					if (other.name != "repulsion") {
						stopped = true;
						// Leaving the trigger gives back a rigidbody so the arrow drops, and the
						// removal timer restarts from now.
						gameObject.AddComponent (typeof(Rigidbody));
						GetComponent<Rigidbody> ().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
						timeNailedAux = Time.time;
					}
				}	
			}
		}
	}
	/// <summary>
	/// Velocity that reaches target in timeToTarget seconds under Physics.gravity, not the gravity
	/// field. For example, 10 units level at t = 1 with g = 9.81 gives 10 horizontal and 0/1 +
	/// 0.5*9.81*1 = 4.905 vertical.
	/// </summary>
	Vector3 BallisticVel(Vector3 origin, Vector3 target, float timeToTarget){
		Vector3 dist = target - origin;
			
		Vector3 distXZ = dist; distXZ.y = 0f;
		float verticalPosition = dist.y;
		float horizontalPosition = distXZ.magnitude;
		float verticalSpeed = verticalPosition / timeToTarget + 0.5f * Physics.gravity.magnitude * timeToTarget;
		float horizontalSpeed = horizontalPosition / timeToTarget;
		Vector3 HorizontalDir = distXZ.normalized;

		HorizontalDir *= horizontalSpeed;
		HorizontalDir.y = verticalSpeed;
		return HorizontalDir;
	}

	public void Shoot() {
		if (GetComponent<Rigidbody> () == null) {
			gameObject.AddComponent<Rigidbody> ();
		}
		shoot = true;
		playFx (audioClip);
		// With VelocityChange and a flight time of 1, the arrow takes this velocity at once,
		// whatever its mass.
		Vector3 velocity = BallisticVel (transform.position, positionShoot, 1);
		GetComponent<Rigidbody> ().AddForce (velocity,ForceMode.VelocityChange);
		GetComponent<TrailRenderer> ().enabled = true;
	}

	public void SetPositionShoot(Vector3 positionTarget){
		positionShoot = positionTarget;
		// Aims half a unit above the given point; target must already be set by Start.
		positionShoot.y += 0.5f;
		dist = Vector3.Distance (transform.position, target.transform.position);
	}
	/// <summary>
	/// The clip is swapped at once, but Play is called only when nothing is already playing.
	/// </summary>
	public void playFx(Object o){
		realAudio.mySource.clip = (AudioClip) o;
		realAudio.mySource.loop = false;
		if (!realAudio.isPlaying) realAudio.Play();
	}
	
	
	public void playFxLoop(Object o){
		realAudio.mySource.clip = (AudioClip) o;
		realAudio.mySource.loop = true;
		if (!realAudio.isPlaying) realAudio.Play();
	}

	public void stopFx(){
		realAudio.mySource.Stop ();
		realAudio.mySource.loop = false;
	}
}
