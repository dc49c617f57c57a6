/*
 * Runs an enemy that fights two player characters, the onion and broccoli targets, by chasing one
 * of them and choosing among an explosion, a spit, a spin and a hard mace swing by random rolls.
 * attacking() is the per-state brain; the other public methods set the flags, mace settings and
 * cooldown deadlines that attacking() reads on later frames. timeAttackAux holds the shared
 * cooldown deadline, and isGirando, isAturdido and isAcabaEscupir carry spin, stun and post-spit
 * state between frames. damage() clears all of this on a survivable hit, marks life -1 on a lethal
 * one, and explode() sets life to 0 and calls the base Die.
 */
using UnityEngine;
using System.Collections;

public class IAChili : IABase
{

    /// <summary>
    /// Mace hitbox whose collider is switched by setCanDamageArea and setCanDamageHard; it is
    /// disabled in Start and setActive so the mace only hurts during those windows.
    /// </summary>
    public mazaChiliDamageBehaviour maza;
    public GameObject explosionParticles;
    public GameObject bolaFuegoSource;
    public GameObject bolaFuegoPosition;
    public TrailRenderer trailMaza;
    private GameObject bolaFuego;
    /// <summary>
    /// Damage value carried in the damageStruct sent by explode().
    /// </summary>
    public int fuerzaExplosion;
    /// <summary>
    /// Beyond this distance attacking() rolls for a ranged choice instead of walking in.
    /// </summary>
    public int rangoDistancia = 7;
    /// <summary>
    /// Spin start time plus a random whole 0 or 1 second; with timeWaitGiro of 2 the spin ends
    /// after 2 to 3 seconds.
    /// </summary>
    private float timeWaitGiroAux;
    /// <summary>
    /// delayFuego, delayArea and delayHard are added to Time.time to form the timeAttackAux
    /// deadline after each attack.
    /// </summary>
    public float delayFuego = 2f;
    public float delayArea = 3f;
    public float delayHard = 5f;
    private float timeWaitGiro = 2f;
    private float timeWaitCarreraGiro;


    private bool isGirando;
    private bool isAcercandose;
    private bool isAturdido;
    private bool isAcabaEscupir;

    public Object audioExplosion;
    public Object audioVoice;

    /// <summary>
    /// Attacker recorded on lethal damage and later handed to Die by explode().
    /// </summary>
    private GameObject whoKillMe;


    /// <summary>
    /// Deadline one second after a spit; attacking() restores run speed once it passes.
    /// </summary>
    private float timeWaitEscupirAux;
	// Use this for initialization
	public override void Start ()
    {
        base.Start();

       // The agent halts at attack range, so chasing stops where melee rolls begin.
       attackStoppingDistance = attackDistance;
       nav = GetComponent<UnityEngine.NavMeshAgent>();
       nav.stoppingDistance = 0.5f;
       patrolIndex = -1;
       stopped = true;
       isLooking = true;
       enemieSeen = false;
       nav.stoppingDistance = attackStoppingDistance;

       timeAttackAux = 0;
       walkSpeed = 0.7f;
       runSpeed = 4f;
       hasPatrol = false;
       timeWait = 2.5f;
       maza.GetComponent<Collider>().enabled = false;
       if (hasPatrol)
       {
           patrolIndex = 0;
           nav.SetDestination(patrolPoints[patrolIndex].transform.position);
           state = enemieState.PATROL;
           actualSpeed = walkSpeed;
           nav.stoppingDistance = patrolStoppingDistance;
       }
       // With no target yet, take the nearer of the two players.
       if (target == null)
       {
           SelectTargetChili();
       }

      

    }

    public override void setActive(bool active)
    {
       base.setActive(active);
       // Re-disables the mace collider so reactivation never leaves a live hitbox.
       maza.GetComponent<Collider>().enabled = false;
    }
	
	// Update is called once per frame
	public override void Update ()
    {
        base.Update();
	}

