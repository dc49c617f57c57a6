/*
 * Counts how many of the linked activation objects are active, shows the count as "n / total", and
 * slides the indicator down while shown. After timeShow seconds, Update deactivates it so it
 * slides back. Once every linked object is active, the level manager's activation for this object
 * fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Clase que controla el indicador de cuantas gabias se han desactivado
/// </summary>
public class cagesCounter : externalActivationInterface {
	public List<externalActivationInterface> objects;
	public GameObject img;
    public TextMesh text;
	protected int activeObjects;

	public float timeShow;
	protected float timeShowAux;

	protected Vector3 desiredPos;
	public Vector3 showPos;
	public Vector3 initPos;

	void Start () {
		initPos = transform.localPosition;
		desiredPos = initPos;
		showPos = initPos;
		// Start overwrites any inspector values: the shown position is the start position lowered
		// by 0.25 on local y.
		showPos.y-=0.25f;
	}

	void Update () {
		// A Lerp factor of deltaTime*5 eases toward desiredPos; at 60 fps that covers about 8% of
		// the remaining distance each frame.
		transform.localPosition = Vector3.Lerp(transform.localPosition, desiredPos, Time.deltaTime*5f);
		if(active && Time.time > timeShowAux) {
			setActive(false);
		}
	}

	public override void setActive(bool active)
	{
		base.setActive(active);
		if(active) {
			activeObjects = 0;
			foreach(externalActivationInterface cage in objects) 
			{
				if(cage.active){
					activeObjects++;
				}
			}
		
			text.text = activeObjects + " / " + objects.Count;
			timeShowAux = Time.time + timeShow;

			// With an empty objects list this compares 0 with 0, so the activation fires on every
			// show.
			if(activeObjects==objects.Count) {
				lvlManagerController.ActivateObjects(gameObject,true);
				//Si esta activo el player en la zoneTrigger013-dialogue, desactiva el dialogo
				if(GameObject.Find("zoneTrigger013-dialogue")!=null) {
					GameObject.Find("zoneTrigger013-dialogue").SetActive(false);
				}
			}
		}
		if(active){
			desiredPos = showPos;
		}else{
			desiredPos = initPos;
		}
	}
    /// <summary>
    /// Step and player are ignored, so both overloads behave the same.
    /// </summary>
    public override void setActive(bool active, int stepNumber,int player)
    {
        this.setActive(active);
    }
}
