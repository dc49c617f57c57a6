/*
 * Runs a staged boss fight on top of IABase, driven by life thresholds. When life falls to or
 * below 100, 75, 50 and 25 percent, startSummonFire advances stateChili, raises modificadorState,
 * idles both players and takes the boss out of the combat manager. It then walks the boss to
 * puntoSummonFire, where summonFire starts the summon animation. invokeFire and stopFire then
 * light the fire and put the boss back into ATTACKING and into the combat list. In combat,
 * attacking picks a hard or an area attack by distance, and the int-flag methods such as
 * setCanDamageArea, setMazaNormal and setIsAturdido reconfigure maza and the timers.
 * modificadorState is shared across all of these: it speeds up walking and shortens the cooldowns
 * after an attack.
 */
using UnityEngine;
using System.Collections;

public class IAChiliBoss : IABase {

    /// <summary>
    /// Damage component whose flags, force, collider radius and NavMeshObstacle are rewritten by
    /// setCanDamageArea, setCanDamageHard and setMazaNormal.
    /// </summary>
    public mazaChiliBossDamageBehaviour maza;

    public GameObject explosionParticles;
    public GameObject bolaFuegoSource;
    public GameObject bolaFuegoPosition;
    public TrailRenderer trailMaza;

    public basePlayerController broccoli;
    public basePlayerController onion;
    public GameObject bolaFuego;
    public int fuerzaExplosion;
    /// <summary>
    /// Spin start time plus 0 or 1 second; stopAreaAttack ends the spin once timeWaitGiro seconds
    /// have passed beyond this.
    /// </summary>
    public float timeWaitGiroAux;
    public float timeWaitCarreraGiro;
    /// <summary>
    /// While true, Update does nothing except check whether the spin should end.
    /// </summary>
    public bool isGirando;
    public bool isAcercandose;
    public bool isAturdido;
    /// <summary>
    /// Earliest time at which SelectTargetChiliBoss may pick a target again.
    /// </summary>
    public float timeChangeTargetAux;
    public int rangoDistancia = 7;
    public float timeChangeTarget;

    public float delayFuego = 2f;
    public float delayArea = 3f;
    public float delayHard = 5f;
    public float timeWaitGiro = 2f;


    /// <summary>
    /// Stage from 0 to 4; each branch of startSummonFire advances it one step when its life
    /// threshold is met.
    /// </summary>
    public int stateChili;
    public bool isSummoningFire, isApproachingSummoningFire;
    public bool isStopFire;
    public bool isHardAttack;

    /// <summary>
    /// Set on arrival at puntoSummonFire; from then on Update only turns the boss toward its
    /// target.
    /// </summary>
    public bool isSummoningFireState;


    public GameObject puntoSummonFire;
    public GameObject PuntoChiliBossNoPath;

    /// <summary>
    /// Per-stage modifier. It is multiplied by stateChili and added to walkSpeed, and it is
    /// subtracted from delayArea and delayHard. For example, at stage 3 it is 1, so speed is 2 +
    /// 1*3 = 5 and the hard-attack delay is 5 - 1 = 4 seconds.
    /// </summary>
    public float modificadorState;

    public fireChiliBoss _fireChiliBoss;
    public stageChiliController _stageChiliController;

    public bool isMitadVida = true;
    public Object audioVoice;

    public bool isSubidoNivel;

    private RaycastHit hitOnion;
    private RaycastHit hitBroccoli;

    /// <summary>
    /// Once set by Die, Update and damage both return at once.
    /// </summary>
    public bool defeated;
    public GameObject parentKiller;

    /// <summary>
    /// Ground points found by the downward raycasts in SelectTargetChiliBoss, used as path targets.
    /// </summary>
    Vector3 posicionSueloOnion = Vector3.zero;
    Vector3 posicionSueloBroccoli = Vector3.zero;

    public bool isFirstHit = true;

    /// <summary>
    /// Para iniciar la IA
    /// </summary>
    public override void Start()
    {
        attackDistance = 6;

        // The agent stops at the same distance where attacking begins an attack, so the approach
        // ends inside attack range.
        attackStoppingDistance = attackDistance;
        nav = GetComponent<NavMeshAgent>();

        //posición y dato auxiliar null para el inicio
        patrolIndex = -1;

        stopped = true;
        isLooking = true;

        enemieSeen = false;

        nav.stoppingDistance = attackStoppingDistance;

        timeAttackAux = 0;
        walkSpeed = 2;
        runSpeed = 3;
        hasPatrol = false;
        timeWait = 2.5f;

        modificadorState = 0;
        isFirstHit = true;

        maza.GetComponent<Collider>().enabled = false;

        // With a value above zero this re-enables the maza collider just disabled above, so the
        // boss starts with maza in normal mode at force 1.
        setMazaNormal(1);
    }

