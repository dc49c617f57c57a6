using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Path of a side-scrolling stretch: its children tagged "2DRotationPoint" in order, each with a
/// PointLimit (DeathPoint, CameraMinPoint). Points with a "Checkpoint" child are checkpoints.
/// The heroes ask for a point's neighbours and camera data, and light checkpoints they reach.
/// </summary>
public class Route2D : MonoBehaviour {

	public List<Point> points = new List<Point>();
	public CameraPositions defaultCameraPosition = CameraPositions.center;
	// -1 leaves the camera's zoom unchanged.
	public float defaultCameraZoom = -1f;

	void Awake() {
		buildPoints();
	}

	/// <summary>
	/// Takes the points from the children when none were set, and finds each checkpoint's feedback.
	/// </summary>
	public void buildPoints() {
		if (points == null)
			points = new List<Point>();
		if (points.Count == 0) {
			foreach (Transform child in transform) {
				if (child.tag == "2DRotationPoint") {
					points.Add(new Point(child.gameObject, child.FindChild("Checkpoint") != null, defaultCameraPosition, defaultCameraZoom));
				}
			}
		}
		foreach (Point p in points) {
			if (p.isCheckpoint && p.scriptCheckpoint == null && p.point != null && p.point.transform.FindChild("Checkpoint") != null) {
				p.scriptCheckpoint = p.point.transform.FindChild("Checkpoint").GetComponent<CheckpointFeedback>();
			}
		}
	}

	public int indexOf(GameObject point) {
		return points.FindIndex(p => p.point == point);
	}

	public bool isCheckpoint(GameObject point) {
		int i = indexOf(point);
		return i >= 0 && points[i].isCheckpoint;
	}

	/// <summary>
	/// Shows the checkpoint's feedback the first time it is reached.
	/// </summary>
	public void enableCheckpoint(GameObject point) {
		int i = indexOf(point);
		if (i < 0 || !points[i].isCheckpoint) {
			return;
		}
		if (points[i].scriptCheckpoint != null) {
			points[i].scriptCheckpoint.activate();
		}
	}

	/// <summary>
	/// Previous point on the route, null at the start or for a point not on it.
	/// </summary>
	public GameObject getPrevPoint(GameObject point) {
		int i = indexOf(point);
		return i > 0 ? points[i - 1].point : null;
	}

	/// <summary>
	/// Next point on the route, null at the end or for a point not on it.
	/// </summary>
	public GameObject getNextPoint(GameObject point) {
		int i = indexOf(point);
		return (i >= 0 && i < points.Count - 1) ? points[i + 1].point : null;
	}

	/// <summary>
	/// Camera position of the point as an int, -1 when it is not on the route.
	/// </summary>
	public int getPointDataPos(GameObject point) {
		int i = indexOf(point);
		return i >= 0 ? (int)points[i].cameraPosition : -1;
	}

	/// <summary>
	/// Camera zoom of the point, -1 when it is not on the route.
	/// </summary>
	public float getPointDataZoom(GameObject point) {
		int i = indexOf(point);
		return i >= 0 ? points[i].cameraZoom : -1f;
	}
}
