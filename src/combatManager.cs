using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Referee of group combat: the list of enemies fighting, how they are shared between the two
/// heroes, which enemy the computer partner attacks, the enemies that cannot reach their target,
/// and the end of the combat.
/// </summary>
public class combatManager : MonoBehaviour {

	private static combatManager _instance;
	/// <summary>
	/// Set in Awake; looked up in the scene when asked for before that.
	/// </summary>
	public static combatManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<combatManager>();
				if (_instance != null)
					_instance.init();
			}
			return _instance;
		}
	}
	private bool initialized;

	/// <summary>
	/// The enemies in the current combat.
	/// </summary>
	public static List<IABase> listadoEnemigosActivos = new List<IABase>();

	public bool isCombatActive;
	/// <summary>
	/// Set when a patrol joins; the next checkEnemiesState shares its enemies between the heroes.
	/// </summary>
	public bool firstTime;

	/// <summary>
	/// The onion (gameManager's player one when not set).
	/// </summary>
	public basePlayerController onion;

	/// <summary>
	/// Points carried by each hero, a little behind him; the other hero follows the ground below
	/// them. Made in Awake when the scene has none.
	/// </summary>
	public GameObject rayPositionOnion;
	public GameObject rayPositionBroccoli;
	public float rayPositionBehind = 1.5f;

	/// <summary>
	/// Every timeCheckEnemiesPath seconds the enemies' paths are checked again.
	/// </summary>
	public float timeCheckEnemiesPath = 1f;
	public float timeCheckEnemiesPathAux;
	/// <summary>
	/// Every tiempoReorganizar seconds the enemies are shared out between the heroes again.
	/// </summary>
	public float tiempoReorganizar = 5f;
	public float tiempoReorganizarAux;
	/// <summary>
	/// Weight (peso) of the enemies that may attack one hero at once; the rest wait their turn.
	/// </summary>
	public int pesoMaximoAtacando = 2;

	void Awake () {
		_instance = this;
		init();
	}

	void init () {
		if (initialized)
			return;
		initialized = true;

		listadoEnemigosActivos.Clear();
		isCombatActive = false;
		findHeroes();
	}

	/// <summary>
	/// Again in Start, for heroes built after this Awake.
	/// </summary>
	void Start () {
		findHeroes();
	}

	void findHeroes () {
		gameManager gm = gameManager.instance;
		if (gm == null)
			return;
		if (onion == null)
			onion = gm.playerOne;
		if (gm.playerOne != null && rayPositionOnion == null)
			rayPositionOnion = makeRayPosition("rayPositionOnion", gm.playerOne.transform);
		if (gm.playerTwo != null && rayPositionBroccoli == null)
			rayPositionBroccoli = makeRayPosition("rayPositionBroccoli", gm.playerTwo.transform);
	}

	GameObject makeRayPosition (string pointName, Transform hero) {
		GameObject point = new GameObject(pointName);
		point.transform.parent = hero;
		point.transform.localPosition = new Vector3(0f, 0.5f, -rayPositionBehind);
		point.transform.localRotation = Quaternion.identity;
		return point;
	}

	void Update () {
		if (!isCombatActive || lvlManagerController.isInCinematic)
			return;

		purge();
		if (listadoEnemigosActivos.Count == 0) {
			endCombat();
			return;
		}

		timeCheckEnemiesPathAux += Time.deltaTime;
		if (timeCheckEnemiesPathAux >= timeCheckEnemiesPath)
			checkEnemiesState();

		tiempoReorganizarAux += Time.deltaTime;
		if (tiempoReorganizarAux >= tiempoReorganizar) {
			tiempoReorganizarAux = 0f;
			repartirEnemigos();
			repartirTurnos();
		}
	}

	/// <summary>
	/// Enemies destroyed or switched off (dead) leave the combat.
	/// </summary>
	static void purge () {
		listadoEnemigosActivos.RemoveAll(e => e == null || !e.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// One enemy joins the combat, which starts if it was not on.
	/// </summary>
	public static void addEnemies (IABase enemy) {
		if (enemy == null)
			return;
		if (!listadoEnemigosActivos.Contains(enemy))
			listadoEnemigosActivos.Add(enemy);
		startCombat();
	}

	/// <summary>
	/// A patrol's enemies join the combat.
	/// </summary>
	public static void addEnemies (List<IABase> enemies) {
		if (enemies == null)
			return;
		foreach (IABase enemy in enemies) {
			if (enemy != null && !listadoEnemigosActivos.Contains(enemy))
				listadoEnemigosActivos.Add(enemy);
		}
		startCombat();
	}

	static void startCombat () {
		if (instance != null && !instance.isCombatActive) {
			instance.isCombatActive = true;
			instance.timeCheckEnemiesPathAux = 0f;
			instance.tiempoReorganizarAux = 0f;
		}
		audioManager.startCombat();
	}

	/// <summary>
	/// A dead enemy leaves the combat; the last one ends it.
	/// </summary>
	public static void deleteEnemy (IABase enemy) {
		listadoEnemigosActivos.Remove(enemy);
		if (enemy != null && enemy.patrolPadre != null)
			enemy.patrolPadre.CheckEnemiesPatrol();
		repartirTurnos();
		if (listadoEnemigosActivos.Count == 0 && instance != null && instance.isCombatActive)
			endCombat();
	}

	/// <summary>
	/// True when obj is an enemy in the current combat.
	/// </summary>
	public static bool contengoEnemigo (GameObject obj) {
		if (obj == null)
			return false;
		IABase enemy = obj.GetComponent<IABase>();
		return enemy != null && listadoEnemigosActivos.Contains(enemy);
	}

	/// <summary>
	/// How many enemies are still in the combat.
	/// </summary>
	public static int cuentaEnemigos () {
		purge();
		return listadoEnemigosActivos.Count;
	}

	/// <summary>
	/// Levers, pedestals and locks only work when no combat is on.
	/// </summary>
	public static bool puedoActivarMecanismos () {
		return (instance == null || !instance.isCombatActive) && cuentaEnemigos() == 0;
	}

	/// <summary>
	/// Gives the computer-driven hero (or both, when both are) an enemy to attack: one of those
	/// that target him, else the nearest one.
	/// </summary>
	public static void SetIAAtacking () {
		purge();
		gameManager gm = gameManager.instance;
		if (gm == null || listadoEnemigosActivos.Count == 0)
			return;

		foreach (basePlayerController hero in new basePlayerController[] { gm.playerOne, gm.playerTwo }) {
			if (hero == null || hero.mode != controllingMode.IA || isDown(hero))
				continue;
			if (hero.targetEnemie != null && contengoEnemigo(hero.targetEnemie) && hero.state == playerStates.ATTACKING)
				continue;

			IABase best = null;
			float bestDistance = float.MaxValue;
			bool bestTargetsHero = false;
			foreach (IABase enemy in listadoEnemigosActivos) {
				bool targetsHero = enemy.target == hero.gameObject;
				float distance = Vector3.Distance(hero.transform.position, enemy.transform.position);
				if (best == null || (targetsHero && !bestTargetsHero) || (targetsHero == bestTargetsHero && distance < bestDistance)) {
					best = enemy;
					bestDistance = distance;
					bestTargetsHero = targetsHero;
				}
			}
			if (best != null)
				hero.IntoAttacking(best.gameObject);
		}
	}

	/// <summary>
	/// Drops the enemies that left, shares a newly joined patrol between the heroes, and puts in
	/// WAITPATH the patrol enemies with no complete path to their target (and back to ATTACKING
	/// when they have one again).
	/// </summary>
	public static void checkEnemiesState () {
		combatManager cm = instance;
		purge();
		if (cm != null) {
			cm.timeCheckEnemiesPathAux = 0f;
			if (cm.firstTime) {
				cm.firstTime = false;
				repartirEnemigos();
			}
		}

		foreach (IABase enemy in listadoEnemigosActivos) {
			if (enemy.patrolPadre == null || enemy.target == null || enemy.nav == null || !enemy.nav.isActiveAndEnabled || !enemy.nav.isOnNavMesh)
				continue;
			if (enemy.state != enemieState.ATTACKING && enemy.state != enemieState.WAITPATH)
				continue;
			NavMeshPath path = new NavMeshPath();
			enemy.nav.CalculatePath(enemy.target.transform.position, path);
			bool complete = path.status == NavMeshPathStatus.PathComplete;
			if (!complete && enemy.state == enemieState.ATTACKING)
				enemy.state = enemieState.WAITPATH;
			else if (complete && enemy.state == enemieState.WAITPATH)
				enemy.state = enemieState.ATTACKING;
		}

		repartirTurnos();
		if (cm != null && cm.isCombatActive && listadoEnemigosActivos.Count == 0)
			endCombat();
	}

	/// <summary>
	/// Enemies take turns: on each hero the nearest attack while their weight fits in
	/// pesoMaximoAtacando (the first always does); the others wait near him (waitForAttackPatrol).
	/// </summary>
	static void repartirTurnos () {
		combatManager cm = instance;
		if (cm == null)
			return;
		purge();
		List<IABase> enemies = new List<IABase>(listadoEnemigosActivos);
		enemies.Sort((a, b) => a.distanceToTarget().CompareTo(b.distanceToTarget()));
		Dictionary<GameObject, int> pesoPorHeroe = new Dictionary<GameObject, int>();
		foreach (IABase enemy in enemies) {
			if (enemy.target == null)
				continue;
			int peso;
			pesoPorHeroe.TryGetValue(enemy.target, out peso);
			enemy.waitForAttackPatrol = peso > 0 && peso + enemy.peso > cm.pesoMaximoAtacando;
			if (!enemy.waitForAttackPatrol)
				pesoPorHeroe[enemy.target] = peso + enemy.peso;
		}
	}

	/// <summary>
	/// Shares the patrol enemies between the heroes standing: those nearer the onion go for him and
	/// those nearer the broccoli for the broccoli, half and half; with one hero down all go for the
	/// other. Lone enemies and bosses choose their targets themselves.
	/// </summary>
	static void repartirEnemigos () {
		gameManager gm = gameManager.instance;
		if (gm == null || gm.playerOne == null || gm.playerTwo == null)
			return;
		purge();
		bool onionUp = !isDown(gm.playerOne);
		bool broccoliUp = !isDown(gm.playerTwo);
		if (!onionUp && !broccoliUp)
			return;

		List<IABase> enemies = listadoEnemigosActivos.FindAll(e => e.patrolPadre != null);
		if (!onionUp || !broccoliUp) {
			GameObject target = onionUp ? gm.playerOne.gameObject : gm.playerTwo.gameObject;
			foreach (IABase enemy in enemies)
				enemy.target = target;
			return;
		}

		Vector3 onionPos = gm.playerOne.transform.position;
		Vector3 broccoliPos = gm.playerTwo.transform.position;
		enemies.Sort((a, b) => (Vector3.Distance(a.transform.position, onionPos) - Vector3.Distance(a.transform.position, broccoliPos))
			.CompareTo(Vector3.Distance(b.transform.position, onionPos) - Vector3.Distance(b.transform.position, broccoliPos)));
		int half = (enemies.Count + 1) / 2;
		for (int i = 0; i < enemies.Count; i++)
			enemies[i].target = i < half ? gm.playerOne.gameObject : gm.playerTwo.gameObject;
	}

	/// <summary>
	/// A hero fell: the enemies after him go for the other hero, if he is standing.
	/// </summary>
	public static void changeTargetDie (basePlayerController fallen) {
		if (fallen == null || fallen.otherPlayer == null || isDown(fallen.otherPlayer))
			return;
		foreach (IABase enemy in listadoEnemigosActivos) {
			if (enemy != null && enemy.target == fallen.gameObject)
				enemy.target = fallen.otherPlayer.gameObject;
		}
	}

	/// <summary>
	/// A hero is up again: the enemies are shared between both once more.
	/// </summary>
	public static void changeTargetRevive () {
		repartirEnemigos();
	}

	/// <summary>
	/// A patrol enemy near hero is after the other hero: it turns to hero when the other one has
	/// more enemies on him, or is down.
	/// </summary>
	public static void avisarEnemigosRepartidosDosPlayers (basePlayerController hero, IABase enemy) {
		if (hero == null || enemy == null || isDown(hero) || hero.otherPlayer == null || enemy.patrolPadre == null || !listadoEnemigosActivos.Contains(enemy))
			return;
		GameObject other = hero.otherPlayer.gameObject;
		if (enemy.target != other)
			return;
		if (isDown(hero.otherPlayer)) {
			enemy.target = hero.gameObject;
			return;
		}
		int onHero = 0, onOther = 0;
		foreach (IABase e in listadoEnemigosActivos) {
			if (e == null)
				continue;
			if (e.target == hero.gameObject)
				onHero++;
			else if (e.target == other)
				onOther++;
		}
		if (onOther > onHero)
			enemy.target = hero.gameObject;
	}

	/// <summary>
	/// Brings the next sharing out of enemies forward, to at most seconds from now (0: next frame).
	/// </summary>
	public static void aumentaTiempoReorganizar (float seconds) {
		combatManager cm = instance;
		if (cm != null)
			cm.tiempoReorganizarAux = Mathf.Max(cm.tiempoReorganizarAux, cm.tiempoReorganizar - seconds);
	}

	/// <summary>
	/// A patrol cannot reach the heroes: it leaves the combat and its enemies stand on alert,
	/// looking for the heroes until a path shows up again.
	/// </summary>
	public static void setPatrullaWaittingPath (PatrolBean patrol) {
		if (patrol == null || patrol.state == patrolState.waitPath)
			return;
		patrol.state = patrolState.waitPath;
		if (patrol.listadoEnemigos != null) {
			foreach (IABase enemy in patrol.listadoEnemigos) {
				if (enemy == null)
					continue;
				listadoEnemigosActivos.Remove(enemy);
				enemy.target = null;
				enemy.enemieSeen = false;
				enemy.isLooking = true;
				if (enemy.gameObject.activeInHierarchy && enemy.nav != null && enemy.nav.isActiveAndEnabled)
					enemy.setToAlert();
				else
					enemy.state = enemieState.ALERT;
			}
		}
		if (listadoEnemigosActivos.Count == 0 && instance != null && instance.isCombatActive)
			endCombat();
	}

	/// <summary>
	/// The combat is over: no enemies left in it, the computer partner goes back to following and
	/// the level music comes back.
	/// </summary>
	public static void endCombat () {
		listadoEnemigosActivos.Clear();
		if (instance != null) {
			instance.isCombatActive = false;
			instance.firstTime = false;
		}

		gameManager gm = gameManager.instance;
		if (gm != null) {
			foreach (basePlayerController hero in new basePlayerController[] { gm.playerOne, gm.playerTwo }) {
				if (hero == null)
					continue;
				hero.targetEnemie = null;
				if (hero.mode == controllingMode.IA && hero.state == playerStates.ATTACKING)
					hero.state = playerStates.FOLLOWING;
			}
		}
		audioManager.endCombat();
	}

	/// <summary>
	/// A cinematic or a checkpoint reset starts: the combat ends and its timers start again.
	/// </summary>
	public static void clearCombatManager () {
		endCombat();
		if (instance != null) {
			instance.timeCheckEnemiesPathAux = 0f;
			instance.tiempoReorganizarAux = 0f;
		}
	}

	static bool isDown (basePlayerController hero) {
		return hero.state == playerStates.DYING || hero.state == playerStates.DIE;
	}
}
