/*
 * Shows imgOK or imgNO depending on whether collectible number is set; number must be a valid
 * index into collectibles.
 */
using UnityEngine;

public class collectibleMenuController : MonoBehaviour {
	public int number;
	public Texture imgOK;
	public Texture imgNO;
	// Use this for initialization
	void Start () {
		GetComponent<Renderer> ().material.mainTexture = Loader.currentSettings.collectibles [number] ? imgOK : imgNO;
	}
}
