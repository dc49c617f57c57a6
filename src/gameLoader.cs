/*
 * Debug level picker drawn with immediate-mode GUI: ten buttons load LEVEL01 to LEVEL10, above a
 * controls hint.
 */
using UnityEngine;

public class gameLoader : MonoBehaviour {

	private Rect buttonRect;
	private Rect labelRect;
	// Use this for initialization
	void Start () {
		labelRect = new Rect(Screen.width * 0.2f, Screen.height * 0.95f, Screen.width * 0.6f, Screen.height * 0.05f);

	}

	void OnGUI()
	{
		for(int i = 1; i < 11; i++)
		{
			// Buttons stack down the right side, with LEVEL01 at 6% of the height and LEVEL10 at
			// 87%.
			buttonRect = new Rect(Screen.width * 0.6f, Screen.height * -0.03f + i*Screen.height*0.09f, Screen.width * 0.36f, Screen.height * 0.08f );
			if(GUI.Button(buttonRect, "PRESS TO LOAD LEVEL" + i.ToString("00")))
			{
				Application.LoadLevel("LEVEL"+i.ToString("00"));
			}
		}
		GUI.Label(labelRect,"PRESS F10 TO CONFIGURE CONTROLS");
	}
}
