/*
 * Runs the in-game pause menu. START opens it by setting the time scale to 0 and showing objs;
 * up/down then moves a selector over five entries, and A opens the chosen one. Each frame Update
 * first works out whether a sub-menu (return, options, attacks) or the mapping editor is showing,
 * and if so keeps this menu inactive so only that screen reads input. Menu timing uses
 * realtimeSinceStartup because scaled time stands still during the pause. A second START closes
 * the menu through returnFunction, but only after the one-frame arming in reanudarJuego.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPauseController : MonoBehaviour {
	public GameObject LoadingScreen;
	/// <summary>
	/// The entries in opcionesMenu must follow this order, because Start and seleccionaOpcion cast
	/// these values to list indices.
	/// </summary>
	public enum menuPauseOptions{
		RESUME,
		ATTACKS,
		CONTROLS,
		OPTIONS,
		EXIT
	}

	internal int _posMenu = 0;
	public List<GameObject> opcionesMenu = new List<GameObject>();
	/// <summary>
	/// Every set plays fx on the parent's AudioSource, so the wrap-around code writes _posMenu
	/// directly to avoid a second sound.
	/// </summary>
	public int posMenu {
		get{ 
			return this._posMenu; 
		}
		set{ 
			_posMenu = value;
			transform.parent.GetComponent<AudioSource>().PlayOneShot(fx);
		}
	}
	public GameObject selector;
	public float timeWaitMenu = 0.2f;
	public float timeWaitMenuAux;

	public float timeWaitValores = 0.1f;
	public AudioClip fx;
	public AudioClip selectFx;
	public AudioSource audio;
	public bool isActive;
	public float timeWaitValoresAux;
	public settings s;
	public GameObject backg;
	public bool canExit = true;

	// Use this for initialization
	void Start () {
		posMenu = 0;
		selector.transform.position = new Vector3(opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y, opcionesMenu[posMenu].transform.position.z);
		timeWaitMenuAux = Time.realtimeSinceStartup;

		opcionesMenu [(int)menuPauseOptions.RESUME].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuContinue");
		opcionesMenu [(int)menuPauseOptions.ATTACKS].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuAttacks");
		opcionesMenu [(int)menuPauseOptions.CONTROLS].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuOpcionesControles");
		opcionesMenu [(int)menuPauseOptions.OPTIONS].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuJuegoOpciones");
		opcionesMenu [(int)menuPauseOptions.EXIT].transform.GetChild (0).GetComponent<TextMesh> ().text = LocalizationManager.getText ("txtMenuJuegoSalir");
	}
	
	// Update is called once per frame
	void Update () {

        audioManager.UpdateSFX();

		canExit = !returnMenu.activeSelf && !Mapper.opened && !attacksMenu.activeSelf && !optionsMenu.activeSelf;

		// Set when CONTROLS is chosen. Once the mapping editor closes, inControls clears and the
		// pause menu becomes active again.
		if (inControls) {
			inControls = Mapper.opened;
			isActive = !Mapper.opened;
		}

		if (canExit == false)
			isActive = false;

		if (!isActive && !lvlManagerController.isInCinematic && canExit) {

			if(jInput.GetKeyDown(Mapper.InputArray[jKeys.START]) ||jInput.GetKeyDown(Mapper.InputArray2p[jKeys.START]) ){
				showMenu(!isActive);
				lvlManagerController.isInPause = isActive;
			}
		}

		// timeWaitMenuAux is reset after each move, so holding a direction steps at most once
		// every timeWaitMenu seconds (0.2 s by default).
		if (Time.realtimeSinceStartup > timeWaitMenu + timeWaitMenuAux && isActive) {
			navegacionMenu ();
			seleccionaOpcion ();
		}

        
		reanudarJuego ();

	}

	public void navegacionMenu(){
		if (isActive) {
			// UP wins when both are held.
			float arriba = jInput.GetAxisRaw (Mapper.InputArray [jKeys.UP]) + jInput.GetAxisRaw (Mapper.InputArray2p [jKeys.UP]);
			float abajo = jInput.GetAxisRaw (Mapper.InputArray [jKeys.DOWN]) + jInput.GetAxisRaw (Mapper.InputArray2p [jKeys.DOWN]);
			if (arriba != 0 || abajo != 0) {
				if (arriba > 0) {
					posMenu--;
				} else if (abajo > 0) {
					posMenu++;
				}

				// Wraps both ways, and the second line reads the result of the first. With 5
				// entries, moving down from 4 gives 5 and then 0; moving up from 0 gives -1 and
				// then 4.
				_posMenu = posMenu > opcionesMenu.Count - 1 ? 0 : posMenu;
				_posMenu = posMenu < 0 ? opcionesMenu.Count - 1 : posMenu;

				selector.transform.position = new Vector3(opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y, opcionesMenu[posMenu].transform.position.z);
				timeWaitMenuAux = Time.realtimeSinceStartup;
			}
		}

	}

	public void seleccionaOpcion(){
		if (jInput.GetKeyDown (Mapper.InputArray [jKeys.A]) || jInput.GetKeyDown (Mapper.InputArray2p [jKeys.A])) {
			transform.parent.GetComponent<AudioSource>().PlayOneShot(selectFx);
			switch (posMenu) {
			case (int)menuPauseOptions.RESUME:
				returnFunction();
				break;
			// isActive is not cleared here; the next Update clears it from Mapper.opened.
			case (int)menuPauseOptions.CONTROLS:
				//DesactivaMenu principal e iniciar el controls menu.
				inControls = true;
				Mapper.openEditor();
				break;
			// Options, attacks and exit each turn isActive off, and canExit stays false while
			// their object is active.
			case (int)menuPauseOptions.OPTIONS:
				isActive = false;
				optionsMenu.SetActive(true);

				break;
			case (int)menuPauseOptions.ATTACKS:
				attacksMenu.SetActive(true);
				isActive = false;
				break;
            case (int)menuPauseOptions.EXIT:
                returnMenu.SetActive(true);
                isActive = false;
                break;
        }
		
		}
	}

	public GameObject returnMenu;

    public GameObject optionsMenu;

    public GameObject attacksMenu;

    public List<GameObject> objs;
	public bool inControls;

	public void showMenu(bool open){
		// A time scale of 0 freezes scaled gameplay while the menu is open.
		Time.timeScale = open ? 0 : 1;
		isActive = open;
		foreach (var item in objs) {
			item.SetActive(isActive);
		}
	}

	public void reanudarJuego(){
		if(isActive){

			// On the frame START opens the menu, allowReturn is still false, so this branch only
			// arms it. Without that step, the same press would close the menu at once.
			if(allowReturn && canExit){
				if(jInput.GetKeyDown(Mapper.InputArray[jKeys.START]) || jInput.GetKeyDown(Mapper.InputArray2p[jKeys.START]) ){
					transform.parent.GetComponent<AudioSource>().PlayOneShot(selectFx);
					returnFunction();
				}
			}
			else{
				allowReturn = true;
			}
		}
	}

	public bool allowReturn = false;

	/// <summary>
	/// Returns to the first entry and clears allowReturn, so the next opening needs the same
	/// one-frame arming.
	/// </summary>
	public void returnFunction(){
		showMenu (false);
		lvlManagerController.isInPause = false;
		allowReturn = false;
		posMenu = 0;
		selector.transform.position = new Vector3 (opcionesMenu [posMenu].transform.position.x, opcionesMenu [posMenu].transform.position.y, opcionesMenu [posMenu].transform.position.z);
		gameManager.getPlayer (true).GetComponent<basePlayerController> ().enteringGameFromReturn = true;
		gameManager.getPlayer (false).GetComponent<basePlayerController> ().enteringGameFromReturn = true;
	}

	public bool actived(){
		return this.isActive;
	}

}