    public override void patrol()
    {
         // On arrival, record the time; after timeWait (2.5 s) step to the next patrol point,
         // wrapping to index 0 after the last.
         if ((nav.remainingDistance <= patrolStoppingDistance) && (!stopped))
         {
             stopped = true;
             timeWaitAux = Time.time;
         }
         if ((Time.time > timeWait + timeWaitAux) && stopped)
         {
             stopped = false;
             patrolIndex++;
             if (patrolIndex > patrolPoints.Count - 1)
             {
                 patrolIndex = 0;
             }
             nav.SetDestination(patrolPoints[patrolIndex].transform.position);
             actualSpeed = walkSpeed;

         }
    }

    /// <summary>
    /// Check order matters: death, spin, spit recovery, reachability, cooldown, then range rolls
    /// and melee rolls.
    /// </summary>
    public override void attacking()
    {
        nav.SetDestination(target.transform.position);
        // Life 0 or -1 means exploding or dying, so no further decisions.
        if(actualLife<1){
            return;
        }

        // While spinning, stopAreaAttack polls for the spin timeout each frame and nothing else
        // runs.
        if(isGirando){
            stopAreaAttack();
            if(!isAturdido){
            actualSpeed = 0;
            }
            return;
        }
        // One second after a spit, resume running toward the target.
        if(isAcabaEscupir && Time.time > timeWaitEscupirAux){
            actualSpeed = runSpeed;
            isAcabaEscupir = false;
            nav.SetDestination(target.transform.position);
        }

        // If no complete path reaches the target, stand still and spit whenever the cooldown has
        // passed.
        nav.CalculatePath(target.transform.position,nav.path);
        if(nav.path.status != UnityEngine.NavMeshPathStatus.PathComplete){
             actualSpeed = 0;
             nav.Stop();
             if(Time.time > timeAttackAux){
             attack(1);
             }

            return;
        }
         // Compares destination and target on the XZ plane only; a gap over 1 unit is handled like
         // an unreachable target.
         if(Vector3.Distance(new Vector3(nav.destination.x, 0,nav.destination.z),new Vector3(target.transform.position.x,0,target.transform.position.z)) > 1){
             actualSpeed = 0;
             nav.Stop();
             if(Time.time > timeAttackAux){
             attack(1);
             }

            return;
        }
     
        nav.Resume();
              
        // Example: after shoot() sets timeAttackAux to now plus 2, no new choice is made until 2 +
        // timeAttack seconds have passed, or while an attack animation runs.
        if(Time.time < timeAttackAux + timeAttack || isInAttack){
            return;
        }
        
    

        // Roll 0–99: 0–2 explodes (3%), 3–52 spits (50%), 53–99 sets isAcercandose (47%), which
        // blocks further range rolls until melee range clears it.
        if(distanceToTarget() > rangoDistancia &&Time.time > timeAttackAux + timeAttack && !isAcercandose){
            int attackRoll = Random.Range(0,100);
            if(attackRoll <3){
            attack(0);
            return;
            }else if(attackRoll <53){
                attack(1);
                return;
            }else if(attackRoll <100) {

                isAcercandose = true;
                
            }
            
        }


        // Chase at run speed unless stunned or spinning.
        if ((distanceToTarget() > nav.stoppingDistance) && !isAturdido && !isGirando)
        {
            nav.SetDestination(target.transform.position);
            actualSpeed = runSpeed;
            canAttack = true;
        }


        // In melee range: stop, end the approach, and roll 0–9, where 0–6 gives the hard swing
        // (70%) and 7–9 the area spin (30%).
        if (distanceToTarget() < attackDistance)
        {
            actualSpeed = 0f;
            isAcercandose = false;
            if (Time.time > timeAttackAux + timeAttack)
            {
                canAttack = true;
            }


            if (canAttack)
            {

                int attackIndex = Random.Range(0,10);
                if(attackIndex<7){
                 attack(3);
                }else if (attackIndex<10){
                    attack(2);
                }

            }



        }




    }

