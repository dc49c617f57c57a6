using UnityEngine;

public class destroyCamera : externalActivationInterface {
	public GameObject cam;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Ignores the trigger value and always hides cam.
	/// </summary>
	public override void setActive (bool active){
		base.setActive (active);
		cam.SetActive (false);
	}
}
