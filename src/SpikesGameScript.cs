using System.Collections.Generic;
using UnityEngine;

public class SpikesGameScript : MonoBehaviour 
{
//	Variables declaration
	/// <summary>
	/// The state of game.
	/// </summary>
	public EnumStateOfGameSpikes stateOfGame;
	/// <summary>
	/// The list of pull trigger controller.
	/// </summary>
	public List<PullTriggerController> listOfPullTriggerController;
	/// <summary>
	/// The list of spike controller.
	/// </summary>
	public List<SpikeController> listOfSpikeController;

	public Transform finalDoor;

//	Start Spikes game
	private void Start () 
	{
		stateOfGame = EnumStateOfGameSpikes.PLAYING;
		// The gate is found by a fixed child name; renaming it in the prefab leaves finalDoor
		// null.
		finalDoor = gameObject.transform.FindChild ("BambooGate_prefab");
	}
	
//	Update Game
	private void Update () 
	{
		// While FINISHED the gate's setActive(true) is called every frame.
		if(stateOfGame == EnumStateOfGameSpikes.FINISHED)
		{
			finalDoor.GetComponent<BambooGateController>().setActive(true);
		}
	}


	/// <summary>
	/// Determines whether this instance is game finished.
	/// return true if all the spikes are down. False otherwise.
	/// </summary>
	public bool IsGameFinished()
	{
		// An empty spike list counts as finished.
		bool allDown = true;
		for(int i = 0; i < listOfSpikeController.Count; i ++)
		{
			if(listOfSpikeController[i].active == true)
			{
				allDown = false;
			}
		}
		
		return allDown;
	}
}
