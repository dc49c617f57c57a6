/*
 * Fades a plane attached to the main camera controller. Start parents it just in front of that
 * camera, and FadeIn(realTime) runs two seconds later. Update counts actualTime down to zero and
 * recomputes the material alpha each frame; FadeIn raises alpha to 1 and FadeOut lowers it to 0.
 */
using UnityEngine;

public class fader : MonoBehaviour {

	public Renderer rend;
	public bool active;
	public bool state;

	public float time;
	public float actualTime;
	public float realTime;

	void Start () {

		rend = transform.GetComponent<Renderer> ();
		active = false;
		state = true;

		time = 0.0f;
		actualTime = 0.0f;

		SetColor();

		transform.parent = (FindObjectOfType(typeof(mainCameraController)) as mainCameraController).transform;
		transform.localPosition = new Vector3(0, 0, 0.01f);

		Invoke("InvokeCall", 2f);
	}

	void Update () {
		if(active)
		{
			if(actualTime > 0)
			{
				actualTime -= Time.deltaTime;
				SetColor();
			}
		}
	}

	public void FadeIn(float time)
	{
		this.time = time;
		actualTime = time;
		state = true;
		active = true;
	}

	public void FadeOut(float time)
	{
		this.time = time;
		actualTime = time;
		state = false;
		active = true;
	}

	public void End()
	{
		Destroy(gameObject);
	}

	public void SetColor()
	{
		float alpha;

		if(state)
		{
			// The alpha is the share of the fade's time that has passed (its rest when fading
			// out), clamped to 0..1; with no fade time it is 0.
			alpha = Mathf.InverseLerp(time, 0 , actualTime);
		}
		else
		{
			// For example, time 2 and actualTime 0.5 give alpha 0.25 here and 0.75 in the fade-in
			// branch.
			alpha = Mathf.InverseLerp(0 , time, actualTime);
		}
		
		Color c = rend.material.color;
		c.a = alpha;
		rend.material.color = c;
	}

	public void InvokeCall()
	{
		FadeIn(realTime);
	}
}
