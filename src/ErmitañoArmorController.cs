/*
 * Shows this object's renderer only while the saved texture number is 1; scenes named with "menu"
 * reset that number to 0 and save it on wake, and recheck visibility every frame.
 */
using UnityEngine;

public class ErmitañoArmorController : MonoBehaviour 
{
	void Awake()
	{
		if(Application.loadedLevelName.Contains("menu")){
			Loader.currentSettings.textureNumber = 0;
			Loader.saveSettings(Loader.currentSettings);
		}
		
		if (Loader.currentSettings.textureNumber != 1)
		{
			GetComponent<Renderer>().enabled = false;
		}
		else
		{
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Application.loadedLevelName.Contains("menu")){
			if (Loader.currentSettings.textureNumber != 1)
			{
				GetComponent<Renderer>().enabled = false;
			}
			else
			{
				GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
