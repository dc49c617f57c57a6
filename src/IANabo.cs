/*
 * Drives one melee enemy type by overriding IABase handlers. idle hands over to attacking once an
 * enemy is seen. attacking chases the target and, when the attack cooldown allows, picks a jump
 * attack, a close hit, a double dodge or a retreat to a sampled flee point. The flags isInAttack,
 * isDodging, doubleDodge and fleeing gate each frame; they are set here and cleared through
 * setInAttack, setDodging and cleanAttack. attack starts a random cooldown that attacking waits
 * out. Pressing Space calls playerAttack, which reacts with a dodge, a counter hit or a takeDamage
 * animation.
 */
using UnityEngine;
using System;

public class IANabo : IABase
{
    public weaponDamageBehaviour kamaL;
    public weaponDamageBehaviour kamaR;

    /// <summary>
    /// Seconds a retreat may last, counted from tiempoFleeingAux, before attacking ends it.
    /// </summary>
    protected float tiempoFleeing = 6f;
    protected Vector3 pointToGo;
    /// <summary>
    /// Counts dodge starts during a double dodge; setDodging leaves isDodging alone until this
    /// reaches 3.
    /// </summary>
    protected float dodgeCount;
    /// <summary>
    /// Start time of the current retreat; set to Infinity when the retreat ends, so the timeout
    /// test cannot fire until a new flee sets it.
    /// </summary>
    protected float tiempoFleeingAux;

    public bool fleeing = false;
    public bool doubleDodge = false;
    /// <summary>
    /// Upper edge of the one-unit band where canJumpAttack holds, and the base for the flee back
    /// distance.
    /// </summary>
    public float jumpAttackDistance = 3f;

    public override void Start()
    {
        base.Start();
        // attacking reuses this 1.5 to choose between closing in and the close-range choices.
        nav.stoppingDistance = 1.5f;

        peso = 2;

        SelectTarget();
    }

