/*
 * Builds a child text object in Awake with localized text and serialized font settings, then
 * parents it here, widens it by FontScaleX and centres it on this object.
 */
using UnityEngine;

public class TextGenerateOperate : MonoBehaviour {

	GameObject TextObject;
	TextMesh tm;
	[SerializeField]
	string Text;
	[SerializeField]
	int FontSize;
	[SerializeField]
	FontStyle FontStyle;
	[SerializeField]
	Font Font;
	[SerializeField]
	float FontScaleX = 1;
	float FirstScaleX;

	void Awake()
	{
	
		TextObject = new GameObject ();
		TextObject.name = "TextPrefab";
		tm = TextObject.AddComponent<TextMesh>();
		// Zero alpha leaves the text invisible until its color is changed.
		tm.color = new Color (0, 0, 0, 0);
		tm.text = LocalizationManager.getText(Text);
		tm.offsetZ = -0.5f;
		tm.characterSize = 0.1f;
		tm.anchor = TextAnchor.MiddleCenter;
		tm.fontSize = FontSize;
		tm.fontStyle = FontStyle;
		tm.font = Font;
		
		MeshRenderer r = TextObject.GetComponent<MeshRenderer>();

		r.material = tm.font.material;
		r.castShadows = false;
		r.receiveShadows = false;


		TextObject.transform.parent = this.transform;
		// Read after parenting, because the parent setter keeps world scale; a parent X scale of 2
		// gives 0.5 here.
		FirstScaleX = TextObject.transform.localScale.x;
		TextObject.transform.localScale = new Vector3 (FirstScaleX * FontScaleX, TextObject.transform.localScale.y, TextObject.transform.localScale.z);
		TextObject.transform.position = this.transform.position;

	}
}
