using UnityEngine;

/// <summary>
/// Holds only prefab references and a start position. No behaviour yet.
/// </summary>
public class MenuItemsCommonSetting : MonoBehaviour {

    public GameObject MenuItemPrefab;   //菜单项的预置
    public GameObject AlertMarkPrefab; //警告标记的预置
    public Vector2 HeadingRelativePosi; //菜单起始的相对位置

	// Use this for initialization
	void Start () {
	   
	}
	 
	// Update is called once per frame
	void Update () {
	
	}

 
	 
}
