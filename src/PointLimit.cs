/*
 * Runs in edit mode too. It keeps the DeathPoint and CameraMinPoint children on this object's x
 * and z, with their y clamped to within half the BoxCollider's height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PointLimit : MonoBehaviour {

	public Route2D script;

	public GameObject objDeathPoint;
	public GameObject objCameraMinPoint;

	public BoxCollider trigger;
	public float sizeTrigger;
	void Update () {
		// Needs children named exactly "DeathPoint" and "CameraMinPoint" and a BoxCollider on this
		// object.
		script = transform.parent.GetComponent<Route2D>();
		objDeathPoint = transform.Find("DeathPoint").gameObject;
		objCameraMinPoint = transform.Find("CameraMinPoint").gameObject;
		trigger = transform.GetComponent<Collider>() as BoxCollider;
		sizeTrigger = trigger.size.y/2;

		Vector3 auxPos = transform.position;
		// Example: an object at y 10 with a box size.y of 4 clamps each child's y to 8..12.
		auxPos.y = Mathf.Clamp(objDeathPoint.transform.position.y, transform.position.y - sizeTrigger, transform.position.y + sizeTrigger);
		objDeathPoint.transform.position = auxPos;

		auxPos = transform.position;
		auxPos.y = Mathf.Clamp(objCameraMinPoint.transform.position.y, transform.position.y - sizeTrigger, transform.position.y + sizeTrigger);
		objCameraMinPoint.transform.position = auxPos;

	}
	
	void OnDrawGizmos () {
	
	}
}
