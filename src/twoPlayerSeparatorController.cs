/*
 * Toggles this object's renderer every frame so the separator shows only in permitted two-player
 * states.
 */
using UnityEngine;

public class twoPlayerSeparatorController : MonoBehaviour {

	private Renderer r;

	void Start () {
		r = GetComponent<Renderer>();
	}

	void Update () {
		// Hidden in one-player, 2D or pause; during a cinematic, shown only if either player's
		// state is DIE.
		r.enabled = ((!gameManager.instance.isOnePlayerMode && !gameManager.is2D) && (!lvlManagerController.isInCinematic || (lvlManagerController.isInCinematic && (gameManager.instance.playerOne.state == playerStates.DIE || gameManager.instance.playerTwo.state == playerStates.DIE)))) && !lvlManagerController.isInPause;
	}
}
