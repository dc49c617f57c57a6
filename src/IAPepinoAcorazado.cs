/*
 * Drives an armored katana enemy that stays inert until setCanMove(1) arms it. attacking then
 * chases the target and, at close range, either switches to WAIT or picks among hit1 to hit3, with
 * combos and a repeated heavy chain. wait plays a back-step while the agent backs away, then
 * returns to ATTACKING after timeBackward seconds or once the target is far enough. probWaitAttack
 * ties them together: each attack lowers it by 3, making a wait likelier, and entering WAIT sets
 * it to 10. An object named ACORAZADOBOSS gets 1.7 times the reach, no damage animation and no
 * hit1.
 */
using UnityEngine;
using System;

public class IAPepinoAcorazado : IABase
{
    /// <summary>
    /// Window, counted from timeWaitAux, in which attacking plays the forward animation; attack
    /// sets it to 8 seconds.
    /// </summary>
    public float timeWaitAttack;
    public bool waitAttack = false;
    public bool backward = true;

    public float timeLookFor = 4f;

    public float nextDistance = 0f;
    /// <summary>
    /// Number of hit2 attacks in the heavy chain since the last hit3.
    /// </summary>
    public int repeatAttack = 0;
    /// <summary>
    /// True while the heavy chain runs; light attacks are skipped until hit3 ends it.
    /// </summary>
    public bool hardAttack = false;

    /// <summary>
    /// Set together with canMove by setCanMove; attacking does nothing until both are true.
    /// </summary>
    private bool isArmed = false;

    public float timeLookForAux;

    public katanaPepinoController katana;
    
    public bool forward = true;
    public bool firstWait = true;

    /// <summary>
    /// Seconds a back-step in wait lasts before the chase resumes.
    /// </summary>
    public float timeBackward = 5f;
    public float timeBackwardAux;

    public bool notAttackFirstTime = false;
    public bool canWaitAttack = false;

    /// <summary>
    /// Threshold for the 0 to 9 wait roll: 7 gives 2 in 10, and 10 makes a wait impossible.
    /// </summary>
    public int probWaitAttack = 7;


    public override void Start()
    {
        base.Start();
        // Starting at -1 makes the first patrol step go to index 0.
        patrolIndex = -1;
        waitAttack = false;

        // The enemy starts paused, so patrol waits timeWait before the first leg.
        stopped = true;
        isLooking = true;
        enemieSeen = false;
        nav.stoppingDistance = attackStoppingDistance;

        repeatAttack = 0;
        hardAttack = false;

        timeLookForAux = Time.time;
        timeAttackAux = 0;

        peso = 3;

        SelectTarget();
        // Movement stays off until setCanMove(1).
        canMove = false;

        if (name == "ACORAZADOBOSS")
        {
            // E.g. an attackDistance of 2 becomes 3.4 for the boss.
            attackStoppingDistance = attackStoppingDistance * 1.7f;
            attackDistance = attackDistance * 1.7f;
            nav.stoppingDistance = nav.stoppingDistance * 1.7f;
        }
    }

    public override void Update()
    {
        Debug.DrawLine(eyes.transform.position, eyes.transform.position + eyes.transform.forward * -attackStoppingDistance, Color.blue);
        
        base.Update();
    }

    public override void alert()
    {
        base.alert();
        // Clearing both step flags and playing forward abandons any back-step from WAIT.
        forward = false;
        backward = false;
        nav.avoidancePriority = 50;
        anim.ResetTrigger("backward");
        anim.SetBool("inBackward", false);
        anim.SetBool("inBackward", false);
        anim.SetTrigger("forward");
    }

