/*
 * Plays a level intro movie with captions: from four seconds in, each TextMesh in turn fades in
 * for its timeShowing entry and out for its timeSleep entry. Separately, after timeWait seconds
 * the loading plane appears, and two seconds later LEVEL01 loads; StopVideo lets the skip control
 * halt the movie.
 */
using UnityEngine;
using System.Collections.Generic;

public class playerLevel01 : MonoBehaviour
{
	bool show;
	bool isLoading;
	public GameObject loadingPlane;
	float timeAux;
	float duracion;
	public List<float> timeShowing;
	public List<float> timeSleep;
	bool showing;
	public List<TextMesh> texts;
	
	Color colorAux;
	public float speedFade;
	bool end ;

	public float timeWait = 15;
	public int index = -1;

	void Start(){
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).Play();
		Camera.main.GetComponent<AudioSource> ().Play ();
		colorAux = Color.white;
		colorAux.a = 0;
		// Captions start four seconds after the movie.
		timeAux = Time.time+4;
		timeWait = Time.time + timeWait;
		index = -1;
		show = false;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!isLoading && Time.time > timeWait)
		{
			isLoading = true;
			loadingPlane.SetActive(true);
		}
		
		if (isLoading && Time.time > (timeWait + 2.0f))
			Application.LoadLevel("LEVEL01");


		// After the last caption, only the loading timers above keep running.
		if (end)
			return;

		if (Time.time > timeAux) {
			if(!show)
				show = true;
				if(show){
					showing = !showing;
					if(showing && !end){
						index++;
						// When index passes the last caption, end is set before any list access,
						// so texts, timeShowing and timeSleep are never read at texts.Count.
						if(index==texts.Count)
							end =true;
						if(!end)
							texts[index].gameObject.SetActive(true);
					}
					if(!end)
						timeAux = Time.time + (showing?timeShowing[index]:timeSleep[index]);
				}
		}

		if(show){
			// Alpha rises while a caption shows and falls during its pause, clamped to the range 0
			// to 1; reaching 0 hides the caption.
			colorAux.a +=  Time.deltaTime * speedFade * (showing? 1 : -1);
			if(colorAux.a > 1f)
				colorAux.a = 1f;		
			if(colorAux.a < 0f){
				colorAux.a = 0f;
				if(!end)
					texts[index].gameObject.SetActive(false);
			}
			if(!end)
				texts[index].color = colorAux;
		}

		
	}

	public void StopVideo()
	{
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).Stop();
	}
}
