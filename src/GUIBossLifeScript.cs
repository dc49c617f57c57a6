using UnityEngine;

/// <summary>
/// Life bar of the boss in play. The boss sets its life when it wakes up, reports each hit and its
/// death; the bar shows from setBossLife until die and slides down towards the real life.
/// </summary>
public class GUIBossLifeScript : MonoBehaviour {

	public static GUIBossLifeScript instance;

	public int totalLife;
	public int actualLife;
	public bool visible;

	// Fraction shown (0 to 1), following the real one at barSpeed per second.
	public float shownLife;
	public float barSpeed = 0.5f;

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
		instance.shownLife = 0;
		instance.visible = false;
	}

	/// <summary>
	/// Real fraction of life left, 0 when no life was set.
	/// </summary>
	public float lifeFraction() {
		return totalLife > 0 ? (float)actualLife / totalLife : 0f;
	}

	private float lastRealTime;

	void Update() {
		// Real time, so the bar still moves during the boss's slow motion.
		float now = Time.realtimeSinceStartup;
		float step = barSpeed * (now - lastRealTime);
		lastRealTime = now;
		float target = lifeFraction();
		if (Mathf.Abs(target - shownLife) <= step)
			shownLife = target;
		else
			shownLife += Mathf.Sign(target - shownLife) * step;
	}

	void OnGUI() {
		if (!visible)
			return;
		Rect back = new Rect(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, Screen.height * 0.03f);
		if (textureBack != null)
			GUI.DrawTexture(back, textureBack);
		if (textureBar != null)
			GUI.DrawTexture(new Rect(back.x, back.y, back.width * shownLife, back.height), textureBar);
	}
}
