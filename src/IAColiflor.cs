/*
 * Drives a boss enemy that alternates between two attacks, chosen by a random draw weighted by
 * level and a counter. The first is rodar, which sets a nav destination at the target and plays
 * the "roll" animation; the second is caerCara, a single "attack" animation. After a one-time
 * setup, Update runs each frame: the attacking state machine, push drift, target reselection and a
 * timer that forces rodar. The flags isRodando, isStun and isRodarOblidado, together with
 * Time.time deadlines kept in the *Aux fields, decide which branch attacking takes. The public
 * methods FinRodarEvento, finRodarStun, enableCollider and endDefeat end those phases from outside
 * Update.
 */
using UnityEngine;

public class IAColiflor : IABase
{
    public bool isSubirNivel;
    //DAMAGE
    public coliflorDamageBehaviour damageBehaviour;

    //HIT 1
    public float timeWaitAttackAux;
    /// <summary>
    /// Deadline after which finRodarTiempo cancels a running roll.
    /// </summary>
    public float timeRodandoAux;
    public float timeStunAux;
    /// <summary>
    /// Next time SelectTargetColiflor may pick a new target; 0 makes the next call retarget
    /// immediately.
    /// </summary>
    public float timeChangeTargetAux;
    /// <summary>
    /// Until this time the boss neither turns toward the target nor walks; it is set when a roll
    /// starts and when it times out.
    /// </summary>
    public float timeLookAtRodarAux;
    public float timeLookAtRodar;

    //HIT 2
    public float timeWaitAttackCara;
    public float timeWaitRodar;
    public float timeRodando,timeStun;
    public float timeWaitStun;


    //MODIFICABLES 
    public float timeChangeTarget;


    /// <summary>
    /// Deadline of the 2.5 second walking window opened by attacking when it chooses to walk
    /// instead of rolling.
    /// </summary>
    public float timeWaitCheckRodarDistanciaAux,timeWaitCheckRodarDistancia;

    //DIFICULTAD
    public float timeWaitAttackCaraLevel;
    /// <summary>
    /// timeWaitAttackCaraLevel, timeWaitRodarLevel, timeStunLevel and timeWaitStunLevel are
    /// subtracted from their base times, so larger values shorten the pauses. For example, timeStun
    /// 5 with timeStunLevel 1 gives a 4 second stun.
    /// </summary>
    public float timeWaitRodarLevel;
    public float timeRodandoLevel;
    public float timeStunLevel;
    public float timeWaitStunLevel;

    //Empuje
    public float anguloChoque;
    public float empujeGiro;
    public float empujeAtaque;
    public float empujeLevantarse;

    /// <summary>
    /// isRodando runs from rodar until FinRodarEvento or finRodarStun; isStun runs from
    /// finRodarStun until finStun expires; isWalk covers the walking window.
    /// </summary>
    public bool isRodando,isStun,isWalk;
    public CapsuleCollider colliderCuerpo,colliderCuerpoTrigger,colliderAtaques;
    public SphereCollider stunCollider,stunTrigger;
    /// <summary>
    /// Set when the roll times out, so attacking stops calling finRodarTiempo until FinRodarEvento
    /// clears it.
    /// </summary>
    public bool isCanceledRoll;
    public bool isInitialized;
    /// <summary>
    /// Cached in Start in GetComponents order; enableCollider relies on index 1.
    /// </summary>
    public Collider[] colliders;
    public AudioClip audioRoll;
    
    //Cooldown rodar
    public float timeRodarObligado = 20;
    float timeRodarObligadoAux;
    bool isRodarOblidado;

    public bool defeated;
    /// <summary>
    /// Added to every attack draw and raised after each caerCara, which makes rodar more likely;
    /// rodar resets it to 0.
    /// </summary>
    int probCaerCaraAumentar;

    public float radioAtaque=3,speedGiro=1;

    public bool isFirstHit = true;
    public bool isMitadVida = true;

   


    public bool IsRodando
    {
        get {
            return isRodando;
        }
        set {
            isRodando = value;
        }
    }
    //Evita que el coliflor mire arriba

    void LateUpdate()
    {
        // LateUpdate runs after Update and animation, so any rotation those gave the eyes is
        // replaced by the body's rotation.
        eyes.transform.rotation = this.transform.rotation;
    }
    public override void Start()
    {
        setActive(active);

        // Both players are cached for the distance-based choice in SelectTargetColiflor.
        onionTarget = gameManager.instance.playerOne.gameObject;
        broccoliTarget = gameManager.instance.playerTwo.gameObject;
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        nav.stoppingDistance = 0.5f;
        colliders = GetComponents<Collider>();
    }

