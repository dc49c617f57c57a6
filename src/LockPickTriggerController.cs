using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lock the broccoli can pick. Standing in the zone tells him where to kneel; once he starts
/// (startQTE) he has timeQTE seconds to press A pressesNeeded times. Success opens the targets
/// and the level's linked objects for good; running out of time only ends the attempt.
/// </summary>
public class LockPickTriggerController : externalActivationInterface {

	public List<externalActivationInterface> target = new List<externalActivationInterface>();
	// Where the broccoli kneels; this object's position when not set.
	public Transform lockPickPosition;
	public QuadButton quadBtn;

	public int pressesNeeded = 5;
	public float timeQTE = 5f;

	public bool inQTE;
	public bool solved;
	public int presses;

	private float timeQTEStart;
	private broccoliController picker;
	private broccoliController inZone;

	void OnTriggerStay(Collider other) {
		if (solved || other.tag != "player") {
			return;
		}
		broccoliController broccoli = other.GetComponent<broccoliController>();
		if (broccoli != null) {
			broccoli.isInLockPickZone = true;
			broccoli.positionForLockPick = lockPickPosition != null ? lockPickPosition.position : transform.position;
			broccoli.lockpick = this;
			inZone = broccoli;
		}
	}

	void OnTriggerExit(Collider other) {
		broccoliController broccoli = other.GetComponent<broccoliController>();
		if (broccoli != null && !broccoli.lockPicking) {
			broccoli.isInLockPickZone = false;
			broccoli.positionForLockPick = Vector3.zero;
			if (broccoli.lockpick == this)
				broccoli.lockpick = null;
			if (inZone == broccoli)
				inZone = null;
		}
	}

	/// <summary>
	/// Called by the broccoli as he kneels at the lock.
	/// </summary>
	public void startQTE() {
		if (solved) {
			return;
		}
		picker = inZone != null ? inZone : gameManager.getPlayer(false).GetComponent<broccoliController>();
		inQTE = true;
		presses = 0;
		timeQTEStart = Time.time;
		if (quadBtn != null) {
			quadBtn.ChangeQuadBroccoli(Button.BUTTON_QTE);
			quadBtn.EnableQuadBroccoli();
		}
	}

	void Update() {
		if (!inQTE || picker == null) {
			return;
		}
		// The press that started the attempt does not count.
		if (Time.time > timeQTEStart && jInput.GetKeyDown(picker.isP2 ? Mapper.InputArray2p[jKeys.A] : Mapper.InputArray[jKeys.A])) {
			presses++;
		}
		if (presses >= pressesNeeded) {
			endQTE(true);
		} else if (Time.time > timeQTEStart + timeQTE) {
			endQTE(false);
		}
	}

	private void endQTE(bool success) {
		inQTE = false;
		if (quadBtn != null) {
			quadBtn.DisableQuadBroccoli();
		}
		picker.cancelLockPick();
		if (success) {
			solved = true;
			picker.isInLockPickZone = false;
			setActive(true);
			foreach (externalActivationInterface ex in target) {
				if (ex != null)
					ex.setActive(true, number, picker.gameObject == gameManager.instance.playerOne.gameObject ? 0 : 1);
			}
			lvlManagerController.ActivateObjects(gameObject, true);
		}
		picker = null;
	}
}