    /// <summary>
    /// Left empty, so only the three-argument overload activates the boss.
    /// </summary>
    public override void setActive(bool active){

    }
    /// <summary>
    /// Resets all combat state on activation: Start applies the base values again, and then the
    /// first stage check starts the opening summon.
    /// </summary>
    public override void setActive(bool active, int stepNumber, int player)
    {
        base.setActive(active, stepNumber, player);

        if (active)
        {
            Debug.Log("inicializa");
            attackDistance = 6;

            attackStoppingDistance = attackDistance;
            nav = GetComponent<NavMeshAgent>();
            patrolIndex = -1;
            stopped = true;
            isLooking = true;

            enemieSeen = false;

            nav.stoppingDistance = attackStoppingDistance;

            timeAttackAux = 0;
            walkSpeed = 2;
            runSpeed = 3;
            hasPatrol = false;
            timeWait = 2.5f;

            modificadorState = 0;
            isMitadVida = true;
            maza.GetComponent<Collider>().enabled = false;

            isSubidoNivel = false;
            setMazaNormal(1);

            state = enemieState.IDLE;
            target = null;
            isFirstHit = true;
            // Start re-applies the base values listed above.
            Start();
            // When stateChili is 0, this branch passes at any life up to full, so activation sends
            // the boss straight to its first summon.
            startSummonFire();
            GUIBossLifeScript.setBossLife(totalLife, actualLife);
        }
    }
    /// <summary>
    /// Para velocar la IA
    /// </summary>
    public override void Update()
    {
        if(!active){
            return;
        }

        if (lvlManagerController.isInCinematic) return;

        if (actualLife < 1)
            return;
		if (defeated) {
			return;
		}

        // During a spin, base logic is skipped and only the spin timer is checked; speed is held
        // at zero unless the boss is stunned.
        if (isGirando)
        {
            stopAreaAttack();
            if (!isAturdido)
            {
                actualSpeed = 0;
            }

            return;
        }
        if (isStopFire)
        {
            stopFire();
        }

        // Rechecks the life thresholds every frame the boss is free. isApproachingSummoningFire is
        // not part of this test, so a large drop in life can advance several stages on consecutive
        // frames.
        if(!isAturdido && !isHardAttack && !isSummoningFire && !isGirando){
                startSummonFire();
        }
        // While heading to or standing at the summon point, base.Update is skipped entirely and
        // the attack triggers are cleared so they cannot fire afterward.
        if (isSummoningFire || isApproachingSummoningFire)
        {
            anim.ResetTrigger("hardAttack");
            anim.ResetTrigger("areaAttack");
            nav.SetDestination(puntoSummonFire.transform.position);
            SelectTargetChiliBoss();

                // Before arrival, summonFire checks the distance; after arrival, the boss only
                // turns to face its target.
                if (!isSummoningFireState)
                {
                    summonFire();
                }
                else
                {
                transform.LookAt(new Vector3(target.transform.position.x,
                             transform.position.y,
                             target.transform.position.z));
                actualSpeed = 0;
            }
           

            return;
        }

        base.Update();
        
    }

    public override void waitDying()
    {
        // Runs the attack routine in place of the base behaviour.
        attacking();
    }

    public void summonFire()
    {
        // Arrival counts within 0.6 units. The boss snaps to the point's x and z but keeps its own
        // height.
        if (isApproachingSummoningFire && Vector3.Distance(transform.position, puntoSummonFire.transform.position) < 0.6f)
        {
            transform.position = new Vector3(puntoSummonFire.transform.position.x, transform.position.y, puntoSummonFire.transform.position.z);
            isApproachingSummoningFire = false;
            isSummoningFire = true;
            anim.SetTrigger("summonFire");
            nav.Stop();
            nav.ResetPath();
            actualSpeed = 0;
            isSummoningFireState = true;
            // The boss stays out of the active-enemy list until stopFire adds it back.
            combatManager.deleteEnemy(this);
        }
        else
        {
            // Approach speed is fixed at 6, regardless of stage.
            actualSpeed = 6;
        }

    }

