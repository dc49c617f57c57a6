using UnityEngine;

public class camToPlane2 : MonoBehaviour 
{

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{

		// Bobs around a height of 2.4 with amplitude 0.1, one cycle every 2π seconds.
		transform.position = new Vector3 (transform.position.x, 2.4f + Mathf.Sin (Time.time) / 10, transform.position.z);
	}
}
