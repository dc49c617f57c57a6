/*
 * Drives one playable character each frame, either from the player's input or, in IA mode, through
 * a NavMesh agent and a small state machine, and either on a side-scrolling 2D path or in free 3D
 * space. Update reads input, moves the CharacterController with a hand-kept vertical speed
 * (vSpeed), picks and outlines a nearby enemy, and fires animator triggers for jump, block, soft
 * and hard attacks. LateUpdate then corrects the grounded animator flags and, with two players,
 * holds them in line on the 2D path. A lunge toward the outlined enemy is started in Update by
 * setting entrarGoingtoPoint or entrarGoingtoPointSelect. It is advanced by goToPointTargeting or
 * goToPointTargetingSelect on later frames and ended by arrival, by losing the enemy, or by a
 * trigger contact with an "enemie" collider. damage and hardDamaged apply hits with blocking,
 * knock-back and slow-motion handling.
 */
using UnityEngine;

public class onionController : basePlayerController
{
	/// <summary>
	/// Time.time when the IA last raised its guard; Update drops the block once Time.time passes
	/// timeBlocking + timeBlockingAux, e.g. a block raised at 10 s with timeBlocking 1 ends after
	/// 11 s.
	/// </summary>
	public float timeBlockingAux;
	public float timeBlocking = 1f;

	/// <summary>
	/// changeSword and ocultaSword show exactly one of the two katanas; only rightHandKatana
	/// carries a damage collider, which setCanDamage switches.
	/// </summary>
	public GameObject rightHandKatana;
	public GameObject leftHandKatana;
	public GameObject sheath;
	/// <summary>
	/// Filled by selectHitTarget only while the stick has input; a hard attack starts a lunge only
	/// when this is non-null, and OnTriggerEnter re-marks the touched enemy only when it is set.
	/// </summary>
	public GameObject selectedTarget;
	/// <summary>
	/// clearAnimator deactivates this and hardMoveEndObject together, and only when both are
	/// assigned; activaDamageHardEnd switches the end object on its own.
	/// </summary>
	public hardMoveOnion hardMoveObject;
	public hardMoveFinishOnion hardMoveEndObject;
    /// <summary>
    /// True while pushing a pedestal in a magic zone; Update then maps vertical input to the
    /// "pushDirection" animator float and rotation rate, and cancelPush clears it.
    /// </summary>
    public bool pushing = false; 
    /// <summary>
    /// Set when a charged hard attack is released; while true Update moves the character forward by
    /// accumulatedForce and blocks turning until the force decays below 10.
    /// </summary>
    public bool sliding;

    public bool rightActive = false;
    /// <summary>
    /// Charge built while "pressedHard" is on: it grows by 100 per second and stops growing once it
    /// reaches 60, then drives the slide distance.
    /// </summary>
    public float accumulatedForce = 0;

    public Vector3 moveVector;
    /// <summary>
    /// Backing field for isBlocking; setCanDamage reads it directly so a blocking character never
    /// gets an active katana collider.
    /// </summary>
    public bool _isBlocking;
    public bool is2DJumping = false;
    /// <summary>
    /// Controller vertical velocity sampled each 2D frame before any Move; the air jump clamps it
    /// to the range -9.8 to 0 and hands it to calculaSaltoAereo.
    /// </summary>
    public float contrarrestarSalto = 0;
    /// <summary>
    /// LateUpdate snaps the x and z position back to this value to hold a two-player pair in line;
    /// Vector3.zero means no position has been stored and disables the snap.
    /// </summary>
    public Vector3 posicionAnterior2D;
    public Quaternion rotacionAnterior2D;
    /// <summary>
    /// Signed 2D horizontal input after the path-end checks; a negative value (moving backward)
    /// also triggers the LateUpdate position lock.
    /// </summary>
    public float velocidadH;
    /// <summary>
    /// Pedestal this character is attached to; reseteaPedestal detaches it and sets it back to
    /// null, and damage and hardDamaged both call that.
    /// </summary>
    public PumpkinTriggerController pedestal_group_collider;

    /// <summary>
    /// Starting far in the past makes Time.time &gt; goToPointTime + goToPointTimeAux true from the
    /// first frame (0 &gt; 0.5 - 100), so no slow-motion window is open before the first attack.
    /// </summary>
    public float goToPointTimeAux = -100;
    /// <summary>
    /// Length in seconds of the window after an attack during which a lunge runs and the animator
    /// plays at 0.1 speed.
    /// </summary>
    public float goToPointTime = .5f;
    public Vector3 goToPointRay = new Vector3();
	
	/// <summary>
	/// Raw 2D axes; h is right minus left, so holding both gives 0 and no movement.
	/// </summary>
	public float hPositive, hNegative, h;


    /// <summary>
    /// Set when an attack starts a lunge; cleared when the goToPointTime window runs out, on
    /// arrival, or by resetGoToPointTargeting.
    /// </summary>
    public bool isGoingToHit = false;
    /// <summary>
    /// Setting the property also pushes the value to the "blocking" animator bool; setting false
    /// returns the katana to the left hand, while setting true leaves the sword as it is.
    /// </summary>
    public bool isBlocking 
	{
		get
		{ 
		return _isBlocking; 
		}
		set
		{
			_isBlocking = value;
			anim.SetBool("blocking",value);
			if(!value)
				changeSword(0);
			
		}
	}
	
	/// <summary>
	/// Spawned as a child of the character, at a fixed local offset, each time a block absorbs a
	/// hit in damage.
	/// </summary>
	public GameObject particleDefense;
    
    public Object soundDefense;

    /// <summary>
    /// Base setup runs first, so mode and agent are available; an IA character starts IDLE with its
    /// NavMesh agent on, and the skin is baseSkin when textureNumber is 0 and proSkin for any other
    /// value.
    /// </summary>
    public override void Start () 
	{
		base.Start();
		if (mode == controllingMode.IA)
		{
			this.state = playerStates.IDLE;
			agent.enabled = true;
			
			
		}
		this.visualMesh.GetComponent<Renderer>().material.mainTexture = (Loader.currentSettings.textureNumber == 0) ? baseSkin : proSkin;
	}
	

