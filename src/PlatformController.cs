/*
 * Drives a platform that either travels between two child marker points or breaks and falls after
 * a player stands on it, as chosen by platformType. Update sends movable platforms to Move, which
 * runs MoveLoop (endless back-and-forth with a pause at each end) or MoveSwitch (one trip per
 * activation, started and stopped through the setActive overrides toggling stopMovement). Trigger
 * callbacks parent the ONION and BROCCOLI characters under sonForScale so they ride along, and
 * start the break timer. When handleIA is set, LateUpdate and OnTriggerEnter halt the navigation
 * of AI-driven riders. reset restores a broken platform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformController : externalActivationInterface {

	//Movable Variables---------------------------------------------------------------------------------
	public Vector3 pointA;
	public Vector3 pointB;
	public Vector3 lastDestination;
	public Vector3 currentDestination;
	public float totalDistance;
	public float currentDistance;
	public float initSpeed;
	public bool stopMovement;
	public bool wait;
	public Vector3 realLocalScale;
	public Vector3 initialPosition;
	public Quaternion initialRotation;
	public float fracJourney;

	//Handle IA Platform--------------------------------------------------------------------------------
	public bool handleIA;
	public bool startsInAPos;
	//IA son alineada con la escala de la oveja padre.
	public GameObject sonForScale;
	public GameObject childInOnion;
	public GameObject childInBroccoli;

	public float acceleration = 1f;

	[Range(0f, 6f)]
	public float speed = 5f;
	[Range(0f, 20f)]
	public float maxSpeed = 60f;
	public float waitTime = 2f;

	//Platform Data -------------------------------------------------------------------------------------
	public platformType platformType;
	public Movements movementType;
	public float timeAux;
	//Breakeable Variables------------------------------------------------------------------------------
	public GameObject platform;
	public float timeOn = 1f;
	public float timeOnAux;
	public float fallingVelocityBreakeable = 20f;
	public bool entered;

	//Cubo Movimiento-----------------------------------------------------------------------------------
	public GameObject cubo;
	[Range(0f, 10f)]
	public float posicionRelativaCollider;

	public basePlayerController plOne;
	public basePlayerController plTwo;
	public bool particlesBreakDone;

	void Awake(){
		initialPosition = this.transform.position;
		initialRotation = this.transform.rotation;

		// Both points are read once as world positions, so the path stays fixed even though the
		// platform itself moves; children named pointA and pointB must exist or this throws.
		pointA = this.gameObject.transform.FindChild ("pointA").gameObject.transform.position;
    pointB = this.gameObject.transform.FindChild ("pointB").gameObject.transform.position;

		lastDestination = pointA;
		currentDestination = pointB;

		totalDistance = Vector3.Distance (pointA, pointB);
		initSpeed = speed;
		// Starting stopped means a LOOP platform pauses until timeAux passes, and a SWITCH
		// platform stays put until setActive(true).
		stopMovement = true;
		wait = false;
		timeAux = Time.time;

		if (movementType == Movements.SWITCH) {
			// A switch platform snaps to its start point and first heads for the other one.
			this.transform.position = startsInAPos ? pointA : pointB;
			lastDestination = startsInAPos ? pointA : pointB;
			currentDestination = startsInAPos ? pointB : pointA;
		}

		particlesBreakDone = false;
	}

	// Update is called once per frame
	void Update () {

		//Mueve cubo debajo de plataforma
		if (cubo != null) {
			// Keeps cubo centred under the platform: with a y scale of 2 and
			// posicionRelativaCollider 0, its centre sits 1 unit below the platform's pivot.
			cubo.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y - cubo.transform.localScale.y / 2 + posicionRelativaCollider, this.transform.position.z);
		}

		switch (platformType) {
		case platformType.movable:
			Move ();
			break;
		case platformType.breakable:
			// The platform gives way timeOn seconds after the latest player entry; entered stays
			// true, so this block and the fall coroutine run again every frame from then on, which
			// keeps it sinking.
			if (entered && Time.time > timeOn + timeOnAux) {

				// Riders are unparented before the collider is turned off, so they keep a scale of
				// one instead of following the falling platform; sonForScale must be set on
				// breakable platforms.
				Transform onion = sonForScale.transform.Find ("ONION");
				Transform broccoli = sonForScale.transform.Find ("BROCCOLI");

				if (onion != null) { 
					onion.parent = null;
					onion.localScale = Vector3.one;
				}
				if (broccoli != null) { 
					broccoli.parent = null;
					broccoli.localScale = Vector3.one;
				}

				this.GetComponent<Collider> ().enabled = false;
				if (childInOnion != null) {
					childInOnion.transform.parent = null;
				}
				if (childInBroccoli != null) {
					childInBroccoli.transform.parent = null;
				}
				childInOnion = null;
				childInBroccoli = null;
				StartCoroutine (MoveBreak ());

			}
			break;
		}

		if (sonForScale != null) {
			// Gives sonForScale the reciprocal of the platform's scale, e.g. (2, 1, 4) becomes
			// (0.5, 1, 0.25), so riders parented to it are not stretched by the platform.
			sonForScale.transform.localScale = new Vector3 (1 / this.transform.localScale.x, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
		}
 
 
	}


	void LateUpdate () {
		//Si la plataforma es IA, desactivamos nav. 
		if (handleIA) {
			if (childInOnion != null) {
				if (plOne == null) {
					plOne = childInOnion.GetComponent<basePlayerController> (); 
				}

				// The enabled check makes this halt run once per ride, since the agent stays
				// disabled until something else turns it back on.
				if (plOne.mode == controllingMode.IA && childInOnion.GetComponent<NavMeshAgent> ().enabled) {
					plOne.speed = 0;
					plOne.agent.Stop ();
					plOne.agent.ResetPath ();
					plOne.state = playerStates.WAIT;
					childInOnion.GetComponent<NavMeshAgent> ().enabled = false;
					plOne.anim.Play ("IDLE");
				}
			}

			if (childInBroccoli != null) {
				if (plTwo) {
					plTwo = childInBroccoli.GetComponent<basePlayerController> (); 
				}

				if (plTwo.mode == controllingMode.IA && childInBroccoli.GetComponent<NavMeshAgent> ().enabled) {
					plTwo.speed = 0;
					plTwo.agent.Stop ();
					plTwo.agent.ResetPath ();
					plTwo.state = playerStates.WAIT;
					childInBroccoli.GetComponent<NavMeshAgent> ().enabled = false;
					plTwo.anim.Play ("IDLE");
				}
			}
		}
	}


	void OnTriggerEnter (Collider collider){
		if (collider.tag == "player") {
			print("Entra -> " + collider.transform.name);
			realLocalScale = new Vector3 ((1 / this.transform.localScale.x), (1 / this.transform.localScale.y), (1 / this.transform.localScale.z)); 

    	if (collider.name == "ONION") {
				childInOnion = collider.gameObject;
				// Parenting the character under sonForScale makes it move with the platform.
				childInOnion.transform.parent = sonForScale.transform;
			}

			if (collider.name == "BROCCOLI") {
				childInBroccoli = collider.gameObject;
				childInBroccoli.transform.parent = sonForScale.transform;
			}

    	if (platformType == platformType.breakable) {
				entered = true;
				// Every new player entry restarts the break timer.
				timeOnAux = Time.time;
			}
			//Si la plataforma es IA, al entrar la ove se desactiva su nav.
			if (handleIA) {
				if (childInOnion != null) {
					plOne = childInOnion.GetComponent<basePlayerController> (); 
					// Same halt as in LateUpdate, done at once on entry.
					if (plOne.mode == controllingMode.IA && childInOnion.GetComponent<NavMeshAgent> ().enabled) {
						childInOnion.GetComponent<NavMeshAgent> ().enabled = false;
						plOne.speed = 0;
						plOne.agent.Stop ();
						plOne.agent.ResetPath ();
					}
				}

				if (childInBroccoli != null) {
					plTwo = childInBroccoli.GetComponent<basePlayerController> (); 
					if (plTwo.mode == controllingMode.IA && childInBroccoli.GetComponent<NavMeshAgent> ().enabled) {
						childInBroccoli.GetComponent<NavMeshAgent> ().enabled = false;
						plTwo.speed = 0;
						plTwo.agent.Stop ();
						plTwo.agent.ResetPath ();
					}
				}
			}
		}
	}

	void OnTriggerStay(Collider other){
		// These checks read the collider that stays inside.
		if (other.tag == "player") {
			print("QUEDA -> " + other.transform.name);
			realLocalScale = new Vector3 ((1 / this.transform.localScale.x), (1 / this.transform.localScale.y), (1 / this.transform.localScale.z)); 
			// BROCCOLI is only adopted here while an ONION is already tracked; with no ONION
			// tracked, only ONION is checked.
			if (childInOnion == null) {
				if (other.name == "ONION") {
					childInOnion = (other.gameObject);
					childInOnion.transform.parent = sonForScale.transform;
				}
			} else {
				if (other.name == "BROCCOLI") {
					childInBroccoli = (other.gameObject);
					childInBroccoli.transform.parent = sonForScale.transform;
				}
			}
		}
	}


	void OnTriggerExit(Collider collider) {
		if (collider.tag == "player") {
			if (collider.name == "ONION") {
				if (childInOnion) {
					// Only a tracked reference is released, so an exit by a character the platform
					// never adopted changes nothing.
					childInOnion.transform.parent = null;
					childInOnion = null;						
				}
			}

			if (collider.name == "BROCCOLI") {
				if (childInBroccoli) {
					childInBroccoli.transform.parent = null;
					childInBroccoli = null;						

				}
			}
		}
	}

	public void reset(){
		// Only breakable platforms have state to restore; moving platforms ignore the call.
		if (platformType == platformType.breakable) {
			this.transform.position = initialPosition;
			this.transform.rotation = initialRotation;
			entered = false;
			timeOnAux = 0;
			this.GetComponent<Collider> ().enabled = true;
			Destroy (this.GetComponent<Rigidbody> ());
			// Clearing this lets the fall particles spawn again on the next break.
			particlesBreakDone = false;
		}
	}

	/// <summary>
	/// Rotates v about the Y axis by angle in radians and keeps the absolute x and z, e.g. (1, 0,
	/// 0) at pi/2 gives (0, 0, 1).
	/// </summary>
	public Vector3 RotateY(Vector3 v, float angle)
	{
		float sin = Mathf.Sin(angle);
		float cos = Mathf.Cos(angle);

		float tx = v.x;
		float tz = v.z;
		v.x = Mathf.Abs(cos * tx + sin * tz);
		v.z = Mathf.Abs(cos * tz - sin * tx);
		return v;
	}

	IEnumerator MoveBreak(){
		// Each start moves the platform down by one frame's worth of fallingVelocityBreakeable;
		// the wait after it only ends the coroutine.
		this.transform.position += Vector3.down * fallingVelocityBreakeable * Time.deltaTime;
		if (particlesBreakDone == false) {
			// particlesBreakDone limits the particle effect to one per break, although this
			// coroutine is started every frame.
			createParticle (Resources.Load ("prefabs/Particles_Platform_Fall"));
			particlesBreakDone = true;
		}
		yield return new WaitForSeconds (waitTime);
	}



	void Move(){
    switch(movementType){
			case Movements.LOOP: MoveLoop ();break;
      case Movements.SWITCH: MoveSwitch ();break;
    }
	}



	void MoveLoop() {

		try{
			if (stopMovement) {
				if (Time.time > timeAux) {
					stopMovement = false;
					// The destination flips before each leg, so with Awake's pointB the first leg
					// heads for pointA.
					currentDestination = currentDestination == pointA ? pointB : pointA;
				}
			} else {
				currentDistance = Vector3.Distance (this.transform.position, currentDestination);
				// Dividing by the remaining distance makes the lerp cover speed units per second:
				// 10 units away at speed 5 with a 0.02 s frame gives 0.01, a 0.1 unit step. A zero
				// distance gives NaN or infinity, which the next check skips.
				fracJourney = Time.deltaTime * speed / currentDistance;

				if (!(float.IsNaN (fracJourney) || float.IsInfinity (fracJourney))) {
					this.transform.position = Vector3.Lerp (this.transform.position, currentDestination, fracJourney);
				}

				// Under 0.1 units the platform counts as arrived and waits waitTime seconds before
				// the next leg.
				if (currentDistance < 0.1f) {
					stopMovement = true;
					timeAux = Time.time + waitTime;
				}
			}
		}catch{
			Debug.LogError ("CAGO EN SAN DIOS");
		}
	}



  void MoveSwitch() {
    if (stopMovement) {
			return;
    }

    // Lerp clamps fractions above 1 to the destination, so the platform does reach it; arrival
    // swaps the two ends and deactivates, leaving the platform stopped until the next
    // setActive(true).
    if (currentDestination == this.transform.position) {
			Vector3 temp = currentDestination;
			currentDestination = lastDestination;
			lastDestination = temp;
			setActive(false);
      return;
    }

    currentDistance = Vector3.Distance(this.transform.position, currentDestination);

    // Speed rises by acceleration each frame in the first fifth of the trip and falls back toward
    // initSpeed in the last fifth: with totalDistance 10, that is beyond 8 units away and under 2
    // units away.
    if (currentDistance > (totalDistance * 4/5) && speed<maxSpeed) {
      speed += acceleration ;
    }
    else if (currentDistance < (totalDistance /5) && speed > initSpeed) {
      speed -=acceleration;
    }

    float frac = Time.deltaTime * speed / currentDistance;

    this.transform.position = Vector3.Lerp(this.transform.position, currentDestination, frac);
  }

  public override void setActive(bool active, int stepNumber, int player) {
		base.setActive (active, stepNumber, player);
		// Passes on the active state as the base call left it, so stopMovement follows that value.
		setActive (this.active);
	}

	public override void setActive(bool active) {
		base.setActive (active);
		if (this.active){
			stopMovement = false;
		}else{
			stopMovement = true;
		}
		// Calling Move at once makes the first step happen in the same frame as the switch.
		Move ();
	}


	public override void setActive(bool active, int stepNumber) {
		base.setActive (active, stepNumber);
    if (this.active){
      stopMovement = false;
    }else{
      stopMovement = true;
    }
    Move ();
  }
}
