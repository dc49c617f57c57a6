/*
 * Turns this object every frame to face half a unit above the target's position.
 */
using UnityEngine;

public class lookAtTarget : MonoBehaviour {
	public GameObject target;                                //Target   
	void  Update ()
	{
		transform.LookAt(target.transform.position + new Vector3(0,0.5f,0));
	}
}
