using UnityEngine;

/// <summary>
/// Deaths in the side-scrolling sections: the screen fades to black, both heroes come back at
/// their 2D checkpoint, and the screen opens again.
/// </summary>
public class Manager2D : MonoBehaviour {

	private static Manager2D _instance;
	/// <summary>
	/// Set in Awake; looked up in the scene when asked for before that.
	/// </summary>
	public static Manager2D instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<Manager2D>();
			return _instance;
		}
	}

	/// <summary>
	/// The black plane in front of the scrolling camera; the one in the scene when not set.
	/// </summary>
	public scrollCameraFader fader;

	/// <summary>
	/// True from a death until the heroes are back, so that both heroes dying at once restart once.
	/// </summary>
	public static bool restarting;

	void Awake () {
		_instance = this;
		restarting = false;
	}

	/// <summary>
	/// A hero died in 2D: the fader closes and, once black, calls restartGameplay. With no fader
	/// the restart is at once.
	/// </summary>
	public static void death () {
		if (restarting)
			return;
		restarting = true;

		scrollCameraFader f = instance != null ? instance.fader : null;
		if (f == null)
			f = FindObjectOfType<scrollCameraFader>();
		if (f != null) {
			f.gameObject.SetActive(true);
			f.setActive(true);
		} else {
			restartGameplay();
		}
	}

	/// <summary>
	/// Puts both heroes back at their 2D checkpoint, standing and with life, and snaps the
	/// one-player scrolling camera onto them.
	/// </summary>
	public static void restartGameplay () {
		restarting = false;
		gameManager gm = gameManager.instance;
		if (gm == null || gm.playerOne == null || gm.playerTwo == null)
			return;

		foreach (basePlayerController hero in new basePlayerController[] { gm.playerOne, gm.playerTwo }) {
			bool controllerOn = hero.controller != null && hero.controller.enabled;
			if (controllerOn)
				hero.controller.enabled = false;

			if (hero.checkpoint2D != null) {
				onionController onion = hero.GetComponent<onionController>();
				broccoliController broccoli = hero.GetComponent<broccoliController>();
				if (onion != null)
					onion.resetDeath2d();
				else if (broccoli != null)
					broccoli.resetDeath2d();
			} else {
				hero.is2DDying = false;
			}

			if (controllerOn)
				hero.controller.enabled = true;

			if (hero.actualLife <= 0)
				hero.actualLife = hero.totalLife;
			if (hero.state == playerStates.DYING || hero.state == playerStates.DIE)
				hero.state = playerStates.IDLE;
			hero.isInDamage = false;
			hero.speed = 0f;
		}

		if (gm.isOnePlayerMode && gm.playerOne.usingCamera != null && gm.playerOne.usingCamera.transform.parent != null) {
			camera2D rig = gm.playerOne.usingCamera.transform.parent.GetComponent<camera2D>();
			if (rig != null && rig.target != null)
				rig.resetCheckpoint();
		}
	}
}
