/*
 * Drags this object with the left mouse button: a click whose raycast hits its own collider starts
 * dragging, and releasing the button ends it.
 */
using UnityEngine;

public class dragDropController : MonoBehaviour {

	public bool dragging = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			RaycastHit hit = new RaycastHit();
			
			if(Physics.Raycast(ray, out hit)){						
				Debug.Log (hit.collider.name);
				if(hit.collider.gameObject == gameObject){
					dragging = true;
				}
			}
		}
		if(Input.GetMouseButtonUp(0)){
			dragging = false;
		}

		if(dragging){
			Vector3 pos = new Vector3();
			// Viewport z is the distance from the camera, so unprojecting the cursor at that depth
			// moves the object without changing its distance.
			pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.WorldToViewportPoint(transform.position).z));
			this.transform.position = pos;
		}
	}
}