    public override void wait()
    {
        // Faces the target on every WAIT frame, so the back-step always moves straight away from
        // it.
        transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

        if (backward)
        {
            // Gestiona la animacion de caminar hacia atrás.
            anim.SetTrigger("backward");
            anim.SetBool("inBackward", true);

            // El caminar hacia atrás es virtual, mientra exista la animación se simula
            // el movimiento hacia atrás, pero realmente nadie se mueve.
            // Nosotros le damos un toque antes de nada para anclar a los Nembos y que
            // en caso de que nos arrinconen no estemos en la posición donde pensamos
            // que estábamos.
            nav.speed = 0;
            // Clearing backward makes this setup run once; later frames take the else branch.
            backward = false;
            timeBackwardAux = Time.time;
            // In Unity a lower avoidance priority number is more important, so 49 puts it just
            // ahead of the usual 50 while it backs away.
            nav.avoidancePriority = 49;

            // Reseteamos el NAV por que los Nembos están pasandose toda la vida
            // sincronizando su posición real con su posición en el NAV.
            nav.Stop();
            nav.speed = 1;
            nav.ResetPath();
            nav.SetDestination(this.transform.position - this.transform.forward * 10);
        }
        else
        {
            // Cunado ya se haya caminado hacia atrás, le movemos para que se siga moviendo
            // como siempre, pero acortando sus frames para que espere un poco antes de atacar.
            if (Time.time > timeBackwardAux + timeBackward)
            {
                // After timeBackward seconds the back-step ends: avoidance goes back to 50,
                // stopping distance becomes stoppingDistanceNoCascar, and the agent resumes toward
                // the target at runSpeed in ATTACKING.
                anim.SetTrigger("forward");
                anim.SetBool("inBackward", false);

                forward = true;
                backward = false;
                nav.avoidancePriority = 50;
                nav.speed = walkSpeed;
                waitAttack = true;

                waitAttack = true;
                firstWait = false;
                state = enemieState.ATTACKING;
                nav.stoppingDistance = stoppingDistanceNoCascar;
                nav.SetDestination(target.transform.position);
                doCombo = false;
                nav.Resume();
                nav.speed = runSpeed;
            }

            // Checkea contra el estoping distance, y cuando ha llegado pasa a seguir
            // el comportamiento como se llevaba poniendo la animación hacia delante
            // que comienza las probabilidades.
            if (this.distanceToTarget() > this.attackStoppingDistance - 0.5f && forward)
            {
                // forward is still at its initial true or was set by the block above. So the chase
                // also restarts once the target is more than half a unit beyond
                // attackStoppingDistance.
                anim.SetTrigger("forward");
                anim.SetBool("inBackward", false);
                forward = false;
                nav.avoidancePriority = 50;
                nav.speed = walkSpeed;
                waitAttack = true;
                firstWait = false;
                state = enemieState.ATTACKING;
                nav.stoppingDistance = stoppingDistanceNoCascar;
                nav.SetDestination(target.transform.position);
                doCombo = false;
                nav.enabled = true;
                nav.Resume();
                nav.speed = runSpeed;
            }
        }
    }

    public override void patrol()
    {
        // Arriving within patrolStoppingDistance starts a pause of timeWait seconds, then the next
        // point is chosen; e.g. with 3 points, index 3 wraps to 0.
        if (nav.remainingDistance <= patrolStoppingDistance && !stopped)
        {
            stopped = true;
            timeWaitAux = Time.time;
        }

        if (Time.time > timeWait + timeWaitAux && stopped)
        {
            stopped = false;
            patrolIndex++;

            if (patrolIndex > patrolPoints.Count - 1)
                patrolIndex = 0;

            nav.SetDestination(patrolPoints[patrolIndex].transform.position);
            actualSpeed = walkSpeed;
        }
    }

