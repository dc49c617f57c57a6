/*
 * Runs a picture-in-picture vignette: a camera found under the parent renders into a 1600×900
 * texture, shown on this object's unlit material. Activation moves the plane from originalPos
 * toward waitPos and scales it toward waitSize while the camera follows camType. Once waiting
 * ends, endWaiting retargets the plane to endPos and endingSize, and arrival there can turn the
 * camera off. Update drives the plane, and LateUpdate aims the camera at camLook. Both setActive
 * and endWaiting read gameManager.instance to add two-player offsets.
 */
using UnityEngine;

[ExecuteInEditMode]
public class vignetteController : externalActivationInterface {

	protected Vector3 baseCamPos;

	public bool toggleCinematic;

	public int playerIndex;

	//puntero a los elementos
	public camBehaviour camType;
	public planeBehaviour planeType;

	public bool destroyByTime;
	public bool isMainVignette;
    public bool destroyAtEnd = true;
	public bool setAsMainOnEnd;

	public GameObject renderPlane;
	public Camera cam;
	internal GameObject border;


	//Variables destino
	public GameObject camTarget;
	public GameObject camLook;
	public Vector3 originalPos;
	public Vector3 endPos;
	public Vector3 waitPos;

	public Vector3 targetPlanePos;
	public Vector3 targetPlanePosAux;
	public Vector3 targetScale;

	//Variables de velocidad
	public float camSpeed;
	public float camDuration;
	protected float camDurationAux;
	public float planeSpeed;
	public float planeWaitTime;
	public float planeWaitAux;

	//Booleanos de estados
	public bool waiting;
	public bool ending;
	public bool smoothMove;
	public bool scaleSize;

	public Vector3 initialSize;
	public Vector3 waitSize;
	public Vector3 endingSize;

	//Booleanos de ajustes
	public bool settedOrigin;
	public bool settedWait;
	public bool settedEnd;
	public bool activatedByTrigger;

	//Trigger para activar y desactivar
	public GameObject boxTrigger;


	public bool isActive;

    //Smooth
    public bool endLikeStart;

	protected RenderTexture texture;

	//Control cinemático cámara
	public bool isCinematic;
	public bool endCinematic;

    public vignetteTrigger vtDesactivar;

	// Use this for initialization
	void Awake () {
      
		planeType = planeBehaviour.goToPoint;

		// Awake needs a parent holding a Camera and at least one child of this object, which is
		// used as the border. baseCamPos is recorded here so that setActive(bool) and Disable can
		// put the camera back.
		cam = transform.parent.GetComponentInChildren<Camera> ();
		border = transform.GetChild (0).gameObject;
		renderPlane = gameObject;
        baseCamPos = cam.transform.position;
		cam.enabled = false;

		RenderTexture newRenderTexture = new RenderTexture(1600, 900, 32);
		cam.targetTexture = newRenderTexture;
		GetComponent<Renderer> ().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		GetComponent<Renderer> ().sharedMaterial.mainTexture = newRenderTexture;

		isActive = false;
		waiting = false;
		ending = false;
        endCinematic = false;

		// texture is read back from the material so that Disable can destroy it before building a
		// new one.
		texture = (RenderTexture)renderPlane.GetComponent<Renderer> ().sharedMaterial.mainTexture;

		endingSize.z = 1f;

	}