    public override void lookFor()
    {

       
        // Each player is tested in turn: aim the eyes at it, check it lies within half the field
        // of view, then raycast.
        eyes.transform.LookAt(onionTarget.transform.position + correction);
        angle = Vector3.Angle(transform.forward, eyes.transform.forward);
        if (angle < fov / 2f)
        {
            
            // Mask with every layer except 23, so that layer never blocks sight.
            LayerMask layerMask = 1 << 23;
            layerMask = ~layerMask;
            if (Physics.Raycast(eyes.transform.position, eyes.transform.forward, out hit, viewDistance,layerMask))
            {
                // The hit must be tagged "player" and sit on layer 11.
                if ((hit.collider.tag == "player") && (hit.transform.gameObject.layer == 11))
                {
                    // Whatever is assigned here, sawEnemie then reassigns target to the nearer
                    // player.
                    if (patrolPadre == null)
                    {
                        target = hit.collider.gameObject;
                    }
                     sawEnemie();
                }
            }

         }

        eyes.transform.LookAt(broccoliTarget.transform.position + correction);
        angle = Vector3.Angle(transform.forward, eyes.transform.forward);
        if (angle < fov / 2f)
        {
            LayerMask layerMask = 1 << 23;
            layerMask = ~layerMask;
            if (Physics.Raycast(eyes.transform.position, eyes.transform.forward, out hit, viewDistance,layerMask))
            {
                if ((hit.collider.tag == "player") && (hit.transform.gameObject.layer == 11))
                {
                    if (patrolPadre == null)
                    {
                        target = hit.collider.gameObject;
                    }
                     sawEnemie();
                }
            }

         }
    }


    /// <summary>
    /// Picks the nearer player, runs the base reaction, then switches to ATTACKING with the attack
    /// stopping distance.
    /// </summary>
    public override void sawEnemie()
    {
        SelectTargetChili();
        base.sawEnemie();
        state = enemieState.ATTACKING;
        nav.stoppingDistance = attackStoppingDistance;
        hasPatrol = false;
    }

    public void SelectTargetChili(){
        // On equal distances the onion target wins because of <=.
        if (Vector3.Distance(onionTarget.transform.position, transform.position) <= Vector3.Distance(broccoliTarget.transform.position, transform.position))
        {
            target = onionTarget;
        }
        else
        {
            target = broccoliTarget;
        }
    }

    public void SelectTargetChiliRandom(){
        // Integer Random.Range(0,2) yields 0 or 1, a 50/50 pick.
        int targetIndex = Random.Range(0,2);
        if(targetIndex == 0){
            target = onionTarget;
        }else{
            target = broccoliTarget;
        }
    }

