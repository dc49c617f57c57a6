/*
 * Keeps a speech bubble over its player on screen each LateUpdate. It projects a point above the
 * owner into the camera's viewport, clamps it into the middle 60 percent, and places the bubble
 * there facing the camera. A child pointer is aimed at the owner's projected position and scaled
 * from the inner bubble. setText chooses the text and whether the bubble removes itself once the
 * owner has life again.
 */
using UnityEngine;

public class floatingBubbleController : externalActivationInterface {
	public textBubbleController innerBubble;
	public basePlayerController owner;
	public GameObject pointer;
	public GameObject pointToLook;
	[Range(0,1)] public int player;
	
	public Transform t;
	
	private Rect r;
	public Vector3 v;
	public Camera cam;

	[HideInInspector] public float factor;
	[HideInInspector] public Vector3 posScreen, posScreenDesired, posTarget;

	public int playerRender; 

	public bool isDestroyByLife = false;

	public float scale = 0.05f;

	
	void Awake()
	{
		innerBubble = transform.GetChild(0).GetComponent<textBubbleController>();
		// player 0 follows playerOne and any other value playerTwo. The camera comes from the game
		// manager only in one-player or 2D mode; otherwise the one set on the component is kept.
		owner = player == 0 ? gameManager.instance.playerOne : gameManager.instance.playerTwo ;

		if (gameManager.instance.isOnePlayerMode) 
		{
			cam = gameManager.instance.usingCamera.GetComponent<Camera>();
		}
		else if (gameManager.is2D)
		{
			cam = gameManager.instance.scrollCam2P.transform.GetChild(0).GetComponent<Camera>();
		}
	}

	void LateUpdate()
	{
		//target
		posTarget = owner.transform.position;
		
		//en pantalla
		posScreen = cam.WorldToViewportPoint(posTarget + owner.transform.up * 3f);
		posScreenDesired = posScreen;
		
		//límites
		if(posScreen.x > .8f) posScreenDesired.x = .8f;
		// Clamps to 0.2–0.8 on each axis, so a point at x 0.95 is drawn at 0.8.
		if(posScreen.x < .2f) posScreenDesired.x = .2f;
		if(posScreen.y > .8f) posScreenDesired.y = .8f;
		if(posScreen.y < .2f) posScreenDesired.y = .2f;

		Vector3 world = cam.ViewportToWorldPoint(posScreenDesired); 
		
		
		transform.parent = null;
		transform.position = world;

		transform.LookAt(cam.transform.position);
		transform.Rotate(Vector3.up,180f,Space.World);
		
		t.transform.parent = null;
		t.transform.position = posTarget;
		
		t.transform.rotation = transform.rotation;
		t.transform.parent = transform;
		// t ends at the owner's position flattened onto the bubble's plane, so the pointer's aim
		// below stays in that plane.
		t.transform.localPosition = new Vector3(t.transform.localPosition.x, t.transform.localPosition.y,0f);
		
		pointer.transform.rotation = transform.rotation;
		pointer.transform.rotation = Quaternion.LookRotation(t.transform.position - transform.position, -transform.forward);
		
		float angle = 0f;
		Vector3 axis = Vector3.zero;
		pointer.transform.localRotation.ToAngleAxis (out angle, out axis);
		
		transform.parent = cam.transform;
		
		float dis = Vector3.Distance(transform.position, cam.transform.position) - cam.nearClipPlane * 3;

		transform.LookAt(cam.transform.position);
		// Facing the camera and moving forward by this difference leaves the bubble three
		// near-clip distances from the camera, along the same line of sight.
		transform.position += transform.forward * (dis);
		transform.Rotate(Vector3.up,180f,Space.World);
		transform.rotation = cam.transform.rotation;
		
		
		pointer.transform.localScale = new Vector3(innerBubble.bocadillo.transform.localScale.y /3, pointer.transform.localScale.y, innerBubble.bocadillo.transform.localScale.z * 0.5f);
		
		transform.parent = null;
		transform.localScale = Vector3.one;
		if(gameManager.is2D)
		{
			transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		}
		else
		{
			transform.localScale = Vector3.one * scale;
		}

		// A death-text bubble removes itself as soon as its owner has life above zero.
		if(isDestroyByLife && owner.actualLife > 0)
		{
			Destroy(this.gameObject);
		}
	}

	public override void setActive (bool active)
	{
		base.setActive (active);
		if (gameManager.instance.isOnePlayerMode) {
			cam = gameManager.instance.usingCamera.GetComponent<Camera>();
		}
	}

	public void setText(string s)
	{
		if(s == "txtDieText")
		{
			isDestroyByLife = true;
		}
		else
		{
			isDestroyByLife = false;
		}

		owner = player == 0 ? gameManager.instance.playerOne : gameManager.instance.playerTwo ;
		innerBubble.setStringCode(s);
	}

	public void setRenderCam2P()
	{
		if(playerRender == 0)
		{
			// Only playerRender 0 or 1 changes layers; the layer is set on this object and every
			// descendant.
			layerRecursively(transform,"rendererOnlyByOnionCam");
		}
		else if(playerRender == 1)
		{
			layerRecursively(transform,"rendererOnlyByBroccoliCam");
		}
	}

	private void layerRecursively(Transform child, string name)
	{
		child.gameObject.layer = LayerMask.NameToLayer(name);
		
		foreach (Transform item in child) {
			layerRecursively(item,name);
		}
	}


}
