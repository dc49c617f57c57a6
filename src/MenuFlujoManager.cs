using UnityEngine;

/// <summary>
/// Menu flow: switches between the title, main, chapters and options screens and moves the main
/// camera to the screen reached. The title screen is the first one shown.
/// </summary>
public class MenuFlujoManager : MonoBehaviour {

	public static MenuFlujoManager instance;

	public MenuStart menuStart;
	public MenuJuegoController menuJuego;
	public MenuCapitulosController menuCapitulos;
	public MenuOpcionesController menuOpciones;

	//segundos que tarda la camara en ir de una pantalla a otra
	public float tiempoDesplazamiento = 0.4f;

	//true mientras la camara viaja; los menus no aceptan entrada entonces
	public bool isDesplazandose;

	public MenuBaseController menuActual;

	Transform camara;
	Vector3 posicionInicio;
	Quaternion rotacionInicio;
	Vector3 posicionDestino;
	Quaternion rotacionDestino;
	float tiempoViaje;

	void Awake () {
		instance = this;
	}

	void Start () {
		// The title screen is the one shown first; the camera starts where it is.
		if (menuStart != null) {
			menuActual = menuStart;
			menuStart.seleccionaMenu ();
		}
	}

	public void irAJugar () {
		irA (menuJuego);
	}

	public void irACapitulos () {
		irA (menuCapitulos);
	}

	public void irAOpciones () {
		irA (menuOpciones);
	}

	void irA (MenuBaseController destino) {
		// Asking again for the screen already shown does nothing.
		if (destino == null || destino == menuActual) {
			return;
		}
		if (menuActual != null) {
			menuActual.cambiaMenu ();
		}
		menuActual = destino;
		destino.seleccionaMenu ();

		camara = Camera.main != null ? Camera.main.transform : null;
		if (camara == null) {
			isDesplazandose = false;
			return;
		}
		posicionInicio = camara.position;
		rotacionInicio = camara.rotation;
		posicionDestino = destino.posicionCamara != null ? destino.posicionCamara.position : camara.position;
		rotacionDestino = destino.rotacionCamara != null ? destino.rotacionCamara.rotation : camara.rotation;
		tiempoViaje = 0;
		isDesplazandose = true;
	}

	void Update () {
		if (!isDesplazandose) {
			return;
		}
		if (camara == null) {
			isDesplazandose = false;
			return;
		}
		tiempoViaje += Time.deltaTime;
		float t = tiempoDesplazamiento > 0 ? Mathf.Clamp (tiempoViaje / tiempoDesplazamiento, 0, 1) : 1;
		camara.position = Vector3.Lerp (posicionInicio, posicionDestino, t);
		camara.rotation = Quaternion.Lerp (rotacionInicio, rotacionDestino, t);
		if (t >= 1) {
			camara.position = posicionDestino;
			camara.rotation = rotacionDestino;
			isDesplazandose = false;
		}
	}
}
