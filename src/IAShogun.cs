using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The numeric order matters: ChangeState advances with ++ and uses the value as an index into
/// every per-phase list, so each list needs an entry at indexes 1 to 3.
/// </summary>
public enum ShogunBehavState{STBEGIN, ST1,ST2,ST3, END };

/// <summary>
/// Clase que define el comportamiento de la IA del boss shogun
/// NOTA: el eje z esta invertido con el shogun
/// </summary>
public class IAShogun : IABase {
    public List<GameObject> patrolsToClean;
    
	public GameObject endTrigger;
	public ShogunState shogState = ShogunState.IDLE;
	public GameObject leftSword;
	public GameObject rightSword;

	public List<GameObject> enemiesSpawn = new List<GameObject>();

	public float timeFollowing = 5.0f;

	public float atkRatio = 2.0f;
	public float percActivePJ = 60f;
	public float percGetAnyPJ = 50f;
	public float timeBlocking = 2f;
	public float timeInvincible = 5f;
	public bool allowShout = false;
	//Listado de puntos para que los enemigos spawnen.
	//Si esta rageado, los enemigos spawnean en los enemigos
	public List<GameObject> pointsEnemies;
	public List<externalActivationInterface> gates;
	//lifes, timetoshout, speed, calculodef, calcula ira, ataque 1, ataque 2, max ataque para cada estado
	public List<int> lifesAux;
	/// <summary>
	/// Each of these lists is indexed by (int)behavState, so all must be filled in the same phase
	/// order.
	/// </summary>
	public List<float> timeToShoutAux, timeToShout2Aux, decisionSpeedAux;
	public List<int> defenseProbabAux, rageProbabAux, minAttacksAux, maxAttacksAux;
	public List<int> totalEnemiesToSpawnAux;
	public List<float> percSpawnPepino1Aux, percSpawnArqueroAux, percSpawnAcorazadoAux, percSpawnNaboAux;
	public ShogunBehavState behavState = ShogunBehavState.STBEGIN;
	protected int lifes;
	protected float timeToShout;
	protected float timeToShout2;
	protected float decisionSpeed;
	protected int defenseProbab;
	protected int rageProbab;
	protected int minAttacks;
	protected int maxAttacks;
	protected float totalEnemiesToSpawn;
	protected float percSpawnPepino1, percSpawnArquero, percSpawnAcorazado, percSpawnNabo;
	public float actualTimeToDecide;
	public float actualTimeToShout;
	public float actualTimeToShout2;
	public float actualTimeFollowing;

	protected float timeBlockingAux = 0.0f;

	public bool blocking = false;

	protected List<PatrolBean> patrols;
	public float timeInvincibleAux;
	public bool invincible = false;

	/// <summary>
	/// The life bar starts at 75 here; Recover also clamps to 75, so the two values must stay
	/// equal.
	/// </summary>
	public override void Start() {
		base.Start();
		behavState = ShogunBehavState.STBEGIN;
		totalLife = 75;
		actualLife = 75;
		if (GUIBossLifeScript.instance != null) {
			GUIBossLifeScript.setBossLife (totalLife, actualLife);
		}
	}

