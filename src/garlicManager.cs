using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coordinates the garlic ninjas' group attack. Once every live ninja has thrown its smoke bomb
/// (nAjosListosGiro) the spinning group starts; when the group's dummies have vanished in smoke
/// (nAjosTerminaBombaHumo, counted by them) resetAtaqueGrupo brings the ninjas back where the
/// dummies were.
/// </summary>
public class garlicManager : MonoBehaviour {

	public static garlicManager instance;

	public int nAjosListosGiro;
	public int nAjosTerminaBombaHumo;

	public List<IAGarlic> ajos = new List<IAGarlic>();
	public IAGarlicGroup grupo;
	public bool grupoAtacando;

	void Awake() {
		instance = this;
	}

	void Start() {
		if (ajos == null || ajos.Count == 0) {
			ajos = new List<IAGarlic>(FindObjectsOfType<IAGarlic>());
		}
		if (grupo == null) {
			grupo = FindObjectOfType<IAGarlicGroup>();
		}
	}

	void Update() {
		int vivos = ajosVivos();
		if (!grupoAtacando && vivos > 0 && nAjosListosGiro >= vivos) {
			empezarAtaqueGrupo();
		}
	}

	private int ajosVivos() {
		int n = 0;
		foreach (IAGarlic a in ajos) {
			if (a != null && a.gameObject.activeInHierarchy && a.actualLife > 0)
				n++;
		}
		return n;
	}

	private void empezarAtaqueGrupo() {
		nAjosListosGiro = 0;
		grupoAtacando = true;
		if (grupo != null) {
			grupo.gameObject.SetActive(true);
			grupo.active = true;
		}
	}

	/// <summary>
	/// Ends the group attack: every hidden ninja reappears at a dummy's place and fights again.
	/// </summary>
	public void resetAtaqueGrupo() {
		nAjosListosGiro = 0;
		grupoAtacando = false;
		IAGarlicDummy[] dummies = grupo != null ? new IAGarlicDummy[] { grupo.Garlic1, grupo.Garlic2, grupo.Garlic3, grupo.Garlic4 } : new IAGarlicDummy[0];
		int i = 0;
		foreach (IAGarlic a in ajos) {
			if (a == null || !a.isGrupoGirando)
				continue;
			if (i < dummies.Length && dummies[i] != null) {
				a.transform.position = dummies[i].transform.position;
			}
			i++;
			a.resetBombaHumoEmpezarGrupo();
		}
	}
}
