/*
 * Activation target that defers to the base class and only enables its explosion object when
 * explode is called.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// chili fake controller.
/// </summary>
public class chiliFakeController : externalActivationInterface
{

	public GameObject exlposion;

	public override void setActive(bool active, int stepNumber, int player) {
		base.setActive (active, stepNumber, player);
	}

	public void explode() {
		exlposion.SetActive (true);
	}

}
