/*
 * Moves the object from the keyboard. The up and down arrows step a quarter of the forward vector
 * each frame they are held. Left and right turn only while moveObject is false. P toggles that
 * flag, and Space applies an upward impulse to the Rigidbody.
 */
using UnityEngine;

public class baseMOV : MonoBehaviour 
{
	public bool moveObject;
	public float jump = 2;

	private void Awake () 
	{
		moveObject = false;	
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		if(Input.GetKey(KeyCode.UpArrow))
		{
			transform.position += transform.forward/4;
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			transform.position -= transform.forward/4;
		}
		
		if(Input.GetKey(KeyCode.RightArrow) && !moveObject)
		{
			transform.Rotate(Vector3.up*12, 1);
		}
		if(Input.GetKey(KeyCode.LeftArrow)&& !moveObject)
		{
			transform.Rotate(Vector3.up*12 , -1);
		}

		if(Input.GetKeyDown(KeyCode.P))
		{
			moveObject = !moveObject;
		}
		if(Input.GetKeyDown(KeyCode.Space))
		{
			GetComponent<Rigidbody>().AddForce(0,jump,0, ForceMode.Impulse);
		}


	}
}
