using UnityEngine;

/// <summary>
/// Level-wide hub: the two heroes (player one is the onion, player two the broccoli), which of them
/// the player drives in one-player mode, the gameplay cameras, the 2D/3D switch, the hero level
/// stage and the short slow motion of strong blows.
/// </summary>
public class gameManager : MonoBehaviour {

	private static gameManager _instance;
	/// <summary>
	/// Set in Awake. Asked for before that Awake has run (another object's Awake), it is looked up
	/// in the scene and set up at once.
	/// </summary>
	public static gameManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<gameManager>();
				if (_instance != null)
					_instance.init();
			}
			return _instance;
		}
	}
	private bool initialized;

	/// <summary>
	/// True while the level plays as a side-scroller; only change2D3D changes it.
	/// </summary>
	public static bool is2D;
	/// <summary>
	/// The PRO difficulty, read from the settings when the level starts.
	/// </summary>
	public static bool ProMode;

	public basePlayerController playerOne;			//ONION
	public basePlayerController playerTwo;			//BROCCOLI

	/// <summary>
	/// Read in Awake from PlayerPrefs "numberPlayers", written by the players selector: 2 means
	/// two players, anything else one.
	/// </summary>
	public bool isOnePlayerMode = true;

	/// <summary>
	/// The 3D gameplay cameras of the onion (camOne) and the broccoli (camTwo). Each hero's own
	/// usingCamera when null.
	/// </summary>
	public Camera camOne;
	public Camera camTwo;
	/// <summary>
	/// The side-scrolling camera rigs (a camera2D with its Camera as first child) of one and two
	/// players.
	/// </summary>
	public GameObject scrollCam1P;
	public GameObject scrollCam2P;
	/// <summary>
	/// The camera the player is looking through in one-player mode.
	/// </summary>
	public Camera usingCamera;
	/// <summary>
	/// The hero driven by player one; in two-player mode always the onion.
	/// </summary>
	public GameObject activePlayer;

	/// <summary>
	/// Size of the cinematic vignettes in split screen, as a part of their one-player size.
	/// </summary>
	public float twoPlayerScale = 0.5f;

	/// <summary>
	/// Hero level stage: the scene sets the stage the level starts at; subirDeNivel raises it.
	/// levelStageProvisional is the last stage reached, shown by the level-up pop-up.
	/// </summary>
	public int levelStageInicio = 1;
	public int levelStageProvisional = 1;

	/// <summary>
	/// Set by a boss defeat, which runs in its own slow motion; slow mode leaves Time.timeScale
	/// alone until the boss puts it back to 1.
	/// </summary>
	public bool endingCombat;

	public float slowModeTimeScale = 0.3f;
	public float slowModeAnimSpeed = 0.3f;
	public float slowModeDuration = 0.4f;		//real seconds

	private bool slowTimeOn;
	private float slowTimeEnd;
	private Animator slowAnimA, slowAnimB;
	private float slowAnimEnd;

	/// <summary>
	/// The settings in use, the same object as Loader.currentSettings.
	/// </summary>
	public settings currentSettings {
		get { return Loader.currentSettings; }
	}

	void Awake () {
		_instance = this;
		init();
	}

	void init () {
		if (initialized)
			return;
		initialized = true;
		is2D = false;
		ProMode = Loader.currentSettings.playingPRO;
		isOnePlayerMode = PlayerPrefs.GetInt("numberPlayers", 1) != 2;

		if (playerOne == null && GameObject.Find("ONION") != null)
			playerOne = GameObject.Find("ONION").GetComponent<basePlayerController>();
		if (playerTwo == null && GameObject.Find("BROCCOLI") != null)
			playerTwo = GameObject.Find("BROCCOLI").GetComponent<basePlayerController>();

		if (camOne == null && playerOne != null)
			camOne = playerOne.usingCamera;
		if (camTwo == null && playerTwo != null)
			camTwo = playerTwo.usingCamera;

		if (playerOne != null)
			activePlayer = playerOne.gameObject;
		usingCamera = camOne;
		levelStageProvisional = levelStageInicio;
	}

	/// <summary>
	/// Runs once every Awake is done, so the heroes' components exist: player one drives the onion,
	/// the broccoli is the computer partner in one-player mode and player two otherwise.
	/// </summary>
	void Start () {
		if (playerOne == null || playerTwo == null)
			return;

		if (playerOne.otherPlayer == null)
			playerOne.otherPlayer = playerTwo;
		if (playerTwo.otherPlayer == null)
			playerTwo.otherPlayer = playerOne;

		broccoliController broccoli = playerTwo.GetComponent<broccoliController>();
		if (broccoli != null)
			broccoli.isP2 = !isOnePlayerMode;

		playerOne.subirDeNivel(levelStageInicio);
		playerTwo.subirDeNivel(levelStageInicio);

		activePlayer = playerOne.gameObject;
		applyControlModes();
		setGameplayCams();
	}

	void Update () {
		// A boss defeat is over once its slow motion is back to normal speed.
		if (endingCombat && Time.timeScale >= 1f)
			endingCombat = false;

		if (slowTimeOn && Time.realtimeSinceStartup >= slowTimeEnd) {
			slowTimeOn = false;
			// Only the slow motion set here is undone: pause (0) and boss defeats (0.1) keep theirs.
			if (!endingCombat && Time.timeScale == slowModeTimeScale)
				Time.timeScale = 1f;
		}

		if ((slowAnimA != null || slowAnimB != null) && Time.realtimeSinceStartup >= slowAnimEnd)
			endSlowAnims();

		// In one-player 3D, LB hands control to the other hero when neither is down.
		if (isOnePlayerMode && !is2D && !lvlManagerController.isInCinematic && !lvlManagerController.isInPause && Time.timeScale > 0f) {
			if (Mapper.InputArray != null && Mapper.InputArray.Length > jKeys.LB && jInput.GetKeyDown(Mapper.InputArray[jKeys.LB]))
				switchActivePlayer();
		}
	}

	/// <summary>
	/// The onion (true) or the broccoli (false).
	/// </summary>
	public static GameObject getPlayer (bool onion) {
		return onion ? instance.playerOne.gameObject : instance.playerTwo.gameObject;
	}

	public static GameObject getActivePlayer () {
		return instance.activePlayer;
	}

	/// <summary>
	/// In two-player mode the onion is always driven by a player, so this is then always true.
	/// </summary>
	public static bool isOnionActivePlayer () {
		return !instance.isOnePlayerMode || instance.activePlayer == instance.playerOne.gameObject;
	}

	/// <summary>
	/// Raises both heroes to stage and shows the level-up pop-up. A stage already reached is
	/// ignored, so a kill count reached again after a checkpoint does not repeat it.
	/// </summary>
	public static void subirDeNivel (int stage) {
		gameManager gm = instance;
		if (gm == null || stage <= gm.levelStageInicio)
			return;

		gm.levelStageInicio = stage;
		gm.levelStageProvisional = stage;
		gm.playerOne.subirDeNivel(stage);
		gm.playerTwo.subirDeNivel(stage);

		levelUpInterfaceController popUp = FindObjectOfType<levelUpInterfaceController>();
		if (popUp != null)
			popUp.setActive(true);
	}

	/// <summary>
	/// Slow motion for a strong blow. With no animator the whole game slows down for
	/// slowModeDuration real seconds; with animators only those slow down (the blow did not involve
	/// the hero the player drives).
	/// </summary>
	public void activeSlowMode (Animator animA = null, Animator animB = null) {
		if (animA == null && animB == null) {
			if (endingCombat || lvlManagerController.isInPause || Time.timeScale == 0f || Time.timeScale < slowModeTimeScale)
				return;
			Time.timeScale = slowModeTimeScale;
			slowTimeOn = true;
			slowTimeEnd = Time.realtimeSinceStartup + slowModeDuration;
		} else {
			endSlowAnims();
			slowAnimA = animA;
			slowAnimB = animB;
			if (slowAnimA != null)
				slowAnimA.speed = slowModeAnimSpeed;
			if (slowAnimB != null)
				slowAnimB.speed = slowModeAnimSpeed;
			slowAnimEnd = Time.realtimeSinceStartup + slowModeDuration;
		}
	}

	/// <summary>
	/// A cinematic takes over: both heroes stop and any slow motion ends at once.
	/// </summary>
	public static void startCinematic () {
		gameManager gm = instance;
		if (gm == null)
			return;

		gm.endSlowAnims();
		if (gm.slowTimeOn) {
			gm.slowTimeOn = false;
			if (!gm.endingCombat && Time.timeScale == gm.slowModeTimeScale)
				Time.timeScale = 1f;
		}
		gm.playerOne.Stop();
		gm.playerTwo.Stop();
	}

	/// <summary>
	/// Back to play after a cinematic (or a checkpoint reset): in 3D the gameplay cameras come back
	/// behind their heroes and the heroes get their control modes again.
	/// </summary>
	public static void endCinematic () {
		gameManager gm = instance;
		if (gm == null || is2D)
			return;

		gm.applyControlModes();
		gm.setGameplayCams();
		foreach (Camera c in new Camera[] { gm.camOne, gm.camTwo }) {
			if (c != null && c.gameObject.activeInHierarchy && c.GetComponent<gameplayCamera>() != null)
				c.GetComponent<gameplayCamera>().SetDefaultEndCinematic();
		}
	}

	/// <summary>
	/// The cinematic has just moved the heroes to their marks, so each gameplay camera is put back at
	/// its default point behind its hero (cameras never set up yet are skipped).
	/// </summary>
	public static void setCamsInPos () {
		gameManager gm = instance;
		if (gm == null || is2D)
			return;

		foreach (Camera c in new Camera[] { gm.camOne, gm.camTwo }) {
			if (c == null)
				continue;
			gameplayCamera gc = c.GetComponent<gameplayCamera>();
			if (gc != null && gc.target != null)
				gc.SetDefault();
		}
	}

	/// <summary>
	/// Switches the level between side-scrolling (true) and 3D (false): the heroes' jump values,
	/// layers and modes, and the cameras they look through. In one-player 2D the onion leads and the
	/// broccoli follows it.
	/// </summary>
	public static void change2D3D (bool to2D) {
		is2D = to2D;
		gameManager gm = instance;
		if (gm == null || gm.playerOne == null || gm.playerTwo == null)
			return;

		if (to2D && gm.isOnePlayerMode && gm.activePlayer != gm.playerOne.gameObject) {
			gm.playerTwo.changePlayerGameManager(true);
			gm.playerOne.changePlayerGameManager(false);
			gm.activePlayer = gm.playerOne.gameObject;
		}

		gm.playerOne.change2D3D(to2D);
		gm.playerTwo.change2D3D(to2D);

		if (to2D) {
			if (gm.camOne != null)
				gm.camOne.gameObject.SetActive(false);
			if (gm.camTwo != null)
				gm.camTwo.gameObject.SetActive(false);

			GameObject scroll = gm.isOnePlayerMode ? gm.scrollCam1P : gm.scrollCam2P;
			GameObject otherScroll = gm.isOnePlayerMode ? gm.scrollCam2P : gm.scrollCam1P;
			if (otherScroll != null)
				otherScroll.SetActive(false);
			if (scroll != null) {
				scroll.SetActive(true);
				camera2D rig = scroll.GetComponent<camera2D>();
				if (rig != null) {
					if (rig.target == null)
						rig.target = gm.playerOne.gameObject;
					if (rig.OnionReference == null)
						rig.OnionReference = gm.playerOne.GetComponent<onionController>();
					if (rig.BroccoliReference == null)
						rig.BroccoliReference = gm.playerTwo.GetComponent<broccoliController>();
				}
				Camera cam2D = scroll.GetComponentInChildren<Camera>();
				if (cam2D != null) {
					gm.playerOne.usingCamera = cam2D;
					gm.playerTwo.usingCamera = cam2D;
					gm.usingCamera = cam2D;
				}
			}
		} else {
			if (gm.scrollCam1P != null)
				gm.scrollCam1P.SetActive(false);
			if (gm.scrollCam2P != null)
				gm.scrollCam2P.SetActive(false);
			foreach (basePlayerController p in new basePlayerController[] { gm.playerOne, gm.playerTwo }) {
				if (p.camara2DFrustrum != null)
					p.camara2DFrustrum.SetActive(false);
			}
			if (gm.camOne != null)
				gm.playerOne.usingCamera = gm.camOne;
			if (gm.camTwo != null)
				gm.playerTwo.usingCamera = gm.camTwo;
			gm.applyControlModes();
			gm.setGameplayCams();
		}
	}

	/// <summary>
	/// One-player mode: control passes to the other hero and his camera; the hero left behind
	/// becomes the computer partner.
	/// </summary>
	void switchActivePlayer () {
		basePlayerController current = activePlayer == playerOne.gameObject ? playerOne : playerTwo;
		basePlayerController next = current == playerOne ? playerTwo : playerOne;
		if (isDown(current) || isDown(next) || current.lockPicking || current.pulling)
			return;

		activePlayer = next.gameObject;
		applyControlModes();
		setGameplayCams();
	}

	static bool isDown (basePlayerController p) {
		return p.state == playerStates.DYING || p.state == playerStates.DIE;
	}

	/// <summary>
	/// 3D control modes: in one-player mode the active hero is driven and the other one is the
	/// computer partner; in two-player mode both are driven.
	/// </summary>
	void applyControlModes () {
		if (playerOne == null || playerTwo == null)
			return;
		foreach (basePlayerController p in new basePlayerController[] { playerOne, playerTwo }) {
			bool isIA = isOnePlayerMode && p.gameObject != activePlayer;
			p.changePlayerGameManager(isIA);
			if (!isIA && (p.state == playerStates.FOLLOWING || p.state == playerStates.ATTACKING || p.state == playerStates.WAIT))
				p.state = playerStates.IDLE;
		}
	}

	/// <summary>
	/// 3D cameras: only the active hero's in one-player mode, both in split screen.
	/// </summary>
	void setGameplayCams () {
		if (is2D)
			return;
		bool onionActive = activePlayer == null || playerOne == null || activePlayer == playerOne.gameObject;
		if (camOne != null)
			camOne.gameObject.SetActive(!isOnePlayerMode || onionActive);
		if (camTwo != null)
			camTwo.gameObject.SetActive(!isOnePlayerMode || !onionActive);
		usingCamera = (isOnePlayerMode && !onionActive) ? camTwo : camOne;
	}

	void endSlowAnims () {
		if (slowAnimA != null && slowAnimA.speed == slowModeAnimSpeed)
			slowAnimA.speed = 1f;
		if (slowAnimB != null && slowAnimB.speed == slowModeAnimSpeed)
			slowAnimB.speed = 1f;
		slowAnimA = null;
		slowAnimB = null;
	}
}
