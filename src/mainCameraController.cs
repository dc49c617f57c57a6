/*
 * Holds one public GameObject reference, mainVignette, and has no behaviour of its own.
 */
using UnityEngine;

public class mainCameraController : MonoBehaviour {

	public GameObject mainVignette;

}
