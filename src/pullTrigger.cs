using UnityEngine;

//Script que controla el gatillo de la palanca

public class pullTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	public bool isON;
	public GameObject rope;
	public GameObject ring;
	
	// Update is called once per frame
	void Update () {
		// Rope grows one unit of local y scale per second and the ring drops one world unit per
		// second, every frame with no limit; isON is not read here.
		rope.transform.localScale += new Vector3(0,Time.deltaTime,0);
		ring.transform.position -= new Vector3(0,Time.deltaTime,0);
	}
}