	public override void Update() {
		if (shogState == ShogunState.DEFEAT && Time.timeScale == 0f && !lvlManagerController.isInPause && !Mapper.opened) {
			Debug.LogError ("Set timeScale 0.1f");
			Time.timeScale = 0.1f;
		}

		// While defeated or recovering, all AI is paused; the recover animation drives Recover and
		// setToState instead.
		if (shogState == ShogunState.DEFEAT || shogState == ShogunState.RECOVERING)
			return;

		if (!active)
			return;

		if (behavState == ShogunBehavState.END) {
			return;
		}

		// During a cinematic, every PatrolBean whose name lacks "Group" is destroyed each frame,
		// which also removes the "Patrol_delete" waves spawned by shouting.
		if (lvlManagerController.isInCinematic) {
			patrols = new List<PatrolBean>();
			patrols.AddRange(GameObject.FindObjectsOfType<PatrolBean>());
			for(int i=0;i<patrols.Count;i++) {
				if(!patrols[i].name.Contains("Group")) {
					Destroy(patrols[i].gameObject);
				}
			}

			return;
		}

		// When invincibility expires, the outline tag is restored. ChangeState clears that tag at
		// the start of a phase.
		if(invincible && Time.time > timeInvincibleAux) {
			invincible = false;
			transform.FindChild("pepino_boss").tag = "PintarOutline";
			outline(0);
		}

		// Blocking lasts timeBlocking seconds from the blocked hit. While it lasts, no decisions,
		// shouts or movement happen.
		if(blocking && Time.time > timeBlockingAux) {
			anim.SetTrigger("idle");
			blocking = false;
		}

		if(!blocking) {
			//-----------------------------------------------------------------
			// Gestion de tiempo de gritos.
			if (!allowShout)
				CheckShoutTimes ();

			//-----------------------------------------------------------------
			
			switch(shogState) {
			case ShogunState.FOLLOWING:
				CheckFollowing();
				break;
			default:
				CheckAttack();
				if (allowShout && !anim.GetCurrentAnimatorStateInfo (0).IsName ("SHOUT")) {
					allowShout = false;
					startShout();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Metodo llamado desde Animation mediante un trigger.
	/// </summary>
	public override void Die(GameObject killer = null)
	{
		// This guard is needed because Die can run again from the animation trigger after defeat.
		if (shogState == ShogunState.DEFEAT)
			return;
        if (actualLife <= 0)
        {
            // Only the last phase really dies. Earlier phases reach zero life and move to the next
            // phase instead.
            if (behavState == ShogunBehavState.ST3)
            {
                nav.speed = 0;
                if (shogState != ShogunState.DEFEAT) {
                    GUIBossLifeScript.die();
                    anim.SetTrigger("defeat");
                    shogState = ShogunState.DEFEAT;

					gameManager.instance.endingCombat = true;
					// This runs the defeat in slow motion. Update puts timeScale back to 0.1 if
					// something sets it to 0 outside pause or the map, and endDefeat restores it
					// to 1.
					Time.timeScale = 0.1f;

					basePlayerController pj = killer != null ? killer.GetComponent<basePlayerController>() : null;
					if (pj != null) {
						playerNumber pn = pj == gameManager.instance.playerOne ? playerNumber.PLAYER_ONE : playerNumber.PLAYER_TWO;
						enemiesCount.add(this.type, pn, pj.mode);
					}
					combatManager.endCombat();
					GUIBossLifeScript.die();
				}
			}
			else
			{
				ChangeState ();
			}
		}
	}

	/// <summary>
	///Cambio de estado del boss.
	/// </summary>
	void ChangeState()
	{
	
		// The first transition from STBEGIN also triggers a shout. From ST3 the state becomes END,
		// and the index 4 must then exist in every list.
		if (behavState == ShogunBehavState.STBEGIN) {
			behavState = ShogunBehavState.ST1;
			startShout();
		} else if (behavState == ShogunBehavState.ST3) {
			behavState = ShogunBehavState.END;
		} else {
			behavState++;
		}
		
		int phase = (int)behavState;
		lifes = lifesAux[phase];
		timeToShout = timeToShoutAux[phase];
		timeToShout2 = timeToShout2Aux[phase];
		decisionSpeed = decisionSpeedAux[phase];
		defenseProbab = defenseProbabAux[phase];
		rageProbab = rageProbabAux[phase];
		minAttacks = minAttacksAux[phase];
		maxAttacks = maxAttacksAux[phase];
		totalEnemiesToSpawn = totalEnemiesToSpawnAux[phase];
		percSpawnPepino1 = percSpawnPepino1Aux[phase];
		percSpawnArquero = percSpawnArqueroAux[phase];
		percSpawnAcorazado = percSpawnAcorazadoAux[phase];
		percSpawnNabo = percSpawnNaboAux[phase];

		// actualLife is set to 0 so the recover animation can refill it through Recover. For
		// example, with lifes = 75, each Recover call adds 25.
		if(behavState != ShogunBehavState.STBEGIN) {
			totalLife = lifes;
			actualLife = 0;
		}

		actualTimeFollowing = timeFollowing;
		actualTimeToDecide = decisionSpeed;
		actualTimeToShout = timeToShout;
		actualTimeToShout2 = timeToShout2;
		shogState = ShogunState.RECOVERING;
		anim.SetTrigger("recovering");
		// Invincibility is timed from the start of recovering, so hits landing during or just
		// after the animation are ignored.
		timeInvincibleAux = Time.time + timeInvincible;
		transform.FindChild("pepino_boss").tag = "Untagged";
		invincible = true;
	}

	/// <summary>
	/// Recupera en durante la animacion de recuperacion de vida
	/// </summary>
	public void Recover() {
		// This is integer division: lifes that are not a multiple of 3 never refill fully after
		// three calls. The result is clamped to 75 regardless of totalLife.
		actualLife += lifes/3;
		actualLife = Mathf.Clamp (actualLife, 0, 75);
		if (GUIBossLifeScript.instance != null) {
			GUIBossLifeScript.setBossLife (totalLife, actualLife);
		}
	}

	/// <summary>
	/// Comprueba si tiene que significa atacar.
	/// </summary>
	void CheckAttack()
	{
		//comprueba primero si hay que atcar y con que porcentaje.
		//si esta raje comprueba el objetivo en rango y si no acosa al otro.
		//si al comprobar el otro objetivo aun esta fuera de rango, se acosa.
		//si esta en rango ataca y si no lo esta, repite y acosa y ataca.
		if (shogState == ShogunState.DEFEAT || shogState == ShogunState.RECOVERING)
			return;

		// A decision is taken every decisionSpeed seconds. With rageProbab = 30, 70% of decisions
		// attempt an attack and the rest do nothing.
		if(actualTimeToDecide <= 0) {
			actualTimeToDecide = decisionSpeed;
			int attackChance = 100 - rageProbab;
			int roll = Random.Range(0,100);
			if( roll < attackChance )
			{
				if(target == null)
				{
					RandomlyChangeTarget();
				}

				if( !TargetInRatio() )
				{
					ChangeTarget();
					if(!TargetInRatio())
					{
						RandomlyChangeTarget();
						following();	//El target esta fuera de rango y acosa.
					}
					else
					{
						shogState = ShogunState.ATTACKING;
						attacking();
						//El nuevo target esta dentro del rango y le ataca (50%)
					}
				}else{
					shogState = ShogunState.ATTACKING;
					attacking();
					//El primer target esta en rango y le ataca (50%)
				}
			}
		} else {
			actualTimeToDecide -= Time.deltaTime;
		}
	}
	/// <summary>
	/// Comprueba si tiene que significa atacar.
	/// </summary>
	void CheckFollowing()
	{
		//Se encarga de perseguir el target para ponerse a su rango y despues atacar. Comprueba si esta en rango o no y si el timepo de perseguir termino.
		if (shogState == ShogunState.RECOVERING)
			return;

		// The boss chases only while neither player is in range. Following gives up after
		// timeFollowing seconds and returns to IDLE.
		if(!PlayerInRatio(1) && !PlayerInRatio(2))
		{
			if(target == null)
			{
				RandomlyChangeTarget();
			}
			float speed = 5f;
			anim.SetFloat("speed", speed);
			nav.speed = speed;
			// If RandomlyChangeTarget returns early while recovering, target may still be null at
			// this point.
			nav.SetDestination( target.transform.position);
			//actualizamos el timpo para perseguir y se lo comunicamos a la clase principal
			if(actualTimeFollowing <= 0) {
				actualTimeFollowing = timeFollowing;
				nav.speed = 0;
				anim.SetFloat("speed", 0f);
				// Disabling and then re-enabling the NavMeshAgent drops its current path so the
				// boss stops at once.
				nav.enabled = false;
				nav.enabled = true;
				shogState = ShogunState.IDLE;
				anim.SetTrigger("idle");
			}else{
				actualTimeFollowing -= Time.deltaTime;
			}
		}
		else
		{
			if( !TargetInRatio() )
			{
				ChangeTarget();
				//El target esta fuera de rango y atacaal nuevo target.
			}

			nav.speed = 0;
			anim.SetFloat("speed", 0f);
			nav.enabled = false;
			nav.enabled = true;
			shogState = ShogunState.ATTACKING;
			anim.SetTrigger("idle");
			LookAtTarget ();	//Busca el target.
			attacking();
		}
	}

	void CheckShoutTimes()
	{
		//Comprueba la espera de grito
		if (shogState == ShogunState.RECOVERING)
			return;

		// The shout becomes allowed either once all spawned waves are gone, or once the second
		// timer also runs out, whichever comes first.
		if (actualTimeToShout <= 0) {

			//Se llama a CheckPatrols y si la cosecha es que no hay ninguna patrol, pone allowShotu a true
			//para indicar que ya se puede gritar mediante una nimacion.
			if (!CheckPatrols())
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("SHOUT"))
                {
					allowShout = true;
                }
			}
			if (actualTimeToShout2 <= 0){
				allowShout = true;
			}else{
				actualTimeToShout2 -= Time.deltaTime;
			}

		}
		else {
			actualTimeToShout -= Time.deltaTime;
		}

		//Es asi para que de tiempo a las patrols a desaparecer.
		//Si se detecta que ya se puede gritar nuevamente, resetea los tiempos que
		//tarda en volver a gritar.
		if (allowShout) {
			actualTimeToShout = timeToShout;
			actualTimeToShout2 = timeToShout2;
		}
	}

	/// <summary>
	/// Grita. Llama a la animacion de grito.
	/// </summary>
	public void Shout()
	{
		if (shogState == ShogunState.RECOVERING)
			return;

		CheckPatrols ();
		shogState = ShogunState.SHOUTING;
		ShoutSpawn();
		allowShout = false;
		actualTimeToShout = timeToShout;
		actualTimeToShout2 = timeToShout2;
		
	}

	//Spawnea los enemyes al gritar.
	void ShoutSpawn()
	{
		GameObject goPadreProvisional = new GameObject();
		goPadreProvisional.name = "Patrol_delete";
		PatrolBean script = goPadreProvisional.AddComponent<PatrolBean>();
		
		
		// totalEnemiesToSpawn is a float, so the loop rounds up for fractional values. Any roll at
		// or above the sum of the four percentages spawns nothing.
		for(int i=0; i<totalEnemiesToSpawn; i++)
		{
			int roll = Random.Range(0, 100);
			if(roll < percSpawnPepino1) {
				AddEnemyToPatrol("PEPINO1", goPadreProvisional, script, pointsEnemies[Random.Range(0, pointsEnemies.Count)].transform.position);
			}
			else if(roll < (percSpawnPepino1 + percSpawnArquero))
				AddEnemyToPatrol("ARQUERO", goPadreProvisional, script, pointsEnemies[Random.Range(0, pointsEnemies.Count)].transform.position);
			else if(roll < (percSpawnPepino1 + percSpawnArquero + percSpawnAcorazado))
				AddEnemyToPatrol("ACORAZADO", goPadreProvisional, script, pointsEnemies[Random.Range(0, pointsEnemies.Count)].transform.position);
			else if(roll < (percSpawnPepino1 + percSpawnArquero + percSpawnAcorazado + percSpawnNabo))
				AddEnemyToPatrol("NABO", goPadreProvisional, script, pointsEnemies[Random.Range(0, pointsEnemies.Count)].transform.position);
		}
		// addEnemiesPatrol is also called again after activation, and the archers are switched to
		// FLEE after that second call.
		script.addEnemiesPatrol ();
		enemiesSpawn.Add(goPadreProvisional);
		
		script.forceEnemiesToAttack = true;
		script.setActive(true);

		script.addEnemiesPatrol ();
		
		for(int i=0; i<script.listadoEnemigos.Count; i++) {
			if(script.listadoEnemigos[i].type == enemieType.ARQUERO) {
				script.listadoEnemigos[i].state = enemieState.FLEE;
			}
		}

		// The shout's patrol is stored both in enemiesSpawn, which CheckPatrols prunes when
		// entries are destroyed, and in patrolsToClean.
		if(patrolsToClean == null) {
			patrolsToClean = new List<GameObject>();
		}
		
		patrolsToClean.Add(goPadreProvisional);
	}

	void AddEnemyToPatrol(string prefabName, GameObject goRef, PatrolBean script, Vector3 position) {
		
		// Enemies are created inactive, with the boss's current target, and are expected to be
		// woken when the patrol is activated.
		GameObject go = (GameObject)Instantiate(Resources.Load("prefabs/enemies/"+prefabName, typeof(GameObject)), position, Quaternion.identity);
		if(go.name.Contains("ARQUERO")) {
			IAPepinoArcher arquero = go.GetComponent<IAPepinoArcher>();
			arquero.patrolPoints = patrolPoints;
			go.GetComponent<IABase>().state = enemieState.ATTACKING;
			go.GetComponent<IABase>().hasPatrol = false;
		}
		
		go.transform.parent = goRef.transform;
		go.GetComponent<IABase>().patrolPadre = script;

		go.SetActive (false);
		go.GetComponent<IABase> ().target = target;
	
	}

	/// <summary>
	/// Comprueba el estado de los estado ministros y resetea la lista de enemigos.
	/// 
	/// PD: exclusivo para el estado final del boss
	/// </summary>
	/// <returns><c>true</c>, si patrols existen <c>false</c> en caso contrario.</returns>
	bool CheckPatrols()
	{
		//Recorre al lista de patrols del estado final asegurandose
		//que dicho estado se ha eliminado del juego y lo elimina de 
		//la lista.
		enemiesSpawn.RemoveAll(item => item == null);
		
		// Devolvemos true si hay patrols en events del shogun sino false.
		return enemiesSpawn.Count>0?true:false;
		
	}

	/// <summary>
	/// Cambia el objetivo al otro jugador
	/// </summary>
	void ChangeTarget()
	{
		if (shogState == ShogunState.RECOVERING)
			return;

		if(target == null)
		{
			RandomlyChangeTarget();
			return;
		}
		
		// The target is matched by name, so the two players must have different object names.
		target = gameManager.instance.playerOne.transform.name == target.name? gameManager.instance.playerTwo.gameObject: gameManager.instance.playerOne.gameObject;
	}

	void RandomlyChangeTarget()
	{
		if (shogState == ShogunState.RECOVERING)
			return;

		int roll = Random.Range(0,100);
		if(gameManager.instance.isOnePlayerMode)
		{
			if( roll < percActivePJ)
			{
				if(gameManager.instance.activePlayer.name == gameManager.instance.playerOne.transform.name)
				{
					target = gameManager.instance.playerOne.gameObject;
				}
				else
				{
					target = gameManager.instance.playerTwo.gameObject;
				}
			}
			else
			{
				if(gameManager.instance.activePlayer.name == gameManager.instance.playerOne.transform.name)
				{
					target = gameManager.instance.playerTwo.gameObject;
				}
				else
				{
					target = gameManager.instance.playerOne.gameObject;
				}
			}
		}
		else
		{
			if( roll < percGetAnyPJ )
			{
				target = gameManager.instance.playerOne.gameObject;
			}
			else
			{
				target = gameManager.instance.playerTwo.gameObject;
			}
		}
	}

	bool TargetInRatio()
	{
		if(target == null)
		{
			return false;
		}
		float currentDistance = Vector3.Distance(transform.position, target.transform.position );
		if( currentDistance <= atkRatio)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	bool PlayerInRatio(int player)
	{
		if(player != 1 && player != 2)
		{
			Debug.LogError("LogERROR: Wrong int passed");
		}
		Vector3 playerPos = player == 1? gameManager.instance.playerOne.transform.position: gameManager.instance.playerTwo.transform.position;
		float currentDistance = Vector3.Distance(transform.position, playerPos);
		if( currentDistance <= atkRatio)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void LookAtTarget()
	{
		Vector3 lookPos = target.transform.position;
		lookPos.y = transform.position.y;
		transform.LookAt(lookPos);
	}

	/// <summary>
	/// Shogun recibe daño. si se le ataca mientras esta en recovering
	/// </summary>
	/// <param name="d">D.</param>
	public override void damage(damageStruct d)
	{
		if (shogState == ShogunState.DEFEAT || shogState == ShogunState.RECOVERING || invincible)
			return;


		// Higher level makes blocking less likely: the roll from 0 to 100 plus level must stay
		// below defenseProbab. A hit that starts a block deals no damage.
		bool defenseState = Random.Range (0, 101) + level< defenseProbab && !blocking;

		if(defenseState) {
			Debug.Log("damaged");
			transform.LookAt(new Vector3(d.parent.transform.position.x, transform.position.y, d.parent.transform.position.z));
			anim.SetTrigger("defense");
			timeBlockingAux = Time.time + timeBlocking;
			blocking = true;
			pushed(d.dir * 2f);
		}

		if(!blocking) { 
			{
				base.damage(d);
				LookAtTarget();
				GUIBossLifeScript.damage(d.dmg);
			}
		}
	}

	public override void setActive(bool active, int stepNumber, int player)
	{
		base.setActive(active, stepNumber, player);

		// This reapplies the single-argument activation on top of the base call so the boss is
		// fully activated.
		if(this.active)
			base.setActive (true);
		
		combatManager.listadoEnemigosActivos.Clear();
		combatManager.addEnemies(this);

		enabled = true;
		// Start resets life to 75, and ChangeState then moves from STBEGIN to ST1, loading index 1
		// of every list.
		Start ();
		behavState = ShogunBehavState.STBEGIN;
		ChangeState();

		SelectTarget();
	}

    #region GETION DE ANIMACIONES

    public void startShout() {
		anim.SetTrigger("shout");
		// The gates list must hold at least 3 entries.
		gates[0].setActive(true, 0, 0);
		gates[1].setActive(true, 0, 0);
		gates[2].setActive(true, 0, 0);
	}

	/// <summary>
	/// These integer codes come from animation events; 1 and 2 do not follow enum order.
	/// </summary>
	public void setToState(int state) {

		if (shogState == ShogunState.DEFEAT)
			return;

		switch(state) {
		case 0:
			shogState = ShogunState.IDLE;
			break;
		case 2:
			shogState = ShogunState.FOLLOWING;
			break;
		case 1:
			shogState = ShogunState.ATTACKING;
			break;
		case 3:
			shogState = ShogunState.DEFENDING;
			break;
		case 4:
			shogState = ShogunState.RAGING;
			break;
		case 5:
			shogState = ShogunState.DEFEAT;
			break;
		case 6:
			shogState = ShogunState.SHOUTING;
			break;
		}
	}

	public override void attacking()
	{
		LookAtTarget ();
		// Random.Range excludes its upper int bound, hence the +1 to include maxAttacks.
		// nextAttack picks one of attacks 1 to 3.
		anim.SetInteger ("remainingAttacks", Random.Range (minAttacks, maxAttacks + 1));
		anim.SetInteger ("nextAttack", Random.Range (1, 4));
	}

	public void following() {
		shogState = ShogunState.FOLLOWING;
		anim.SetTrigger("move");
	}

	public void nextAttack()
	{
		if(!TargetInRatio())
		{
			ChangeTarget();
			if(!TargetInRatio())
			{
				// If neither player is in range, the combo ends. The second ChangeTarget restores
				// the original target.
				ChangeTarget();
				anim.SetInteger("remainingAttacks", 0);
			}
			else
			{
				LookAtTarget ();
				anim.SetInteger("remainingAttacks", anim.GetInteger("remainingAttacks") -1);
			}
		}
		else
		{
			LookAtTarget ();
			anim.SetInteger("remainingAttacks", anim.GetInteger("remainingAttacks") -1);
		}

		if(anim.GetInteger("remainingAttacks") == 0) {
			anim.SetInteger("nextAttack", 0);
		}else{
			int next = anim.GetInteger("nextAttack");
			int newAttack = next;
			// This always picks a different attack from the previous one.
			while (newAttack == next) {
				newAttack = Random.Range (1, 4);
			}
			anim.SetInteger ("nextAttack", newAttack);
		}
	}

	public void enableLeftSword(int action) {
		leftSword.SetActive(action == 1?true:false);
	}
	
	public void enableRightSword(int action) {
		rightSword.SetActive(action == 1?true:false);
	}

	public void endDefeat()
	{
		Time.timeScale = 1;
		lvlManagerController.ActivateObjects (gameObject, true);
		gameObject.SetActive (false);
	}

	#endregion

	public void outline(int active)
	{
       
        if (active == 1)
        {
            transform.FindChild("pepino_boss").tag = "Untagged";
            transform.FindChild("pepino_boss").GetComponent<Renderer>().material.shader = Shader.Find("MK/MKGlow/Toon/BasicOutline");
            transform.FindChild("pepino_boss").GetComponent<Renderer>().material.SetColor("_OutlineColor", Color.red);
            transform.FindChild("pepino_boss").GetComponent<Renderer>().material.SetFloat("_Outline", 0.0013f);
        }
        else
        {
            transform.FindChild("pepino_boss").tag = "PintarOutline";
            transform.FindChild("pepino_boss").GetComponent<Renderer>().material.shader = Shader.Find("Custom/DoubleSided");
        }
	}
}
