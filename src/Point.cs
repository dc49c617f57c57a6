using UnityEngine;

/// <summary>
/// A map point the virus can be placed on, with the camera position and zoom to use there;
/// checkpoints also keep their feedback script.
/// </summary>
[System.Serializable]
public class Point
{
    public GameObject point;//el objeto en el mapa donde el virus se coloca
    public bool isCheckpoint;
    public CameraPositions cameraPosition;
    public float cameraZoom;//valor entre 0 y 1 que determina el zoom de la camara cuando se coloca
    //si el punto en cuestion es checkpoint, almaceno el script en este punto
    public CheckpointFeedback scriptCheckpoint;

    public Point(GameObject point, bool isCheckpoint, CameraPositions cameraPosition, float cameraZoom)
    {
        this.point = point;
        this.isCheckpoint = isCheckpoint;
        this.cameraPosition = cameraPosition;
        this.cameraZoom = cameraZoom;
        if (isCheckpoint)
        {
            // Only checkpoints need a child named "Checkpoint" with a CheckpointFeedback;
            // otherwise scriptCheckpoint stays null.
            scriptCheckpoint = point.transform.FindChild("Checkpoint").GetComponent<CheckpointFeedback>();
        }
    }
}
