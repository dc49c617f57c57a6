/*
 * Yes/No confirmation opened from the pause menu. Left/right moves a selector between two entries,
 * and A confirms. YES shows the loading screen, restores the time scale and loads the "menu"
 * scene. NO reactivates the pause menu and hides this object; once hidden, MenuPauseController's
 * canExit can become true again.
 */
using UnityEngine;
using System.Collections.Generic;

public class returnMenuController : MonoBehaviour {
	public MenuPauseController pauseMain;
	public GameObject LoadingScreen;
	/// <summary>
	/// opcionesMenu must hold YES at index 0 and NO at index 1.
	/// </summary>
	public enum returnPauseOptions{
		YES,
		NO
	}
	
	internal int _posMenu = 0;
	public List<GameObject> opcionesMenu = new List<GameObject>();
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
	
	// Use this for initialization
	void Start () {
		posMenu = 0;
		isActive = true;
		selector.transform.position = new Vector3(opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y, opcionesMenu[posMenu].transform.position.z);
		timeWaitMenuAux = Time.realtimeSinceStartup;
		
	}
	
	// Update is called once per frame
	void Update () {
		// Uses the same realtime delay as the pause menu, because the time scale is 0 here.
		if (Time.realtimeSinceStartup > timeWaitMenu + timeWaitMenuAux && isActive) {
			
			navegacionMenu ();
			seleccionaOpcion ();
			
		}
		
	}
	
	public void navegacionMenu(){
		
		if (isActive) {
			
			// Both players' inputs are summed, and left wins when both directions are held.
			float izquierda = jInput.GetAxisRaw (Mapper.InputArray [jKeys.LEFT]) + jInput.GetAxisRaw (Mapper.InputArray2p [jKeys.LEFT]);
			float derecha = jInput.GetAxisRaw (Mapper.InputArray [jKeys.RIGHT]) + jInput.GetAxisRaw (Mapper.InputArray2p [jKeys.RIGHT]);
			if (izquierda != 0 || derecha != 0) {
				if (izquierda > 0) {
					posMenu--;
				} else if (derecha > 0) {
					posMenu++;
				}
				
				// With 2 entries, right from 1 wraps to 0 and left from 0 wraps to 1.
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
			case (int)returnPauseOptions.YES:
				if(LoadingScreen == null)
					LoadingScreen = GameObject.Find("loadingPlane");
				LoadingScreen.SetActive(true);
				// Time.timeScale is global, so it is reset before loading; otherwise the next
				// scene would start frozen.
				Time.timeScale = 1;
				Application.LoadLevel("menu");
				break;
			case (int)returnPauseOptions.NO:
				pauseMain.isActive = true;
				this.gameObject.SetActive(false);
				break;
			}
			
		}
	}
	
}
