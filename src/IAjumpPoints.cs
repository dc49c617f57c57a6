/*
 * Trigger marker: when a "player"-tagged collider enters, a start point makes its
 * basePlayerController jump toward the paired point, while any other point reports arrival.
 */
using UnityEngine;

public class IAjumpPoints : MonoBehaviour
{
	public bool isStart = false;
	public Collider otherPoint;
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log(other.name);
		if(other.tag == "player")
		{
			basePlayerController playerController = other.gameObject.GetComponent<basePlayerController>();
			if(isStart == true)
			{
				playerController.Jump(otherPoint.transform.position);
			}else{
				playerController.reachedPoint();
			}
		}
	}
}
