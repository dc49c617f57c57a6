using UnityEngine;

public class puzzleBase : MonoBehaviour {
	public bool finished;
	public int id;
	public puzzleManager manager;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Reports every frame while finished, not once; the manager must be set before then.
		if (finished) {
			manager.puzzleFinished(id);
		}
	}
}
