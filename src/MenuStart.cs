/*
 * Runs the title screen. Each frame it looks for a joystick name containing "xbox", writes the
 * result to the saved configuredController setting, and shows either padObj or startText. While
 * the menu is active, seleccionaOpcion starts the game through MenuFlujoManager and switches the
 * camera source to a looping clipEpic.
 */
using UnityEngine;

public class MenuStart : MenuBaseController {
	public enum menuJuegoEnum{
		JUGAR
	}


		
	public GameObject padObj;
	public GameObject startText;
	public AudioSource sourceCamera;
	
	public AudioClip clipEpic;
	public bool configuredController = false;
	public bool padDetected = false;
	// Use this for initialization
	void Awake () {
		configuredController = Loader.currentSettings.configuredController;
		padDetected = false;
	}

	void Start () {

		configuredController = Loader.currentSettings.configuredController;
		source = GetComponent<AudioSource> ();
		opcionesMenu[0].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuJuegoStart");
		// PRO mode is cleared here, so the game starts in normal mode unless the player selector
		// sets it again.
		if (Loader.currentSettings.playingPRO) {
			Loader.currentSettings.playingPRO = false;
			Loader.saveSettings(Loader.currentSettings);
		}
	}

	// Update is called once per frame
	void Update () {
		if (isActive) {
			seleccionaOpcion();

		}

		padDetected = false;
		foreach (string joystickName in Input.GetJoystickNames()) {
			if (joystickName.ToLower().Contains("xbox"))
				padDetected = true;
		}

		// The configuredController field is read only in Awake and Start. As a result, padObj
		// shows only when a pad is found and the setting was off at load; otherwise startText
		// shows.
		if (padDetected && configuredController == false) {
			Loader.currentSettings.configuredController = true;
			Loader.saveSettings(Loader.currentSettings);
			padDetected = true;
		
				
		} 
		else if (padDetected && configuredController == true){
			padDetected = false;
		}
		else if (!padDetected){
			Loader.currentSettings.configuredController = false;
			Loader.saveSettings(Loader.currentSettings);
			padDetected = false;
		}
			
		padObj.SetActive(padDetected);
		startText.SetActive( !padDetected );

		
	}

	public override void seleccionaOpcion(){
		if (!padDetected) {
						if (Input.anyKey) {
								MenuFlujoManager.instance.irAJugar ();
								sourceCamera.clip = clipEpic;
								sourceCamera.loop = true;
								sourceCamera.Play ();
						}
				}
		// Checks joysticks 1 to 9. Button 0 maps player one to that joystick, while Escape or
		// button 1 loads the keyboard defaults. The first match starts the game and ends the loop.
		for(int i = 1; i < 10; i++){

			if(Input.anyKey){
				if(Input.GetKey ("joystick " + i + " button 0")){
					Debug.Log("pulsado el " + i);
					Mapper.Change1P(i);
					padDetected = false;			
					MenuFlujoManager.instance.irAJugar();
					sourceCamera.clip = clipEpic;
					sourceCamera.loop = true;
					sourceCamera.Play();
					break;
				}
				else if(Input.GetKey(KeyCode.Escape) || Input.GetKey ("joystick " + i + " button 1"))
				{
					Mapper.setKeyboardDefault();
					Debug.Log("pulsado el " + i);
					padDetected = false;			
					MenuFlujoManager.instance.irAJugar();
					sourceCamera.clip = clipEpic;
					sourceCamera.loop = true;
					sourceCamera.Play();
					break;
				}
			}
		}
	}


}
