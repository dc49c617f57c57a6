/*
 * Spins the object about its local x axis while active.
 */
using UnityEngine;

public class gearController : MonoBehaviour {

	public bool active;
	public bool rotatingBackwards;
	public float rotationSpeed;
	private float rotationSpeedAux;
	
	void Start () {
		// The sign is fixed in Start, e.g. speed 30 backwards gives -30 degrees per second.
		rotationSpeedAux=rotatingBackwards ? -1*rotationSpeed : rotationSpeed;

	}
	void Update () {
		if(active){
			transform.Rotate(Vector3.right,Time.deltaTime*rotationSpeedAux);
		}
	}
}