    public void startSummonFire()
    {
        // Life percent is actualLife*100/totalLife. For example, totalLife 200 and actualLife 140
        // give 70, which passes the stateChili 1 branch (at or below 75). Only one branch runs per
        // call.
        if(stateChili == 0 && actualLife * 100 / totalLife <= 100)
        {
            combatManager.deleteEnemy(this);
            stateChili = 1;
            modificadorState = 0.5f;
            isApproachingSummoningFire = true;

            nav.ResetPath();
            nav.stoppingDistance = 0;

            // Both players are forced to IDLE for the length of the summon.
            broccoli.state = playerStates.IDLE;
            onion.state = playerStates.IDLE;

        }
        else if (stateChili == 1 && actualLife * 100 / totalLife <= 75)
        {
            combatManager.deleteEnemy(this);
            stateChili = 2;
            modificadorState = 0.5f;
            isApproachingSummoningFire = true;
            nav.ResetPath();
            nav.stoppingDistance = 0;
            // From the second summon onward, each summon also starts a new horde.
            _stageChiliController.startNuevaHorda();

            broccoli.state = playerStates.IDLE;
            onion.state = playerStates.IDLE;
        }
        else if (stateChili == 2 && actualLife * 100 / totalLife <= 50)
        {
            combatManager.deleteEnemy(this);
            stateChili = 3;
            modificadorState = 1;
            isApproachingSummoningFire = true;
            nav.ResetPath();
            nav.stoppingDistance = 0;
            _stageChiliController.startNuevaHorda();

            broccoli.state = playerStates.IDLE;
            onion.state = playerStates.IDLE;
        }
        else if (stateChili == 3 && actualLife * 100 / totalLife <= 25)
        {
            combatManager.deleteEnemy(this);
            stateChili = 4;
            modificadorState = 2;
            isApproachingSummoningFire = true;
            nav.ResetPath();
            nav.stoppingDistance = 0;
            _stageChiliController.startNuevaHorda();

            broccoli.state = playerStates.IDLE;
            onion.state = playerStates.IDLE;

        }
    }
    /// <summary>
    /// Si está atacando
    /// </summary>
    public override void attacking()
    {
        // During the cooldown, while not attacking and not stunned, the boss only keeps facing its
        // target.
        if (Time.time < timeAttackAux + timeAttack && !isInAttack && !isAturdido)
        {
            transform.LookAt(new Vector3(target.transform.position.x,
                         transform.position.y,
                         target.transform.position.z));

            return;
        }
        else if (Time.time < timeAttackAux + timeAttack || isInAttack)
        {

            return;
        }


        if (distanceToTarget() < attackDistance)
        {
            actualSpeed = 0;
            isAcercandose = false;
            if (Time.time > timeAttackAux + timeAttack)
            {
                canAttack = true;
            }
            else
            {
                transform.LookAt(new Vector3(target.transform.position.x,
                              transform.position.y,
                              target.transform.position.z));
            }
            if (canAttack)
            {
                int a = Random.Range(0, 10);
                // Between 4 and 6 units (exclusive) it uses the hard attack; closer than that it
                // uses the area attack. For example, at 5 units attack(0) runs and isHardAttack
                // blocks the stage checks until resetHardAttack.
                if (distanceToTarget() < 6 && distanceToTarget()>4)
                {
                    attack(0);
                    isHardAttack = true;

                }
                else
                {
                    attack(1);
                }
            }

        }
        else
        {
            if(!isAturdido && !isGirando)
            {
                SelectTargetChiliBoss();

                NavMeshPath path = new NavMeshPath();
                // If no complete path to the target exists, the boss walks to PuntoChiliBossNoPath
                // instead and waits there facing the target.
                nav.CalculatePath(target.transform.position, path);
                if (path.status != NavMeshPathStatus.PathComplete)
                {
                    nav.SetDestination(PuntoChiliBossNoPath.transform.position);
                    nav.stoppingDistance = 0;

                    if (Vector3.Distance(transform.position, PuntoChiliBossNoPath.transform.position) < 0.6f)
                    {
                        nav.Stop();
                        nav.ResetPath();
                        actualSpeed = 0;
                        
                        transform.LookAt(new Vector3(target.transform.position.x,
                                                    transform.position.y,
                                                    target.transform.position.z));
                    }else{
                        // For example, at stage 2 with modificadorState 0.5, speed is 2 + 0.5*2 =
                        // 3.
                        actualSpeed = walkSpeed + (modificadorState * stateChili);
                    }

                }
                else
                {
                    nav.ResetPath();
                    nav.SetDestination(target.transform.position);
                    nav.stoppingDistance = attackStoppingDistance;
                    actualSpeed = walkSpeed + (modificadorState * stateChili);
                }
                canAttack = true;
            }
            

        }

    }

