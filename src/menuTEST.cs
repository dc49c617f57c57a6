/*
 * Runs a three-stage title menu with immediate-mode GUI, read from the Mapper.InputArray2p key
 * bindings. Update moves a single selection index through MenuSelection, moves the selector
 * rectangle to match it, then acts on A according to the current stage, while OnGUI redraws that
 * stage every frame. Index 0 is the start prompt, 1–4 the main buttons and 5–7 reset, save and
 * back in options; the same index picks the label from buttons. Option sliders write straight into
 * gameManager.instance.currentSettings.
 */
using UnityEngine;

public class menuTEST : MonoBehaviour {

	public Texture textureBackground, textureSelector, textureButton;
	public GUIStyle myGUIStyle, myGUIStyleOptions;
	
	/// <summary>
	/// All rectangles are fractions of the screen size taken once in Start, so they keep the
	/// resolution seen at that moment.
	/// </summary>
	Rect background, rectSel, r1, r2, r3, r4, rBrightness, rContrast, rSaturation, rMusicVolume, rFxVolume, rReset, rSave, rBack;
	Rect rSlider1, rSlider2, rSlider3, rSlider4, rSlider5;
	
	/// <summary>
	/// Entry i is the label shown for selection index i, so the order must match the index scheme
	/// used in Update and MenuSelection.
	/// </summary>
	string[] buttons;

	menuStep step;
	/// <summary>
	/// 0 in the start stage, 1–4 in main, 5–7 in options; MenuSelection keeps it in the range for
	/// the current stage.
	/// </summary>
	int selected;
	
	void Start () {
		step = menuStep.start;
		
		background = new Rect(Screen.width  * 0f, Screen.height  * 0f,
			Screen.width, Screen.height);
		
		buttons = new string[] {"PRESS START","CONTINUE","CHAPTER SELECTION","OPTIONS","EXIT","RESET","SAVE","BACK"};
		
		selected = 0;
		rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.25f,
			Screen.width*0.27f, Screen.height*0.2f);
		
		// Main buttons are stacked 0.15 of the height apart; at 1080 pixels high they start at y
		// 324, 486, 648 and 810.
		r1 = new Rect(Screen.width  * 0.41f, Screen.height  * 0.3f,
			Screen.width*0.2f, Screen.height*0.1f);
		r2 = new Rect(Screen.width  * 0.41f, Screen.height  * 0.45f,
			Screen.width*0.2f, Screen.height*0.1f);
		r3 = new Rect(Screen.width  * 0.41f, Screen.height  * 0.6f,
			Screen.width*0.2f, Screen.height*0.1f);
		r4 = new Rect(Screen.width  * 0.41f, Screen.height  * 0.75f,
			Screen.width*0.2f, Screen.height*0.1f);
		
		// Option rows are 0.08 of the height apart, and the sliders below reuse the same y values
		// in a column to the right.
		rBrightness = new Rect(Screen.width  * 0.4f, Screen.height  * 0.32f,
			Screen.width*0.09f, Screen.height*0.06f);
		rContrast = new Rect(Screen.width  * 0.4f, Screen.height  * 0.4f,
			Screen.width*0.09f, Screen.height*0.06f);
		rSaturation = new Rect(Screen.width  * 0.4f, Screen.height  * 0.48f,
			Screen.width*0.09f, Screen.height*0.06f);
		rMusicVolume = new Rect(Screen.width  * 0.4f, Screen.height  * 0.56f,
			Screen.width*0.09f, Screen.height*0.06f);
		rFxVolume = new Rect(Screen.width  * 0.4f, Screen.height  * 0.64f,
			Screen.width*0.09f, Screen.height*0.06f);
		rReset = new Rect(Screen.width  * 0.4f, Screen.height  * 0.75f,
			Screen.width*0.05f, Screen.height*0.07f);
		rSave = new Rect(Screen.width  * 0.49f, Screen.height  * 0.75f,
			Screen.width*0.05f, Screen.height*0.07f);
		rBack = new Rect(Screen.width  * 0.58f, Screen.height  * 0.75f,
			Screen.width*0.05f, Screen.height*0.07f);
		
