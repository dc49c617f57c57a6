/*
 * Acts as a pressure plate under a SimonGameScript parent. A non-AI player stepping on sets the
 * game to SHOWING. Stepping off turns off the lights, resets the game time to 0 and sets PLAYING.
 */
using UnityEngine;

public class PlatformSimonGameScript : MonoBehaviour {

	public SimonGameScript sim;
	
	// Use this for initialization
	void Start () {
		sim = gameObject.transform.parent.GetComponent<SimonGameScript>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter (Collider collider)
	{
		// Any collider tagged "player" must carry a basePlayerController.
		if (collider.gameObject.tag == "player" ) {
			if(collider.gameObject.GetComponent <basePlayerController>().mode != controllingMode.IA){
				// A Lerp with t = deltaTime moves only a fraction, once per entry. Starting from
				// -1.32 with deltaTime 0.016, y becomes about -1.3216.
				transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, -1.42f, Time.deltaTime * 1.0f), transform.localPosition.z);
				sim.SetStateOfGame(EnumStateOfGame.SHOWING);
			}
			
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		if (collider.gameObject.tag == "player" ) {
			if(collider.gameObject.GetComponent <basePlayerController>().mode != controllingMode.IA){
				transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, -1.32f, Time.deltaTime * 1.0f), transform.localPosition.z);
				sim.DesactivateAllLights();
				sim.SetTimeOfGame(0.0f);
				sim.SetStateOfGame(EnumStateOfGame.PLAYING);
			}
		}
	}
}