    /// <summary>
    /// Cuando visualiza al enemigo
    /// </summary>
    public override void sawEnemie()
    {
        // The nearest player is chosen before base.sawEnemie runs.
        SelectTargetChili();
		base.sawEnemie();
        nav.ResetPath();
        anim.SetTrigger("alarm");
        nav.Stop();
        nav.ResetPath();
        state = enemieState.ATTACKING;
        nav.stoppingDistance = attackStoppingDistance;
        hasPatrol = false;
    }

    public void SelectTargetChili()
    {
        // Ties go to onion.
        if (Vector3.Distance(onionTarget.transform.position, transform.position) <= Vector3.Distance(broccoliTarget.transform.position, transform.position))
        {
            target = onionTarget;
        }
        else
        {
            target = broccoliTarget;
        }
    }

    public void SelectTargetChiliRandom()
    {
        // The integer overload excludes 2, so each player has an equal chance.
        int targetIndex = Random.Range(0, 2);
        if (targetIndex == 0)
        {
            target = onionTarget;
        }
        else
        {
            target = broccoliTarget;
        }
    }

    /// <summary>
    /// Daño hacia el enemigo
    /// </summary>
    /// <param name="d">Estructura de datos de daño</param>
    public override void damage(damageStruct d)
    {
		// The boss cannot be hurt while summoning or after defeat.
		if (isSummoningFire || isApproachingSummoningFire || defeated) {
			return;
		}
        // On the first hit in LEVEL08 with nonzero damage, subirDeNivel(9) is called once.
        if(isFirstHit && Application.loadedLevelName=="LEVEL08" && d.dmg!=0){
            gameManager.subirDeNivel(9);
            isFirstHit = false;
        }
        // The boss survives only if at least 1 life remains. For example, with 10 life, a hit of 9
        // leaves 1, while a hit of 10 calls Die.
        if (actualLife - d.dmg >= 1)
        {

            actualLife -= d.dmg;

            // The particle prefab is loaded once and then reused on later hits.
            if (particlesDamage == null)
                {
                    particlesDamage = (GameObject)Resources.Load("prefabs/particlesColiflor");
                }
                    Instantiate(particlesDamage, transform.position + new Vector3(0, 1, 0), Quaternion.identity);

                if (!enemieSeen) { sawEnemie();
                }

                GUIBossLifeScript.damage(d.dmg);

            
        }
        else
        {
            Die(d.parent);
        }
    }
	

    /// <summary>
    /// Empuja al enemigo
    /// </summary>
    /// <param name="dir">Dirección del empujón</param>
    public override void pushed(Vector3 dir)
    {
        base.pushed(dir);

    }

    public override void Die(GameObject killer = null)
    {
        // Die does not call base.Die; endDefeat does, using the killer stored here.
        defeated = true;
		parentKiller = killer;

        // The game runs at a tenth of normal speed until endDefeat restores it.
        Time.timeScale = 0.1f;

        GUIBossLifeScript.die();
        anim.SetTrigger("defeat");
    }

    public void giroStart()
    {
        // Random.Range(0, 2) returns 0 or 1, so with timeWaitGiro 2 the spin lasts 2 or 3 seconds.
        timeWaitGiroAux = Time.time + Random.Range(0, 2);
        isGirando = true;
        trailMaza.gameObject.SetActive(true);
        actualSpeed = 0;

    }

    public void stopAreaAttack()
    {
        if (Time.time > timeWaitGiro + timeWaitGiroAux)
        {
            anim.SetTrigger("cancelArea");
            // Moving timeAttackAux forward delays the next attack by delayArea - modificadorState
            // + timeAttack seconds, so later stages recover faster.
            timeAttackAux = Time.time + delayArea - modificadorState;
            isGirando = false;
            // Each spin ends with the boss stunned and a target chosen at random.
            isAturdido = true;
            trailMaza.gameObject.SetActive(false);
            setInAttack(0);
            SelectTargetChiliRandom();
            actualSpeed = 0;
        }
    }

