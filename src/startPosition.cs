/*
 * Places the onion and broccoli objects at the first pair of markers when the saved credits flag
 * is 1, and otherwise at the second pair; an unset flag reads as 0.
 */
using UnityEngine;

public class startPosition : MonoBehaviour {
	public GameObject onion;
	public GameObject broco;
	public Transform onionPos1;
	public Transform onionPos2;
	public Transform brocoPos1;
	public Transform brocoPos2;
	
	void Start () {
		if(PlayerPrefs.GetInt("credits", 0) == 1)
		{
			onion.transform.position = onionPos1.position;
			broco.transform.position = brocoPos1.position;
		}
		else
		{
			onion.transform.position = onionPos2.position;
			broco.transform.position = brocoPos2.position;
		}
	}
	

}
