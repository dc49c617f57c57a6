/*
 * Sets the TextMesh to the localized string for key text each time the object is enabled.
 */
using UnityEngine;

public class textLocalizator : MonoBehaviour {
	public string text;
	void OnEnable () {
		GetComponent<TextMesh>().text = LocalizationManager.getText(text);
	}
}
