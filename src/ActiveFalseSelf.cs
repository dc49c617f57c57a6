/*
 * Hides its own GameObject 1.1 seconds after each time it is enabled.
 */
using UnityEngine;

public class ActiveFalseSelf : MonoBehaviour {

	void OnEnable () {
        Invoke("AutoFalseSelf", 1.1f);
	}

    void AutoFalseSelf() {
        gameObject.SetActive(false);
    }
}
