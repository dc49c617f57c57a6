using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level state: the cinematic and pause flags, the achievement flags of the level, the links that
/// let one object switch others on, the active patrols, the dialogue speakers and the reset to the
/// last checkpoint.
/// </summary>
public class lvlManagerController : MonoBehaviour {

	/// <summary>
	/// One link of the level: when source calls ActivateObjects, every target gets setActive. A link with
	/// a step number (0 or more) counts as that step at its targets, through the three-argument setActive.
	/// </summary>
	[System.Serializable]
	public class activationLink {
		public GameObject source;
		public List<externalActivationInterface> targets = new List<externalActivationInterface>();
		public int stepNumber = -1;
	}

	private static lvlManagerController _instance;
	/// <summary>
	/// Set in Awake; looked up in the scene when asked for before that.
	/// </summary>
	public static lvlManagerController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<lvlManagerController>();
			return _instance;
		}
	}

	public static bool isInCinematic;
	public static bool isInPause;

	// Achievement flags, checked when the level ends: no damage taken, no death, no cauliflower
	// damage, and no armoured foe killed.
	public static bool noDamage = true;
	public static bool noDeath = true;
	public static bool cauliflowerDamage;
	public static bool pacifista = true;

	public List<activationLink> activationLinks = new List<activationLink>();

	/// <summary>
	/// Who says each dialogue line, by its text key; lines not listed are said by the onion.
	/// </summary>
	public List<dialogue> dialogues = new List<dialogue>();

	/// <summary>
	/// The cinematic that saved the last checkpoint; the heroes come back at its marks.
	/// </summary>
	public cinematicManager lastCheckPoint;

	private static List<PatrolBean> activePatrols = new List<PatrolBean>();
	// Where the heroes stood when the level started, used while there is no checkpoint.
	private Vector3[] startPos;
	private Quaternion[] startRot;

	void Awake () {
		_instance = this;
		isInCinematic = false;
		isInPause = false;
		noDamage = true;
		noDeath = true;
		cauliflowerDamage = false;
		pacifista = true;
		activePatrols.Clear();
		enemiesCount.resetLists();
	}

	void Start () {
		gameManager gm = gameManager.instance;
		if (gm != null && gm.playerOne != null && gm.playerTwo != null) {
			startPos = new Vector3[] { gm.playerOne.transform.position, gm.playerTwo.transform.position };
			startRot = new Quaternion[] { gm.playerOne.transform.rotation, gm.playerTwo.transform.rotation };
		}
	}

	/// <summary>
	/// Calls setActive on every object the level links to source, with the link's step when it has one.
	/// </summary>
	public static void ActivateObjects (GameObject source, bool active) {
		if (instance == null || source == null)
			return;
		foreach (activationLink link in instance.activationLinks) {
			if (link == null || link.source != source || link.targets == null)
				continue;
			foreach (externalActivationInterface target in link.targets) {
				if (target != null && link.stepNumber < 0)
					target.setActive(active);
				else if (target != null)
					target.setActive(active, link.stepNumber, 0);
			}
		}
	}

	public static void addActivePatrol (PatrolBean patrol) {
		if (patrol != null && !activePatrols.Contains(patrol))
			activePatrols.Add(patrol);
	}

	public static void removeActivePatrol (PatrolBean patrol) {
		activePatrols.Remove(patrol);
	}

	/// <summary>
	/// Both heroes died: combat ends, the patrols still alive go back to their posts at full life,
	/// the heroes come back at the checkpoint with full life and play resumes. The objects of the
	/// level are put back by ResetObjectManager.LoadState, called next.
	/// </summary>
	public static void resetToCheckpoint () {
		combatManager.clearCombatManager();

		foreach (PatrolBean patrol in new List<PatrolBean>(activePatrols)) {
			if (patrol != null && patrol.gameObject.activeInHierarchy && patrol.listadoEnemigos != null && patrol.resetPos != null)
				patrol.Reset();
		}

		gameManager gm = gameManager.instance;
		if (gm != null && gm.playerOne != null && gm.playerTwo != null) {
			reviveHero(gm.playerOne, 0);
			reviveHero(gm.playerTwo, 1);
		}

		isInCinematic = false;
		gameManager.endCinematic();

		// The death fader clears away.
		fader deathFader = FindObjectOfType<fader>();
		if (deathFader != null) {
			deathFader.CancelInvoke();
			deathFader.FadeOut(1f);
			Destroy(deathFader.gameObject, 1f);
		}
	}

	static void reviveHero (basePlayerController hero, int index) {
		Vector3 pos = hero.transform.position;
		Quaternion rot = hero.transform.rotation;
		bool found = false;
		if (instance != null && instance.lastCheckPoint != null && instance.lastCheckPoint.PNJs != null) {
			foreach (relocatePNJ mark in instance.lastCheckPoint.PNJs) {
				if (mark != null && mark.PNJ == hero.gameObject && mark.PosRot != null) {
					pos = mark.PosRot.transform.position;
					rot = mark.PosRot.transform.rotation;
					found = true;
				}
			}
		}
		if (!found && instance != null && instance.startPos != null) {
			pos = instance.startPos[index];
			rot = instance.startRot[index];
		}

		// The controller is switched off for the move so that it does not keep the old position.
		bool controllerOn = hero.controller != null && hero.controller.enabled;
		if (controllerOn)
			hero.controller.enabled = false;
		if (hero.agent != null && hero.agent.enabled)
			hero.agent.Warp(pos);
		hero.transform.position = pos;
		hero.transform.rotation = rot;
		if (controllerOn)
			hero.controller.enabled = true;

		hero.actualLife = hero.totalLife;
		hero.state = playerStates.IDLE;
		hero.waterFireDead = false;
		hero.haveToHelp = false;
		hero.isInDamage = false;
		hero.is2DDying = false;
		hero.actualDyingTime = 0f;
		hero.targetEnemie = null;
		hero.jumping = false;
		hero.pushDirection = Vector3.zero;
		hero.pushed_bool = false;
		hero.hardpushed_bool = false;
		if (hero.bubble != null)
			Destroy(hero.bubble.gameObject);
		if (hero.bubble2 != null)
			Destroy(hero.bubble2.gameObject);
		hero.anim.speed = 1f;
		hero.resetAnimator();
		hero.speed = 0f;
	}

	/// <summary>
	/// A fallen hero was helped up: his dying look goes away (the second bubble of split screen and
	/// the camera's dying effect).
	/// </summary>
	public static void cancelDyingEffect (basePlayerController player) {
		if (player == null)
			return;
		if (player.bubble2 != null)
			Destroy(player.bubble2.gameObject);
		if (player.usingCamera != null && player.usingCamera.GetComponent<gameplayCamera>() != null)
			player.usingCamera.GetComponent<gameplayCamera>().setDying(false);
	}

	/// <summary>
	/// Told of each collectible picked in this level; the pick itself is saved by the collectible.
	/// </summary>
	public static void picked (int collectibleNumber) {
	}

	/// <summary>
	/// True when the language files have a text for key.
	/// </summary>
	public static bool existsKey (string key) {
		LocalizationManager.init();
		return LocalizationManager.localizatedText != null && LocalizationManager.localizatedText.ContainsKey(key);
	}

	/// <summary>
	/// Who says the dialogue line with text key key: 0 the onion, 1 the broccoli.
	/// </summary>
	public static int getPlayerFromDialogue (string key) {
		if (instance != null && instance.dialogues != null) {
			foreach (dialogue line in instance.dialogues) {
				if (line != null && line.keyCode == key)
					return line.player == playerNumber.PLAYER_TWO ? 1 : 0;
			}
		}
		return 0;
	}
}
