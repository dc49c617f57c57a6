/*
 * Panel that slides toward showPos when activated and back to initPos after timeShow seconds. It
 * shows only the option for the current provisional level stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class levelUpInterfaceController : externalActivationInterface {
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
		// A factor of deltaTime * 5 eases the panel a fraction of the remaining distance each
		// frame.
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
			// Example: levelStageProvisional 2 shows only options[1].
			options[i].SetActive(i == gameManager.instance.levelStageProvisional - 1 ? true : false);
		}
	}

	public override void setActive(bool active, int stepNumber, int player){
		setActive(active);
	}
}
