using UnityEngine;

public class destroyAtEnd : MonoBehaviour {
    public Color newColor;

	// Update is called once per frame
	void Update () {
        GetComponent<Renderer>().material.color = newColor;
    }
    public void delete()
    {
        // Removes the parent object, so this component must sit on a child; it throws when there
        // is no parent.
        Destroy(transform.parent.gameObject);
    }
}
