/*
 * Shows the prompt while a player is inside the trigger. Pressing A on either mapping then fires
 * the level activation and disables this trigger.
 */
using UnityEngine;

public class endTrigger : MonoBehaviour {
	
	public GameObject btn;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "player")
		{
			btn.SetActive(true);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "player")
		{ 
			btn.SetActive(false);
		}
	}
	
	void Update() {
		if(btn.activeInHierarchy) {
			if(jInput.GetButton(Mapper.InputArray[jKeys.A]) || jInput.GetButton(Mapper.InputArray2p[jKeys.A])) {
				lvlManagerController.ActivateObjects(gameObject,true);
				gameObject.SetActive(false);
			}
		}
	}
}