    public override void Update()
    {
        base.Update();
        // A Space press is handled as a player attack on this enemy.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            playerAttack();
        }
    }

    public override void idle()
    {
        if (enemieSeen)
        {
            // A new target is chosen before switching state, so attacking starts with a
            // destination already set.
            SelectTarget();
            nav.SetDestination(target.transform.position);
            state = enemieState.ATTACKING;
        }
    }

    public override void attacking()
    {
        base.attacking();

        // While waitForAttackPatrol is set the enemy only trails the target and never attacks:
        // within 5 units it stands and faces the target, between 5 and 12 it walks, and beyond 12
        // it runs.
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

        canAttack = true;

        if (isInAttack || isDodging)
            return;

        if (fleeing)
        {
            // A retreat ends once the agent is within 2 units of pointToGo on the ground plane or
            // after tiempoFleeing seconds. Until then it faces the flee point and runs.
            if (agentReachedTarget() || Time.time > tiempoFleeingAux + tiempoFleeing)
            {
                tiempoFleeingAux = Mathf.Infinity;
                fleeing = false;
            }
            else
            {
                transform.LookAt(new Vector3(pointToGo.x, transform.position.y, pointToGo.z));
                actualSpeed = runSpeed;
            }

            return;
        }

        if (isDodging)
            return;

        // Outside stopping distance it chases, running when more than half a unit beyond
        // attackDistance; e.g. attackDistance 2 means running beyond 2.5 and walking inside that.
        if (distanceToTarget() > nav.stoppingDistance)
        {
            nav.SetDestination(target.transform.position);
            if (distanceToTarget() > attackDistance + 0.5f)
            {
                actualSpeed = runSpeed;
            }
            else if (distanceToTarget() <= attackDistance + 0.5f)
            {
                actualSpeed = walkSpeed;
            }
        }
        else
            actualSpeed = 0;

        canAttack = false;
        // attack stores the start time and a random length in timeAttackAux and timeAttack. Until
        // they run out, the enemy only turns to face the target.
        if (Time.time > timeAttackAux + timeAttack)
        {
            canAttack = true;
        }
        else
        {
            transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
        }

        if (canAttack)
        {
            // With the default jumpAttackDistance of 3, a distance in (2, 3] gives the jump attack
            // hit1.
            if (canJumpAttack())
            {
                canJumpAttack();
                attack(1);
            }
            else
            {
                if (distanceToTarget() < nav.stoppingDistance)
                {
                    // The int Range gives 0 to 9, so hit2 needs a roll above 5 - level: 4 in 10 at
                    // level 0, 7 in 10 at level 3. Otherwise a roll of 7 to 9 picks the double
                    // dodge and the rest a retreat.
                    if (UnityEngine.Random.Range(0, 10) + level > 5)
                    {
                        attack(2);
                    }
                    else
                    {
                        fleeing = false;
                        if (UnityEngine.Random.Range(0, 10) > 6)
                        {
                            // The double dodge sets a 1 second cooldown and resets dodgeCount,
                            // which setDodging counts against.
                            isDodging = true;
                            doubleDodge = true;
                            timeAttackAux = Time.time;
                            timeAttack = 1f;
                            dodgeCount = 0f;

                            anim.SetTrigger("doubleDodge");
                        }
                        else
                        {
                            float backDistance;
                            float sideOffset;
                            Vector3 fleePoint;
                            RaycastHit hit;
                            // The inverted mask makes the rays hit every layer but layer 23.
                            LayerMask myBlockingLayers = 1 << 23;
                            myBlockingLayers = ~myBlockingLayers;
                            
                            // Up to five random candidates are tried. If every path is blocked the
                            // enemy stays, and since the cooldown was not reset, a later frame
                            // tries again.
                            for (int i = 0; i < 5; i++)
                            {
                                // With the default jumpAttackDistance, a candidate lies 4 to 6
                                // units behind the eyes. The int Range makes the side offset a
                                // whole number from -6 to 5.
                                backDistance = UnityEngine.Random.Range(jumpAttackDistance + 1, jumpAttackDistance + 3);
                                sideOffset = UnityEngine.Random.Range(-6, 6);
                                fleePoint = eyes.transform.position + (eyes.transform.forward * -backDistance) + (eyes.transform.right * sideOffset);
                                
                                NavMeshHit myNavHit;
                                // The point snaps to the nearest Walkable navmesh position within
                                // 6 units; if there is none, the raw point is kept.
                                if (UnityEngine.NavMesh.SamplePosition(fleePoint, out myNavHit, 6, 1 << UnityEngine.NavMesh.GetNavMeshLayerFromName("Walkable")))
                                {
                                    fleePoint = myNavHit.position;
                                }

                                // A candidate is taken only if a ray from the eyes toward it, as
                                // long as the body-to-point distance, hits nothing; a hit just
                                // logs the blocker.
                                if (Physics.Raycast(eyes.transform.position, fleePoint - eyes.transform.position, out hit, Vector3.Distance(transform.position, fleePoint), myBlockingLayers))
                                {
                                    Debug.Log(hit.collider);
                                }
                                else
                                {
                                    fleeing = true;
                                    pointToGo = fleePoint;
                                    nav.SetDestination(pointToGo);
                                    tiempoFleeingAux = Time.time;
                                    break;
                                }
                            }
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Faces the target, fires trigger hitN and starts a cooldown of Range(3 - level, 7 - level)
    /// whole seconds: 3 to 6 at level 0, 1 to 4 at level 2. isInAttack stays set until
    /// setInAttack(0).
    /// </summary>
    public void attack(int hitIndex = 0)
    {
        if (waitForAttackPatrol)
            return;

        isInAttack = true;

        transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
        anim.SetTrigger("hit" + hitIndex);

        canAttack = false;
        timeAttackAux = Time.time;
        timeAttack = UnityEngine.Random.Range(3 - level, 7 - level);
    }

    /// <summary>
    /// Casts 3-unit rays from the eyes. A side move happens only when the ray behind hits something
    /// and at least one side ray is clear; the random pick only changes which side is tested first.
    /// The move goes 3 units right, or left when the right is blocked.
    /// </summary>
    public void dodge()
    {
        RaycastHit hit;
        bool backward = true;
        bool side = true;
        LayerMask myBlockingLayers = 1 << 23;

        myBlockingLayers = ~myBlockingLayers;

        if (Physics.Raycast(eyes.transform.position, eyes.transform.forward * -1, out hit, 3f, myBlockingLayers))
        {
            backward = false;
            Debug.Log(hit.collider);

            if (UnityEngine.Random.Range(0, 2) > 0)
            {
                if (Physics.Raycast(eyes.transform.position, eyes.transform.right * -1, out hit, 3f, myBlockingLayers) &&
                    Physics.Raycast(eyes.transform.position, eyes.transform.right * 1, out hit, 3f, myBlockingLayers))
                {
                    side = false;
                }
            }
            else
            {
                if (Physics.Raycast(eyes.transform.position, eyes.transform.right * 1, out hit, 3f, myBlockingLayers) &&
                    Physics.Raycast(eyes.transform.position, eyes.transform.right * -1, out hit, 3f, myBlockingLayers))
                {
                    side = false;
                }
            }
        }

        if (backward)
        {
        }
        else if (side)
        {
            fleeing = true;
            // Side dodge is carried out as a short flee 3 units to the right, or to the left when the
            // right is blocked.
            pointToGo = transform.position + eyes.transform.right * (Physics.Raycast(eyes.transform.position, eyes.transform.right, out hit, 3f, myBlockingLayers) ? -3f : 3f);
            nav.SetDestination(pointToGo);
            tiempoFleeingAux = Time.time;
        }
    }

    /// <summary>
    /// Reacts only if the target is under 2.5 units away, no attack, dodge or flee is running, and
    /// the eyes turn less than half of fov from the body's forward.
    /// </summary>
    public void playerAttack()
    {
        if (this.distanceToTarget() >= 2.5f)
            return;

        if (isInAttack || isDodging || doubleDodge || fleeing)
            return;
        
        Debug.Log(isInAttack + "||" + isDodging + "||" + doubleDodge + "||" + fleeing);

        angle = Vector3.Angle(transform.forward, eyes.transform.forward);
        if (angle > fov / 2f)
        {
            return;
        }

        // First roll: dodge on roll + level >= 6, which is 4 in 10 at level 0. Otherwise a second
        // roll gives hit2 on >= 7, which is 3 in 10 at level 0.
        if (UnityEngine.Random.Range(0, 10) + level >= 6)
        {
            dodge();
        }
        else if (UnityEngine.Random.Range(0, 10) + level >= 7)
        {
            attack(2);
        }
        else
        {
            Debug.Log("None...");

            anim.SetTrigger("takeDamage");
        }
    }

    public bool canJumpAttack()
    {
        // E.g. with jumpAttackDistance 3, true for distances above 2 and up to 3.
        return (distanceToTarget() <= jumpAttackDistance) && (distanceToTarget() > jumpAttackDistance - 1);
    }

    public override void damage(damageStruct d)
    {
        // Plays the hit reaction, then clears every attack, dodge and flee flag before the base
        // applies damage. An unaware enemy becomes aware, and the hit's parent is passed to
        // changeTargetWhenDamaged.
        timeWaitReceiveDamageAux = Time.time;
        anim.SetTrigger("damage");
        anim.SetTrigger("backToIdle");
        cleanAttack();
        base.damage(d);
        if (!enemieSeen)
            sawEnemie();

        changeTargetWhenDamaged(d.parent);
    }

    public override void Die(GameObject killer = null)
    {
        // The death effect instance is destroyed after 6 seconds.
        GameObject.Destroy(GameObject.Instantiate(targetDeath, transform.position, transform.rotation), 6f);
        base.Die(killer);
    }

    public void setInAttack(int value)
    {
        firstAttack = false;
        isInAttack = (value == 1);
    }

    public void setDodging(int value)
    {
        // During a double dodge, each value of 1 only raises dodgeCount and 0 is ignored, so
        // isDodging stays true. Once dodgeCount is 3, the next call sets isDodging from value and
        // clears doubleDodge.
        if (doubleDodge && dodgeCount < 3)
        {
            if (value == 1)
                dodgeCount += 1;
        }
        else
        {
            isDodging = (value == 1);
            doubleDodge = false;
        }
    }

    public void setCanDamage(int value)
    {
        // Any value above zero shows both kama objects and becomes their force; 0 hides them.
        kamaL.gameObject.SetActive(value > 0);
        kamaR.gameObject.SetActive(value > 0);

        kamaL.force = value;
        kamaR.force = value;
    }

    public void cleanAttack()
    {
        // setDodging(0) can leave isDodging set mid double dodge, so the flags are also cleared
        // directly below.
        setCanDamage(0);
        setInAttack(0);
        setDodging(0);
        isDodging = false;
        doubleDodge = false;
        fleeing = false;
    }

    public bool agentReachedTarget()
    {
        // Height is dropped so slopes do not keep a retreat running; within 2 units counts as
        // arrived.
        Vector3 targetPoint = new Vector3(pointToGo.x, 0, pointToGo.z);
        Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);

        if (Vector3.Distance(pos, targetPoint) < 2f)
            return true;

        return false;
    }
}