    public void hardAttack()
    {
        transform.LookAt(new Vector3(target.transform.position.x,
                             transform.position.y,
                             target.transform.position.z));
        // The cooldown works as in stopAreaAttack but is based on delayHard; at stage 4 it is 5 -
        // 2 = 3 seconds before timeAttack.
        timeAttackAux = Time.time + delayHard - modificadorState;
        actualSpeed = 0;
    }
	private IEnumerator WaitDisable()
	{
		yield return new WaitForEndOfFrame();
		base.Die ();
	}



	/// <summary>
	/// Ataque enemigo
	/// </summary>
	/// <param name="hitIndex">Variante de ataque</param>
	public void attack(int hitIndex = 0)
    {
        // The agent is halted before either attack begins.
        nav.Stop();
        nav.ResetPath();
        anim.SetFloat("speed", 0);
        if (hitIndex == 0 )
        {
            canAttack = false;
            isInAttack = true;
            anim.SetTrigger("hardAttack");
            transform.LookAt(new Vector3(target.transform.position.x,
                          transform.position.y,
                          target.transform.position.z));
        }
        else if (hitIndex == 1)
        {
            canAttack = false;
            isInAttack = true;
            actualSpeed = 0;
            anim.SetTrigger("areaAttack");
        }

        // canAttack ends up false for any hitIndex, including values other than 0 and 1.
        canAttack = false;

        transform.LookAt(new Vector3(target.transform.position.x,
                                     transform.position.y,
                                     target.transform.position.z));
    }

    public void setIsAturdido(int value)
    {
        // 1 means stunned; any other value clears the stun.
        isAturdido = value==1;
    }

    public void canReceiveDamage(int value)
    {
        // Turns the boss's own collider on or off, so 0 makes it unhittable.
        GetComponent<Collider>().enabled = value == 1;

    }

    public void playerAttack()
    {
        if (isInAttack)
        {
            return;
        }

        // For example, at level 3 only rolls 4 to 9 pass, a 6 in 10 chance.
        int roll = Random.Range(0, 10);



        // roll is 0 to 9, so a higher level lowers the chance of a counterattack. At level 0 the
        // chance is 9 in 10.
        if ((roll - level) >= 1)
        {
            attack(0);
        }
    }

    private void SelectTargetChiliBoss()
    {
        // The target is reconsidered only after timeChangeTargetAux has passed.
        if (Time.time > timeChangeTargetAux)
        {
        	// In one-player mode, a raycast from one unit above each ray position finds the ground
        	// under that player, and reachability decides the target rather than distance.
        	if(gameManager.instance.isOnePlayerMode){
                NavMeshPath path = new NavMeshPath();
                // If onion is active and its ground is unreachable, the boss targets broccoli.
                // Otherwise onion is kept as the target, but only when the broccoli raycast also
                // hits.
                if(gameManager.getActivePlayer()==onion.gameObject){
                if (Physics.Raycast(combatManager.instance.rayPositionOnion.transform.up + combatManager.instance.rayPositionOnion.transform.position, -combatManager.instance.rayPositionOnion.transform.up * 50, out hitOnion, Mathf.Infinity))
                {
                    posicionSueloOnion = hitOnion.point;
                    nav.CalculatePath(posicionSueloOnion, path);

                        if (path.status != NavMeshPathStatus.PathComplete)
                        {
                            target = broccoliTarget;
                        }else{
                            if (Physics.Raycast(combatManager.instance.rayPositionBroccoli.transform.up + combatManager.instance.rayPositionBroccoli.transform.position, -combatManager.instance.rayPositionBroccoli.transform.up * 50, out hitBroccoli, Mathf.Infinity))
                                {
                                target = onionTarget;
                                }
                        }
                    }
                }else{
                     // If broccoli is active, the boss targets onion when broccoli's ground is
                     // unreachable and broccoli otherwise.
                     if (Physics.Raycast(combatManager.instance.rayPositionBroccoli.transform.up + combatManager.instance.rayPositionBroccoli.transform.position, -combatManager.instance.rayPositionBroccoli.transform.up * 50, out hitBroccoli, Mathf.Infinity))
                            {
                                posicionSueloBroccoli = hitBroccoli.point;
                                nav.CalculatePath(posicionSueloBroccoli, path);
                                if (path.status != NavMeshPathStatus.PathComplete)
                                {
                                    target = onionTarget;
                                }else{
                                    target = broccoliTarget;
                                }
                                
                            }
                }
            }else{
                // In two-player mode the nearer player is chosen, with ties going to onion.
                if (Vector3.Distance(onionTarget.transform.position, transform.position) <= Vector3.Distance(broccoliTarget.transform.position, transform.position))
                {
                    target = onionTarget;
                }
                else
                {
                    target = broccoliTarget;
                }
                // Only this branch moves the next check forward; the one-player checks run on
                // every call.
                timeChangeTargetAux = Time.time + timeChangeTarget;
            }
            
        }
    }

