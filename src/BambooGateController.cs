using UnityEngine;

/// <summary>
/// Bamboo gate of the temple puzzles. Active raises the gate by openHeight at speed units per
/// second and lets heroes through; inactive lowers it and blocks again. Asking for the state it
/// is already in (the spikes game asks every frame) changes nothing.
/// </summary>
public class BambooGateController : externalActivationInterface {

	public float openHeight = 2.5f;
	public float speed = 1.5f;
	// Moving part of the gate; the first child, or the gate itself without children.
	public Transform gate;
	public Collider blocker;

	public bool open;
	private Vector3 closedLocalPosition;

	void Awake() {
		if (gate == null)
			gate = transform.childCount > 0 ? transform.GetChild(0) : transform;
		if (blocker == null)
			blocker = GetComponent<Collider>();
		closedLocalPosition = gate.localPosition;
	}

	public override void setActive(bool active) {
		if (active == open) {
			return;
		}
		open = active;
		this.active = active;
		if (realAudio != null && audioClip != null) {
			playFx(audioClip);
		}
		if (blocker != null) {
			blocker.enabled = !active;
		}
	}

	public override void setActive(bool active, int stepNumber) {
		base.setActive(active, stepNumber);
		if (activationSteps <= stepsCompleted.Count) {
			setActive(active);
		}
	}

	public override void setActive(bool active, int stepNumber, int player) {
		base.setActive(active, stepNumber, player);
		// The gate moves once every step is done.
		if (activationSteps <= stepsCompleted.Count) {
			setActive(active);
		}
	}

	void Update() {
		Vector3 target = closedLocalPosition + (open ? Vector3.up * openHeight : Vector3.zero);
		Vector3 toTarget = target - gate.localPosition;
		float step = speed * Time.deltaTime;
		gate.localPosition = toTarget.magnitude <= step ? target : gate.localPosition + toTarget.normalized * step;
	}
}
