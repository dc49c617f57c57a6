/*
 * Keeps both players in a shared view. Each LateUpdate tests each player's collider bounds against
 * the camera frustum. A player may move only while visible, and its last visible position and
 * rotation are recorded. The transform is then snapped to the players' midpoint. Start places the
 * camera at that midpoint once, with y held at or above limitDownY.
 */
using UnityEngine;

public class camera2DFrustrum : externalActivationInterface {

    public onionController OnionReference;
    public broccoliController BroccoliReference;
    public Camera cam;
    public float limitDownY = 90f;

    protected Plane[] planes;
    public bool permitirMovimiento;

    public override void setActive(bool active, int stepNumber, int player)
    {
        setActive(active);
    }

    public override void setActive(bool active)
    {
        base.setActive(active);

        gameObject.SetActive(active);
    }

    // Use this for initialization
    void Start () {
        planes = GeometryUtility.CalculateFrustumPlanes(cam);
        var posMedia = (OnionReference.transform.position + BroccoliReference.transform.position) / 2;
        transform.position = new Vector3(posMedia.x, posMedia.y < limitDownY ? limitDownY : posMedia.y, posMedia.z);
        permitirMovimiento = true;
    }

    // Update is called once per frame
    void Update () {
    }

	void LateUpdate(){
		transform.rotation = Quaternion.identity;

        // The planes are rebuilt every frame so that the tests follow the camera's current view.
        planes = GeometryUtility.CalculateFrustumPlanes(cam);

        if (GeometryUtility.TestPlanesAABB(planes, BroccoliReference.GetComponent<Collider>().bounds))
        {
            BroccoliReference.permitirDesplazamiento = true;
            // These saved values are refreshed only while the player is visible, so they hold the
            // last in-view pose once the player leaves.
            BroccoliReference.posicionAnterior2D = BroccoliReference.transform.position;
            BroccoliReference.rotacionAnterior2D = BroccoliReference.transform.rotation;
        }
        else
        {
            BroccoliReference.permitirDesplazamiento = false;
        }

        if (GeometryUtility.TestPlanesAABB(planes, OnionReference.GetComponent<Collider>().bounds))
        {
            OnionReference.permitirDesplazamiento = true;
            OnionReference.posicionAnterior2D = OnionReference.transform.position;
            OnionReference.rotacionAnterior2D = OnionReference.transform.rotation;
        }
        else
        {
            OnionReference.permitirDesplazamiento = false;
        }

        // The midpoint snap happens while at least one player is visible and neither is dying.
        // Unlike Start, it has no limitDownY floor and no easing.
        if (GeometryUtility.TestPlanesAABB(planes, OnionReference.GetComponent<Collider>().bounds) || GeometryUtility.TestPlanesAABB(planes, BroccoliReference.GetComponent<Collider>().bounds))
        {
            if (!OnionReference.is2DDying && !BroccoliReference.is2DDying)
            {
                var posMedia = (OnionReference.transform.position + BroccoliReference.transform.position) / 2;
                transform.position = new Vector3(posMedia.x, posMedia.y, posMedia.z);
            }
        }
	}

    public void setPosition(Vector3 Position)
    {
        transform.position = Position;
    }
}
