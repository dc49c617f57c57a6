/*
 * Plays a scripted exchange of speech bubbles. While active, Update alternates between a visible
 * phase of timeVisible seconds and a pause of timePause seconds, destroying the bubble at each
 * switch and creating a new one at the start of every visible phase. createBubble builds a text
 * key from the object's name, the level name and the step. It spawns a bubble only if the level
 * manager knows that key.
 */
using UnityEngine;
using System.Collections.Generic;


public class dialogue
{
	public playerNumber player;
	public string keyCode;
	public string PhraseIndex;
}

public class dialogueManager : externalActivationInterface
{
	public float timeVisible = 3.0f;
	public float timePause = 0.5f;

	public int step;
	public float timeAux;
	public List<dialogue> texts;

	public GameObject realBubble = null;
	public floatingBubbleController bubble;
	public floatingBubbleController bubble2;
	public bool showing = false;

	void Start()
	{
		// solo tenenmos que lanzarlo la primera vez si el evento está activado desde el principo
		if (active)
		{
			setActive(active);
		}
	}
	
	void Update()
	{
		
		if (active && Time.time > timeAux)
		{
			showing = !showing;

			// si hay burbuja la destruimos
			if (realBubble != null)
			{
				Destroy(realBubble.gameObject);
				realBubble = null;
			}

			if (showing)
			{
				createBubble();
				// step moves on after the bubble is built, so each visible phase uses the step
				// value it found.
				step++;
			}

			timeAux = Time.time + (showing ? timeVisible : timePause);
		}
	}

	public void createBubble()
	{
		if (realBubble == null)
		{
			// The key is made of characters 8 and 9 of the object name, characters 5 and 6 of the
			// level name, and the step as two digits; for example, step 3 gives S03.
			string key = string.Empty + "txtD" + name.Substring(8, 2) + "L" + Application.loadedLevelName.Substring(5, 2) + "S" + step.ToString("00");
		

			if (lvlManagerController.existsKey(key))
			{
				realBubble = Instantiate(Resources.Load("prefabs/bubbles/dialogue") as GameObject) as GameObject;
				
				// The speaker comes from the key; in two-player mode that player's camera is used,
				// otherwise the shared one, and in 2D the shared camera always wins.
				int player = lvlManagerController.getPlayerFromDialogue(key);
				if(!gameManager.instance.isOnePlayerMode){
					realBubble.GetComponent<floatingBubbleController>().cam = player==0?gameManager.instance.playerOne.usingCamera:gameManager.instance.playerTwo.usingCamera;
				}else{
					realBubble.GetComponent<floatingBubbleController>().cam = gameManager.instance.usingCamera.GetComponent<Camera>();
				}
				
				realBubble.GetComponent<floatingBubbleController>().player = player;
				
				if(!gameManager.instance.isOnePlayerMode)
					realBubble.GetComponent<floatingBubbleController>().playerRender = player;
				
				realBubble.GetComponent<floatingBubbleController>().setText(key);									
				
				if(!gameManager.instance.isOnePlayerMode)
					realBubble.GetComponent<floatingBubbleController>().setRenderCam2P();

				if(gameManager.is2D)
					realBubble.GetComponent<floatingBubbleController>().cam = gameManager.instance.usingCamera.GetComponent<Camera>();
			
			}else{
				Debug.Log("DIALOGUE '"+key+"' NOT FOUND");
				// An unknown key ends the dialogue by deactivating the object.
				gameObject.SetActive(false);
			}
		}
	}



	public override void setActive(bool active, int stepNumber, int player)
	{
		if (active)
		{
			base.setActive(active, stepNumber, player);
			
			// The first toggle in Update comes after one pause.
			timeAux = Time.time + timePause;
			createBubble();
		}
		step = 0;
	}

	public override void setActive(bool active)
	{
		if (active)
		{
			base.setActive(active);
			
			timeAux = Time.time + timePause;
			createBubble();
		}
		step = 0;
	}

	public void ResetDialogue()
	{
		step = 0;
		// Returns to the start state; stepsCompleted, from the base, is cleared too.
		active = false;
		timeAux = 0;
		showing = false;
		stepsCompleted.Clear();
	}
}
