/*
 * Drives a third-person follow camera for one player. Each Update reads the camera inputs and
 * moves a CharacterController on the camera around the target, clamping distance and pitch and
 * easing distance toward 9 units. LateUpdate then aims the camera at a look-at child of the player
 * and moves the CamPoints and CloserPoints rigs to the player's pose. If the player stays hidden
 * for timeToFindPlayer seconds, GetVisiblePoint searches the rig for a visible, unobstructed point
 * and FindPlayer lerps the camera there. Layer-14 objects between the camera and the player are
 * faded through three lists every frame, and lockpicking parks the camera at a point taken from
 * the player script and suspends input movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class gameplayCamera : MonoBehaviour {

	[HideInInspector] public cameraTarget playerTarget;                               //Player target
	[HideInInspector] public GameObject target;                                      //actual Player Targeting

    /// <summary>
    /// Found under the parent as damage_plane; LateUpdate keeps it one unit in front of the camera
    /// facing the same way, and Awake sets its x scale to fit the viewport width.
    /// </summary>
    private GameObject damagePlane;

    /// <summary>
    /// True only in two-player mode when this camera follows BROCCOLI; it selects the second input
    /// map for every jInput read.
    /// </summary>
    private bool isP2;

	//scripts
	[HideInInspector] public basePlayerController targetScript;                   //Script of actual Player Targeting

    /// <summary>
    /// F9 flips this between the enum's integer values 0 and 1; MOUSE reads the jInput mapped
    /// camera axes, and the other value reads Unity's Mouse X and Mouse Y axes.
    /// </summary>
    public CameraType cameraType = CameraType.MOUSE;
    //For select Only one player

    private Vector3 posPlayerAnt;
    private Vector3 posPlayerdiff;
	private bool active;                                            //Camera always active
	private GameObject camPoints;                                   //reference for target pedreria
    private GameObject zoomCamPoints;
	private GameObject closerPoints;
	/// <summary>
	/// Children of CamPoints in hierarchy order, stored three per rotation so GetRealPoint can
	/// index them; child order therefore decides which point is which.
	/// </summary>
	private Transform[] points;										//array of points

    private Transform[] zoomPoints;
    private GameObject pjViewFrom = null;

	[HideInInspector] public float timeZoomBack = 0;                //Time that the camera is in an posible Rotation when all are not posible.

    [HideInInspector] public bool lockpicking = false;						//camera in a lockpicking position

	//Movement variables
	public float timeToFindPlayer = 2f;                             //Time that have to pass to the camera is return to the posible position if all are not posible.

    
    private bool enteringLPick = false;
    /// <summary>
    /// Number of rotation slots searched by GetVisiblePoint; rotation indices wrap modulo this
    /// count and also index the CloserPoints children.
    /// </summary>
    private int totalPuntosRot = 16;
    /// <summary>
    /// Loop bound for the zoom search: j runs from 1 to 3, so three zoom levels are tried for each
    /// rotation.
    /// </summary>
    private int totalPuntosZoom = 4;
    /// <summary>
    /// True while FindPlayer is easing the camera to pjViewFrom; searching is suspended until
    /// lerpingValue reaches 1.
    /// </summary>
    private bool movingCamToNewPos = false;
    private float lerpingValue=0;
    /// <summary>
    /// Seconds the player has been out of sight, compared against timeToFindPlayer and restarted by
    /// camera input.
    /// </summary>
    private float actualTimeToFindPlayer = 0;

	[HideInInspector] public zoom posZoom;						//position of zoom (Near Medium or Far)
	[HideInInspector] public rotation posRot;						//position of rotation

	private bool dirZoom = false;									//direction to Zoom
									
	//Inputs
	private bool mov = false;
    private CharacterController controller;
    private CharacterController playerController;					//controlle
    private RaycastHit[] hits;                                      //Rays hits
    
    //Transparencies
	[HideInInspector] public List<GameObject> transpGO = new List<GameObject>();		            //List of all objects transparented
	[HideInInspector] public List<GameObject> transpGO_in = new List<GameObject>();		            //List of all objects transparented
	[HideInInspector] public List<GameObject> transpGO_out = new List<GameObject>();                //List of all objects outer transparented
	[HideInInspector] public List<GameObject> hitsList = new List<GameObject>();                    //List  of raycvast hits
	private float colliderRadius = 0.2f;                                                            //colliderRadius of all points
	/// <summary>
	/// Excludes layers 8, 11 and 13 from the sphere test that rejects candidate points sitting
	/// inside geometry.
	/// </summary>
	private int layerMaskColliders = ~( (1 << 13) | ( 1<<11) | (1 << 8) );                          //layer mask for points
    
    /// <summary>
    /// When true, FindPlayer searches even while the player is visible and camera input does not
    /// restart the timer; it is cleared once a move starts.
    /// </summary>
    private bool autoFindPlayer = false;
    private Vector3 lastValidPosition;
    private Quaternion lastValidRotation;
    /// <summary>
    /// Four rig points copied onto ZoomPoints' children during a move: slot 0 is the CloserPoints
    /// child for the chosen rotation and slots 1 to 3 are taken from CamPoints around the matched
    /// point.
    /// </summary>
    private GameObject[] changePoints = new GameObject[4];
    private zoom changeZoom;
    private rotation changeRotation;
    
    /// <summary>
    /// Set by MovementFB and read by MovementToZ, which skips auto-distancing while the camera-up
    /// input is held and the player's DOWN input is not.
    /// </summary>
    private bool movingCam = false;
    private bool movingPj = false;
    
    //Values
	private float speedRL = 4;
	private float speedFB = 10;
	private float speedUD = 10;
	private float speedRotation=20;

	/// <summary>
	/// Distance limits in world units: manual dolly stops at 4 and 12, SetRotationPoint switches
	/// curves at 6, and Update snaps to the default point beyond 17.
	/// </summary>
	private float minDistance = 4f;
	private float midDistance = 6f;
	private float maxDistance = 12f;

	/// <summary>
	/// Pitch limits in degrees for MovementUD; MovementUp eases pitch toward their midpoint, 27.5.
	/// </summary>
	private float minRotation = 15f;
	private float maxRotation = 40f;

    /// <summary>
    /// Dead zone shared by MovementToZ (units) and MovementUp (degrees), so tiny errors cause no
    /// movement.
    /// </summary>
    private float diffDist = 0.1f;
    /// <summary>
    /// Child of the player named auxCamLookAt; LateUpdate aims the camera at it and
    /// SetRotationPoint raises it with distance.
    /// </summary>
    private Transform auxCamLookAt;


	void Awake () 
    {
        isP2 = (gameManager.instance.isOnePlayerMode == false && playerTarget == cameraTarget.BROCCOLI);
		target = gameManager.getPlayer(playerTarget == cameraTarget.ONION);
        targetScript = target.GetComponent<basePlayerController>();

        // The lookups below fail with a null reference if a named child or component is missing,
        // so damage_plane, CamPoints and CloserPoints must sit under the parent, ZoomPoints under
        // this camera, and auxCamLookAt under the player.
        damagePlane = transform.parent.transform.FindChild("damage_plane").gameObject;

		camPoints = transform.parent.transform.Find("CamPoints").gameObject;			//reference for camera points
        zoomCamPoints = this.transform.Find("ZoomPoints").gameObject;
		closerPoints = transform.parent.transform.Find("CloserPoints").gameObject;
		active = true;																	//Camera always activate
		posZoom = zoom.MEDIUM;															//Initial zoom
		posRot = rotation.BEHIND;                                                           //Initial rotation

		points = new Transform[camPoints.transform.childCount];							//Points Array
		for (int i = 0; i < camPoints.transform.childCount; i++)
		{
			points[i] = camPoints.transform.GetChild(i).transform;
		}

        zoomPoints = new Transform[zoomCamPoints.transform.childCount];
        for (int i = 0; i < zoomCamPoints.transform.childCount; i++)
        {
            zoomPoints[i] = zoomCamPoints.transform.GetChild(i).transform;
        }

        if (!gameManager.instance.isOnePlayerMode)
        {
            // Split screen: each camera takes half the width, ONION on the right half (x 0.5) and
            // the other player on the left, and the damage plane is narrowed to match.
            GetComponent<Camera>().rect = new Rect(0 + (playerTarget == cameraTarget.ONION ? 0.5f : 0), 0, 0.5f, 1);

            Vector3 scale = damagePlane.transform.localScale;
            scale.x = 0.64f;
            damagePlane.transform.localScale = scale;
            
        }
        else
        {
            GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);

            Vector3 scale = damagePlane.transform.localScale;
            scale.x = 1.28f;
            damagePlane.transform.localScale = scale;
        }

        

        autoFindPlayer = false;
        controller = this.transform.GetComponent<CharacterController>();
        playerController = target.GetComponent<CharacterController>();

        movingCamToNewPos = false;

        auxCamLookAt = target.transform.FindChild("auxCamLookAt").transform;
	}

    void Start()
    {
        // Repeats the whole Awake setup, so the lookups and the viewport layout are evaluated
        // again when Start runs.
        Awake();
    }

	// Update is called once per frame
	void LateUpdate () 
	{
        // Aiming after Update's moves makes the frame render from the final position; UpdatePoints
        // then moves the rigs to the player's current pose for the next searches.
        transform.LookAt(auxCamLookAt.position);
        UpdatePoints();

        damagePlane.transform.rotation = transform.rotation;
        damagePlane.transform.position = transform.position + transform.forward;

        // Hidden during cinematics; in this class only SetDefaultEndCinematic turns it back on.
        if (lvlManagerController.isInCinematic)
        {
            damagePlane.SetActive(false);
        }
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            cameraType = (CameraType)(1 - (int)cameraType);
        }

        // A dead player freezes the camera entirely, so no input, auto-find or transparency
        // updates run.
        if (targetScript.state != playerStates.DIE)
            active = true;
        else
            return;

        if (active && !lockpicking)
        {
           

            if (jInput.GetButtonDown(isP2 ? Mapper.InputArray2p[jKeys.CAM_RESET] : Mapper.InputArray[jKeys.CAM_RESET]))
            {
                SetDefault();
            }

            // Order matters: each step moves through the CharacterController, so later steps see
            // the position left by earlier ones, and MovementFB and MovementToZ re-aim with LookAt
            // before moving forward.
            MovementUD();
            MovementFB();
            MovementRL();
            MovementRotation();
            MovementToZ();
            MovementUp();

            SetRotationPoint();

        }

        // Runs even while lockpicking: a camera more than 17 units from the player snaps back to
        // the default point.
        if (Distance() > maxDistance + 5)
            SetDefault();

        // Called every frame; it handles entering, staying in and leaving lockpicking.
        SetDefaultLockpicking();

        FindPlayer();
        RayVisiblePlayerTransparenting(this.transform);
	}

    #region movimientos
	void MovementUD()
	{
        // No vertical camera motion while the player is airborne.
        if (!playerController.isGrounded)
            return;

		float aux = 0;
        float v1, v2;

        if (cameraType == CameraType.MOUSE)
        {
            v1 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_UP] : Mapper.InputArray[jKeys.CAM_UP]);
            v2 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_DOWN] : Mapper.InputArray[jKeys.CAM_DOWN]);
        }
        else
        {
            v1 = Input.GetAxis("Mouse Y");
            v2 = -Input.GetAxis("Mouse Y");
        }
            
		// When cameraType is not MOUSE, v1 and v2 are opposite, so v equals -2 × Mouse Y.
		float v = v2 - v1;
		aux = v * speedUD * Time.deltaTime;
        // Limits pitch: a downward move stops once pitch would drop below minRotation and an
        // upward one once pitch would pass maxRotation; for example, aux -0.2 blocks at a pitch of
        // 15.2° or less.
        if (aux < 0)
        {
            if (transform.localEulerAngles.x <= minRotation - aux)
                aux = 0;
        }
        if (aux > 0) {

            if (transform.localEulerAngles.x >= maxRotation - aux)
                aux = 0;
        }

          // Moves along the camera's own up vector; the next LookAt turns this height change into
          // pitch.
          controller.Move(transform.up* aux);
	}

	void MovementFB()
	{
		float aux = 0;

        float v1, v2;

        if (cameraType == CameraType.MOUSE)
        {
            v1 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_DOWN] : Mapper.InputArray[jKeys.CAM_DOWN]);
            v2 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_UP] : Mapper.InputArray[jKeys.CAM_UP]);
        }
        else
        {
            v1 = -Input.GetAxis("Mouse Y");
            v2 = Input.GetAxis("Mouse Y");

        }

		float v = v2 - v1;
		aux = v * speedFB * Time.deltaTime;
        movingCam = (v2 > 0.1f) ? true : false;

        var v3 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.DOWN] : Mapper.InputArray[jKeys.DOWN]);
       
        movingPj = (v3 > 0.1f) ? true : false;

        
		// Positive aux moves toward the player and is blocked at 4 units or closer; negative aux
		// moves away and is blocked at 12 or farther.
		if (aux > 0 && Distance() <= minDistance) {
			
			aux = 0;
		}
		if(aux<0 && Distance()>=maxDistance){
           
			aux = 0;
		}

        // Faces the player's pivot rather than auxCamLookAt, so forward points straight at the
        // target.
        transform.LookAt(target.transform.position);
		controller.Move(transform.forward * aux);
	}

	void MovementRL()
	{	
		float aux = 0;
        float v = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.LEFT] : Mapper.InputArray[jKeys.LEFT]) - jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.RIGHT] : Mapper.InputArray[jKeys.RIGHT]);
		aux = v * speedRL * Time.deltaTime;
		// Moves along the player's forward axis, not the camera's right axis, at 4 units/s scaled
		// by LEFT minus RIGHT and negated.
		controller.Move(target.transform.forward * -aux);
	}

	 void MovementRotation()
    { 
  		float aux = 0;

  		float v1 = 0;
  		float v2 = 0;

        if (cameraType == CameraType.MOUSE)
        {
            v1 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_RIGHT] : Mapper.InputArray[jKeys.CAM_RIGHT]);
            v2 = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_LEFT] : Mapper.InputArray[jKeys.CAM_LEFT]);
        }
        else
        {
            v1 = Input.GetAxis("Mouse X");
            v2 = -Input.GetAxis("Mouse X");
        }

		float v = v1 - v2;
		aux = v * speedRotation * Time.deltaTime;
	    
        // Sideways move along the camera's right vector; because LateUpdate re-aims at the player,
        // this orbits the target instead of panning.
        controller.Move(transform.right * -aux);
        
    }

   
    void MovementToZ()
    {
        // Skipped while the camera-up input is held, unless the player is also pressing DOWN.
        if (movingPj == false && movingCam == true)
            return;
        
        var targetDist = 9.0f;
		float diffZ = Distance() - targetDist;
		float speed = 3.5f;
		
		// Proportional pull toward 9 units: at distance 11, diffZ is 2 and the camera moves
		// forward at 7 units/s; at 7 it moves back at 7 units/s; within ±0.1 nothing happens.
		if(diffZ > diffDist || diffZ<-diffDist )
        {
            transform.LookAt(target.transform.position);
  			controller.Move(transform.forward * diffZ * speed * Time.deltaTime);
  
		}

    }

    void MovementUp()
    {
        // Only corrects pitch while the camera is above the player.
        if (transform.position.y <= playerController.transform.position.y)
            return;

        var targetRot = (minRotation + maxRotation) * 0.5f;
        var diffY = transform.localEulerAngles.x - targetRot;

        // Moves down when pitch is above 27.5 and up when below; for example, pitch 35 gives diffY
        // 7.5 and a downward speed of 7.5 units/s.
        if (diffY > diffDist || diffY < -diffDist)
        {
            controller.Move(transform.up * -diffY * Time.deltaTime);
        }
    }

    void SetRotationPoint()
    {
        var rot = auxCamLookAt.localPosition;
        // Raises the look-at point with distance: at 9 units InverseLerp(6,12,9) is 0.5, so y is
        // 2; at 5 units y is 1.25; InverseLerp clamps, so y stays between 1 and 3.
        if (Distance() < midDistance)
        {
            rot.y = Mathf.Lerp(1, 1.5f, Mathf.InverseLerp(midDistance, minDistance, Distance()));
        } else
        {
            rot.y = Mathf.Lerp(1, 3, Mathf.InverseLerp(midDistance, maxDistance, Distance()));
        }

        if (lockpicking)
            rot.y = 1;

        auxCamLookAt.localPosition = rot;
    }

    #endregion

    #region auto move camera

    void FindPlayer()
    {
        // Three states: easing to a found point, searching while the player is hidden, or
        // resetting when the player is visible.
        if (movingCamToNewPos)
        {
            if (pjViewFrom)
            {
                // Re-centres ZoomPoints on the rig and copies the chosen point set onto its
                // children; this relies on ZoomPoints having no more than four children, the size
                // of changePoints.
                zoomCamPoints.transform.position = camPoints.transform.position;
                zoomCamPoints.transform.rotation = camPoints.transform.rotation;

                for (int i = 0; i < zoomCamPoints.transform.childCount; i++)
                {
                    zoomCamPoints.transform.GetChild(i).transform.position = changePoints[i].transform.position;
                    zoomCamPoints.transform.GetChild(i).transform.rotation = changePoints[i].transform.rotation;
                }

                // t grows by frame time and jumps to 1 once it reaches 0.4, so the ease lasts
                // about 0.4 s before snapping; lerping from the current pose each frame makes the
                // motion ease out.
                lerpingValue += Time.deltaTime;
                if (lerpingValue >= 0.4)
                {
                    lerpingValue = 1;

                }
                lerpingValue = Mathf.Clamp(lerpingValue, 0, 1);
                // The first child is unparented during the move, so its world pose stays put
                // instead of following the camera; reparenting keeps that world pose.
                GameObject firstChild = this.transform.GetChild(0).gameObject;
                firstChild.transform.parent = null;
                this.transform.position = Vector3.Lerp(this.transform.position, pjViewFrom.transform.position, lerpingValue);
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, pjViewFrom.transform.rotation, lerpingValue);
                firstChild.transform.parent = this.transform;
            }
            else
                lerpingValue = 1;

            // Only now are posZoom and posRot updated, so searches during a move still start from
            // the old slot.
            if (lerpingValue >= 1)
            {
                posZoom = changeZoom;
                posRot = changeRotation;
                movingCamToNewPos = false;
            }

        }
        else if (RayVisiblePlayer(this.transform)==false || autoFindPlayer==true)
        {
            // The search result is refreshed every frame while the player is hidden, so the move
            // uses the point found on the frame the timer expires; if none was found, pjViewFrom
            // is null and the move ends on its first frame.
            GetVisiblePoint();

            if (actualTimeToFindPlayer >= timeToFindPlayer)
            {
                movingCamToNewPos = true;
                lerpingValue = 0;
                actualTimeToFindPlayer = 0;
                autoFindPlayer = false;
            }
            else
            {
                // Any camera input restarts the wait, so the camera does not relocate while the
                // player is steering it.
                if (autoFindPlayer == false)
                {
                    var diff = 0f;
                    diff += Mathf.Abs(jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_UP] : Mapper.InputArray[jKeys.CAM_UP]));
                    diff += Mathf.Abs(jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_DOWN] : Mapper.InputArray[jKeys.CAM_DOWN]));
                    diff += Mathf.Abs(jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_LEFT] : Mapper.InputArray[jKeys.CAM_LEFT]));
                    diff += Mathf.Abs(jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.CAM_RIGHT] : Mapper.InputArray[jKeys.CAM_RIGHT]));
                    if(diff > 0)
                    {
                        actualTimeToFindPlayer = 0f;
                    }
                }
                actualTimeToFindPlayer += Time.deltaTime;

            }
        }
        else
        {
            // Player visible: cancel any pending move and restart the timer.
            pjViewFrom = null;
            movingCamToNewPos = false;
            lerpingValue = 0;
            actualTimeToFindPlayer = 0;
        }

    }

    bool GetVisiblePoint()
    {
        // Alternating offsets visit rotations posRot, +1, -1, +2, -2 and so on, modulo 16; from
        // slot 0 the order is 0, 1, 15, 2, 14.
        bool addNext = false;
        int rot = (int)posRot;
        for (int i = 0; i < totalPuntosRot; i++)
        {
            if (addNext == true)
            {
                rot += i;
                if (rot >= totalPuntosRot)
                    rot = rot - totalPuntosRot;
            }
            else
            {
                rot -= i;
                if (rot < 0)
                    rot = totalPuntosRot + rot;
            }
            addNext = !addNext;

            int zoom = -1;
            // Zoom order depends on the current zoom: CLOSER or CLOSE tries CLOSE, MEDIUM, FAR;
            // MEDIUM tries MEDIUM, FAR, CLOSE; FAR tries FAR, MEDIUM, CLOSE.
            for (int j = 1; j < totalPuntosZoom; j++)
            {
                switch (posZoom)
                {
                    case global::zoom.CLOSER:
                    case global::zoom.CLOSE:
                        
                        if (j == 1) zoom = (int)global::zoom.CLOSE;
                        else if (j == 2) zoom = (int)global::zoom.MEDIUM;
                        else if (j == 3) zoom = (int)global::zoom.FAR;
                        break;
                    case global::zoom.MEDIUM:
                         if (j == 1)  zoom = (int)global::zoom.MEDIUM;
                        else if (j == 2) zoom = (int)global::zoom.FAR;
                        else if (j == 3) zoom = (int)global::zoom.CLOSE;
                        break;
                    case global::zoom.FAR:
                         if (j == 1)  zoom = (int)global::zoom.FAR;
                        else if (j == 2) zoom = (int)global::zoom.MEDIUM;
                        else if (j == 3) zoom = (int)global::zoom.CLOSE;
                        break;
                }

                // A point qualifies when it sees the player and its 0.2-unit sphere overlaps
                // nothing outside the excluded layers.
                if (RayVisiblePlayer(points[GetRealPoint(rot,zoom)].transform) && !ExistsCollision(points[GetRealPoint(rot,zoom)].transform.position))
                {
                    
                    int realPoint = GetRealPoint(rot, zoom);
                    // CLOSE takes the matched point and the next two, MEDIUM one on either side,
                    // FAR the two before it; slot 0 is the CloserPoints child for this rotation in
                    // every case.
                    switch ((global::zoom)(zoom))
                    {
                        case global::zoom.CLOSE:
                            changePoints[0] = closerPoints.transform.GetChild(rot).gameObject;
                            changePoints[1] = points[realPoint].gameObject;
                            changePoints[2] = points[realPoint + 1].gameObject;
                            changePoints[3] = points[realPoint + 2].gameObject;
                            break;
                        case global::zoom.MEDIUM:
                            changePoints[0] = closerPoints.transform.GetChild(rot).gameObject;
                            changePoints[1] = points[realPoint - 1].gameObject;
                            changePoints[2] = points[realPoint].gameObject;
                            changePoints[3] = points[realPoint + 1].gameObject;
                            break;
                        case global::zoom.FAR:
                            changePoints[0] = closerPoints.transform.GetChild(rot).gameObject;
                            changePoints[1] = points[realPoint - 2].gameObject;
                            changePoints[2] = points[realPoint - 1].gameObject;
                            changePoints[3] = points[realPoint].gameObject;
                            break;
                    }

                    changeZoom = (global::zoom)zoom;
                    changeRotation = (rotation)rot;
                    // pjViewFrom is the matched point; FindPlayer lerps the camera to it.
                    pjViewFrom = points[realPoint].gameObject;
                   
                    return true;
                }

            }
        }

        // No point is visible and free, so the selection is cleared and FindPlayer will not move
        // the camera.
        changePoints[0] = null;
        changePoints[1] = null;
        changePoints[2] = null;
        changePoints[3] = null;
        pjViewFrom = null;
        return false;

    }

    bool ExistsCollision(Vector3 pos)
    {
        if (Physics.CheckSphere(pos, colliderRadius, layerMaskColliders)) {
            return true;
        }

        return false;
    }

    bool RayVisiblePlayer(Transform point)
    {
        // The point is turned toward the player's ray_findPlayer child only to aim the ray, and
        // its rotation is restored afterwards, so rig points are left as they were.
        Quaternion ant = point.rotation;

        point.LookAt(target.transform.Find("ray_findPlayer").transform);
        
        bool hit = false;
        RaycastHit aux;
        // Only layers 11 and 12 are tested, so the first such collider decides: the player is
        // visible only if it is tagged player, and a layer-11 hit in front blocks the view.
        int layerMask = ((1 << 12) | (1 << 11));

        if (Physics.Raycast(point.position, point.forward, out aux, Mathf.Infinity, layerMask))
        {
            if(aux.collider.tag=="player")
                hit = true;
        }
        point.rotation = ant;

        return hit;
    }

    void RayVisiblePlayerTransparenting(Transform point)
    {
        
        Quaternion ant = point.rotation;
        point.LookAt(target.transform.Find("ray_findPlayer").transform);
        float distObs = 0;
        RaycastHit aux;
        int layerMask = ((1 << 11));

        // Distance to the first layer-11 hit along the ray; with no hit it is 0, so no layer-14
        // hit qualifies and every faded object starts fading back.
        if (Physics.Raycast(point.position, point.forward, out aux, Mathf.Infinity, layerMask))
        {
            distObs = aux.distance;
        }
        else distObs = 0;
     
        layerMask = ((1 << 14));
        // Layer-14 hits within 20 units that are closer than that distance are collected, each
        // only once.
        hits =Physics.RaycastAll(point.position, point.forward, 20, layerMask);
        hitsList.Clear();
      
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < distObs && !hitsList.Contains(hits[i].transform.gameObject))
            {
                hitsList.Add(hits[i].transform.gameObject);
            }
        }

        CheckTransparentLists();

        point.rotation = ant;
    }

    /// <summary>
    /// Three lists hold each faded object in one state: transpGO_in is fading toward transparent,
    /// transpGO is held at 0.6 alpha or less, and transpGO_out is fading back to opaque.
    /// </summary>
    void CheckTransparentLists()
    {

        // New hits join transpGO_in and leave transpGO_out if they were fading back.
        for (int i = 0; i < hitsList.Count; i++)
        {

            GameObject temp = hitsList[i];
            if (!transpGO_in.Contains(temp) && !transpGO.Contains(temp) && transpGO_out.Contains(temp))
            {

                transpGO_in.Add(temp);
                transpGO_out.Remove(temp);

            }
            else if (!transpGO_in.Contains(temp) && !transpGO.Contains(temp))
            {
                transpGO_in.Add(temp);
            }
        }

        //Objects that are already transparent enough move to the transparent list; the others keep fading out.
        for (int j = 0; j < transpGO_in.Count; j++)
        {

            GameObject temp2 = transpGO_in[j];
            if (hitsList.Contains(temp2))
            {

                // Renderer.material returns this renderer's own material instance, so alpha
                // changes affect only this object.
                if (temp2.GetComponent<Renderer>() != null)
                {
                    if (temp2.GetComponent<Renderer>().material.color.a <= 0.6f)
                    {

                        transpGO.Add(temp2);
                        transpGO_in.Remove(temp2);
                        continue;

                    }
                }

                if (temp2.GetComponent<Renderer>() != null)
                {
                    
                    temp2.GetComponent<Renderer>().material.shader = Shader.Find("Custom/TranspDiffuseShadow");

                    Color c = temp2.GetComponent<Renderer>().material.color;
                    // Alpha falls by 1 per second, so from 1.0 it reaches 0.6 after about 0.4 s.
                    c.a -= Time.deltaTime;
                    temp2.GetComponent<Renderer>().material.color = c;
                }

            }
            else
            {
                transpGO_out.Add(temp2);
                transpGO_in.Remove(temp2);
            }

        }

        // Held objects that are no longer on the ray's path start fading back.
        for (int j = 0; j < transpGO.Count; j++)
        {
            GameObject temp2 = transpGO[j];
            if (!hitsList.Contains(temp2))
            {
                transpGO_out.Add(temp2);
                transpGO.Remove(temp2);
            }
        }

        //Objects hit again go back to the fading-out list; the others fade back in until they are opaque.
        for (int k = 0; k < transpGO_out.Count; k++)
        {

            GameObject temp3 = transpGO_out[k];
            if (hitsList.Contains(temp3))
            {
                transpGO_in.Add(temp3);
                transpGO_out.Remove(temp3);
            }
            else if (temp3 != null)
            {

                if (temp3.GetComponent<Renderer>() != null)
                {
                    // Once opaque again, the object gets the Diffuse shader back, its alpha is set
                    // to exactly 1, and it leaves all lists.
                    if (temp3.GetComponent<Renderer>().material.color.a >= 1.0f)
                    {
                        temp3.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                        Color c = temp3.GetComponent<Renderer>().material.color;
                        c.a = 1f;
                        temp3.GetComponent<Renderer>().material.color = c;

                        transpGO_out.Remove(temp3);
                        continue;

                    }
                }
                if (temp3.GetComponent<Renderer>() != null)
                {
                    temp3.GetComponent<Renderer>().material.shader = Shader.Find("Custom/TranspDiffuseShadow");
                    Color c = temp3.GetComponent<Renderer>().material.color;
                    // Alpha rises by 1 per second.
                    c.a += Time.deltaTime;
                    temp3.GetComponent<Renderer>().material.color = c;
                }

            }
        }
      

    }

    /// <summary>
    /// Straight-line distance from the camera to the player's pivot, not to auxCamLookAt.
    /// </summary>
    float Distance()
    {
        return Vector3.Distance(transform.position, target.transform.position);
    }

    #endregion

	/// <summary>
	/// Index of the point for the current posRot and posZoom.
	/// </summary>
	int GetRealPoint()
	{
		return GetRealPoint((int)posRot, (int)posZoom);
	}

	int GetRealPoint(rotation rotation,zoom zoom)
	{
		return GetRealPoint((int)rotation, (int)zoom);
	}

	/// <summary>
	/// Three points per rotation: rotation 2 with zoom 1 gives index 6, and with zoom 3 gives index
	/// 8.
	/// </summary>
	int GetRealPoint(int rotation, int zoom)
	{
		return (rotation * 3) + (zoom-1);
	}

	/// <summary>
	/// Update sets active back to true each frame while the player is alive, so a false value lasts
	/// only until then.
	/// </summary>
	public void SetActive(bool cond = true)
	{
		active = cond;	
	}

	/// <summary>
	/// Moves both point rigs to the player's position and rotation, so their children keep fixed
	/// offsets around the player.
	/// </summary>
	void UpdatePoints()
	{
		camPoints.transform.position = target.transform.position;
		camPoints.transform.rotation = target.transform.rotation;
		closerPoints.transform.position = target.transform.position;
		closerPoints.transform.rotation = target.transform.rotation;
	}

	public void SetDefault()
	{
		// The rigs are moved first so the default point reflects the player's current pose.
		UpdatePoints();

        transform.position = points[GetRealPoint(rotation.BEHIND,zoom.MEDIUM)].transform.position;

        // If the behind/medium spot cannot see the player, the camera jumps straight to the
        // searched point instead of easing there; posRot and posZoom are left unchanged.
        if(RayVisiblePlayer(this.transform) == false && GetVisiblePoint())
        {
            transform.position = points[GetRealPoint(changeRotation, changeZoom)].transform.position;
            pjViewFrom = null;   
        }
	}

    public void SetDefaultEndCinematic()
    {
        UpdatePoints();

        // Snaps behind the player at close zoom and shows the damage plane that LateUpdate hid
        // during the cinematic.
        transform.position = points[GetRealPoint(rotation.BEHIND, zoom.CLOSE)].transform.position;
        damagePlane.SetActive(true);
    }

	public void SetDefaultLockpicking()
	{	
		UpdatePoints ();
		
		// On the first lockpicking frame the camera is parked once at the player script's
		// cameraLockPicking object; later frames only keep the camera inactive.
		if(lockpicking == true && enteringLPick == false) {
			SetActive(false);
			PosLockpickingCam(targetScript.cameraLockPicking);
			enteringLPick = true;
		}
        else if (lockpicking == true && enteringLPick == true)
        {
            SetActive(false);
        }
		else if (lockpicking == false && enteringLPick == true)
        {
			// Leaving: PosLockpickingCam(null) leaves the pose unchanged, so SetDefault does the
			// actual repositioning.
			enteringLPick = false;
			PosLockpickingCam(null );
			SetActive (true);
			SetDefault ();
		}
	}

	/// <summary>
	/// Entering resets enteringLPick so the next SetDefaultLockpicking call repositions; leaving
	/// keeps it true so the exit branch runs.
	/// </summary>
	public void Lockpicking(bool lockpicking = true)
	{
		this.lockpicking = lockpicking;
        if(lockpicking)
		    enteringLPick = false;
	}

	public void setDying(bool dying)
	{
	}

	/// <summary>
	/// Forces alpha to 1 on layer-14 objects within 20 units on the camera-to-player ray; it leaves
	/// shaders and the fade lists untouched and restores the camera rotation after aiming.
	/// </summary>
	public void resetTransparentObjs()
	{
		Color auxColor;

		//Sets alpha values of gameObjects to defalt.

        Quaternion ant = transform.rotation;

        transform.LookAt(target.transform.Find("ray_findPlayer").transform);

        int layerMask = ((1 << 14));

        hits = Physics.RaycastAll(this.transform.position, this.transform.forward, 20, layerMask);

        for (int i = 0; i < hits.Length; i++)
        {

            if (hits[i].transform.gameObject.GetComponent<Renderer>() != null)
            {
                auxColor = hits[i].transform.gameObject.GetComponent<Renderer>().material.color;
                auxColor.a = 1f;
                hits[i].transform.gameObject.GetComponent<Renderer>().material.color = auxColor;
            }
        }

        transform.rotation = ant;
	}

	/// <summary>
	/// Copies go's pose; null leaves the camera where it is.
	/// </summary>
	public void PosLockpickingCam(GameObject go)
	{
        if (go != null)
        {
            this.transform.position = go.transform.position;
            this.transform.rotation = go.transform.rotation;
        }
	}

}
