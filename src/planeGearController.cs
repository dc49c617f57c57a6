using UnityEngine;

//Script que controla el comportamiento de las ruedas de la plataforma del nivel 1

public class planeGearController : externalActivationInterface {

	void Start () {
	}
	//// happens every single update of the fps
	void Update () {

	}

	/// <summary>
	/// Pivot reused by both trigger callbacks; its y is reset to the player's height each time so
	/// the rotation never moves the player vertically.
	/// </summary>
	protected Vector3 rotationPoint;
	public float rotationSpeed;
	
	/// <summary>
	/// While the gear is active, each frame a tagged player stays inside the trigger they orbit the
	/// gear's centre about world up at rotationSpeed degrees per second.
	/// </summary>
	void OnTriggerStay(Collider other){
		// if engranaje is activated and other is player
		if (active && other.gameObject.tag == "player") 
		{
			//sets the rotation point
			rotationPoint = this.transform.position;

			//normalices the y rotation point
			rotationPoint.y = other.transform.position.y;

			//rotates around the rotation point
			other.transform.RotateAround(rotationPoint, Vector3.up, rotationSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Applies one frame of the same rotation on entry so the turn starts on the first contact
	/// frame, not the next.
	/// </summary>
	void OnTriggerEnter(Collider other){
		// if engranaje is activated and other is player
		if (active && other.gameObject.tag == "player") 
		{
			//sets the rotation point
			rotationPoint = this.transform.position;

			//normalices the y rotation point
			rotationPoint.y = other.transform.position.y;

			//rotates around the rotation point
			other.transform.RotateAround(rotationPoint, Vector3.up, rotationSpeed * Time.deltaTime);
		}
	}

}
