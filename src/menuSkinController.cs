/*
 * Swaps a preview mesh between the base and PRO skins when Y is released after the game is
 * completed, saving textureNumber as 0 or 1.
 */
using UnityEngine;

public class menuSkinController : MonoBehaviour {
	public Texture baseSkin;
	public Texture proSkin;
	public GameObject visualMesh;
	public bool proValue;

	/// <summary>
	/// Each load resets to the base skin and saves, so the PRO choice does not carry over.
	/// </summary>
	void Awake () {
		proValue = false;
		Loader.currentSettings.textureNumber =  (proValue == false) ? 0 : 1;
		Loader.saveSettings (Loader.currentSettings);
		visualMesh.GetComponent <Renderer> ().material.mainTexture = baseSkin;
	}
	

	void Update () {
		if (Loader.currentSettings.gameCompleted && jInput.GetKeyUp (Mapper.InputArray[jKeys.Y])) {
			changeSkin ();		
		}
	}

	public void changeSkin(){
		// Toggles are ignored while the mapping editor is open.
		if (!Mapper.opened) {
			proValue = !proValue;
			Loader.currentSettings.textureNumber = (proValue == false) ? 0 : 1;
			visualMesh.GetComponent <Renderer> ().material.mainTexture = (proValue == false) ? baseSkin : proSkin;		
			
			Loader.saveSettings (Loader.currentSettings);
		}
	}
}