    /// <summary>
    /// Life -1 marks an enemy already killed by damage, so further hits are ignored.
    /// </summary>
    public override void damage(damageStruct d)
    {
        if (actualLife != -1)
        {
            // One-player mode: slow motion when the hit has no parent or involves the active
            // player by name.
            if (gameManager.instance.isOnePlayerMode)
            {
                if (d.parent==null||((d.parent.gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") || (d.parent.gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name == "BROCCOLI") || (gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") ||((gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name =="BROCCOLI")))) {
                    gameManager.instance.activeSlowMode();
                }
            }
            else if (d.parent != null){


            // Two-player mode: slow motion using the attacker's and victim's animators, whichever
            // side carries a player name.
            if ((d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI" || gameObject.name == "ONION" || gameObject.name == "BROCCOLI") && (d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI"))
            {
                gameManager.instance.activeSlowMode(d.parent.GetComponent<basePlayerController>().anim, GetComponent<IABase>().anim);
            }
            else if ((d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI" || gameObject.name == "ONION" || gameObject.name == "BROCCOLI") && (gameObject.name == "ONION" || gameObject.name == "BROCCOLI"))
            {
                gameManager.instance.activeSlowMode(GetComponent<basePlayerController>().anim, d.parent.GetComponent<IABase>().anim);
            }
            
            }
            // Retarget whoever dealt the hit.
            if (d.parent != null)
                target = d.parent;
            // Example: life 5, dmg 3 leaves 2, so it survives; dmg 5 leaves 0 and takes the lethal
            // branch.
            if (actualLife - d.dmg >= 1)
            {
                // Survivable hit: cancel pending triggers, disarm the mace, reopen the damage
                // collider, clear spin, stun and attack, and push the cooldown back 0.5 s.
                anim.SetTrigger("damage");
                anim.Play("IDLE");
                anim.ResetTrigger("hardAttack");
                anim.ResetTrigger("areaAttack");
                anim.ResetTrigger("shoot");
                anim.ResetTrigger("death");
                anim.ResetTrigger("cancelArea");
                anim.ResetTrigger("Alarm");
                setCanDamageArea(0);
                setCanDamageHard(0);
                canReceiveDamage(1);
                isAturdido = false;
                isGirando = false;
                setInAttack(0);
                timeAttackAux += 0.5f;
                actualSpeed = 0;
                base.damage(d);
                if (!enemieSeen)
                {
                    sawEnemie();
                }
            }
            else if(actualLife != 0)
            {
                combatManager.deleteEnemy(this);
                //Si IA soy el ultimo matado, le digo al player que me persiga.
                basePlayerController bpc = d.parent != null ? d.parent.GetComponent<basePlayerController>() : null;
                // An AI-controlled attacker drops this target and returns to following once no
                // enemies remain.
                if (bpc != null && bpc.mode== controllingMode.IA)
                {
                    bpc.targetEnemie = null;
                    if (combatManager.cuentaEnemigos() == 0)
                        bpc.state = playerStates.FOLLOWING;
                }

                actualSpeed = 0;
                actualLife = -1;
                pushed(d.dir*d.dmg);
                anim.SetTrigger("death");
                whoKillMe = d.parent;
            }

            // Life 0 is reached only through explode(); a hit then only releases an AI player's
            // target.
            if (actualLife == 0)
            {
                basePlayerController bpc = d.parent != null ? d.parent.GetComponent<basePlayerController>() : null;
                if (bpc != null && bpc.mode == controllingMode.IA)
                {
                    bpc.targetEnemie = null;
                    if (combatManager.cuentaEnemigos() == 0)
                        bpc.state = playerStates.FOLLOWING;
                }
            }
            
        }
    }

    public override void pushed(Vector3 dir)
    {

        base.pushed(dir);

    }


    public override void Die(GameObject killer = null)
    {
        base.Die(killer);
    }

    /// <summary>
    /// Starts the spin: random extra duration, mace trail on, standing still.
    /// </summary>
    public void giroStart(){

        timeWaitGiroAux = Time.time + Random.Range(0,2);
        isGirando = true;
        trailMaza.gameObject.SetActive(true);
        actualSpeed = 0;
    }

    /// <summary>
    /// After the spin time, cancel the area animation, set the delayArea cooldown, become stunned
    /// and switch to a random player.
    /// </summary>
    public void stopAreaAttack(){
        if(Time.time > timeWaitGiro + timeWaitGiroAux){
            anim.SetTrigger("cancelArea");
            timeAttackAux = Time.time + delayArea;
            isGirando = false;
            isAturdido = true;
            trailMaza.gameObject.SetActive(false);
            setInAttack(0);
            //Aqui cambio a que ataque al otro jugador aleatoriamente
            SelectTargetChiliRandom();
            actualSpeed = 0;
        }
    }

    /// <summary>
    /// Faces the target and sets the longer delayHard cooldown.
    /// </summary>
    public void hardAttack(){
        transform.LookAt(target.transform.position);
        timeAttackAux = Time.time + delayHard;
        actualSpeed = 0;
    }

    /// <summary>
    /// The fireball copies the body rotation right after the first LookAt, so it keeps any vertical
    /// aim; the final LookAt then levels the body.
    /// </summary>
    public void shoot(){
        transform.LookAt(target.transform.position);
        timeAttackAux = Time.time + delayFuego;
        bolaFuego = Instantiate(bolaFuegoSource, bolaFuegoPosition.transform.position, Quaternion.identity);
        bolaFuego.transform.rotation = transform.rotation;
        // The spawned fireball's padre is set to this object.
        bolaFuego.GetComponent<bolaFuegoChiliBehaviour>().padre = this.gameObject;
        actualSpeed = 0;
        isAcabaEscupir = true;
        timeWaitEscupirAux = Time.time + 1f;
        transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
        
    }

    /// <summary>
    /// Hits every "player" collider within 1.5 units with hard damage directed away from the
    /// explosion.
    /// </summary>
    public void explode(){
        Collider[] cols = Physics.OverlapSphere(transform.position, 1.5f);
        foreach (Collider c in cols)
        {
            if (c.tag == "player")
            {
                Vector3 dir = transform.position - c.transform.position;
                dir = -Vector3.Normalize(dir);
                // Knockback is the direction scaled by 0.2 for non-AI players and by zero for
                // AI-controlled ones.
                c.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, fuerzaExplosion, dir * ((c.GetComponent<basePlayerController>().mode != controllingMode.IA)?.2f:0), true, true, false), SendMessageOptions.DontRequireReceiver);
                c.transform.LookAt(new Vector3(transform.position.x, c.transform.position.y, transform.position.z));
            }
        }
        // Life 0 makes WaitDisableNormal pass whoKillMe to Die, which is null unless a lethal hit
        // stored one.
        actualLife = 0;
        Instantiate(explosionParticles, transform.position, Quaternion.identity);
        WaitDisableNormal(whoKillMe);
    }

    