    public override void Update()
    {
        if(defeated){
            return;
        }
        if (lvlManagerController.isInCinematic)
        {
            return;
        }
        // One-time setup on the first frame outside a cinematic. It disables and clears every
        // active enemy except one named SHOGUN, locks the boss into ATTACKING with stopping
        // distance 5, fetches its colliders and starts combat audio.
        if (!isInitialized)
        {

            //Eliminar enemigos activos
            for (int i = 0; i < combatManager.listadoEnemigosActivos.Count; i++)
            {
                if (combatManager.listadoEnemigosActivos[i].name != "SHOGUN")
                {
                    combatManager.listadoEnemigosActivos[i].Stop();
                    combatManager.listadoEnemigosActivos[i].gameObject.SetActive(false);

                }
            }
            combatManager.listadoEnemigosActivos.Clear();
            SelectTargetColiflor();


            attackStoppingDistance = 5;
            state = enemieState.ATTACKING;
            nav.stoppingDistance = attackStoppingDistance;
            actualSpeed = 3f;
            // Component order matters here: the first capsule is the trigger, the second is the
            // solid body, and child index 3 holds the attack capsule.
            colliderCuerpoTrigger = GetComponents<CapsuleCollider>()[0];
            colliderCuerpo = GetComponents<CapsuleCollider>()[1];
            colliderAtaques = this.transform.GetChild(3).GetComponent<CapsuleCollider>();

            stunCollider = GetComponents<SphereCollider>()[0];
            stunTrigger = GetComponents<SphereCollider>()[1];

            colliderCuerpoTrigger.enabled = true;
            colliderCuerpo.enabled = true;
            colliderAtaques.enabled = true;
            timeChangeTargetAux = 0;
            timeWaitAttackAux = 1f;
            anim.enabled = true;
            isFirstHit = true;
            isMitadVida = true;
           
            Debug.Log("HA ENTRAO");

            isInitialized = true;
            // The first attack can come no sooner than two seconds after setup.
            timeWaitAttackAux = Time.time + 2f;
            audioManager.startCombat();
            //Stun
            stunCollider.enabled = false;
            stunTrigger.enabled = false;


            //Control de rodarObligado
            timeRodarObligadoAux = Time.time - 10;
        }
        if (state == enemieState.ATTACKING)
        {
            attacking();
        }
        desplazamientoStun();
        SelectTargetColiflor();
        checkTiempoRodar();
      
       
    }

    void checkTiempoRodar()
    {
        // attack(0) pushes the base 1000 seconds ahead, while the start and end of a stun reset it
        // to the current time.
        if(Time.time > timeRodarObligado + timeRodarObligadoAux)
        {
            isRodarOblidado = true;
            Debug.Log("Rodar obligado");
        }
    }

    public override void idle()
    {
        // Uses the base SelectTarget rather than SelectTargetColiflor.
        if (enemieSeen)
        {
            SelectTarget();
            nav.SetDestination(target.transform.position);
            state = enemieState.ATTACKING;
        }
  
    }

    public override void attacking()
    {
        // Branches are checked in priority order. A running roll waits for its timeout, a stun
        // waits for its end and a forced rodar fires at once; only after these do chasing and the
        // attack choice run.
        if (isRodando && !isCanceledRoll)
        {
                finRodarTiempo();
            return;
        }
        if (isStun)
        {
            finStun();
            return;
        }
        if (isRodarOblidado)
        {
            attack();
         
                return;
        }

        // The boss walks only inside the 2.5 second window and after the look delay; otherwise
        // isWalk drops, so the next check may draw again.
        if (Time.time < timeWaitCheckRodarDistanciaAux && isWalk && Time.time> timeLookAtRodarAux)
        {
            nav.SetDestination(target.transform.position);
        }
        else
        {
            isWalk = false;
        }

        if (Time.time > timeLookAtRodarAux)
        {
            transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
        }
        // Once the wait is over: within the stopping distance (5) the draw picks rodar or
        // caerCara; farther away it picks rodar or a walk.
        if (Time.time > timeWaitAttackAux)
        {
            actualSpeed = 3f;
            if (distanceToTarget() <= nav.stoppingDistance)
            {
                // Random.Range(0, 10) gives 0 to 9. With level 1 and a counter of 2, rodar wins
                // when the draw is 4 or more (4 + 1 + 2 = 7 > 6), which is 6 draws out of 10.
                if (Random.Range(0, 10) + level + probCaerCaraAumentar > 6)
                {
                    attack(0);
                }
                else
                {
                    attack(1);
                    probCaerCaraAumentar++;
                }
            }
            else
            {

                if (!isWalk)
                {
                    if (Random.Range(0, 10) + level + probCaerCaraAumentar > 6)
                    {
                        attack(0);
                        probCaerCaraAumentar = 0;
                    }
                    else
                    {
                        isWalk = true;
                        timeWaitCheckRodarDistanciaAux = Time.time + 2.5f;
                    }
                }
            }
        }
        else
        {
            // While the wait runs, the agent is stopped on every frame.
            actualSpeed = 0f;
            nav.Stop();
        }
    }

