using UnityEngine;

//Script que controla la rotación de la plataforma con ruedas

public class rotationController : externalActivationInterface {

	private Vector3 rotationPoint;
	public float rotationSpeed;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
			// Spins in place about its own position; rotationSpeed is degrees per second, e.g. 90
			// gives a quarter turn each second. Runs whether or not the mechanism is active.
			transform.RotateAround(transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
	}
}
