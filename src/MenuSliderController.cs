/*
 * Moves a slider arrow along local x between minPos and maxPos in response to left/right input.
 * actualValue stays proportional to that position within 0..maxValue. After each change it calls
 * cambiaValorSlider on the MenuOpcionesController found at Start, if one exists. activate and
 * activateIngameMenu place the arrow from a given value.
 */
using UnityEngine;

public class MenuSliderController : MonoBehaviour {
	private Animator anim;
	public bool active = false;
	public GameObject arrow;
	public float actualValue = 0;
	public float minValue = 0;
	public float maxValue = 1.0f;
	public float minPos = 0;
	public float maxPos = 1.68f;
	public float speed;
	public float auxY;
	public float auxDeltaTime;
	public MenuOpcionesController moc;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		auxDeltaTime = Time.realtimeSinceStartup;
		moc = FindObjectOfType<MenuOpcionesController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Mapper.opened)
						return;

		// Time.deltaTime is 0 while timeScale is 0, so the paused case takes its step from
		// realtimeSinceStartup instead.
		if (Time.timeScale == 0) {
						auxDeltaTime = Time.realtimeSinceStartup - auxDeltaTime;
						auxDeltaTime *= 0.003f;
				} else {
						auxDeltaTime = Time.deltaTime;
				}
		if (active) {

			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x,transform.parent.localPosition.y, auxY);
			if(jInput.GetAxisRaw(Mapper.InputArray[jKeys.LEFT]) != 0){
					// Each step is auxDeltaTime clamped to 0.01..0.02, times speed. With speed 1
					// and maxValue 1, going from 0 to 1 takes 50 to 100 frames.
					actualValue -= Mathf.Clamp (auxDeltaTime,0.01f,0.02f) * speed;
					actualValue = Mathf.Clamp(actualValue, minValue, maxValue);
					// Example: actualValue 0.5, maxPos 1.68 and maxValue 1 put the arrow at x
					// 0.84.
					float auxPos = actualValue * maxPos / maxValue;
					arrow.transform.localPosition = new Vector3(auxPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
					if(moc != null)
					{
						moc.cambiaValorSlider();
					}
			}
			if(jInput.GetAxisRaw(Mapper.InputArray[jKeys.RIGHT]) > 0){
					actualValue += Mathf.Clamp (auxDeltaTime,0.01f,0.02f) * speed;
					actualValue = Mathf.Clamp(actualValue, minValue, maxValue);
					float auxPos = actualValue * maxPos / maxValue;
					arrow.transform.localPosition = new Vector3(auxPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
					if(moc != null)
					{
						moc.cambiaValorSlider();
					}
			}

			if(arrow.transform.localPosition.x < minPos)
				arrow.transform.localPosition = new Vector3( minPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);

			if(arrow.transform.localPosition.x > maxPos)
				arrow.transform.localPosition = new Vector3(maxPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
		}
		// Runs even when inactive, so the arrow's x is the source of actualValue. An x of 0.84
		// reads back as 0.5.
		actualValue = arrow.transform.localPosition.x * maxValue / maxPos;
	}

	public void activate(bool active, float initialValue, float height){
		if (this.active == true && active == false)
			anim.SetTrigger ("out");

		this.active = active;	
		if (active) {
			auxY = height;
			anim.SetTrigger (active ? "in" : "out");
			float auxPos = initialValue * maxPos / maxValue;
			arrow.transform.localPosition = new Vector3(auxPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
		}

	}

	//InGame
	public void activateIngameMenu( bool value, float actualValue){
		// Unlike activate, this sets the state without any Animator trigger.
		active = value;
		this.actualValue = actualValue;
		float auxPos = this.actualValue * maxPos / maxValue;
		arrow.transform.localPosition = new Vector3(auxPos, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
	}
}
