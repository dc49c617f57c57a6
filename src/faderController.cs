/*
 * Fades a black material in or out.
 */
using UnityEngine;

public class faderController : MonoBehaviour {

	public Color colorAux;

	public float speed;
	public bool fadeIn;          // if TRUE, hidden. else, shown.
	
	public GameObject loadingPlane;

	void OnEnable(){
		colorAux = Color.black ;
		// Fading in starts fully black and deactivates the object once clear; fading out starts
		// clear and, once black, shows the loading plane and quits.
		colorAux.a = (fadeIn?1:0);
	}

	void Update () {
		colorAux.a +=  Time.deltaTime * speed * (fadeIn? -1 : 1);
		GetComponent<Renderer>().material.color = colorAux;

		if (fadeIn && colorAux.a < 0)
		{
			gameObject.SetActive(false);
		}

		if (!fadeIn && colorAux.a > 1)
		{
			loadingPlane.SetActive(true);
			Application.Quit();
		}

	}
}