	[ExecuteInEditMode]
	// Update is called once per frame
	void Update () {
		if (isActive) {
			
			if (!isMainVignette) {
				// In this class only this block sets endCinematic, so for a main vignette it stays
				// false unless it is set from outside.
				switch (camType) {
				case camBehaviour.staticCamera:
					endCinematic = true;
					break;
				case camBehaviour.goToPoint:
						
					cam.transform.position = Vector3.Lerp (cam.transform.position, camTarget.transform.position, camSpeed * Time.deltaTime);

					// The camera lerps by camSpeed × deltaTime of the gap each frame, and the wait
					// timer starts once it is within 1 unit.
					if (Vector3.Distance (cam.transform.position, camTarget.transform.position) < 1f && !waiting) {
						planeWaitAux = Time.time;
							endCinematic = true;
                            waiting = true;
                    }
					break;
				case camBehaviour.rotateAroundPoint:
                    endCinematic = true;
                    cam.transform.RotateAround (camTarget.transform.position, Vector3.up, camSpeed * Time.deltaTime);
					break;
				}
			}

			switch (planeType) {
			case planeBehaviour.goToPoint:
				
				transform.localScale = Vector3.Lerp (transform.localScale, targetScale, Time.deltaTime * planeSpeed);

				if (smoothMove) {
					renderPlane.transform.localPosition = Vector3.Lerp (renderPlane.transform.localPosition, targetPlanePosAux, Time.deltaTime * planeSpeed);
				} else {
					// MoveTowards uses a fixed speed of one tenth of the originalPos-to-endPos
					// distance times planeSpeed per second. A distance of 5 and planeSpeed 2 give
					// 1 unit per second, even on the trip to waitPos.
					renderPlane.transform.localPosition = Vector3.MoveTowards (renderPlane.transform.localPosition, targetPlanePosAux, (endPos - originalPos).magnitude / 10f * Time.deltaTime * planeSpeed);
				}

				//Comprobar si ha llegado a su sitio, en ese caso cambiar de estado
				if (Vector3.Distance (renderPlane.transform.localPosition, targetPlanePosAux) < 0.1f) {
					
                    // Arrival changes state only for cinematic or toggled vignettes. While ending,
                    // it ends or just disables the camera; otherwise it starts the wait once
                    // endCinematic is set.
                    if (isCinematic || toggleCinematic) {
                        if (ending)
                        {
                            if (destroyAtEnd)
                            {
                                endCamera();
                            }
                            else
                            {
                                cam.enabled = false;
                            }
                        }
                        else
                        {
                            if (!waiting && endCinematic)
                            {
                                planeWaitAux = Time.time;
                                waiting = true;
                            }
                        }
                    }
				}

                // Non-cinematic vignettes leave the wait after planeWaitTime seconds. A
                // trigger-activated one instead waits for vignetteTrigger to call endWaiting.
                if (!isCinematic && waiting && !activatedByTrigger)
                {
					if ( Time.time > (planeWaitTime + planeWaitAux) ) {
                        endWaiting();
                    }
                }

                if ( destroyByTime )
                {
                    // A planeWaitAux of 0, as set by setActive, marks the timer as not started, so
                    // the first frame only records the start time.
                    if (planeWaitAux == 0)
                    {
                        planeWaitAux = Time.time;
                    }
                    else
                    {
                        if(!activatedByTrigger && Time.time > (planeWaitTime + planeWaitAux))
                        {
                            // After the timeout, endWaiting runs again on every frame, and the
                            // camera is turned off once the plane is within 0.01 of the end
                            // target.
                            endWaiting();

                            if (Vector3.Distance(renderPlane.transform.localPosition, targetPlanePosAux) < 0.01f)
                            {
                                destroyVignetteByTime();
                            }
                        }
                    }
                }
				break;
			case planeBehaviour.rotate:
				break;
				default:
				break;
			}

		}
	}

    void LateUpdate(){
        if (camLook != null)
        {
            // Aiming runs in LateUpdate so that it uses the camera position Update just set.
            cam.transform.LookAt(camLook.transform.position);
        }
    }
    

	public override void setActive(bool active, int stepNumber, int player){

		base.setActive (active, stepNumber, player);

		if (this.active) {
			isActive = false;
			waiting = false;
			ending = false;
            endCinematic = false;
			planeWaitAux = 0f;

            cam.enabled = true;

            Debug.Log("ACTIVADO " + this.name);

			isActive = true;

			if (border == null) {
				border = transform.GetChild (0).gameObject;
			}

			border.GetComponent<Renderer> ().enabled = isActive;
			GetComponent<Renderer> ().enabled = isActive;

			renderPlane.transform.localPosition = originalPos;

			targetPlanePos = waitPos;
			targetScale = waitSize * ( gameManager.instance.isOnePlayerMode ? 1f : gameManager.instance.twoPlayerScale );

			if (gameManager.instance.isOnePlayerMode || lvlManagerController.isInCinematic ) {
				targetPlanePosAux = targetPlanePos;
			} else {
				renderPlane.transform.localPosition += new Vector3 (player == 0 ? -0.79f : 0f, 0f, 0f);

				// Outside cinematics in two-player mode, the plane starts 0.79 further left for
				// player 0. The target also moves right by half the width lost to scaling, and
				// 0.045 up. With waitPos.x 1, waitSize.x 2 and twoPlayerScale 0.5, player 0 gets 1
				// − 0.79 + 0.25 × 2 = 0.71 and player 1 gets 1.5.
				targetPlanePosAux.x = targetPlanePos.x + ( player == 0 ? -0.79f : 0f ) + ( ( 1f - gameManager.instance.twoPlayerScale) / 2f) * waitSize.x;
                targetPlanePosAux.y = targetPlanePos.y + 0.045f;
				targetPlanePosAux.z = targetPlanePos.z;
			}

			if (!gameManager.instance.isOnePlayerMode && isCinematic) {
				playerIndex = player;
			}
		}
    }

