/*
 * Sliding tutorial panel. The three-argument setActive shows only options[stepNumber] and slides
 * the panel in. After timeShow seconds, Update calls setActive(false), which hides every option
 * and slides the panel back to initPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class tutorialInterfaceController : externalActivationInterface {
	public List<GameObject> options;
	public float timeShow;
	protected float timeShowAux;
	protected Vector3 desiredPos;
	public Vector3 showPos, initPos;
	
	// Use this for initialization
	void Start () {
		desiredPos = initPos;
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = Vector3.Lerp(transform.localPosition, desiredPos, Time.deltaTime * 5);
		if(active){
			if(Time.time > timeShowAux)
				setActive(false);
		}
	}
	
	public override void setActive(bool active){
		base.setActive (active);
		desiredPos = active ? showPos : initPos;
		timeShowAux = Time.time + timeShow;
		for(int i = 0; i < options.Count; i++){
			options[i].SetActive(false);
		}
	}
	
	public override void setActive(bool active, int stepNumber, int player){
		// Sets active directly instead of going through base.setActive. Example: stepNumber 2
		// shows only options[2]; an out-of-range step shows none.
		this.active = active;
		desiredPos = active ? showPos : initPos;
		timeShowAux = Time.time + timeShow;
		for(int i = 0; i < options.Count; i++){
			options[i].SetActive(i == stepNumber ? true : false);
		}
	}
}