    void desplazamientoStun()
    {
        // Until timePushAux, the boss slides along pushDirection, which is lerped toward zero by
        // deltaTime each frame, so the drift fades out.
        if (pushed_bool)
        {
            if (timePushAux > Time.time)
            {
                pushDirection = Vector3.Lerp(pushDirection, Vector3.zero, Time.deltaTime * 1);
                transform.position += pushDirection * Time.deltaTime * 1;
            }
            else
            {
                pushed_bool = false;
            }
        }
    }

    void SelectTargetColiflor()
    {


        // Retargets at most once every timeChangeTarget seconds. During a roll the change is
        // deferred by one second, so the roll keeps its target. With two players the nearer one is
        // chosen, and a tie goes to onionTarget.
        if (Time.time >= timeChangeTargetAux)
        {
            if (isRodando)
            {
                timeChangeTargetAux = Time.time + 1;
                return;
            }
            if (gameManager.instance.isOnePlayerMode)
                target = gameManager.getActivePlayer();
            else if (Vector3.Distance(onionTarget.transform.position, this.transform.position) <= Vector3.Distance(broccoliTarget.transform.position, this.transform.position))
                target = onionTarget;
            else
                target = broccoliTarget;

            timeChangeTargetAux = Time.time + timeChangeTarget;
        }
    }

  

    public void attack(int hitIndex = 0)
    {
        // hitIndex 0 runs rodar and 1 runs caerCara; any other value only clears canAttack.
        canAttack = false;
        if (hitIndex == 0)
        {
            timeLookAtRodarAux = Time.time + timeLookAtRodar;
            //Reseteo rodarObligado
            timeRodarObligadoAux = Time.time+1000;
            isRodarOblidado = false;
            rodar();
            print("RODAR");
            probCaerCaraAumentar = 0;

        }
        if (hitIndex == 1)
        {
            //Si hace caerCara aumento el rodarObligado
            timeRodarObligadoAux = timeRodarObligadoAux += 5;
            caerCara();
            print("CARA");
        }
    }

    void rodar(){
        // Enables the damage object with the roll force, then aims the agent at the target's
        // position at this moment.
        setCanDamageRodar(1);
        transform.LookAt(target.transform);
        Vector3 destino = target.transform.position;
        nav.Stop();
        nav.ResetPath();
        bool destinationSet = nav.SetDestination(destino);
        print("Llego? -> " + destinationSet );
        anim.SetTrigger("roll");
        isRodando = true;
        canDamage = true;
        // The roll times out after timeRodando seconds; timeRodandoLevel is not applied here.
        timeRodandoAux = Time.time + timeRodando;

        // During the roll the body colliders shift 0.67 back and the attack collider 0.6 forward
        // on z; both roll endings reset them to 0.
        colliderCuerpo.center = new Vector3(0, 2.15f, -0.67f);
        colliderCuerpoTrigger.center = new Vector3(0, 2.15f, -0.67f);
        colliderAtaques.center = new Vector3(0, 2.15f, 0.6f);
    }

    //CUANDO LA BOLA LLEGA AL SITIO Y DESHAGO LA BOLA

    public void FinRodarEvento()
    {
        // Ends a roll normally. It re-enables collider 1, clears the roll flags, recentres the
        // colliders and clears a leftover cancelRoll trigger, so the next roll starts clean.
        enableCollider();
        isRodando = false;
        canDamage = false;
        actualSpeed = 0f;

        colliderCuerpo.center = new Vector3(0, 2.15f, 0);
        colliderCuerpoTrigger.center = new Vector3(0, 2.15f, 0);
        colliderAtaques.center = new Vector3(0, 2.15f, 0);

        anim.ResetTrigger("cancelRoll");
        isCanceledRoll = false;
    }

