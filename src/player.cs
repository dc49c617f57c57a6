/*
 * Plays an intro movie with camera audio and marks the controller as not configured in the saved
 * settings. After timeWait seconds it shows the loading plane, and two seconds later it loads the
 * menu.
 */
using UnityEngine;

public class player : MonoBehaviour
{
	bool isLoading;

	public GameObject loadingPlane;

	public float timeWait = 15;
	// Use this for initialization
	void Start ()
	{
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).Play();
		Camera.main.GetComponent<AudioSource>().Play();
		// timeWait is a duration until this line and an absolute time afterwards.
		timeWait = Time.time + timeWait;

		Loader.currentSettings.configuredController = false;
		Loader.saveSettings(Loader.currentSettings);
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
			Application.LoadLevel("menu");
	}
}
