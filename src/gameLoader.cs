using UnityEngine;

/// <summary>
/// Level picker drawn with immediate-mode GUI, with one button per level 1 to 10.
/// </summary>
public class gameLoader : MonoBehaviour {

	private Rect r;
	private Rect r2;
	// Use this for initialization
	void Start () {
		r2 = new Rect(Screen.width * 0.2f, Screen.height * 0.95f, Screen.width * 0.6f, Screen.height * 0.05f);

	}

	void OnGUI()
	{
		for(int i = 1; i < 11; i++)
		{
			// Each row is 9% of screen height lower, starting at 6% for level 1.
			r = new Rect(Screen.width * 0.6f, Screen.height * -0.03f + i*Screen.height*0.09f, Screen.width * 0.36f, Screen.height * 0.08f );
			if(GUI.Button(r, "PRESS TO LOAD LEVEL" + i.ToString("00")))
			{
				Application.LoadLevel("LEVEL"+i.ToString("00"));
			}
		}
		GUI.Label(r2,"PRESS F10 TO CONFIGURE CONTROLS");
	}
}
