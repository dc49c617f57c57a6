/*
 * Fades a renderer's black material colour. It starts opaque; after setActive resets alpha to 0,
 * each active frame raises alpha by speed per second until it passes 1.5, then clamps it to 1,
 * calls Manager2D.restartGameplay once per activation, and lowers alpha from then on.
 */
using UnityEngine;

public class scrollCameraFader : externalActivationInterface{

	public float speed = 1f;
	private Color transpFactorPlane;
	private bool closing = true;

	// Use this for initialization
	void Start () {
		transpFactorPlane = new Color (0, 0, 0, 0.00f);
		transpFactorPlane.a = 1f;
		GetComponent<Renderer> ().material.color = transpFactorPlane;
	}
	
	// Update is called once per frame
	void Update () {
		if (active) {
			if (closing) {
				transpFactorPlane.a += Time.deltaTime * speed;
				GetComponent<Renderer> ().material.color = transpFactorPlane;
				// With speed 1 the threshold is reached about 1.5 s after activation.
				if(transpFactorPlane.a > 1.5f){
					transpFactorPlane.a = 1;
					closing = false;
					Manager2D.restartGameplay();
				}
			} else {
				transpFactorPlane.a -= Time.deltaTime * speed;
				GetComponent<Renderer> ().material.color = transpFactorPlane;
				if(transpFactorPlane.a > 1f){
					transpFactorPlane.a = 1;
				}
			}
		}

	}

	public override void setActive(bool active){
		base.setActive (active);
		transpFactorPlane = new Color (0, 0, 0, 0.00f);
		transpFactorPlane.a = 0;
		closing = true;
	}
}
