using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Spike Simon game.
/// </summary>
public class SimonGameScript : MonoBehaviour 
{
	/// <summary>
	/// The state of SimonGame
	/// </summary>
	public EnumStateOfGame stateOfGame;

	/// <summary>
	/// The array of lights.
	/// </summary>
	public List<PullTriggerController> arrayPullTriggerController;

	/// <summary>
	/// Time of simon shows a secuence of pulltriggers colours
	/// </summary>
	public float timeToChangeColor = 1.0f;

	/// <summary>
	/// If the secuence order of PullTriggers is ok
	/// </summary>
	public bool secuenceFinished;

	/// <summary>
	/// Number of pull.
	/// </summary>
	public int numberOfPulls;

	public externalActivationInterface prize;

	public float timeOfGame;
	
	public bool ended;
	public VirtualAudioSource_NormalizedMultiSources realAudio;
	public AudioClip audioClip;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() 
	{
		stateOfGame = EnumStateOfGame.PLAYING; 
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{
		CreateSecuence ();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		// Only SHOWING and FINISHED do per-frame work; FAILED and PLAYING wait for fail() or
		// CheckSimonGame to change the state.
		switch (stateOfGame) 
		{
		case EnumStateOfGame.FAILED:
			break;

		case EnumStateOfGame.SHOWING:
			timeOfGame += Time.deltaTime;
			ShowSimonGame ();
			break;

		case EnumStateOfGame.PLAYING:
			break;

		case EnumStateOfGame.FINISHED:

			// setActive is called every frame while FINISHED; only the sound is latched by ended.
			prize.setActive (true);
			
			if(!ended)
			{playFx(audioClip);}
			ended = true;
			break;

		}
	}

	public void SetTimeOfGame(float t)
	{
		timeOfGame = t;
	}

	public void SetStateOfGame(EnumStateOfGame state)
	{
		stateOfGame = state;
	}

	/// <summary>
	/// Checks the simon game.
	/// That method check if the lights flashes and the order are ok or not.
	/// n is the id number on pull triggers script
	/// </summary>
	public void CheckSimonGame(int n)
	{
		// Presses made while the sequence is still being shown are ignored and not counted.
		if(stateOfGame == EnumStateOfGame.SHOWING)
		{
			return;
		}

		//Cuento cuantas veces se ha tocado un pull trigger.
		numberOfPulls++;
		int pulledIndex = 0;

		//Si no hacen falta las veces que tengo que tocar...
		if(numberOfPulls < arrayPullTriggerController.Count)
		{ 
			//Me busco que pull trigger es el que me han tocado a través del número en el array
			for(int i = 0; i < arrayPullTriggerController.Count; i ++)
			{
				// If no trigger has number n, pulledIndex stays 0 and the first trigger's position is
				// compared.
				if(arrayPullTriggerController[i].number == n)
				{
					pulledIndex = i;
				}
			}

			//una vez me he buscado quien es, compruebo que la posición del pull trigger en la secuencia 
			//coincida con el número de veces que he tocado
			if(arrayPullTriggerController[pulledIndex].GetNumberInSimon() == numberOfPulls)
			{
				//Si es asi de momento no me muevo, no hay cambio de estado
				stateOfGame = EnumStateOfGame.PLAYING;
			}
			//Si no es asi, de momento son los que he tocado, cambio de estado a FAILED
			else
			{	
				stateOfGame = EnumStateOfGame.FAILED;
			}
		}
		//Si he tocado las veces necesarias para terminar el juego...
		else
		{ 
			//y estoy activo, GANO y cambio de estado la partida a FINISHED
			for(int i = 0; i < arrayPullTriggerController.Count; i ++)
			{
				
				if(arrayPullTriggerController[i].active)
				{
					stateOfGame = EnumStateOfGame.FINISHED;
				}
				//en caso contrario, como no lo he logrado he perdido, cambio de estado a FAILED
				else
				{
					stateOfGame = EnumStateOfGame.FAILED;
					return;
				}
			}
		}

	}

	/// <summary>
	/// Desactivate all lights.
	/// </summary>
	public void DesactivateAllLights()
	{
		for(int i = 0; i < arrayPullTriggerController.Count; i ++)
		{	
			// Touching is disabled around setActive and then enabled again.
			arrayPullTriggerController[i].AllowObjectsTouched(false);
			arrayPullTriggerController[i].setActive(false);
			arrayPullTriggerController[i].AllowObjectsTouched(true);
        }
	}

	/// <summary>
	/// Sorts the by number.
	/// Method to order de random secuence to compare with the order. 
	/// </summary>
	/// <returns>The by number.</returns>
	private static int SortByNumberSimon(PullTriggerController o1, PullTriggerController o2)
	{
		
		return o1.GetNumberInSimon().CompareTo(o2.GetNumberInSimon());
	}

	/// <summary>
	/// Shows the simon game.
	/// </summary>
	public void ShowSimonGame()
	{
		for(int i = 0; i < arrayPullTriggerController.Count; i ++)
		{
			// Trigger i lights during the window from i to i+1 times timeToChangeColor. With 1
			// second per colour and 4 triggers, the third trigger lights between 2 and 3 seconds.
			// Exact boundary times leave every light off for that frame.
			if(timeOfGame > i * timeToChangeColor && timeOfGame < (i + 1) * timeToChangeColor)
			{
				arrayPullTriggerController[i].AllowObjectsTouched(false);
				arrayPullTriggerController[i].setActive(true);
				arrayPullTriggerController[i].AllowObjectsTouched(true);
			}
			else
			{
				arrayPullTriggerController[i].AllowObjectsTouched(false);
				arrayPullTriggerController[i].setActive(false);
				arrayPullTriggerController[i].AllowObjectsTouched(true);
            }
        }
	}

	/// <summary>
	/// Creates the secuence.
	/// </summary>
	public void CreateSecuence()
	{
		// Numbers 1..Count are dealt out without repeats, giving each trigger a unique slot in the
		// sequence.
		List<int> listOfIntegersAux = new List<int>();
		for(int i = 0; i < arrayPullTriggerController.Count; i ++)
		{
			listOfIntegersAux.Add(i+1);
		}
		for(int i = 0; i < arrayPullTriggerController.Count; i ++)
		{
			int n = Random.Range(0, listOfIntegersAux.Count);
			arrayPullTriggerController[i].SetNumberInSimon(listOfIntegersAux[n]);
			listOfIntegersAux.RemoveAt(n);
		}

		//order the array with a comparator for pull triggers scripts
		arrayPullTriggerController.Sort(SortByNumberSimon);
	}

	/// <summary>
	/// Resets the round to PLAYING with the same sequence; timeOfGame restarts at 0 for the next
	/// showing.
	/// </summary>
	public void fail()
	{
		DesactivateAllLights();
		timeOfGame = 0;
		numberOfPulls = 0;
		stateOfGame = EnumStateOfGame.PLAYING;
	}

	public void playFx(Object o)
	{
		realAudio.mySource.clip = (AudioClip)o;
		realAudio.mySource.loop = false;
		// A clip already playing is not restarted, but the clip on the source has already been
		// swapped.
		if (!realAudio.isPlaying)
			realAudio.Play();
	}
}
