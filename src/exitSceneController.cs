/*
 * Shows a skip button for timeHide seconds after any key press; pressing B while it is visible
 * hides the credit texts found by name, shows the loading object and loads sceneToLoad.
 */
using UnityEngine;

public class exitSceneController : MonoBehaviour {
	float timeHideAux;
	public float timeHide;
	public GameObject btn;
	public GameObject loading;
	public bool show;
	public string sceneToLoad;

	void Start(){
	}

	void Update(){
		if(Input.anyKey && !show){
			show = true;
			btn.SetActive(true);
			// Once the button hides again, a new key press opens a new window.
			timeHideAux = Time.time + timeHide;
		}

		if(show){
			if (jInput.GetButton(Mapper.InputArray[jKeys.B])){
				if(GameObject.Find("Credits Text")!=null){
					GameObject.Find("Credits Text").SetActive(false);	
				}
				if (GameObject.Find ("subTexts") != null) {
					GameObject.Find("subTexts").SetActive(false);
				}
				if (GameObject.Find ("legalText") != null) {
					GameObject.Find("legalText").SetActive(false);
				}
				btn.SetActive(false);
				loading.SetActive(true);
				Application.LoadLevel(sceneToLoad);
			}

			if(Time.time > timeHideAux){
				show = false;
				btn.SetActive(false);
			}
		}
	}
}
