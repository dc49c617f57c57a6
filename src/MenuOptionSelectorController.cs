/*
 * Runs a two-choice language selector. While active, each frame it shows the side arrows for the
 * current choice. A left or right push writes language 0 or 1 to the shared settings, saves them,
 * reloads the localization and rewrites the label. activate shows or hides the selector through
 * Animator triggers.
 */
using UnityEngine;

public class MenuOptionSelectorController : MonoBehaviour {
	private Animator anim;
	public bool active = false;
	public int actualValue = 0;
	public float minValue = 0;
	public float minPos = 0;
	public float speed;
	public float auxY;
	public float auxDeltaTime;
	public TextMesh text;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public float maxValue = 1.0f;
	public float maxPos = 1.68f;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		auxDeltaTime = Time.realtimeSinceStartup;
		actualValue = Loader.currentSettings.language;
	}
	
	// Update is called once per frame
	void Update () {
		// Input is ignored while the key-mapping editor is open.
		if (Mapper.opened)
			return;
		
		auxDeltaTime = Time.realtimeSinceStartup - auxDeltaTime;
		
		if (active) {
			switch(actualValue){
			case 0:
				firstOption();
				break;
			case 1:
				lastOption();
				break;
			default:
				middleOption();
				break;
			}
			
			// Left always selects 0 and right always selects 1, whatever the current value. If
			// both pass 0.3 in one frame, right runs last and wins.
			if(jInput.GetAxis(Mapper.InputArray[jKeys.LEFT]) > 0.3f){
				Loader.currentSettings.language = 0;
				Loader.saveSettings(Loader.currentSettings);
				LocalizationManager.changeLanguage();
				text.text = LocalizationManager.getText("txtLanguage" + LocalizationManager.getcurrentLanguage());
				actualValue = 0;
			}
			if(jInput.GetAxis(Mapper.InputArray[jKeys.RIGHT]) > 0.3f){
				Loader.currentSettings.language = 1;
				Loader.saveSettings(Loader.currentSettings);
				LocalizationManager.changeLanguage();
				text.text = LocalizationManager.getText("txtLanguage" + LocalizationManager.getcurrentLanguage());
				actualValue = 1;
			}
			
		}

	}

	public void activate(bool active, float initialValue, float height){
		// "out" fires only on a change from active to inactive; activating fires "in".
		if (this.active == true && active == false)
			anim.SetTrigger ("out");

		this.active = active;	
		if (active) {
			auxY = height;
			anim.SetTrigger (active ? "in" : "out");
			float auxPos = initialValue * maxPos / maxValue;
			text.text = LocalizationManager.getText("txtLanguage" + LocalizationManager.getcurrentLanguage());
		}

	}

	public void firstOption(){
		leftArrow.SetActive (false);
		rightArrow.SetActive (true);
	}
	
	public void middleOption(){
		leftArrow.SetActive (true);
		rightArrow.SetActive (true);
	}
	
	public void lastOption(){
		leftArrow.SetActive (true);
		rightArrow.SetActive (false);
	}

}
