using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Push zone the archer opens when a hero comes too close. Each hero inside is hit once per
/// opening and pushed along dir, the archer's facing when the zone was opened.
/// </summary>
public class pushTriggerArcherController : MonoBehaviour {

	public GameObject parent;
	public Vector3 dir;
	public int force = 1;
	public float pushForce = 0.4f;

	private List<GameObject> hitted = new List<GameObject>();

	void Start() {
		findParent();
	}

	private void findParent() {
		// The archer is the nearest enemy up the hierarchy.
		Transform t = transform.parent;
		while (parent == null && t != null) {
			if (t.GetComponent<IABase>() != null) {
				parent = t.gameObject;
			}
			t = t.parent;
		}
	}

	void OnEnable() {
		hitted.Clear();
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "player" && !hitted.Contains(other.gameObject)) {
			findParent();
			hitted.Add(other.gameObject);
			Vector3 push = dir;
			push.y = 0;
			other.gameObject.SendMessage("damage", new damageStruct(parent, force, push.normalized * pushForce), SendMessageOptions.DontRequireReceiver);
		}
	}
}
