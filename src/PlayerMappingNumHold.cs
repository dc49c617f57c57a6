using UnityEngine;

public class PlayerMappingNumHold : MonoBehaviour { 
	/// <summary>
	/// Hidden in the Inspector but still serialized, because it is public.
	/// </summary>
	[HideInInspector]
	public int PlayerMappingNumber; 

	// Use this for initialization
	void Start () { 
		for( int i = 0 ; i < transform.childCount ; i++ ) { 
			// Locks only direct children against editing.
			transform.GetChild( i ).gameObject.hideFlags = HideFlags.NotEditable;
		} 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
