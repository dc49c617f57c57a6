using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What a checkpoint restores: the objects of the level that triggers switch on (doors, levers,
/// platforms, patrols...), with their active state, their activation steps and where they stand,
/// plus the enemies killed so far. Heroes, enemies and what belongs to them are left out (they have
/// their own reset), and so are cinematics and their vignettes and bubbles.
/// </summary>
public class ResetObjectManager : MonoBehaviour {

	class objectState {
		public externalActivationInterface obj;
		public bool objectActive;
		public bool active;
		public List<int> stepsCompleted;
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation;
	}

	static List<externalActivationInterface> objects = new List<externalActivationInterface>();
	static List<objectState> saved;

	void Awake () {
		objects.Clear();
		saved = null;
	}

	/// <summary>
	/// Collects the objects to restore: those in the scene now, and those the level links, which
	/// may still be switched off.
	/// </summary>
	public static void TakeObjects () {
		objects.Clear();
		saved = null;

		foreach (externalActivationInterface obj in FindObjectsOfType<externalActivationInterface>())
			take(obj);

		if (lvlManagerController.instance != null) {
			foreach (lvlManagerController.activationLink link in lvlManagerController.instance.activationLinks) {
				if (link == null)
					continue;
				if (link.source != null) {
					foreach (externalActivationInterface obj in link.source.GetComponents<externalActivationInterface>())
						take(obj);
				}
				if (link.targets != null) {
					foreach (externalActivationInterface obj in link.targets)
						take(obj);
				}
			}
		}
	}

	static void take (externalActivationInterface obj) {
		if (obj == null || objects.Contains(obj))
			return;
		if (obj is cinematicManager || obj is vignetteController || obj is floatingBubbleController)
			return;
		for (Transform t = obj.transform; t != null; t = t.parent) {
			if (t.GetComponent<interfaceLife>() != null)
				return;
		}
		objects.Add(obj);
	}

	/// <summary>
	/// The checkpoint: remembers the state of every object taken (taking them first if nobody has)
	/// and the enemies killed.
	/// </summary>
	public static void SaveState () {
		if (objects.Count == 0)
			TakeObjects();

		saved = new List<objectState>();
		foreach (externalActivationInterface obj in objects) {
			if (obj == null)
				continue;
			objectState state = new objectState();
			state.obj = obj;
			state.objectActive = obj.gameObject.activeSelf;
			state.active = obj.active;
			state.stepsCompleted = obj.stepsCompleted != null ? new List<int>(obj.stepsCompleted) : new List<int>();
			state.parent = obj.transform.parent;
			state.localPosition = obj.transform.localPosition;
			state.localRotation = obj.transform.localRotation;
			saved.Add(state);
		}
		enemiesCount.guardaEnemigosCheckPoint();
	}

	/// <summary>
	/// Back to the checkpoint: every object saved gets its state back, without the effects of
	/// setActive. A patrol cleared since then comes back with its enemies.
	/// </summary>
	public static void LoadState () {
		enemiesCount.resetToCheckpoint();
		if (saved == null)
			return;

		foreach (objectState state in saved) {
			externalActivationInterface obj = state.obj;
			if (obj == null)
				continue;
			bool wasOn = obj.gameObject.activeSelf;

			// A parent destroyed since the save is left alone; a parent that was none is restored.
			if (obj.transform.parent != state.parent && (state.parent != null || (object)state.parent == null))
				obj.transform.parent = state.parent;
			obj.transform.localPosition = state.localPosition;
			obj.transform.localRotation = state.localRotation;
			obj.active = state.active;
			obj.stepsCompleted = new List<int>(state.stepsCompleted);
			if (wasOn != state.objectActive)
				obj.gameObject.SetActive(state.objectActive);

			PatrolBean patrol = obj as PatrolBean;
			if (patrol != null && !wasOn && state.objectActive && state.active && patrol.listadoEnemigos != null && patrol.resetPos != null)
				patrol.Reset();
		}
	}
}
