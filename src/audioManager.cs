using UnityEngine;

/// <summary>
/// Level music and the volumes of the settings. Music plays on its own source, which ignores the
/// listener volume; every other sound follows the listener volume, set to the effects volume.
/// </summary>
public class audioManager : MonoBehaviour {

	private static audioManager _instance;
	/// <summary>
	/// Set in Awake; looked up in the scene when asked for before that.
	/// </summary>
	public static audioManager instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<audioManager>();
			return _instance;
		}
	}

	public AudioSource musicSource;
	public AudioClip levelMusic;
	public AudioClip combatMusic;

	/// <summary>
	/// True from startCombat until endCombat.
	/// </summary>
	public static bool inCombat;

	void Awake () {
		_instance = this;
		inCombat = false;
		if (musicSource == null)
			musicSource = GetComponent<AudioSource>();
	}

	void Start () {
		UpdateSFX();
		playMusic(levelMusic);
	}

	/// <summary>
	/// Enemies have seen the heroes: the combat music starts, once per combat.
	/// </summary>
	public static void startCombat () {
		if (inCombat)
			return;
		inCombat = true;
		if (instance != null)
			instance.playMusic(instance.combatMusic);
	}

	/// <summary>
	/// The combat is over: the level music comes back.
	/// </summary>
	public static void endCombat () {
		if (!inCombat)
			return;
		inCombat = false;
		if (instance != null)
			instance.playMusic(instance.levelMusic);
	}

	/// <summary>
	/// Applies the settings' volumes: effects through the listener, music on the music source.
	/// </summary>
	public static void UpdateSFX () {
		settings s = Loader.currentSettings;
		if (s == null)
			return;
		AudioListener.volume = s.fxVolume;
		if (instance != null && instance.musicSource != null) {
			instance.musicSource.ignoreListenerVolume = true;
			instance.musicSource.volume = s.musicVolume;
		}
	}

	void playMusic (AudioClip clip) {
		if (musicSource == null || clip == null || (musicSource.clip == clip && musicSource.isPlaying))
			return;
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play();
	}
}