    void finRodarTiempo()
    {
        // Once the roll time passes, it fires cancelRoll and marks the roll as cancelled;
        // isRodando stays true until FinRodarEvento clears it.
        if (Time.time > timeRodandoAux)
        {
            //Activo de nuevo collideres
            enableCollider();
            // For example, timeWaitRodar 3 with timeWaitRodarLevel 1 allows the next attack 2
            // seconds later.
            timeWaitAttackAux = Time.time + timeWaitRodar - timeWaitRodarLevel;
            timeLookAtRodarAux = Time.time + timeLookAtRodar;
            anim.SetTrigger("cancelRoll");
            isCanceledRoll = true;
            
        }
    }
    //rodarEvento
    public void finRodarStun()
    {
        // Ends a roll in a stun. It sets the stun deadline, restarts the forced-roll base, swaps
        // the solid body capsules for the stun spheres, and registers with combatManager until
        // finStun deletes it.
        timeStunAux = Time.time + timeStun - timeStunLevel;
        timeRodarObligadoAux = Time.time;
        isStun = true;
        isRodando = false;
        canDamage = false;
        actualSpeed = 0f;
        timeRodandoAux = 0;
        // The message reaches this object's own damage method. With dmg 0 it plays the damage
        // reaction and particles without lowering life or passing the first-hit check.
        gameObject.SendMessage("damage", new damageStruct(this.gameObject, 0, -transform.forward.normalized * 0.4f, true, false, false), SendMessageOptions.DontRequireReceiver);

        anim.SetTrigger("stun");

        stunCollider.enabled = true;
        stunTrigger.enabled = true;

        colliderCuerpo.enabled = false;
        colliderCuerpoTrigger.enabled = false;

        combatManager.addEnemies(this);
    }

    void finStun()
    {
        // Once the stun deadline passes, it restores the normal colliders and centres and sets the
        // post-stun wait.
        if (Time.time > timeStunAux)
        {
            //Activo de nuevo collideres
            enableCollider();

            timeWaitAttackAux = Time.time + timeWaitStun - timeWaitStunLevel;
            timeRodarObligadoAux = Time.time;
            anim.SetTrigger("cancelStun");
            isRodando = false;
            isStun = false;
            actualSpeed = 0f;
            colliderCuerpo.center = new Vector3(0, 2.15f, 0);
            colliderCuerpoTrigger.center = new Vector3(0, 2.15f, 0);
            colliderAtaques.center = new Vector3(0, 2.15f, 0);

            stunCollider.enabled = false;
            stunTrigger.enabled = false;

            colliderCuerpo.enabled = true;
            colliderCuerpoTrigger.enabled = true;

            //Levantar a personajes encima de el

            Collider[] hitColliders = Physics.OverlapSphere(new Vector3(transform.position.x, transform.position.y + colliderCuerpo.center.y, transform.position.z), colliderCuerpo.radius * 1.5f);

            foreach (Collider c in hitColliders)
            {
                if (c.gameObject.tag == "player")
                {
                    c.transform.LookAt(new Vector3(this.transform.position.x, c.transform.position.y, this.transform.position.z));
                    c.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, 0, -c.transform.forward* empujeLevantarse, true, true, true), SendMessageOptions.DontRequireReceiver);
                }
            }
			
			// After removal from combatManager, both players go back to FOLLOWING with no target
			// enemy.
			combatManager.deleteEnemy(this);
			
