/*
 * When triggered, activates its object and quits the application at once.
 */
using UnityEngine;

public class endChiliLevel : externalActivationInterface {
	public override void setActive (bool active, int stepNumber, int player)
	{
		gameObject.SetActive(true);
		Application.Quit();
	}
}
