/*
 * On start, jumps straight to the menu or to LEVELnn; for example, levelToLoad 1 loads LEVEL01.
 */
using UnityEngine;

public class fakeLoader : MonoBehaviour {

	public bool loadMain = false;
	public int levelToLoad = 1;
	
	// Use this for initialization
	void Start () {
		if (loadMain) {
			Application.LoadLevel("menu");	
		}
		else
		{
			Application.LoadLevel("LEVEL" + levelToLoad.ToString("00"));
		}
	}
}