    public override void attacking()
    {
        if (canMove && isArmed)
        {
            // Comprueba que o bien dentro del tiempo de espera es menor que el tiempo de espera
            // o bien que esté en medio del stop distance mínimo, y entonces peguen un salto
            // atrás para marcar que van a atacar. Es un sistema de aviso para el possible ataque
            // y no coja por sorpresa al player.
            if (Time.time < timeWaitAttack + timeWaitAux || this.distanceToTarget() < attackStoppingDistance + 0.05f)
            {
                // During the warning window, or when within attackStoppingDistance + 0.05, a
                // back-step older than timeBackward is ended with the forward animation.
                if (Time.time > timeBackwardAux + timeBackward)
                {
                    anim.SetTrigger("forward");
                    anim.SetBool("inBackward", false);
                    forward = false;
                    nav.avoidancePriority = 50;
                }
            }

            canAttack = true;
            if (isInAttack)
            {
                // Returning before base.attacking keeps a running hit from being interrupted.
                return;
            }

            base.attacking();

            // Same trailing rule as elsewhere: stand and face the target within 5 units, walk to
            // 12, run beyond, and never attack.
            if (waitForAttackPatrol)
            {
                nav.SetDestination(target.transform.position);

                if (distanceToTarget() < 5f)
                {
                    actualSpeed = 0;
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                else if (distanceToTarget() > 12f)
                {
                    actualSpeed = runSpeed;
                }
                else
                {
                    actualSpeed = walkSpeed;
                }

                return;
            }

            if (doCombo)
            {
                // A combo flagged by the last light hit is followed by hit3. Because doCombo is
                // still true during the call, attack delays timeAttackAux by 1.5 seconds.
                attack(3);
                doCombo = false;
                return;
            }

            // Chases at walk speed, switching to run beyond 6 units.
            if (this.distanceToTarget() > nav.stoppingDistance)
            {
                nav.SetDestination(target.transform.position);
                actualSpeed = walkSpeed;

                if (distanceToTarget() > 6f)
                {
                    actualSpeed = runSpeed;
                }
                else if (distanceToTarget() < 4f)
                {
                    actualSpeed = walkSpeed;
                }
            }
            else
            {
                // In stopping range, once the cooldown allows, a 0 to 9 roll above probWaitAttack
                // switches to WAIT with backward set, so wait begins a back-step. Setting it to 10
                // then blocks further waits until attacks lower it.
                nav.ResetPath();
                actualSpeed = 0;

                if (Time.time > timeAttackAux + timeAttack || Time.time < timeAttack)
                {
                    int rnd = UnityEngine.Random.Range(0, 10);

                    if (rnd > probWaitAttack)
                    {
                        timeWaitAux = Time.time;
                        state = enemieState.WAIT;
                        backward = true;
                        canAttack = false;
                        probWaitAttack = 10;

                        return;
                    }
                }
            }

            // Attack range is attackDistance plus 0.1.
            if (this.distanceToTarget() < attackDistance + 0.1f)
            {
                canAttack = false;
                if (Time.time > timeAttackAux + timeAttack || Time.time < timeAttack)
                {
                    canAttack = true;
                    probWaitAttack = probWaitAttack - 3;
                }

                if (canAttack)
                {
                    // Light attack, 6 in 10, unless the heavy chain is running. roll + level >= 8
                    // gives hit2; otherwise doCombo is set when the sum is above 3, and a sum of 5
                    // or more gives hit3 instead of hit1. E.g. level 1 with roll 4 gives sum 5:
                    // combo and hit3.
                    if (!hardAttack && UnityEngine.Random.Range(0, 10) < 6)
                    {
                        int hitIndex = 1;

                        int rnd = UnityEngine.Random.Range(0, 10);

                        if (rnd + level >= 8)
                        {
                            hitIndex = 2;
                        }
                        else
                        {
                            doCombo = !doCombo && (rnd + level > 3);

                            if (rnd + level >= 5)
                            {
                                hitIndex = 3;
                            }
                        }

                        attack(hitIndex);
                    }
                    else
                    {
                        // Each heavy step plays hit2 unless repeatAttack beats a 0 to 4 roll; e.g.
                        // at 2 the chain ends with hit3 2 in 5 times.
                        hardAttack = true;

                        // Repite cada 5 ataques el ataque suave aleatorio.
                        if (repeatAttack >= 5 || (repeatAttack > UnityEngine.Random.Range(0, 5)))
                        {
                            repeatAttack = 0;
                            attack(3);
                            hardAttack = false;
                        }
                        else
                        {
                            attack(2);
                            repeatAttack++;
                        }
                    }
                }
            }
        }
    }

    public override void sawEnemie()
    {
        // Stops the agent, plays alarm and goes straight to ATTACKING with the closer stopping
        // distance, giving up patrol for good.
        base.sawEnemie();
        nav.ResetPath();
        actualSpeed = 0;
        anim.SetTrigger("alarm");
        nav.Stop();
        nav.ResetPath();
        state = enemieState.ATTACKING;
        nav.stoppingDistance = stoppingDistanceNoCascar;
        doCombo = false;
        hasPatrol = false;
    }

    public override void sawEnemieGroup()
    {
        // The agent is touched only when it exists and is active, so the rest of the state change
        // still happens without it.
        if ((nav != null) && nav.isActiveAndEnabled)
        {
            
            nav.ResetPath();

            nav.Stop();
            nav.ResetPath();
            nav.stoppingDistance = stoppingDistanceNoCascar;
        }
        actualSpeed = 0;

        anim.SetTrigger("alarm");
        state = enemieState.ATTACKING;
        doCombo = false;
        hasPatrol = false;
    }

    public override void damage(damageStruct d)
    {
        timeWaitReceiveDamageAux = Time.time;

        // The boss skips the hit reaction animations but still takes damage and retargets.
        if (name != "ACORAZADOBOSS")
        {
            anim.SetTrigger("backToIdle");// Nos aseguramos de volver a la quietud.
            anim.SetTrigger("damage");
        }

        base.damage(d);

        if (!enemieSeen)
            sawEnemie();

        changeTargetWhenDamaged(d.parent);
    }

    public override void Die(GameObject killer = null)
    {
        // Any death of this enemy clears lvlManagerController.pacifista.
        lvlManagerController.pacifista = false;
        GameObject.Destroy(GameObject.Instantiate(targetDeath, transform.position, transform.rotation), 6f);
        base.Die(killer);

        katana.setHand(false); // El método se llama hand pero realmente es una pérdida de kinematic para la katana.
    }

    public override void pushed(Vector3 dir)
    {
        base.pushed(dir);
    }

    public void attack(int hitIndex)
    {
        if (waitForAttackPatrol)
            return;

        // Every call restarts the 8 second window for the forward animation in attacking.
        timeWaitAttack = 8f;

        // Hits play only after setArmed has set the armed animator bool; before that, the call
        // only plays alarm.
        if (anim.GetBool("armed"))
        {
            canAttack = false;
            waitAttack = false;

            Debug.Log("ATTACK !!!" + hitIndex);
            nav.ResetPath();
            actualSpeed = 0;
            transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

            // The boss never plays hit1; it uses hit2 instead.
            if (name == "ACORAZADOBOSS" && hitIndex == 1)
                hitIndex = 2;

            anim.SetTrigger("hit" + hitIndex);
            // With a combo pending, the cooldown start moves 1.5 seconds into the future.
            timeAttackAux =  Time.time + (doCombo ? 1.5f : 0);
        }
        else
        {
            anim.SetTrigger("alarm");
        }
    }

    public override void reset()
    {
        base.reset();
        katana.setHand(false);
    }

    public void setInAttack(int value)
    {
        firstAttack = false;
        isInAttack = value == 1;
    }

    public void setDodging(bool value)
    {
        isDodging = value;
    }

    public void setHandKatana()
    {
        katana.setHand(true);
    }

    public void setArmed()
    {
        anim.SetBool("armed", true);
    }

    public void setCanMove(int value)
    {
        // Only 1 enables both movement and arming; any other value disables both.
        canMove = value == 1;
        isArmed = value == 1;
    }

    public void setCanDamage(int value)
    {
        if (name == "ACORAZADOBOSS")
        {
            // The damage capsule's collider is active only for positive values, and the value
            // becomes the hit force.
            katana.dmgCapsule.gameObject.GetComponent<Collider>().enabled = value > 0;
            katana.dmgCapsule.force = value;
        }
        else
        {
            katana.dmgCapsule.gameObject.GetComponent<Collider>().enabled = value > 0;
            katana.dmgCapsule.force = value;
        }
    }

    public void cleanAttack()
    {
        // Turns off the katana's damage and ends the attack flag, so attacking may act again.
        setCanDamage(0);
        setInAttack(0);
    }
}
