/*
 * Shows a list of TextMesh credits one after another, fading each in while shown and out during
 * the pause after it, with per-index durations taken from timeShowing and timeSleep.
 */
using UnityEngine;
using System.Collections.Generic;

public class creditsController : MonoBehaviour {
	float posX;
	float timeAux;
	float duracion;
	public List<float> timeShowing;
	public List<float> timeSleep;
	bool showing;
	public int index ;
	public List<TextMesh> texts;
	Color colorAux;
	public float speedFade;


	void Start(){

		colorAux = Color.white;
		colorAux.a = 0;
		timeAux = Time.time;
		// Set to -1 so the first toggle in Update moves to text 0.
		index = -1;
		duracion = 0;
	}
	
	void Update () {
		duracion += Time.deltaTime;
		
		// Start sets timeAux to the current time, so the first text shows in the first Update.
		if (Time.time >= timeAux) {
			showing = !showing;

			if(showing){
				index ++;
				texts[index].gameObject.SetActive(true);
				// Example: with 5 texts, reaching index 3 also turns on text 4, and both fade
				// together.
				if(index == texts.Count-2){ // 2 ÚLTIMAS SON EL ÚLTIMO TEXTO
					texts[index+1].gameObject.SetActive(true);
				}
				// Reaching the last index destroys the object, which ends the sequence.
				if(index == texts.Count-1){
					Destroy (this.gameObject);
				}
			}

			timeAux = Time.time + (showing?timeShowing[index]:timeSleep[index]);
		}

		colorAux.a +=  Time.deltaTime * speedFade * (showing? 1 : -1);
		if(colorAux.a > 1f)
			colorAux.a = 1f;
		
		if(colorAux.a < 0f){
			colorAux.a = 0f;
			texts[index].gameObject.SetActive(false);
			if(index == texts.Count-2){
				texts[index+1].color = colorAux;
			}
		}
		texts[index].color = colorAux;
		
	}
}
