using UnityEngine;

public class camToPlane: MonoBehaviour 
{

	public GameObject target;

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
		// The viewport is wider than the screen and offset by half on each side, so only the
		// centre of the image shows.
		GetComponent<Camera>().rect = new Rect (-.5f, -.025f, 2, 1.05f);
		// Orbits the target at 3 degrees per second.
		transform.RotateAround(target.transform.position, Vector3.up, Time.deltaTime * 3);
	}
}
