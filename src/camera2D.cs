/*
 * Positions the camera in LateUpdate, after all Update calls have moved the players. In one-player
 * mode it eases toward target plus an offset set by position and actualZoom. In two-player mode it
 * eases toward the midpoint of the two player controllers, and it kills both players when neither
 * is inside the view frustum. Both modes hold y at or above limitDownY and reset rotation to
 * identity. resetCheckpoint applies the one-player offset instantly, and ChangePosZoom changes the
 * mode and zoom that the next frame reads.
 */
using UnityEngine;

public class camera2D : externalActivationInterface {

	public GameObject target;
    public Transform inicial;
    public float modDireccion;
    public onionController OnionReference;
    public broccoliController BroccoliReference;

    public float minZoom2p;
    public float zoom;
    public float limitDownY = 90f;

    
    public CameraPositions position;

	public float minZoom_minY;

    public float lerpt = 5f;
    public bool isDerecha = true;
    public float maxZoom2p = 23f;

	public Vector3 realTarget;
    public float zoomModificator = 1f;
	public float actualZoom = 20f;
	public float defaultZoom = 20f;

	public float maxZoom = 10f;
	public float maxZoom_minX = -4f;
	public float maxZoom_maxX = 4.0f;
	public float maxZoom_minY = 1f;
	public float maxZoom_maxY = 4.5f;

	public float minZoom = 30f;
	public float minZoom_minX = -12.5f;
	public float minZoom_maxX = 12.5f;
	public float minZoom_maxY = 12f;

	public float pointY;
	public float desplazamientoX;
	public float desplazamientoY;

    public bool canMove = true;

    public float distanciaPlayers;
    public Vector3 posicionCamara;
    public Vector3 puntoMedio;

    public Camera cam;
    public Plane[] planes;


    // Use this for initialization
    void Start () {
        canMove = true;
        // inicial is a reference to this Transform, not a snapshot, so it follows every later
        // move.
        inicial = transform;
    }

