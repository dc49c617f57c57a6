using UnityEngine;

/// <summary>
/// Life bar of the boss in play. The boss sets its life when it wakes up, reports each hit and its
/// death; the bar shows from setBossLife until die.
/// </summary>
public class GUIBossLifeScript : MonoBehaviour {

	public static GUIBossLifeScript instance;

	public int totalLife;
	public int actualLife;
	public bool visible;

	public Texture textureBack;
	public Texture textureBar;

	void Awake() {
		instance = this;
		if (textureBack == null)
			textureBack = Resources.Load("interface/bossLifeBack") as Texture;
		if (textureBar == null)
			textureBar = Resources.Load("interface/bossLifeBar") as Texture;
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
	}

	public static void setBossLife(int total, int actual) {
		if (instance == null)
			return;
		instance.totalLife = total;
		instance.actualLife = Mathf.Clamp(actual, 0, total);
		instance.visible = true;
	}

	public static void damage(int dmg) {
		if (instance == null)
			return;
		instance.actualLife = Mathf.Max(0, instance.actualLife - dmg);
	}

	public static void die() {
		if (instance == null)
			return;
		instance.actualLife = 0;
		instance.visible = false;
	}

	void OnGUI() {
		if (!visible)
			return;
		Rect back = new Rect(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, Screen.height * 0.03f);
		if (textureBack != null)
			GUI.DrawTexture(back, textureBack);
		if (textureBar != null)
			GUI.DrawTexture(new Rect(back.x, back.y, back.width * actualLife / totalLife, back.height), textureBar);
	}
}