	void Update ()
	{
        // The cinematic flag is sent to the animator on every frame, including frames where the
        // gameplay branch below is skipped.
        anim.SetBool("inCinematic",lvlManagerController.isInCinematic);
        if (lvlManagerController.isInCinematic)
        {
            // During a cinematic the axis values are read and discarded; the only lasting effect
            // of this branch is putting the katana in the left hand.
            jInput.GetAxis(Mapper.InputArray[jKeys.UP]);
            jInput.GetAxis(Mapper.InputArray[jKeys.DOWN]);
            jInput.GetAxis(Mapper.InputArray[jKeys.RIGHT]);
            jInput.GetAxis(Mapper.InputArray[jKeys.LEFT]);
            changeSword(0);
        }
        else
        {
            // These checks run on every non-cinematic frame before either the 2D or the 3D
            // movement branch.
            CheckButtonQuads();
            CheckIAAttacking();//IA ATACA
            CheckIAJumping();//IA SALTA
            CheckDyingStates();
            if (gameManager.is2D)//entorno 2D
            {
                if (!is2DDying)
                {
                    jInput.GetAxis(Mapper.InputArray[jKeys.RIGHT]);
                    jInput.GetAxis(Mapper.InputArray[jKeys.LEFT]);
                    // Sampled before this frame's Move calls, so it holds the vertical velocity
                    // produced by the previous frame.
                    contrarrestarSalto = controller.velocity.y;
                    // Turbo stays on while LT is held and is cleared on release; in 2D it doubles
                    // speed.
                    if (jInput.GetKey(Mapper.InputArray[jKeys.LT]))
                        isTurbo = true;
                    if (jInput.GetKeyUp(Mapper.InputArray[jKeys.LT]))
                        isTurbo = false;

                    // Vertical speed is kept between -9.8 and 100; on the ground it is reset to
                    // -9.8 so the controller keeps pressing down onto the floor.
                    vSpeed = Mathf.Clamp(vSpeed, -9.8f, 100);
                    if (controller.isGrounded)
                    {
                        anim.SetBool("isGrounded", true);
                        vSpeed = -9.8f;
                    }
                    // Gravity is applied only above the death line; below it the death check at
                    // the end of this branch takes over.
                    if (transform.position.y > limiteYMuerte)
                        controller.Move(new Vector3(0, vSpeed, 0) * Time.deltaTime);

                    // While hit, the character only sinks at 7 units per second and the rest of
                    // the frame is skipped, including jumping and the death check.
                    if (isInDamage)
                    {
                        controller.Move(new Vector3(0, -7, 0) * Time.deltaTime);
                        return;
                    }

                    hPositive = jInput.GetAxisRaw(Mapper.InputArray[jKeys.RIGHT]);
                    hNegative = jInput.GetAxisRaw(Mapper.InputArray[jKeys.LEFT]);
                    h = hPositive - hNegative;
                    // A change against Hanterior (the last facing, 1 or -1) sets
                    // isCambiandoDireccion, which LateUpdate reads and then clears.
                    if (h != 0)
                    {
                        float direction = h > 0 ? 1 : -1;
                        if (direction != Hanterior)
                            isCambiandoDireccion = true;
                    }
                    // Moving forward faces the next path point; with no next point h is forced to
                    // 0, so the character cannot walk past the end of the route.
                    if (h > 0)
                    {
                        _isHaciaDelante = true;
                        if (direccion2DPosterior != null)
                        {
                            transform.LookAt(direccion2DPosterior);
                            Hanterior = 1;
                        }
                        else
                            h = 0;
                    }
                    else if (h < 0)
                    {
                        _isHaciaDelante = false;
                        if (direccion2DAnterior != null)
                        {
                            transform.LookAt(direccion2DAnterior);
                            Hanterior = -1;
                        }
                        else
                            h = 0;
                    }
                    velocidadH = h;
                    // Only the y and w components are kept, which leaves the character upright and
                    // turning about the vertical axis only.
                    transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
                    // Full stick gives speed 1 and turbo doubles it to 2; the jump below uses half
                    // of this for forward drift.
                    speed = Mathf.Abs(h);
                    if (isTurbo)
                        speed = speed * 2;

                    // enteringGameFromReturn blocks a jump on the frame it is set; Update clears
                    // it at its end.
                    if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A]) && !enteringGameFromReturn)// Saltar
                    {
                        // A ground jump is also allowed within 0.05 s after leaving the ground
                        // when no jump is in progress; for example, walking off a ledge 0.03 s ago
                        // still jumps.
                        if (controller.isGrounded || (timeCanJump2D < 0.05f && !jumping))
                        {
                            // The first jump step is applied immediately, so the character leaves
                            // the ground on the same frame and isGrounded turns false for the
                            // airborne code below.
                            vSpeed = 4;
                            moveDirection = transform.forward * speedInJump * (speed / 2);
                            moveDirection.y = vSpeed;
                            vSpeed += gravedadSalto2D * Time.deltaTime;
                            controller.Move(moveDirection * speedInJump * Time.deltaTime);
                            is2DJumping = true;
                            anim.SetTrigger("jump");
                            if (gameManager.instance.isOnePlayerMode)
                                otherPlayer.anim.SetTrigger("jump");
                            canDoubleJump = true;
                            jumping = true;
                        }
                        else if (canDoubleJump && !jumping)
                        {
                            vSpeed = calculaSaltoAereo(Mathf.Clamp(contrarrestarSalto, -9.8f, 0));
                            isDoubleJumping2D = true;
                            anim.SetTrigger("doubleJump");
                            canDoubleJump = false;
                            jumping = true;
                        }
                        else if (canDoubleJump)
                        {
                            vSpeed = 4;
                            isDoubleJumping2D = true;
                            anim.SetTrigger("doubleJump");
                            canDoubleJump = false;
                            jumping = true;
                        }
                    }

                    // Airborne motion runs in a ground jump, or in an air jump that did not start
                    // from the ground; in the second case vSpeed is divided by 1.1 each frame, so
                    // it decays per frame rather than per second.
                    if ((!controller.isGrounded && is2DJumping) || (isDoubleJumping2D && !is2DJumping))
                    {
                        timeCanJump2D += Time.deltaTime;
                        moveDirection = transform.forward * speedInJump * (speed / 2);
                        if (isDoubleJumping2D && !is2DJumping)
                            vSpeed = vSpeed / 1.1f;
                        moveDirection.y = vSpeed;
                        // Gravity is scaled by 1.7 in two-player mode when permitirDesplazamiento
                        // is off, making jumps shorter there.
                        if (permitirDesplazamiento || gameManager.instance.isOnePlayerMode)
                            vSpeed += gravedadSalto2D * Time.deltaTime;
                        else
                            vSpeed += gravedadSalto2D * 1.7f * Time.deltaTime;
                        controller.Move(moveDirection * speedInJump * Time.deltaTime);
                    }
                    else if (!controller.isGrounded)
                    {
                        timeCanJump2D += Time.deltaTime;
                        if (transform.position.y > limiteYMuerte)
                        {
                            moveDirection = transform.forward * speedInJump * speed;
                            controller.Move(moveDirection * Time.deltaTime);
                        }
                    }

                    // Landing resets the coyote timer and every jump flag; if the animator is
                    // still in a jump or fall state, the pending jump triggers are cleared so they
                    // cannot fire after landing.
                    if (controller.isGrounded)
                    {
                        timeCanJump2D = 0;
                        anim.SetBool("isGrounded", true);
                        isDoubleJumping2D = false;
                        canDoubleJump = true;
                        jumping = false;
                        is2DJumping = false;
                        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                        if (stateInfo.IsName("JUMP") || stateInfo.IsName("DOUBLEJUMP") || stateInfo.IsName("FALLING"))
                        {
                            anim.StopPlayback();
                            anim.SetBool("isGrounded", true);
                            anim.ResetTrigger("jump");
                            anim.ResetTrigger("doubleJump");
                        }
                    }

                    // Dropping below the death line starts Death2D; in two-player mode the partner
                    // is flagged as dying too, so both leave play together.
                    if (transform.position.y < limiteYMuerte)
                    {
                        is2DDying = true;
                        speed = 0;
                        Death2D();
                        if (!gameManager.instance.isOnePlayerMode)
                            otherPlayer.is2DDying = true;
                    }
                }
                else
                {
                    // While dying the character ignores input and sinks at 6 units per second.
                    speed = 0;
                    controller.Move(new Vector3(0, -6, 0) * Time.deltaTime);
                }
            }
            else//entorno 3D
            {
                if (mode == controllingMode.IA)
                {
                    // For the IA, standing on the NavMesh counts as grounded.
                    anim.SetBool("isGrounded", agent.isOnNavMesh);
                    // Ends an IA block once timeBlocking seconds have passed since
                    // timeBlockingAux.
                    if (Time.time > timeBlocking + timeBlockingAux)
                    {

                        anim.SetBool("block", false);
                        if (this.isBlocking)
                        {
                            changeSword(0);
                            setBlocking(0);
                        }
                    }
                    // A hard hit swaps the agent for the CharacterController so hardPushing can
                    // move the body; the return keeps the state machine from running while hit.
                    if (isInDamage)
                    {
                        if (hardpushed_bool)
                        {
                            GetComponent<CharacterController>().enabled = true;
                            agent.enabled = false;
                            hardPushing();
                        }
                        else
                            softPushing();


                        return;
                    }
                    else
                    {
                        // First frame after a hit: sword hidden, combat flags cleared, and control
                        // handed back from the CharacterController to the agent.
                        if (!agent.enabled)
                        {
                            ocultaSword();
                            clearAnimator();
                            agent.enabled = true;
                            GetComponent<CharacterController>().enabled = false;
                        }
                        switch (this.state)
                        {
                            // On landing, the controller is disabled and the agent is switched off
                            // and on before Resume so it plans its path again from the landing
                            // spot.
                            case playerStates.JUMPING:
                                this.speed = 0;
                                if (controller.isGrounded)
                                {
                                    controller.enabled = false;
                                    this.state = playerStates.IDLE;
                                    agent.enabled = false;
                                    agent.enabled = true;//repregunta para moverme
                                    agent.Resume();
                                }
                                break;
                            // With combat active or any enemy counted, control is handed to
                            // combatManager.SetIAAtacking and following is skipped this frame.
                            case playerStates.IDLE:
                                if (mode == controllingMode.IA)
                                {
                                    if (combatManager.instance.isCombatActive || combatManager.cuentaEnemigos() > 0)
                                    {
                                        combatManager.SetIAAtacking();
                                        break;
                                    }
                                }
                                // Following starts at followStopDistance and stops only below half
                                // of it, e.g. with 4 the IA follows from 4 units and idles under
                                // 2, so it does not flicker between states.
                                if (getDistanceToPlayer() >= this.followStopDistance)
                                {
                                    this.state = playerStates.FOLLOWING;
                                }
                                else
                                    speed = 0;

                                break;

                            case playerStates.FOLLOWING:


                                //Si está saltando y yo no, también salto

                                if (jumping)
                                {
                                    moveDirection = transform.forward * speedInJump * 1.5f;
                                    moveDirection.y = vSpeed;
                                    vSpeed += gravity * Time.deltaTime;
                                }
                                else if (otherPlayer.state == playerStates.DYING)
                                {
                                    // The IA speeds toward a downed partner; within 2 units it
                                    // triggers the revive animation once, clearing haveToHelp so
                                    // the trigger is not repeated while the partner has no life
                                    // left.
                                    if (getDistanceToPlayer() > distanceToHelp)
                                        speed = Mathf.Lerp(speed, 1, Time.deltaTime * 5);
                                    if (getDistanceToPlayer() < 2)
                                    {
                                        kunaiEnabled = false;
                                        if (otherPlayer.haveToHelp && allowHelpAnim)
                                        {
                                            otherPlayer.haveToHelp = false;
                                            if (!isGettingUpOther && otherPlayer.actualLife <= 0)
                                            {
                                                anim.SetTrigger("iaGettingUp");
                                                isGettingUpOther = true;
                                            }
                                        }
                                        else
                                        {
                                            anim.ResetTrigger("iaGettingUp");
                                        }
                                    }
                                }
                                else if (getDistanceToPlayer() < followStopDistance / 2)
                                {	//Si estoy cerca, me vuelvo IDLE
                                    this.state = playerStates.IDLE;
                                    speed = 0;
                                }
                                if (controller.isGrounded)
                                    jumping = false;
                                break;

                            case playerStates.ATTACKING:
                                // In LEVEL01 the IA does not attack until three enemies have been
                                // killed; it goes back to following and skips the rest of the
                                // frame.
                                if (Application.loadedLevelName == "LEVEL01" && enemiesCount.enemiesKilled() < 3)//la IA no ataca a los enemigos si el player no ha matado antes a 3
                                {
                                    state = playerStates.FOLLOWING;
                                    return;
                                }

                                // With no target it asks for one; if none is free it falls back to
                                // IDLE with attacking disabled.
                                if (targetEnemie == null)
                                {
                                    targetEnemie = selectEnemieTarget(true);
                                    combatManager.SetIAAtacking();
                                    if (targetEnemie == null)//no hay enemigos disponibles a los que asignarme como objetivo
                                    {
                                        state = playerStates.IDLE;
                                        allowAttack = false;
                                    }
                                }
                                else//tengo un target enemigo asignado para atacar
                                {
                                    // Attack range is offsetAttack + enemyTargetRadius, e.g. 1 +
                                    // 0.5 = 1.5; farther away speed eases toward 1, closer it
                                    // eases toward 0, and attacking is allowed only once speed
                                    // drops under 0.2. At exactly the range neither branch runs
                                    // and the previous values stay.
                                    float requiredDistance = offsetAttack + enemyTargetRadius;
                                    float distanceToEnemie = Vector3.Distance(this.transform.position, targetEnemie.transform.position);
                                    if (distanceToEnemie > requiredDistance)//no estoy cerca del enemigo con que puedo atacar
                                    {
                                        speed = Mathf.Lerp(speed, 1, Time.deltaTime);
                                        allowAttack = false;

                                    }
                                    else if (distanceToEnemie < requiredDistance)//estoy cerca del enemigo, 
                                    {
                                        speed = Mathf.Lerp(speed, 0, Time.deltaTime);
                                        allowAttack = false;
                                        if (speed < 0.2f)
                                        {
                                            allowAttack = true;
                                            speed = 0;
                                        }
                                    }
                                }

                                break;
                            case playerStates.WAIT:
                                break;//no hago nada, espero a otro metodo que me reaivite
                            case playerStates.DIE:
                            case playerStates.DYING:
                                // A downed IA only falls; if the partner is down as well, noDeath
                                // is cleared on the level manager.
                                controller.Move(Physics.gravity * Time.deltaTime);
                                //No puedo hacer nada, solo debes esperar hasta que otro player te reviva
                                if (otherPlayer.state == playerStates.DIE || otherPlayer.state == playerStates.DYING)
                                {
                                    Debug.Log("he muerto");
                                    lvlManagerController.noDeath = false;
                                }
                                break;
                        }
                    }
                }

                if (mode == controllingMode.controlled)
                {
                    // A target whose GameObject has been deactivated is dropped before any input
                    // is handled.
                    if (enemigoTarget != null)
                    {
                        if (!enemigoTarget.activeSelf)
                        {
                            enemigoTarget = null;
                        }
                    }
                    // During a lunge the character is pushed down at 30 units per second to stay
                    // grounded, and input is skipped until the lunge method clears the flag.
                    if (entrarGoingtoPoint)
                    {
                        controller.Move(new Vector3(0, -30, 0) * Time.deltaTime);
                        goToPointTargeting();
                        return;
                    }
                    else if (entrarGoingtoPointSelect)
                    {
                        controller.Move(new Vector3(0,-30,0) * Time.deltaTime);
                        goToPointTargetingSelect();
                        return;
                    }
                    else
                    {
                        // A dying controlled character only falls under Physics.gravity and takes
                        // no input.
                        if (state == playerStates.DYING || state == playerStates.DIE)
                        {
                            controller.Move(Physics.gravity * Time.deltaTime);
                            return;
                        }
                        else
                        {
                            //SIEMPRE Aplicale GRAVEDAD

                            controller.Move(new Vector3(0, vSpeed, 0) * Time.deltaTime);

                            // Button handling runs only when the key map has entries.
                            if (Mapper.InputArray.Length > 0)
                            {
                                if (jInput.GetKey(Mapper.InputArray[jKeys.LT]))
                                    isTurbo = true;
                                if (jInput.GetKeyUp(Mapper.InputArray[jKeys.LT]))
                                    isTurbo = false;

                                // Raising the guard needs the ground and no magic zone; resetting
                                // the hit triggers keeps a queued attack from playing out of the
                                // block.
                                if (jInput.GetKeyDown(Mapper.InputArray[jKeys.B]) && checkAllowAction("B") && !isInDamage)//B
                                {
                                    anim.SetBool("block", true);
                                    anim.ResetTrigger("hitsoft");
                                    anim.ResetTrigger("hithard");
                                    setBlocking(1);
                                    print("saca");
                                }
                                // Releasing B drops the guard without the checkAllowAction test,
                                // so a block can always be ended.
                                if (jInput.GetKeyUp(Mapper.InputArray[jKeys.B]) && !isInDamage)
                                {
                                    anim.SetBool("block", false);
                                    if (this.isBlocking)
                                        changeSword(0);
                                    setBlocking(0);
                                    print("oculta");
                                }
                                // Letting go of Y while charging ends the charge; if the hard
                                // attack is allowed, the slide starts with target change and
                                // rotation locked.
                                if (!jInput.GetKey(Mapper.InputArray[jKeys.Y]) && !isInDamage && anim.GetBool("pressedHard"))
                                {
                                    anim.SetBool("pressedHard", false);
                                    anim.ResetTrigger("hithard");
                                    if (checkAllowAction("YCARGA"))
                                    {
                                        sliding = true;
                                        setCanChangeTarget(0);
                                        setCanRotate(0);

                                    }
                                }


                                if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A]) && !isInDamage && !enteringGameFromReturn)// Saltar
                                {
                                    //Salto con doble salto si esta en el suelo y si no esta en ninguna zona magica
                                    if (controller.isGrounded)
                                    {
                                        // In a pull zone the character snaps to the pull pose and
                                        // starts pulling; if both buttons of the pull quad are
                                        // already active, only the refusal sound plays.
                                        if (isInPullZone)
                                        {
                                            if (checkAllowAction("A") && combatManager.puedoActivarMecanismos() && !pulling)
                                            {
                                                if (!pullObject.quadBtn.bothBtnsActive())
                                                {
                                                    this.transform.position = positionForPull;
                                                    this.transform.rotation = rotationForPull;
                                                    anim.SetTrigger("pull");
                                                    pulling = true;
                                                }
                                                else
                                                {
                                                    playFx((Resources.Load("Audio/noChangePlayer")));
                                                }
                                            }
                                        }
                                        else if (isInMagicZone && combatManager.puedoActivarMecanismos() && !pushing)
                                        {	//si está en una zona de misión, no puede saltar
                                            if (checkAllowAction("A"))
                                            {
                                                speed = 0;
                                                anim.Play("IDLE");
                                                anim.SetTrigger("push");
                                                pushing = true;//para que no pueda pasar al estado de atacar cuando le de al botón Y
                                                anim.SetBool("pushing", pushing);
                                                pedestal_group_collider.taked();
                                            }
                                        }

                                        else if (!isInMagicZone && !isInPullZone && !isRepulsed && checkAllowAction("A"))
                                        {
                                            moveDirection = transform.forward * speedInJump * speed;
                                            moveDirection.y = vSpeed;
                                            vSpeed += gravity * Time.deltaTime;
                                            controller.Move(moveDirection * speedInJump * Time.deltaTime);
                                            vSpeed = jumpSpeed;
                                            anim.SetTrigger("jump");
                                            canDoubleJump = true;
                                            jumping = true;
                                        }
                                    }
                                    else if (canDoubleJump && !isRepulsed)
                                    {
                                        vSpeed = jumpSpeed * 1.5f;
                                        anim.SetTrigger("doubleJump");
                                        canDoubleJump = false;
                                        jumping = true;
                                    }
                                }//Saltar
                                // Releasing B also ends any push and releases the pedestal.
                                if (jInput.GetButtonUp(Mapper.InputArray[jKeys.B]))
                                {
                                    cancelPush();
                                    if (pedestal_group_collider != null)
                                        pedestal_group_collider.released();
                                }
                            }
                            // Smoothed axes combined as forward minus back (vr) and right minus
                            // left (hr).
                            float v = jInput.GetAxis(Mapper.InputArray[jKeys.UP]);
                            float vb = jInput.GetAxis(Mapper.InputArray[jKeys.DOWN]);
                            float vr = v - vb;
                            float h = jInput.GetAxis(Mapper.InputArray[jKeys.RIGHT]);
                            float hb = jInput.GetAxis(Mapper.InputArray[jKeys.LEFT]);
                            float hr = h - hb;

                            // While hit the character is moved only by the push handlers, and the
                            // rest of the frame is skipped.
                            if (isInDamage)
                            {
                                if (hardpushed_bool)
                                    hardPushing();
                                else
                                    softPushing();
                                return;
                            }
                            else
                            {
                                // While pushing, forward input pushes and backward input pulls;
                                // pulling turns the character more slowly (0.1 against 0.5).
                                if (pushing)
                                {
                                    if (vr > 0)
                                    {
                                        anim.SetFloat("pushDirection", 1);
                                        anim.SetBool("pushingIdle", false);
                                        rotationSpeed = 0.5f;
                                    }
                                    else if (vr < 0)
                                    {
                                        anim.SetFloat("pushDirection", -1);
                                        anim.SetBool("pushingIdle", false);
                                        rotationSpeed = 0.1f;
                                    }
                                    else
                                    {
                                        anim.SetBool("pushingIdle", true);
                                        rotationSpeed = 0.5f;
                                    }
                                }
                                // With turbo and input, speed is |hr| + |vr| + 1, so full forward
                                // gives 2 and a full diagonal gives 3; without turbo the sum is
                                // clamped to 0..1 and no input gives 0.
                                if (isTurbo)
                                {
                                    if (vr != 0 || hr != 0)
                                    {
                                        if (Mathf.Abs(hr) + Mathf.Abs(vr) != 0)//distingue si ha habido input para hacer las normalizaciones del input
                                            speed = Mathf.Abs(hr) + Mathf.Abs(vr) + 1;

                                    }
                                    else
                                        speed = Mathf.Clamp(Mathf.Abs(hr) + Mathf.Abs(vr), 0, 1);
                                }
                                else
                                {
                                    speed = Mathf.Clamp(Mathf.Abs(hr) + Mathf.Abs(vr), 0, 1);
                                }
                                if (lvlManagerController.isInCinematic)
                                {
                                    speed = 0;
                                    changeSword(0);
                                }

                                // rotEuler.y becomes the world yaw of the camera-relative stick
                                // direction, e.g. camera yaw 30 and stick forward: rot yaw 30,
                                // rotFwd yaw 60, DeltaAngle(60, 30) = -30, so yaw 30; rayTarget is
                                // aimed that way for target selection.
                                if (vr != 0 || hr != 0)
                                {
                                    rot = Quaternion.LookRotation(usingCamera.transform.forward * vr + usingCamera.transform.right * hr);
                                    rot.x = 0;
                                    rot.z = 0;
                                    rotFwd = rot * usingCamera.transform.forward;
                                    angleA = Mathf.Atan2(rotFwd.x, rotFwd.z) * Mathf.Rad2Deg;
                                    angleB = Mathf.Atan2(usingCamera.transform.forward.x, usingCamera.transform.forward.z) * Mathf.Rad2Deg;
                                    angleDiff = Mathf.DeltaAngle(angleA, angleB);
                                    rotEuler = Vector3.zero;
                                    rotEuler.y = angleDiff * -1;
                                    rayTarget.transform.rotation = Quaternion.Euler(rotEuler);
                                }
                                else
                                {
                                    // With no input the selection probe points the way the
                                    // character already faces.
                                    rayTarget.transform.rotation = transform.rotation;
                                }
                                Debug.DrawLine(rayTarget.transform.position, rayTarget.transform.position + rayTarget.transform.forward * 50, Color.blue);
                                // The character turns only above 0.2 speed and not while sliding;
                                // rotationSpeed sets how fast it blends toward the stick
                                // direction.
                                if (speed > 0.2f && !sliding)
                                {
                                    if(canRotate)
                                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotEuler), Time.deltaTime * rotationSpeed);

                                    pointer.transform.rotation = rot;
                                    Debug.DrawRay(pointer.transform.position, pointer.transform.forward * 6, Color.green);
                                }

                                // A target farther than reachDistance is dropped.
                                if (enemigoTarget != null && Vector3.Distance(transform.position, enemigoTarget.transform.position) > reachDistance)
                                {
                                    enemigoTarget = null;
                                }


                                float v2 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.UP]);
                                float vb2 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.DOWN]);
                                float vr2 = v - vb;
                                float h2 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.RIGHT]);
                                float hb2 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.LEFT]);
                                float hr2 = h - hb;

                                // Standing still selects the enemy closest in angle within 2
                                // units; moving hands selection to selectHitTarget.
                                if (vr2 == 0 && hr2 == 0)
                                {
                                    CheckSelectorProximidad();
                                }
                                else
                                {
				
                                    selectedTarget = selectHitTarget();
                                }

                                // An outlined enemy whose GameObject was deactivated is unmarked
                                // and forgotten.
                                if (enemigoMaterial == null || !enemigoMaterial.gameObject.activeSelf)
                                {
                                    if (enemigoMaterial != null)
                                    {
                                        enemigoMaterial.isSeleccionado = false;
                                    }
                                    enemigoMaterial = null;
                                }

                                // Airborne motion: forward at the current speed with gravity
                                // accumulating in vSpeed.
                                if (!controller.isGrounded)
                                {
                                    moveDirection = transform.forward * speedInJump * speed;
                                    moveDirection.y = vSpeed;
                                    vSpeed += gravity * Time.deltaTime;
                                    controller.Move(moveDirection * speedInJump * Time.deltaTime);
                                }
                                // Charging needs levelStageInicio above 4; at 60 fps each frame
                                // adds about 1.67, so the force stops just at or above 60.
                                if (anim.GetBool("pressedHard") && accumulatedForce < 60 && gameManager.instance.levelStageInicio > 4)
                                {
                                    accumulatedForce += Time.deltaTime * 100;
                                }
                                // The slide moves accumulatedForce units per second and decays it
                                // by about 5 × deltaTime per frame; from 60 at 60 fps it falls
                                // under 10 in about 21 frames (0.35 s), then the hard hit
                                // triggers.
                                if (sliding)
                                {
                                    if (accumulatedForce != 0)
                                    {
                                        moveDirection = transform.forward * accumulatedForce;
                                        controller.Move(moveDirection * Time.deltaTime);
                                    }
                                    accumulatedForce = Mathf.Lerp(accumulatedForce, 0, Time.deltaTime * 5);
                                    if (accumulatedForce < 10)
                                    {
                                        sliding = false;
                                        accumulatedForce = 0;
                                        anim.SetTrigger("hithard");
                                    }
                                }

                                //KEYBOARD INPUT Combo
                                if (!isInDamage)
                                {
                                    if (jInput.GetKeyDown(Mapper.InputArray[jKeys.X]))
                                    {
                                        // When help is allowed, X revives the partner instead of
                                        // attacking; it needs the ground and sets the partner's
                                        // actualDyingTime to 100.
                                        if (allowHelp && allowHelpAnim)
                                        {
                                            if (controller.isGrounded)
                                            {
                                                kunaiEnabled = false;
                                                anim.SetTrigger("iaGettingUp");
                                                allowHelpAnim = false;
                                                otherPlayer.actualDyingTime = 100;
                                            }
                                        }
                                        else
                                        {
                                            // A soft attack locks target and rotation; a far
                                            // target (over 2 units) with stick input starts a
                                            // lunge, a marked target with no input starts a
                                            // select-lunge facing it, and a near target with input
                                            // starts neither.
                                            if (checkAllowAction("X") && this.IsCanContinueCombo)
                                            {
                                                this.setCanChangeTarget(0);
                                                this.setCanRotate(0);

                                                if (enemigoTarget)
                                                {
                                                    if (Vector3.Distance(enemigoTarget.transform.position, transform.position) > 2)
                                                    {//Player hits a enemy far
                                                        if (vr != 0 || hr != 0)
                                                        {

                                                            movingToHit = true;
                                                            this.inCombo = true;
                                                            entrarGoingtoPoint = true;
                                                            isGoingToHit = true;

                                                        }
                                                    }
                                                    if (enemigoMaterial != null && vr == 0 && hr == 0 && !isRepulsed)
                                                    { //player hit and its close to the enemy and it marked on map
                                                        this.transform.LookAt(new Vector3(enemigoTarget.transform.position.x, transform.position.y, enemigoTarget.transform.position.z));
                                                        this.inCombo = true;
                                                        entrarGoingtoPointSelect = true;
                                                        isGoingToHit = true;

                                                    }
                                                }
                                                anim.SetTrigger("hitsoft");
                                                // Restarting goToPointTimeAux opens the slow-motion
                                                // and lunge window for goToPointTime seconds.
                                                goToPointTimeAux = Time.time;

                                            }
                                        }
                                    }

                                    if (jInput.GetKeyDown(Mapper.InputArray[jKeys.Y]) && checkAllowAction("Y") && !isRepulsed && this.IsCanContinueCombo)//ataque duro
                                    {
                                        this.setCanChangeTarget(0);
                                        this.setCanRotate(0);
                                        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                                        // A hard attack lunges only mid-animation (not IDLE or
                                        // MOVING), with a target beyond 2 units, stick input,
                                        // isCanMoveTargeting set and a selectedTarget present.
                                        if (enemigoTarget != null && !stateInfo.IsName("IDLE") && !stateInfo.IsName("MOVING") && Vector3.Distance(enemigoTarget.transform.position, transform.position) > 2)
                                        {
                                            if (vr != 0 || hr != 0)//player fuerza input
                                            {
                                                if (this.isCanMoveTargeting)
                                                {
                                                    movingToHit = true;
                                                    if (movingToHit && selectedTarget != null)
                                                    {
                                                        entrarGoingtoPoint = true;
                                                        isGoingToHit = true;
                                                    }
                                                }

                                            }
                                        }

                                        // Inside a combo the hard hit fires at once and cancels
                                        // any slide; outside one it starts a charge and re-enables
                                        // target change and rotation so the player can aim while
                                        // charging.
                                        if (anim.GetBool("inCombo"))
                                        {
                                            goToPointTimeAux = Time.time;
                                            anim.SetTrigger("hithard");
                                            sliding = false;
                                        }
                                        else if (!sliding)
                                        {
                                            anim.SetTrigger("hithard");
                                            anim.SetBool("pressedHard", true);
                                            this.setCanChangeTarget(1);
                                            this.setCanRotate(1);
                                        }
                                        // The charge always starts from zero on a new Y press.
                                        accumulatedForce = 0;

                                    }
                                }
                            }
                        }

                    }
                }
            }
            //ANIM BOOL SETTING
            if (mode == controllingMode.controlled)
            {
                // The grounded bool follows the controller for a human player and the NavMesh for
                // the IA.
                anim.SetBool("isGrounded", controller.isGrounded);
            }
            if (mode == controllingMode.IA)
            {
                anim.SetBool("isGrounded", agent.isOnNavMesh);
            }

            // A soft push moves the body until timePushAux and eases its force toward zero each
            // frame.
            if (pushed_bool && Time.time < timePushAux)
            {
                controller.Move(pushDirection * Time.deltaTime);
                pushDirection = Vector3.Lerp(pushDirection, Vector3.zero, Time.deltaTime);

            }
            else
            {
                pushed_bool = false;
            }

            // Once the attack window has passed, normal animation speed is restored.
            if (Time.time > goToPointTime + goToPointTimeAux)
            {
                anim.speed = 1;
                isGoingToHit = false;
            }
            // Cleared here, after both input branches; the early returns above leave it set until
            // a frame reaches this line.
            enteringGameFromReturn = false;


        }
		
	}

    /// <summary>
    /// Unmarks the previous enemy by restoring the original material on its children tagged
    /// "PintarOutline", then scans layer 9 (mask 1 &lt;&lt; 9) within 2 units and picks the
    /// collider whose direction has the smallest angle to rayTarget; starting at 360 makes the
    /// first collider always win. Only the first tagged child of the winner is outlined with
    /// materialSelector carrying the enemy's own texture.
    /// </summary>
    void CheckSelectorProximidad()//se llama si no tiene input el player
    {
        enemigoTarget = null;//reseteas el objetivo con el que estás hacer synergy
                             //Guardas el objeto que has marcado anteriormente en una cache, para que si en un futuro apuntas a un target diferente, este last target marcao, se desmarque haciendo la inversa de la operacion.
        if (enemigoMaterial != null)
        {
            foreach (Transform child in enemigoMaterial.gameObject.transform)
            {

                if (child.tag == "PintarOutline")
                {
                    child.GetComponent<Renderer>().material = enemigoMaterial.materialOriginal;
                    child.parent.GetComponent<IABase>().pjSelecciona = null;

                }
            }
            enemigoMaterial.isSeleccionado = false;
            enemigoMaterial = null;
        }
        layerMask = 1 << 9;//Asigna el layer para que solo detecte a los enemigos.
        Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 2, layerMask);//detecta los enemigos cercanos a el jugador mediante un "sensor" que solo detecta los collider en los que esta contenido layerMask
        float maxangle = 360;//probamos "con miras" a la esfera de deteccion a ver si tenemos un target muy orientado hacia aqui
        GameObject target = null;//MUY UTIL HACER DISTINCION. PARA EL SELECTOR.para saber a quien estas apuntando (MIRANDO)
        bool anyTarget = false;
        foreach (Collider col in hitColliders)
        {
            // The pointer is aimed at each collider in turn to measure its angle, so after the
            // loop it faces the last collider checked.
            pointer.transform.LookAt(col.transform.position);
            if (col.gameObject.layer == 9)//TODO LO QUE TENGA UN COLLIDER DENTRO DE EsferaDeteccion y pertenezca a un objeto denominado Enemigo.
            {
                float angle = Vector3.Angle(pointer.transform.forward, rayTarget.transform.forward);
                if (angle < maxangle)
                {
                    pointer.transform.LookAt(col.transform.position);
                    maxangle = angle;
                    target = col.gameObject;
                    enemigoTarget = col.gameObject;
                    anyTarget = true;
                }
            }
        }
        if (enemigoTarget != null)
        {//enemigo target tiene que devolverme al pj con el q estoy sincronizado con el outline del seleccionado.
            foreach (Transform child in enemigoTarget.gameObject.transform)
            {
                if (child.tag == "PintarOutline")
                {//un enemigo dentro de un particular objeto

                    materialSelector.SetTexture("_MainTex", child.parent.GetComponent<IABase>().materialOriginal.mainTexture);
                    child.GetComponent<Renderer>().material = materialSelector;
                    child.parent.GetComponent<IABase>().isSeleccionado = true;
                    child.parent.GetComponent<IABase>().pjSelecciona = this;
                    enemigoMaterial = child.parent.GetComponent<IABase>();
                    break;
                }
            }


        }
    }

    /// <summary>
    /// Clears turbo and speed and resets vSpeed to the ground value, so movement restarts from rest
    /// once the hit ends.
    /// </summary>
    void softPushing()
	{
		controller.Move(new Vector3(0,-7,0) * Time.deltaTime);//7 y no 9 para q no de saltitos a nivel de suelo cuando chocamos con un enemigo
		isTurbo = false;
		speed = 0;
		vSpeed = -9.8f;
	
	}
	/// <summary>
	/// Applies gravity and then the hard push; the push decays toward zero at rate 10 only while
	/// braking is set, otherwise it keeps its full strength.
	/// </summary>
	void hardPushing()
	{
		if(hardpushed_bool)
		{

				controller.Move(new Vector3(0,-9.8f,0) * Time.deltaTime);
				isTurbo = false;
				controller.Move(pushDirection*Time.deltaTime);
			if(braking)
				pushDirection = Vector3.Lerp(pushDirection,Vector3.zero,Time.deltaTime*10);
				speed = 0;
				vSpeed = -9.8f;
					
		
		}
	}
		
	void LateUpdate()
	{
		
		// && binds tighter than ||, so this reads as (controlled and grounded) or (IA and on the
		// NavMesh).
		if(mode == controllingMode.controlled && controller.isGrounded || mode == controllingMode.IA && agent.isOnNavMesh)
		{
			anim.SetBool("isGrounded",true);
			anim.ResetTrigger("cancelaFalling");
			anim.ResetTrigger("cancelPush");
			this.jumping = false;
			AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
			// Leftover jump triggers are cleared when landing in a jump or fall state, as the 2D
			// branch of Update also does.
			if(stateInfo.IsName("JUMP") || stateInfo.IsName("DOUBLEJUMP") || stateInfo.IsName("FALLING"))
			{
				anim.StopPlayback();
				anim.SetBool("isGrounded",true);
				anim.ResetTrigger("jump");
				anim.ResetTrigger("doubleJump");
			}

		}
		
		//Code for bloking players in line in block map
		if(!gameManager.instance.isOnePlayerMode)
		{
			if(!is2DDying)
			{
				// In two-player mode without permitirDesplazamiento, a character at least as far
				// from the world origin as its partner, or moving backward, is held at its stored
				// x and z; when turning it is nudged forward at 5 units per second instead. This
				// runs whenever two-player mode is on, not only in 2D.
				if(!permitirDesplazamiento && posicionAnterior2D != Vector3.zero && (transform.position.magnitude >= otherPlayer.transform.position.magnitude || velocidadH < 0))
				{
					if(!isCambiandoDireccion)
						transform.position = new Vector3(posicionAnterior2D.x,transform.position.y,posicionAnterior2D.z);
					else
					{
						controller.Move(transform.forward * 5 * Time.deltaTime);
					}
				}
			}
			// Cleared every frame so a direction change only affects the frame it was detected in.
			isCambiandoDireccion = false;
		}	
		
		
	}
	/// <summary>
	/// Setting goToPointTimeAux to 0 closes the attack window as soon as Time.time exceeds
	/// goToPointTime, and both lunge flags are cleared.
	/// </summary>
	public void resetGoToPointTargeting()		
	{
		anim.speed = 1;
		goToPointTimeAux = 0;

		isGoingToHit = false;
		entrarGoingtoPoint = false;
		entrarGoingtoPointSelect = false;
	}
    /// <summary>
    /// While an outlined enemy exists, the first goToPointTime seconds slow the animator to 0.1 and
    /// move the body 20 units per second along the normalized full 3D direction to the enemy; the
    /// lunge ends within 0.5 units measured on the ground plane. entrarGoingtoPoint is cleared only
    /// on arrival, when the enemy is gone, or by the trigger handlers.
    /// </summary>
    public void goToPointTargeting()
    {
        if (enemigoMaterial != null)//check si aun hay enemigo matchado con target. hasta q encuentre un collider
        {
            if (Time.time > goToPointTime + goToPointTimeAux)
            {
                anim.speed = 1;

                isGoingToHit = false;
                isTurbo = false;
            }
            else
            {
                anim.speed = .1f;
            }

            if (isGoingToHit)
            {
                isGoingToHit = true;
                goToPointRay = enemigoMaterial.transform.position - transform.position;
                goToPointRay = goToPointRay.normalized;
                transform.LookAt(new Vector3(enemigoMaterial.transform.position.x, transform.position.y, enemigoMaterial.transform.position.z));
                controller.Move(goToPointRay * 20 * Time.deltaTime);

                Vector3 enemyPositionWithoutY = new Vector3(enemigoMaterial.transform.position.x, 0, enemigoMaterial.transform.position.z);
                Vector3 playerPositionWithoutY = new Vector3(transform.position.x, 0, transform.position.z);
                if (Vector3.Distance(enemyPositionWithoutY, playerPositionWithoutY) < 0.5f)
                {
                    movingToHit = false;
                    entrarGoingtoPoint = false;
                    goToPointRay = Vector3.zero;
                    // canMoveTargeting restarts goToPointTimeAux, and the reset right after sets
                    // it back to 0, so this order leaves the window closed.
                    canMoveTargeting(0);
                    resetGoToPointTargeting();
                    isTurbo = false;
                }
            }
        }
        else
        {
            anim.speed = 1;

            movingToHit = false;
            goToPointRay = Vector3.zero;
            isGoingToHit = false;
            entrarGoingtoPoint = false;
            isTurbo = false;
        }
    }
    /// <summary>
    /// Same flow as goToPointTargeting, but the body moves along its own forward at 10 units per
    /// second after facing the enemy, and it stops within 1.5 units on the ground plane.
    /// </summary>
    public void goToPointTargetingSelect()
    {
        if (enemigoMaterial != null)//check si aun hay enemigo matchado con target. hasta q encuentre un collider
        {
            if (Time.time > goToPointTime + goToPointTimeAux)
            {
                anim.speed = 1;

                isGoingToHit = false;
                isTurbo = false;
            }
            else
            {
                anim.speed = .1f;
            }

            if (isGoingToHit)
            {
                isGoingToHit = true;
                goToPointRay = enemigoMaterial.transform.position - transform.position;
                goToPointRay = goToPointRay.normalized;
                transform.LookAt(new Vector3(enemigoMaterial.transform.position.x, transform.position.y, enemigoMaterial.transform.position.z));
                controller.Move(transform.forward * 10 * Time.deltaTime);

                Vector3 enemyPositionWithoutY = new Vector3(enemigoMaterial.transform.position.x, 0, enemigoMaterial.transform.position.z);
                Vector3 playerPositionWithoutY = new Vector3(transform.position.x, 0, transform.position.z);
                {
                    if (Vector3.Distance(enemyPositionWithoutY, playerPositionWithoutY) < 1.5f)
                    {
                        movingToHit = false;
                        entrarGoingtoPointSelect = false;
                        goToPointRay = Vector3.zero;
                        canMoveTargeting(0);
                        resetGoToPointTargeting();
                        isTurbo = false;
                    }
                }
            }
        }
        else
        {
            anim.speed = 1;

            movingToHit = false;
            goToPointRay = Vector3.zero;
            isGoingToHit = false;
            entrarGoingtoPointSelect = false;
            isTurbo = false;
        }
    }
	/// <summary>
	/// Any contact with an "enemie" collider during a lunge ends it on the spot; the contact is
	/// always passed on to MyOnTriggerStay.
	/// </summary>
	void OnTriggerStay(Collider other) {
		
		if(entrarGoingtoPoint ||  entrarGoingtoPointSelect)
		{
			if(other.gameObject.tag == "enemie")
			{
				movingToHit = false;
				entrarGoingtoPoint = false;
					entrarGoingtoPointSelect = false;
				goToPointRay = Vector3.zero;		
				canMoveTargeting(0);
				resetGoToPointTargeting();
				isTurbo = false;
			}
		}
			
		MyOnTriggerStay(other);
	}
	/// <summary>
	/// Ends a lunge on contact with an "enemie" collider and moves the outline to the enemy
	/// actually touched. Touching a "platform" on layer 12 ends the hit state, and every contact is
	/// passed on to MyOnTriggerEnter.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		if(entrarGoingtoPoint ||  entrarGoingtoPointSelect)
		{
			if(other.gameObject.tag == "enemie")
			{
				movingToHit = false;
				entrarGoingtoPoint = false;
					entrarGoingtoPointSelect = false;
				
				goToPointRay = Vector3.zero;		
				canMoveTargeting(0);
				resetGoToPointTargeting();
				isTurbo = false;
				if(selectedTarget != null)//el transform del collider es diferente al del MonoBehaivourScript.
				{
					// Any exception in the re-marking, such as from a null enemigoMaterial or a
					// missing IABase, is caught and the rest of the re-marking is skipped.
					try
			    	{
						if(other.gameObject == enemigoMaterial.gameObject)
						{
							transform.LookAt(other.transform);
						}
						else//estoy colisionando con otro que no tiene la pekena marca asignada, necesito reasignarlo
						{
								foreach (Transform child in enemigoTarget.transform)
								{
				
									if (child.tag == "PintarOutline")
									{
										// Only an outline set by this character is removed, so an
										// enemy marked by the partner keeps its marker.
										if(child.parent.GetComponent<IABase>().pjSelecciona == this)
										{
											child.GetComponent<Renderer>().material = child.parent.GetComponent<IABase>().materialOriginal;
											child.parent.GetComponent<IABase>().isSeleccionado = false;
											child.parent.GetComponent<IABase>().pjSelecciona = null;
											enemigoMaterial = null;
										}
									}
								}
								foreach (Transform child in other.gameObject.transform)
								{
				
									if (child.tag == "PintarOutline")
									{
										materialSelector.SetTexture("_MainTex", child.parent.GetComponent<IABase>().materialOriginal.mainTexture);
										child.GetComponent<Renderer>().material = materialSelector;//Aqui cambiamos a material de selector.	
										child.parent.GetComponent<IABase>().isSeleccionado = true;
										child.parent.GetComponent<IABase>().pjSelecciona = this;
										enemigoMaterial = child.parent.GetComponent<IABase>();
										// delayMarcadorAux records when the new marker's delay
										// ends, measured from this contact.
										delayMarcadorAux = Time.time + delayMarcador;

									}
									
								}
								enemigoTarget = other.gameObject;
								// A repulsed character keeps its facing instead of turning toward
								// the new target.
								if(!isRepulsed)//si he sido empujado no rotes
								transform.LookAt(new Vector3(enemigoTarget.transform.position.x,transform.position.y,enemigoTarget.transform.position.z));
						}
				

					}catch{}
				}	
			}
		}
		if(other.gameObject.tag == "platform" && other.gameObject.layer == 12)
		{
			resetInDamage();	
		}
		
		MyOnTriggerEnter(other);
	}

    /// <summary>
    /// rotationSpeed goes back to 50 because the push code lowers it to 0.5 or 0.1.
    /// </summary>
    public void cancelPush()
    {
        anim.SetTrigger("cancelPush");
        pushing = false;
        anim.SetBool("pushing", pushing);
        rotationSpeed = 50;
    }
    /// <summary>
    /// Detaches this character from its pedestal, makes the pedestal's parent collider solid again,
    /// and ends any push in progress.
    /// </summary>
    public void reseteaPedestal()
    {
        if (pedestal_group_collider != null)
        {
            pedestal_group_collider.canAttach = false;
            pedestal_group_collider.attached = false;
            pedestal_group_collider.exitParent();
            pedestal_group_collider.player = null;
            pedestal_group_collider.padrePedestal.GetComponent<Collider>().isTrigger = false;
            pedestal_group_collider = null;
            if (pushing)
            {
                cancelPush();
            }
        }
    }
    /// <summary>
    /// A hit is ignored while already in the hit state. Any pedestal is dropped first, then an IA
    /// may raise its guard, and a blocked hit goes through the base with zero damage plus a shield
    /// effect and sound.
    /// </summary>
    public override void damage(damageStruct d)
    { 
	
			if (!isInDamage)
			{
                // Only an unblocked hit on a player-controlled character clears the level's
                // noDamage flag.
                if (!isBlocking && mode == controllingMode.controlled)
                {
                    lvlManagerController.noDamage = false;
                }
				this.IsCanContinueCombo = true;
            if (this.GetComponent<onionController>().pedestal_group_collider != null)
            {
                this.GetComponent<onionController>().reseteaPedestal();
                this.GetComponent<onionController>().isInMagicZone = false;
                this.GetComponent<onionController>().pedestal_group_collider = null;
                this.GetComponent<onionController>().anim.Play("IDLE");
            }
            if (state != playerStates.DYING)
            {
                if (mode == controllingMode.IA)
                {
                    // Random.Range with ints returns 0 to 100, so with defenseProbab 50 and level
                    // 5 rolls 0 to 34 block, 35 out of 101; a successful IA block pushes by 1.5 ×
                    // dir here and by 0.5 × dir again in the blocked branch below.
                    if (Random.Range(0, 101) + level * 3 < defenseProbab && !isBlocking)
                    {

                        if (d.parent != null)
                            this.transform.LookAt(d.parent.transform);
                        anim.SetBool("block", true);
                        anim.ResetTrigger("hitsoft");
                        anim.ResetTrigger("hithard");
                        setBlocking(1);
                        this.timeBlockingAux = Time.time;
                        this.isBlocking = true;
                        pushed(d.dir * 1.5f);
                    }
                }
                if (!isBlocking)
                {
                    if (!isInDamage && state != playerStates.DYING && !isGettingUpOther)
                    {
                        anim.SetTrigger("damage");
                    }
                    base.damage(d);
                }
                else
                {
                    // Zeroing the damage lets the base reaction run without losing life.
                    d.dmg = 0;
                    base.damage(d);
                    if (d.parent != null)
                        transform.LookAt(new Vector3(d.parent.transform.position.x, transform.position.y, d.parent.transform.position.z));
                    pushed(d.dir * 0.5f);
                    GameObject shield = (GameObject)Instantiate(particleDefense, Vector3.zero, this.transform.rotation);
                    shield.transform.parent = this.transform;
                    shield.transform.localPosition = new Vector3(-0.16f, 0.59f, 0.52f);
                    playFx(soundDefense);
                }

            }
        }
    }
    /// <summary>
    /// A heavy hit: it may start slow motion, then resets combat and animator state, knocks the
    /// character back in proportion to the damage, and subtracts life, ending in Die at under 1 or
    /// in the hard-hit state otherwise.
    /// </summary>
    public void hardDamaged(damageStruct d)
    {
        if (!isInDamage)
        {
            if (!isBlocking && mode == controllingMode.controlled)
            {
                lvlManagerController.noDamage = false;
            }
            if (this.GetComponent<onionController>().pedestal_group_collider != null)
            {
                this.GetComponent<onionController>().reseteaPedestal();
                this.GetComponent<onionController>().isInMagicZone = false;
                this.GetComponent<onionController>().pedestal_group_collider = null;
                this.GetComponent<onionController>().anim.Play("IDLE");
            }
            this.IsCanContinueCombo = true;
            if (state != playerStates.DYING && state != playerStates.DIE)
            {
                if (gameManager.instance.isOnePlayerMode)
                {
                    // In one-player mode slow motion starts when either the attacker or this
                    // character is the active player, matched by GameObject name.
                    if ((d.parent != null && ((d.parent.gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") || (d.parent.gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name == "BROCCOLI"))) || (this.gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") || (this.gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name == "BROCCOLI"))
                        gameManager.instance.activeSlowMode();
                }
                else
                {
                    if ((d.parent != null && (d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI")) || this.gameObject.name == "ONION" || this.gameObject.name == "BROCCOLI")
                    {
                        // In two-player mode the attacking player's animator is slowed together
                        // with this character's IABase animator when it has one; if only this
                        // character is a player, its animator is slowed with the attacker's IABase
                        // animator when there is one.
                        if (d.parent != null && (d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI"))
                        {
                            if (this.GetComponent<IABase>() == null)
                            {
                                gameManager.instance.activeSlowMode(d.parent.GetComponent<basePlayerController>().anim);
                            }
                            else
                            {
                                gameManager.instance.activeSlowMode(d.parent.GetComponent<basePlayerController>().anim, this.GetComponent<IABase>().anim);
                            }

                        }
                        else if (this.gameObject.name == "ONION" || this.gameObject.name == "BROCCOLI")
                        {
                            if (d.parent == null || d.parent.GetComponent<IABase>() == null)
                            {
                                gameManager.instance.activeSlowMode(this.GetComponent<basePlayerController>().anim);
                            }
                            else
                            {
                                gameManager.instance.activeSlowMode(this.GetComponent<basePlayerController>().anim, d.parent.GetComponent<IABase>().anim);
                            }
                        }
                    }
                }
                anim.Play("IDLE");
                sliding = false;
                accumulatedForce = 0;
                clearAnimator();
                ocultaSword();
                anim.ResetTrigger("inCombo");
                anim.ResetTrigger("pressedHard");
                anim.SetBool("blocking", false);
                anim.ResetTrigger("block");
                speed = 0;
                // An attacker the combat manager knows becomes the target, so the character turns
                // on whoever hit it.
                if (d.parent != null && combatManager.contengoEnemigo(d.parent))//si está en las manos del personaje
                    targetEnemie = d.parent;
                // Knock-back scales with damage, e.g. dmg 3 pushes along dir × 3.
                pushedHard(d.dir * (float)d.dmg);

                actualLife -= d.dmg;
                // The particle prefab is loaded once from Resources and then reused for later
                // hits.
                if (particlesDamage == null)
                    particlesDamage = (GameObject)Resources.Load("prefabs/particles");
                Instantiate(particlesDamage, this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);

                // For example, life 3 hit for 3 drops to 0 and calls Die; life 4 leaves 1 and
                // enters the hard-hit state.
                if (actualLife < 1)
                {
                    actualLife = 0;
                    Die();
                }
                else
                {
                    speed = 0;
                    isInDamage = true;
                    anim.SetTrigger("damageHard");
                    // In one-player 2D the partner plays the hard-hit animation too.
                    if (gameManager.instance.isOnePlayerMode && gameManager.is2D)
                    {
                        otherPlayer.anim.SetTrigger("damageHard");

                    }
                }
            }
        }
    }

	/// <summary>
	/// Every action needs the animator grounded. "A" and "RB" also refuse during a combo, a launch
	/// or a block; "Y", "YCARGA" and "X" refuse during a launch, a block or a magic zone; "B" only
	/// refuses a magic zone. Any other key returns false.
	/// </summary>
	bool checkAllowAction(string keycode)//actions for specific things
	{
		switch(keycode)
		{
		case "B":
			if(anim.GetBool("isGrounded") && !isInMagicZone)
				return true;
			break;
		case "RB":
		case "A":
			if(anim.GetBool("isGrounded") && !anim.GetBool("inCombo") && !anim.GetBool("launch") && !anim.GetBool("blocking"))
				return true;
			break;
		
		case "Y":
		case "YCARGA":
			if(anim.GetBool("isGrounded") && !anim.GetBool("launch") && !anim.GetBool("blocking") && !isInMagicZone)
				return true;
			break;
		case "X"://atack soft or fast
			if(anim.GetBool("isGrounded") && !anim.GetBool("launch") && !anim.GetBool("blocking") && !isInMagicZone)
					return true;	
			break;
		}
		return false;
	}
	public void resetInDamage()
	{
		isInDamage = false;
	}		
	/// <summary>
	/// Besides the flag, this restarts the attack window from now, so callers that want it closed
	/// must reset goToPointTimeAux afterwards.
	/// </summary>
	public void canMoveTargeting(int value)
	{
		isCanMoveTargeting = (value == 1) ? true : false;
		goToPointTimeAux = Time.time;
	}		
	/// <summary>
	/// Clears attack triggers and the help, pull and repulse flags left by an interrupted action.
	/// </summary>
	public void clearAnimator()
	{
		anim.ResetTrigger("hitsoft");
		anim.ResetTrigger("hithard");
		isGettingUpOther = false;
		pulling = false;
		isRepulsed = false;
		if(hardMoveObject != null && hardMoveEndObject != null)
		{
			hardMoveObject.gameObject.SetActive(false);
			hardMoveEndObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 1 raises the guard and any other value lowers it; either way the current combo is cancelled
	/// and the sword is hidden.
	/// </summary>
	public void setBlocking(int value)
	{
		isBlocking = (value == 1) ? true : false;
		cancelCombo();
		ocultaSword();
	
	}	
	public void setHandKatana()
	{
	}
	public void setArmed()
	{
	}
	public void setCanMove(int value)
	{
	}
	/// <summary>
	/// The katana collider and its first child are active only for a positive value while not
	/// blocking, and the value is stored as the weapon's force.
	/// </summary>
	public void setCanDamage(int value)
	{		
		rightHandKatana.GetComponent<Collider>().enabled = (value > 0 && !_isBlocking);
		rightHandKatana.transform.GetChild(0).gameObject.SetActive((value > 0 && !_isBlocking));
		rightHandKatana.GetComponent<weaponDamageBehaviour>().force = value;
	}
	/// <summary>
	/// A positive value shows the sheath and its first child and sets the sheath's force; 0 hides
	/// both.
	/// </summary>
	public void setCanDamageSheath(int value)
	{		
		sheath.SetActive((value > 0));
		sheath.transform.GetChild(0).gameObject.SetActive((value > 0));
		sheath.GetComponent<weaponDamageBehaviour>().force = value;
	}
	
		public override void pushed(Vector3 dir)
	{
		
		base.pushed(dir);
	}	
	/// <summary>
	/// 1 puts the katana in the right hand and any other value in the left; the two hand objects
	/// are always set opposite to each other.
	/// </summary>
	public void changeSword(int isRHand)
	{
		rightActive = (isRHand == 1);
		rightHandKatana.SetActive(rightActive);
		leftHandKatana.SetActive(!rightActive);
	}
	/// <summary>
	/// Shows only the left katana and turns off both damage sources; rightActive is inverted rather
	/// than set.
	/// </summary>
	public void ocultaSword()
	{
		rightActive = !rightActive;
		rightHandKatana.SetActive(false);
		leftHandKatana.SetActive(true);
		setCanDamage(0);
		setCanDamageSheath(0);

	}


    /// <summary>
    /// The argument is not read; this clears queued hits and lets the combo continue.
    /// </summary>
    public void resetComboValues(int value)
    {
        anim.ResetTrigger("hitsoft");
        anim.ResetTrigger("hithard");
        IsCanContinueCombo = true;
    }
    /// <summary>
    /// A positive value shows the hard-move end object and sets its force; 0 hides it.
    /// </summary>
    public void activaDamageHardEnd(int value)
    {
        hardMoveEndObject.gameObject.SetActive((value > 0));
        hardMoveEndObject.force = value;
    }
    /// <summary>
    /// Respawns at the 2D checkpoint: the route gives the next point, and with no next point
    /// forward input is zeroed in Update. The death line and camera floor come from the
    /// checkpoint's "DeathPoint" and "CameraMinPoint" children, the stored lock position is reset,
    /// and the character is detached from any parent.
    /// </summary>
    public void resetDeath2d()
    {
        transform.position = checkpoint2D.transform.position;
        Route2D route = checkpoint2D.transform.parent.GetComponent<Route2D>();
        posicionAnterior2D = checkpoint2D.transform.position;
        GameObject next = route.getNextPoint(checkpoint2D.gameObject);
        camera2D cameraComponent = usingCamera.transform.parent.GetComponent<camera2D>();
        direccion2DAnterior = checkpoint2D.transform;
        direccion2DPosterior = next == null ? null : next.transform;
        limiteYMuerte = checkpoint2D.transform.Find("DeathPoint").transform.position.y;
        cameraComponent.limitDownY = checkpoint2D.transform.Find("CameraMinPoint").transform.position.y;
        cameraComponent.pointY = checkpoint2D.transform.position.y;
        // In two-player mode the frustum camera is moved to the checkpoint as well.
        if (!gameManager.instance.isOnePlayerMode) {
           camara2DFrustrum.GetComponent<camera2DFrustrum>().setPosition(checkpoint2D.transform.position);
        }

        is2DDying = false;
        resetAnimator();
        allowReset2D = true;
        transform.parent = null;
        
    }
}