    public void stopFire()
    {
        {
            isSummoningFire = false;
            isSummoningFireState = false;
            // The Contains check keeps the boss from being added to the list twice.
            if (!combatManager.listadoEnemigosActivos.Contains(this))
            {
                combatManager.addEnemies(this);
            }
            _stageChiliController.isChiliBossFighting = true; 
            state = enemieState.ATTACKING;
        }
    }

    public void setInAttack(int value)
    {
        // Any call clears firstAttack; a value of 1 marks the boss as mid-attack.
        firstAttack = false;
        isInAttack = value == 1;
    }

    public void setCanDamageArea(int value)
    {
            // Area mode is unblockable, uses a 0.22 radius and disables the obstacle. value is
            // both the force and the on/off switch.
            maza.isHard = true;
            maza.isUnblockable = true;
            maza.isArea = true;
            maza.isNormal = false;
            maza.force = value;

        maza.GetComponent<Collider>().enabled = value > 0;
        maza.GetComponent<CapsuleCollider>().radius = 0.22f;
        maza.GetComponent<NavMeshObstacle>().enabled = false;
    }
    public void setCanDamageHard(int value)
    {
            // Hard mode is unblockable, uses a wider 0.45 radius and shows the trail while value
            // is above 0.
            maza.isHard = true;
            maza.isUnblockable = true;
            maza.isArea = false;
            maza.isNormal = false;
            maza.force = value;

        trailMaza.gameObject.SetActive(value>0);

        maza.GetComponent<Collider>().enabled = value > 0;
        maza.GetComponent<CapsuleCollider>().radius = 0.45f;
        maza.GetComponent<NavMeshObstacle>().enabled = false;

    }

    public void setMazaNormal(int value)
    {
            // Normal mode is blockable and keeps the NavMeshObstacle enabled.
            maza.isHard = true;
            maza.isUnblockable = false;
            maza.isArea = false;
            maza.isNormal = true;
            maza.force = value;

        trailMaza.gameObject.SetActive(value>0);

        maza.GetComponent<Collider>().enabled = value > 0;
        maza.GetComponent<CapsuleCollider>().radius = 0.22f;
        maza.GetComponent<NavMeshObstacle>().enabled = true;
    }

    public void resetHardAttack(int value)
    {
        // Clearing this flag lets Update resume the stage checks.
        isHardAttack = false;
    }

    public void invokeFire(int value)
    {
        _fireChiliBoss.startFire();
        _fireChiliBoss.activarTriggers();

        _stageChiliController.isChiliBossFighting=false;
        _stageChiliController.isTriggerFuera = false;
        // Every collider tagged "player" within 5 units is turned to face the boss. It is then
        // sent hardDamaged with 0 as the second argument and a vector scaled by 5 that points away
        // from the boss.
        Collider[] hitCollider = Physics.OverlapSphere(new Vector3(transform.position.x, transform.position.y, transform.position.z), 5);

        foreach (Collider c in hitCollider)
        {
            if (c.gameObject.tag == "player")
            {
                c.transform.LookAt(transform.position);
                c.gameObject.SendMessage("hardDamaged", new damageStruct(gameObject, 0, -c.transform.forward * 5, true, true, true), SendMessageOptions.DontRequireReceiver);

            }
        }
    }
	public void endDefeat(){
		// Normal time is restored before the combat and stage controller are shut down.
		Time.timeScale = 1;
        combatManager.endCombat();

        _stageChiliController.gameObject.SetActive(false);
        lvlManagerController.ActivateObjects(transform.gameObject, true);
        gameObject.SetActive(false);
		// The stored killer is passed to base.Die and then cleared.
		base.Die (parentKiller);
		parentKiller = null;
	}

    public void playFxVoice(){
        // No sound plays when audioVoice is null.
        if(audioVoice!=null){
            playFx(audioVoice);
        }
    }
}
