/*
 * Works like the credits skip control, but for a video scene: any key shows the button for
 * timeHide seconds, and B stops the playerLevel01 video, hides Quad and loads sceneToLoad.
 */
using UnityEngine;

public class exitSceneVideoController : MonoBehaviour
{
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
			timeHideAux = Time.time + timeHide;
		}

		if(show){
			if (jInput.GetButton(Mapper.InputArray[jKeys.B])){
				btn.SetActive(false);
				FindObjectOfType<playerLevel01>().StopVideo();
				GameObject.Find("Quad").SetActive(false);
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
