/*
 * Turns all direct children on or off with the activation flag, applying the initial flag in
 * Start.
 */
using UnityEngine;

public class lastCinematicActivator : externalActivationInterface
{
	void Start()
	{
		setActive(active, 0, 0);
	}

	public override void setActive(bool active, int stepNumber, int player)
	{

		base.setActive(active, stepNumber, player);

		for (int i = 0; i < this.transform.childCount; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(active);
		}
	}
}