		// Each slider lines up with the label row of the same order, from brightness to FX volume.
		rSlider1 = new Rect (Screen.width * 0.53f, Screen.height * 0.32f,
			Screen.width * 0.1f, Screen.height * 0.06f);
		rSlider2 = new Rect (Screen.width * 0.53f, Screen.height * 0.4f,
			Screen.width * 0.1f, Screen.height * 0.06f);
		rSlider3 = new Rect (Screen.width * 0.53f, Screen.height * 0.48f,
			Screen.width * 0.1f, Screen.height * 0.06f);
		rSlider4 = new Rect (Screen.width * 0.53f, Screen.height * 0.56f,
			Screen.width * 0.1f, Screen.height * 0.06f);
		rSlider5 = new Rect (Screen.width * 0.53f, Screen.height * 0.64f,
			Screen.width * 0.1f, Screen.height * 0.06f);
	}
	void OnGUI()
	{
		
		// Background first and selector before the buttons, so the wider selector shows around
		// each button as a frame.
		GUI.DrawTexture(background, textureBackground);
		
		GUI.DrawTexture(rectSel, textureSelector);
		
		
		switch (step){
		case menuStep.start:
			GUI.DrawTexture (r2, textureButton);
			// The start stage shows only PRESS START, in the r2 slot that the selector covers at
			// index 0.
			GUI.Label (r2, buttons[0], myGUIStyle);
			break;
		case menuStep.main:
			GUI.DrawTexture (r1, textureButton);
			GUI.Label (r1, buttons[1], myGUIStyle);
			
			GUI.DrawTexture (r2, textureButton);
			GUI.Label (r2, buttons[2], myGUIStyle);
			
			GUI.DrawTexture (r3, textureButton);
			GUI.Label (r3, buttons[3], myGUIStyle);
			
			GUI.DrawTexture (r4, textureButton);
			GUI.Label (r4, buttons[4], myGUIStyle);
			break;
		case menuStep.options:
			GUI.Label (rBrightness, "BRIGHTNESS", myGUIStyleOptions);
			// Sliders run every frame, so settings change live; brightness, contrast and
			// saturation span 0–10, the two volumes 0–1.
			gameManager.instance.currentSettings.brightness = GUI.HorizontalSlider (rSlider1, gameManager.instance.currentSettings.brightness , 0, 10);
			GUI.Label (rContrast, "CONTRAST", myGUIStyleOptions);
			gameManager.instance.currentSettings.contrast = GUI.HorizontalSlider (rSlider2, gameManager.instance.currentSettings.contrast , 0, 10);
			GUI.Label (rSaturation, "SATURATION", myGUIStyleOptions);
			gameManager.instance.currentSettings.saturation = GUI.HorizontalSlider (rSlider3, gameManager.instance.currentSettings.saturation , 0, 10);
			GUI.Label (rMusicVolume, "MUSIC VOLUME", myGUIStyleOptions);
			gameManager.instance.currentSettings.musicVolume = GUI.HorizontalSlider (rSlider4, gameManager.instance.currentSettings.musicVolume , 0, 1);
			GUI.Label (rFxVolume, "FX VOLUME", myGUIStyleOptions);
			gameManager.instance.currentSettings.fxVolume = GUI.HorizontalSlider (rSlider5, gameManager.instance.currentSettings.fxVolume , 0, 1);
		
			GUI.DrawTexture (rReset, textureButton);
			GUI.Label (rReset, buttons[5], myGUIStyle);
		
			GUI.DrawTexture (rSave, textureButton);
			GUI.Label (rSave, buttons[6], myGUIStyle);
		
			GUI.DrawTexture (rBack, textureButton);
			GUI.Label (rBack, buttons[7], myGUIStyle);
			break;
		}
	}
	
	void Update()
	{
		// Directions are checked independently, so several presses in one frame apply in the order
		// up, down, left, right.
		if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.UP]) )
		{
			selected = MenuSelection(step, selected, "up");
		}
		if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.DOWN]) )
		{
			selected = MenuSelection(step, selected, "down");
		}
		if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.LEFT]) )
		{
			selected = MenuSelection(step, selected, "left");
		}
		if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.RIGHT]) )
		{
			selected = MenuSelection(step, selected, "right");
		}
		
		// Cases 0 and 2 share a position because both frame r2; for example index 3 puts the
		// selector at 0.55, just above r3 at 0.6.
		switch (selected) {
		case 0:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.4f,
				Screen.width*0.27f, Screen.height*0.2f);
			break;
		case 1:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.25f,
				Screen.width*0.27f, Screen.height*0.2f);
			break;
		case 2:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.4f,
				Screen.width*0.27f, Screen.height*0.2f);
			break;
		case 3:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.55f,
				Screen.width*0.27f, Screen.height*0.2f);
			break;
		case 4:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.7f,
				Screen.width*0.27f, Screen.height*0.2f);
			break;
		// The narrower selectors for 5–7 sit 0.02 left of the reset, save and back buttons at 0.4,
		// 0.49 and 0.58.
		case 5:
			rectSel = new Rect(Screen.width  * 0.38f, Screen.height  * 0.7f,
				Screen.width*0.09f, Screen.height*0.2f);
			break;
		case 6:
			rectSel = new Rect(Screen.width  * 0.47f, Screen.height  * 0.7f,
				Screen.width*0.09f, Screen.height*0.2f);
			break;
		case 7:
			rectSel = new Rect(Screen.width  * 0.56f, Screen.height  * 0.7f,
				Screen.width*0.09f, Screen.height*0.2f);
			break;
		}
		
		// Runs after the selector update, so an index changed here moves the selector only on the
		// next frame.
		switch (step){
		case menuStep.start:
			if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]) )
			{
				// Entering the main stage starts on CONTINUE rather than the unused index 0.
				selected = 1;
				step = menuStep.main;
			}
			break;
		case menuStep.main:
			if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]) )
			{
				switch (selected){
				case 1:
					Application.LoadLevel("navTEST");
					break;
				case 2:
					break;
				case 3:
					// Entering options starts on RESET, the first of the 5–7 range.
					selected = 5;
					step = menuStep.options;
					break;
				case 4:
					break;
				}
			}
			break;
		case menuStep.options:
			if( jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]) )
			{
				switch (selected) {
				case 5:
					// Copies the defaults back into the live settings.
					gameManager.instance.currentSettings.brightness = gameManager.instance.currentSettings.defaultBrightness;
					gameManager.instance.currentSettings.contrast = gameManager.instance.currentSettings.defaultContrast;
					gameManager.instance.currentSettings.saturation = gameManager.instance.currentSettings.defaultSaturation;
					gameManager.instance.currentSettings.musicVolume = gameManager.instance.currentSettings.defaultMusicVolume;
					gameManager.instance.currentSettings.fxVolume = gameManager.instance.currentSettings.defaultFxVolume;
					break;
				case 6:
					// Hands the current settings over through the RenderImage component on the
					// object named "Main Camera"; a missing object or component throws here.
					GameObject.Find("Main Camera").GetComponent<RenderImage>().setValues();
					break;
				case 7:
					// Back returns to the main stage with CONTINUE selected.
					selected = 1;
					step = menuStep.main;
					break;
				}
			}

			break;
		}
	}
	
	/// <summary>
	/// Returns the new index: the start stage always yields 0, main wraps up/down within 1–4,
	/// options wraps left/right within 5–7, and other directions keep the index. For example main
	/// at 1 with "up" gives 4, options at 7 with "right" gives 5.
	/// </summary>
	int MenuSelection( menuStep step, int selectedItem, string direction)
	{
		// Any step not listed below falls back to 0.
		int result = 0;

		switch(step)
		{
		case menuStep.start:
			result = 0;
			break;
		case menuStep.main:
			// A leftover 0 counts as 1 before moving, so "down" from 0 gives 2.
			if( selectedItem == 0 )
				selectedItem = 1;
			
			if( direction == "up" )
			{
				if(selectedItem == 1)
					selectedItem = 4;
				else
					selectedItem -= 1;
			}
			if( direction == "down" )
			{
				if(selectedItem == 4)
					selectedItem = 1;
				else
					selectedItem += 1;
			}
			result = selectedItem;
			break;
		case menuStep.options:
			// An index left over from main (1–4) is raised to RESET before the move is applied.
			if( selectedItem < 5 )
				selectedItem = 5;

			if( direction == "right" )
			{
				if(selectedItem == 7)
					selectedItem = 5;
				else
					selectedItem += 1;
			}
			if( direction == "left" )
			{
				if(selectedItem == 5)
					selectedItem = 7;
				else
					selectedItem -= 1;
			}
			result = selectedItem;
			break;
		}
		return result;
	}
}