    private IEnumerator WaitDisable(GameObject killer = null)
    {
        yield return new WaitForEndOfFrame();
        if ( actualLife <= 0)
        {
            base.Die(killer);
        }
        else{
            actualLife = 0;
            base.Die(null);
        }


    }

    
    /// <summary>
    /// Life at or below 0 dies crediting the killer; otherwise life is forced to 0 and no killer is
    /// credited.
    /// </summary>
    private void WaitDisableNormal(GameObject killer = null)
    {
        if (actualLife <= 0)
        {
            base.Die(killer);
        }
        else
        {
            actualLife = 0;
            base.Die(null);
        }
        
    }

    /// <summary>
    /// Index 0 explodes at once; 1, 2 and 3 only set animator triggers for spit, area and hard.
    /// </summary>
    public void attack(int hitIndex = 0)
    {
        anim.SetFloat("speed", 0f);
        if (hitIndex == 0)
        {
            explode();
        }
        else if (hitIndex == 1){ //escupir
            canAttack = false;
            isInAttack = true;
            anim.SetTrigger("shoot");
            
            // Spitting at an unreachable target adds 3 seconds: with delayFuego 2 the deadline is
            // now plus 5.
            if(nav.path.status != UnityEngine.NavMeshPathStatus.PathComplete){
                timeAttackAux = Time.time + delayFuego;
                timeAttackAux += 3;
                }
        }else if (hitIndex == 2){ //Area
            canAttack = false;
            isInAttack = true;
            actualSpeed = 0;
            anim.SetTrigger("areaAttack");

                           
        }else if (hitIndex == 3){//hard
            canAttack = false;
            isInAttack = true;
            anim.SetTrigger("hardAttack");
        }
        canAttack = false;
        
        // Every branch ends by facing the target.
        transform.LookAt(target.transform.position);
    }

    /// <summary>
    /// Value 1 means true; any other value means false.
    /// </summary>
    public void setIsAturdido(int value){
        isAturdido = (value==1)?true:false;

    }

    public void canReceiveDamage(int value){
        // The second collider on this object is the one switched for receiving hits.
        GetComponents<Collider>()[1].enabled = (value==1)?true:false;
    }

    /// <summary>
    /// attack() with no argument uses index 0, the explosion; it runs when roll minus level is at
    /// least 1, for example 9 of 10 rolls at level 0.
    /// </summary>
    public void playerAttack(){
        if(isInAttack){return;}
        int attackIndex = Random.Range(0,10);
        if(attackIndex -level >= 1){
            attack();
        }
        
    }

    public void setInAttack(int value){
        // Also clears firstAttack on every call.
        firstAttack = false;
        isInAttack = (value == 1)?true:false;
    }

    /// <summary>
    /// Area hits are blockable and not hard; a force above 0 turns the mace collider on.
    /// </summary>
    public void setCanDamageArea(int value){
        maza.isHard = false;
        maza.isUnblockable = false;
        maza.force = value;
        maza.GetComponent<Collider>().enabled = (value>0)?true:false;
    }

    /// <summary>
    /// Hard hits are marked hard and unblockable, with the same force-to-collider rule.
    /// </summary>
    public void setCanDamageHard(int value){
        maza.isHard = true;
        maza.isUnblockable = true;
        maza.force = value;
        maza.GetComponent<Collider>().enabled = (value>0)?true:false;
    }


    public void playFxVoice()
    {
        // Plays the voice only when a clip is assigned.
        if(audioVoice != null){
            playFx(audioVoice);
        }
    }


  

}
