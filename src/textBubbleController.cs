/*
 * Drives a speech bubble that shows localized text and closes on the A button. On Start, if no
 * text was assigned, it builds a lookup key from the scene name and the names of its parent and
 * grandparent, fetches the localized string and lays it out; setStringCode does the same lookup
 * for an explicit key. formatText sizes the text, stretches the bubble background to fit and
 * places the button prompt at the background's lower-right corner. When A is pressed and the
 * parent has no floatingBubbleController, the grandparent's cinematicManager is told the
 * conversation ended and the parent is hidden.
 */
using UnityEngine;

public class textBubbleController : MonoBehaviour {

    public GameObject btn;

    public string txt = string.Empty;

    public string txt2 = string.Empty;

    public Text3DController text;

    public TextMesh mesh;

    public bool writing = true;

    public int charCount = 0;

    public GameObject bocadillo;

    public GameObject pincho;

    public float scaleFactor = 1.25f;

    public int realFontSize = 250;

    void Start() {
        if(string.IsNullOrEmpty(txt)) {
            txt2 = getConstructedStringKey();
            txt = LocalizationManager.getText(txt2);
            formatText();
        }
    }

    void Update() {
        if(jInput.GetKeyDown(Mapper.InputArray[jKeys.A])) {
            if(transform.parent != null && transform.parent.GetComponent< floatingBubbleController >() != null) {

            } else {
                transform.parent.parent.GetComponent< cinematicManager >().conversationFinished();
                if(this != null)
                    transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public string getConstructedStringKey() {
        string key = string.Empty;

        // Example: scene Level03x, grandparent Conv_2 and parent Text_4 give "txtL03C2T4"; the
        // scene name needs at least seven characters and both object names need an underscore.
        key += "txtL" + Application.loadedLevelName.Substring(5, 2);
        key += "C" + transform.parent.parent.name.Split('_')[1];
        key += "T" + transform.parent.name.Split('_')[1];
        return key;
    }

    public void formatText() {
        mesh = text.gameObject.GetComponent< TextMesh >();
        mesh.font = (Font)Resources.Load("Fonts/fontText");
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        if(btn == null && transform.FindChild("Quad") != null) {
            btn = transform.FindChild("Quad").gameObject;
        }
        mesh.fontSize = realFontSize;
        text.txtValue = txt.Substring(0, txt.Length);
        // fontSize was just set to realFontSize, so the integer division gives 1 and MaxWidth is
        // 0.1 × 5.5 = 0.55.
        text.MaxWidth = transform.localScale.x * 5.5f / (mesh.fontSize / realFontSize);
        text.transform.localPosition = new Vector3(0, 0, -0.001f);
        mesh.anchor = TextAnchor.MiddleCenter;
        mesh.alignment = TextAlignment.Left;
        transform.localPosition = Vector3.zero;
        bocadillo.transform.localPosition = Vector3.zero;
        bocadillo.transform.GetChild(0).localPosition = new Vector3(0, 0, -0.1f);
        // The background height never drops below 0.4, so even a short line gets a visible bubble.
        bocadillo.transform.localScale = new Vector3(bocadillo.transform.localScale.x, Mathf.Max(0.4f, text.getHeight() * scaleFactor * 10), bocadillo.transform.localScale.z);
        pincho.transform.position = new Vector3(pincho.transform.position.x, bocadillo.transform.position.y, pincho.transform.position.z);
        if(btn != null) {
            btn.SetActive(true);
            // Placed at the collider's right edge and bottom, slightly in front of the bubble on
            // z.
            btn.transform.position = new Vector3(bocadillo.GetComponent< Collider >().bounds.max.x, bocadillo.GetComponent< Collider >().bounds.min.y, transform.position.z - 0.1f);
            btn.GetComponent< Renderer >().sharedMaterial.mainTexture = (Texture)Resources.Load("interface/buttons/btn01");
            btn.transform.localScale = Vector3.one * 0.6f;
        }
    }

    public void setStringCode(string s) {
        txt = string.Empty;
        txt = LocalizationManager.getText(s);
        formatText();
    }

}