            gameManager.instance.playerOne.state = playerStates.FOLLOWING;
			gameManager.instance.playerTwo.state = playerStates.FOLLOWING;
			gameManager.instance.playerOne.targetEnemie = null;
			gameManager.instance.playerTwo.targetEnemie = null;

        }
    }

    void caerCara()
    {

        actualSpeed = 0f;

        anim.SetTrigger("attack");
        transform.LookAt(target.transform.position);
        // The next attack waits timeWaitAttackCara minus its level value.
        timeWaitAttackAux = Time.time + timeWaitAttackCara - timeWaitAttackCaraLevel;
    }

    /// <summary>
    /// Ignored after defeat. The first nonzero hit in LEVEL06 calls subirDeNivel(7) once.
    /// </summary>
    public override void damage(damageStruct d)
    {          if(defeated){
            return;
        }
        if (isFirstHit && Application.loadedLevelName == "LEVEL06" && d.dmg!=0)
        {
            
            gameManager.subirDeNivel(7);
            isFirstHit = false;
        }
        anim.SetTrigger("damage");
        Debug.Log("TOTAL " + totalLife + ", daño: " + d.dmg);
        // A hit during a stun counts ten times, both on life and on the boss life bar; for
        // example, dmg 2 removes 20.
        if (isStun)
        {
            actualLife -= d.dmg * 10;
            GUIBossLifeScript.damage(d.dmg*10);
        }
        else
        {
            actualLife -= d.dmg;
            GUIBossLifeScript.damage(d.dmg);
        }
        // The particle prefab is loaded on first use and then reused.
        if (particlesDamage == null)
            particlesDamage = (GameObject)Resources.Load("prefabs/particlesColiflor");
               
        GameObject.Instantiate(particlesDamage,  transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        // Life below 1 counts as defeat and is clamped to 0; for example, 0.5 remaining ends the
        // fight.
        if (actualLife < 1)
        {
            actualLife = 0;
            Die(d.parent);
        }
    }



    public override void Die(GameObject killer = null)
    {
                // Setting defeated stops Update and damage.
                defeated=true;

        gameManager.instance.endingCombat = true;
        // Time is slowed to 0.1 until endDefeat restores it.
        Time.timeScale = 0.1f;
        // Expects killer to carry a basePlayerController. Any player other than playerOne is
        // credited as PLAYER_TWO.
        basePlayerController player = killer.GetComponent<basePlayerController>();
        playerNumber player_type = player == gameManager.instance.playerOne ? playerNumber.PLAYER_ONE : playerNumber.PLAYER_TWO;
        enemiesCount.add(this.type, player_type, player.mode);


        GUIBossLifeScript.die();
        anim.SetTrigger("defeat");
    }
    public override void pushed(Vector3 dir)
    {
        base.pushed(dir);

    }


    public override void setActive(bool active, int stepNumber=-1,int player=-1)
    {
        Debug.Log("yeahh!");
        Debug.Log("won't get fooled again!");
        base.setActive(active,stepNumber,player);
        anim.Play("IDLE");
        // When activating outside a cinematic, this repeats Update's setup and marks it done.
        // Activating during a cinematic returns before the life bar is set.
        if (active)
        { 
            if (lvlManagerController.isInCinematic)
            {
                return;
            }
            //Eliminar enemigos activos
            for (int i = 0; i < combatManager.listadoEnemigosActivos.Count; i++)
            {
                if (combatManager.listadoEnemigosActivos[i].name != "SHOGUN")
                {
                    combatManager.listadoEnemigosActivos[i].Stop();
                    combatManager.listadoEnemigosActivos[i].gameObject.SetActive(false);
                }
            }
            combatManager.listadoEnemigosActivos.Clear();
            isInitialized = true;
            SelectTargetColiflor();

            attackStoppingDistance = 5;
            state = enemieState.ATTACKING;
            nav.stoppingDistance = attackStoppingDistance;
            actualSpeed = 3f;

            colliderCuerpoTrigger = GetComponents<CapsuleCollider>()[0];
            colliderCuerpo = GetComponents<CapsuleCollider>()[1];
            colliderAtaques = this.transform.GetChild(3).GetComponent<CapsuleCollider>();

            colliderCuerpoTrigger.enabled = true;
            colliderCuerpo.enabled = true;
            colliderAtaques.enabled = true;
            timeChangeTargetAux = 0;
            // This is an absolute time, so once play time passes 3 seconds there is no initial
            // wait.
            timeWaitAttackAux = 3f;
            anim.enabled = true;
            isFirstHit = true;
            isMitadVida = true;

            Debug.Log("HA ENTRAO");
        }
        //Bola de vida coliflor
        GUIBossLifeScript.setBossLife(totalLife,actualLife);
    }

    public void setCanDamageCara(int value)
    {
        // The face attack uses force 4 in LEVEL04 and 6 elsewhere; the damage object is active
        // only for value > 0.
        if(Application.loadedLevelName == "LEVEL04")
        {
                damageBehaviour.force = 4;
        }
        else
        {
            damageBehaviour.force = 6;
        }
        damageBehaviour.gameObject.SetActive(value > 0);
    }
    public void setCanDamageRodar(int value)
    {
        // The roll uses force 6 in LEVEL04 and 10 elsewhere.
        if (Application.loadedLevelName == "LEVEL04")
        {
            damageBehaviour.force = 6;
        }
        else
        {
            damageBehaviour.force = 10;
        }
        damageBehaviour.gameObject.SetActive(value > 0);
    }

    //METODO EVENTO ANIMADOR PARA CASTIGAR EL ERROR DEL COLIFLOR
    public void enableCollider()
    {
        // Index 1 refers to the collider order cached in Start; roll and stun endings also call
        // this.
        colliders[1].enabled = true;
    }

    public void endDefeat()
    {
        // Undoes Die's 0.1 time scale, has lvlManagerController activate objects tied to the boss,
        // then hides it.
        Time.timeScale=1;
        lvlManagerController.ActivateObjects(transform.gameObject, true);
        gameObject.SetActive(false);
    }
}