    void LateUpdate(){

        if(canMove){
		    if (gameManager.instance.isOnePlayerMode) {
    		    realTarget = target.transform.position;
                // InverseLerp maps actualZoom to 0..1 between maxZoom and minZoom, clamped, and
                // Lerp then picks between maxZoom_maxX and minZoom_maxX. The defaults 10, 30 and
                // 20 give 0.5, and 4 + 0.5 × 8.5 = 8.25.
                desplazamientoX = Mathf.Lerp (maxZoom_maxX, minZoom_maxX, Mathf.InverseLerp (maxZoom, minZoom, actualZoom));
                desplazamientoY = 4.5f;

			    // center drops both offsets, and center_up keeps only the 4.5 vertical one.
			    // center_down negates that offset, so the point is raised instead of lowered. Any
			    // other value keeps both offsets.
			    switch (position) {
			        case CameraPositions.center:
				    desplazamientoX = 0f;
				    desplazamientoY = 0f;
				    break;
			        case CameraPositions.center_up:
				    desplazamientoX = 0f;                   
				    break;
			        case CameraPositions.center_down:
				    desplazamientoX = 0f;
				    desplazamientoY = -desplazamientoY;
				    break;
			        default:
				    break;
		        }


		    // The X offset is applied along world Z and the zoom gap along world X. For example,
		    // actualZoom 25 against defaultZoom 20 shifts the point 5 units toward negative X.
		    realTarget += Vector3.forward * desplazamientoX;
            realTarget += Vector3.up * -desplazamientoY;
            realTarget.x += defaultZoom - actualZoom;

            // Each axis closes Time.deltaTime × lerpt of its remaining gap per frame, about 0.083
            // at 60 fps with lerpt 5. A target y below limitDownY is replaced by limitDownY first.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, realTarget.x, Time.deltaTime * lerpt), Mathf.Lerp(transform.position.y, realTarget.y < limitDownY ? limitDownY : realTarget.y, Time.deltaTime * lerpt), Mathf.Lerp(transform.position.z, realTarget.z, Time.deltaTime * lerpt));

		    transform.rotation = Quaternion.identity;
		} else {
            desplazamientoY = 4.5f;

            switch (position)
            {
                case CameraPositions.center:
                    desplazamientoX = 0f;
                    desplazamientoY = 0f;
                    break;
                case CameraPositions.center_up:
                    desplazamientoX = 0f;
                    break;
                case CameraPositions.center_down:
                    desplazamientoX = 0f;
                    desplazamientoY = -desplazamientoY;
                    break;
                default:
                    break;
            }

            distanciaPlayers = Vector3.Distance(OnionReference.transform.position, BroccoliReference.transform.position);

            zoom = distanciaPlayers * zoomModificator;
            zoom = Mathf.Clamp(zoom, 0, maxZoom2p);

            puntoMedio = (OnionReference.transform.position + BroccoliReference.transform.position) / 2;

            puntoMedio += Vector3.up * -desplazamientoY;

            transform.position = new Vector3(Mathf.Lerp(transform.position.x, puntoMedio.x, Time.deltaTime * lerpt), Mathf.Lerp(transform.position.y, puntoMedio.y < limitDownY ? limitDownY : puntoMedio.y, Time.deltaTime * lerpt), Mathf.Lerp(transform.position.z, puntoMedio.z, Time.deltaTime * lerpt));

            transform.rotation = Quaternion.identity;

            planes = GeometryUtility.CalculateFrustumPlanes(cam);

            // Both players die together only when neither collider's bounds touch the frustum,
            // lvlManagerController.isInCinematic is false and at least one player has no parent
            // transform. The two branches differ only in which player's parent they check.
            if (!GeometryUtility.TestPlanesAABB(planes, OnionReference.GetComponent<Collider>().bounds) && !GeometryUtility.TestPlanesAABB(planes, BroccoliReference.GetComponent<Collider>().bounds) && OnionReference.transform.parent == null)
            {
                if (lvlManagerController.isInCinematic == false)
                {
                    if (OnionReference.transform.parent == null || BroccoliReference.transform.parent == null)
                    {
                        OnionReference.is2DDying = true;
                        OnionReference.speed = 0f;
                        OnionReference.Death2D();

                        BroccoliReference.is2DDying = true;
                        BroccoliReference.speed = 0f;
                        BroccoliReference.Death2D();
                    }
                }
            }
            else if (!GeometryUtility.TestPlanesAABB(planes, OnionReference.GetComponent<Collider>().bounds) && !GeometryUtility.TestPlanesAABB(planes, BroccoliReference.GetComponent<Collider>().bounds) && BroccoliReference.transform.parent == null)
            {
                if (lvlManagerController.isInCinematic == false)
                {
                    if (OnionReference.transform.parent == null || BroccoliReference.transform.parent == null)
                    {
                        OnionReference.is2DDying = true;
                        OnionReference.speed = 0f;
                        OnionReference.Death2D();

                        BroccoliReference.is2DDying = true;
                        BroccoliReference.speed = 0f;
                        BroccoliReference.Death2D();
                    }
                }
            }

       }
    }

}


	public void resetCheckpoint()
	{
		// These locals shadow the fields, so desplazamientoX, desplazamientoY and realTarget keep
		// their values. The position mode is ignored here, and the default offsets are used.
		Vector3 realTarget = target.transform.position;
		float desplazamientoX = Mathf.Lerp (maxZoom_maxX, minZoom_maxX, Mathf.InverseLerp (maxZoom, minZoom, actualZoom));
		float desplazamientoY = 4.5f;


		realTarget += Vector3.forward * desplazamientoX;
		realTarget += Vector3.up * -desplazamientoY;
		realTarget.x += defaultZoom - actualZoom;

		// The position is set directly, without easing, with only the limitDownY floor applied.
		transform.position = new Vector3(realTarget.x, realTarget.y < limitDownY ? limitDownY : realTarget.y, realTarget.z);


	}

	public override void setActive (bool active)
	{
		base.setActive (active);
	
        inicial = transform;
        canMove = true;

		gameObject.SetActive (active);
	}

	public override void setActive(bool active, int stepNumber, int player){
		// Both overloads reset inicial and canMove through this call.
		setActive (active);
	}

    public void ChangePosZoom(int pos, float zoom)
    {
        // A -1 in either argument changes nothing. An int that matches no CameraPositions member
        // reaches the default case of the switches, which keeps both offsets.
        if(pos != -1 && zoom != -1)
        {
            position = (CameraPositions)pos;
            actualZoom = zoom;
        }
    }
}