    public override void setActive(bool active)
    {

        // Unlike the three-argument overload, this one resets the camera to baseCamPos and uses
        // waitPos and waitSize with no two-player offset or scale. Passing false hides the plane
        // and border and stops the camera.
        base.setActive(active);

        isActive = false;
        waiting = false;
        ending = false;
        endCinematic = false;
        planeWaitAux = 0f;

        cam.enabled = active;

        isActive = active;
        cam.transform.position = baseCamPos;

        if (border == null)
        {
            border = transform.GetChild(0).gameObject;
        }

        border.GetComponent<Renderer>().enabled = isActive;
        GetComponent<Renderer>().enabled = isActive;

        renderPlane.transform.localPosition = originalPos;

        targetPlanePos = waitPos;
        targetScale = waitSize;

        targetPlanePosAux = targetPlanePos;
    }

    public void Disable()
    {
        planeType = planeBehaviour.goToPoint;

        cam = transform.parent.GetComponentInChildren<Camera>();
        border = transform.GetChild(0).gameObject;
        renderPlane = gameObject;
        cam.transform.position = baseCamPos;

        // The old render texture and material are released before their replacements are made.
        Destroy(texture);
        Destroy(GetComponent<Renderer>().sharedMaterial);
        RenderTexture newRenderTexture = new RenderTexture(1600, 900, 32);
        cam.targetTexture = newRenderTexture;
        GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        GetComponent<Renderer>().sharedMaterial.mainTexture = newRenderTexture;

        isActive = false;
        waiting = false;
        ending = false;
        endCinematic = false;

        texture = (RenderTexture)renderPlane.GetComponent<Renderer>().sharedMaterial.mainTexture;

        // The plane is left at originalPos, shifted 0.79 left in two-player mode. isActive is
        // false afterwards, so Update stops moving the plane.
        renderPlane.transform.localPosition = originalPos + new Vector3(gameManager.instance.isOnePlayerMode ? 0f : -0.79f, 0, 0);

        endingSize.z = 1f;
    }

    public void endCamera(){
        // When waitPos equals endPos the camera stays on, so the vignette keeps rendering in
        // place.
        if (waitPos != endPos) {
            cam.enabled = false;
        }

		if (!isCinematic) {
			destroyVignette ();
		}
    }

	public void endWaiting(){
		waiting = false;
		ending = true;

		targetPlanePos = endPos;
		targetScale = endingSize;

		//Calcular posición objetivo con offset		
		if (gameManager.instance.isOnePlayerMode || lvlManagerController.isInCinematic ) {
			targetPlanePosAux = targetPlanePos;
		} else {
			targetPlanePosAux.x = targetPlanePos.x - 0.79f;
            // Two-player mode shifts the end target 0.79 left for either player and scales its y
            // by 1.3.
            targetPlanePosAux.y = targetPlanePos.y * 1.3f; 
			targetPlanePosAux.z = targetPlanePos.z;
		}
	}

	public void destroyVignette(){
	}

    public void destroyVignetteByTime()
    {
        if (vtDesactivar != null)
        {
            vtDesactivar.GetComponent<Collider>().enabled = false;
        }
        cam.enabled = false;
    }

    void OnBecameInvisible(){
        // Unity calls this when no camera renders this object any more. An active vignette that
        // leaves view ends its camera as it would on arrival.
        if (isActive) {
            endCamera ();
        }
    }
}
