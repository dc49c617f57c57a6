/*
 * Drives one character, either under player control or under AI, in both side-scrolling 2D
 * sections and full 3D sections. Each Update leaves early in a cinematic, runs the shared AI and
 * dying checks, then takes one branch. The 2D two-player branch walks the character along route
 * waypoints with jumps, a double jump and a death line. The 3D AI branch runs a state machine over
 * a NavMeshAgent. The controlled branch turns buttons and the stick into dodge, attack, jump,
 * pull, lockpick, camera-relative turning, target picking and a short lunge toward the target.
 * LateUpdate clears jump triggers and holds the 2D position, and the small public setters switch
 * hitboxes and flags on and off.
 */
using UnityEngine;

public class broccoliController : basePlayerController {
	
	public GameObject weapon;
	/// <summary>
	/// isDodging is set by the AI dodge in damage and by setDodging(1), and makes damage and
	/// hardDamaged ignore hits. isAnimacionDodging is set by the B dodge and freezes speed and
	/// turning, and it also blocks the "A" actions. resetInDamage or setDodging(0) clears both.
	/// </summary>
	public bool isDodging;
	public bool isAnimacionDodging;

	/// <summary>
	/// Selects Mapper.InputArray2p over Mapper.InputArray in the 3D controlled branch. The 2D
	/// two-player branch reads InputArray2p whatever this is.
	/// </summary>
	public bool isP2;

	/// <summary>
	/// These four hitboxes are switched on by push, soryuken, wushu and kick, and reiniciaDamages
	/// switches them all off.
	/// </summary>
	public GameObject pushTrigger;
	public GameObject soryukenTrigger;
	public GameObject wushuTrigger;
	public GameObject kickTrigger;

	/// <summary>
	/// Holds the CharacterController's vertical velocity from the start of the 2D frame. It is
	/// clamped to [-9.8, 0] and passed to calculaSaltoAereo when a double jump starts from a plain
	/// fall.
	/// </summary>
	protected float contrarrestarSalto = 0;
	/// <summary>
	/// True from a grounded or just-left-ground 2D jump until the character lands. A double jump
	/// from a fall leaves it false, and that selects the damped-fall path.
	/// </summary>
	protected bool is2DJumping = false;
	/// <summary>
	/// LateUpdate snaps x and z back to this point while permitirDesplazamiento is false.
	/// Vector3.zero turns the snap off, and resetDeath2d sets it to the checkpoint.
	/// </summary>
	public Vector3 posicionAnterior2D;
	public Quaternion rotacionAnterior2D;

	protected bool flagNivelRestriccion = true;
	/// <summary>
	/// Last horizontal input in 2D, from -1 to 1. LateUpdate only lets the character stay ahead of
	/// the partner when it is &gt;= 0.
	/// </summary>
	public float velocidadH = 0;

	/// <summary>
	/// Under AI the character starts IDLE on its nav agent and reports grounded. Either mode picks
	/// baseSkin when textureNumber is 0 and proSkin for any other value.
	/// </summary>
	public override void Start (){
		base.Start();

		if(mode == controllingMode.IA){
			state = playerStates.IDLE;
			agent.enabled = true;
			
			anim.SetBool("isGrounded", true);
		}

		visualMesh.GetComponent<Renderer>().material.mainTexture = Loader.currentSettings.textureNumber == 0 ? baseSkin : proSkin;
	}
	/// <summary>
	/// Vector3.zero means no lockpick spot. An A press needs a non-zero value, and cancelLockPick
	/// sets it back to zero.
	/// </summary>
	[HideInInspector]public Vector3 positionForLockPick;
	public GameObject selectedTarget;

	public LockPickTriggerController lockpick;
	/// <summary>
	/// Normalized direction of the current lunge, recomputed each frame and set to zero when the
	/// lunge ends.
	/// </summary>
	public Vector3 goToPointRay;
	public weaponDamageBehaviour nunchakoDerecho;
	public weaponDamageBehaviour nunchakoIzquierdo;
	/// <summary>
	/// True while a lunge is running. It is cleared once goToPointTime seconds have passed since
	/// goToPointTimeAux.
	/// </summary>
	public bool isGoingToHit;
	public bool checkPathTest;

	/// <summary>
	/// Raw right and left axes for 2D. The 3D branch declares its own local h, so the field h is
	/// only written by the 2D branch.
	/// </summary>
	protected float hPositive;
	protected float hNegative;
	protected float h;

	/// <summary>
	/// Start of the lunge window, stamped with Time.time by X/Y presses and canMoveTargeting. The
	/// initial -100 makes the window already expired. With goToPointTime 0.5 and a press at 10.0,
	/// the window ends once Time.time passes 10.5.
	/// </summary>
	protected float goToPointTimeAux = -100f;
	public float goToPointTime = 0.5f;

	void Update () {
		// During a cinematic only a DIE character gets past here. So "inCinematic" is set true on
		// the animator only in that state and is written false otherwise.
		if(lvlManagerController.isInCinematic && state != playerStates.DIE){
			return;
		}
		anim.SetBool("inCinematic", lvlManagerController.isInCinematic);

		// Update also stops here, before any movement or input, whenever canLockpick is false.
		if (lvlManagerController.isInCinematic && state != playerStates.DIE || !canLockpick) {
			return;
		}

		// ver si tengo que cancelar quad buttons
		CheckButtonQuads();

		// A dead character skips the AI attack and jump checks, but dying states are still
		// processed.
		if(state != playerStates.DIE){
			CheckIAAttacking();
			CheckIAJumping();
		}
		CheckDyingStates();

		// In 2D only two-player mode moves here. In one-player mode this character copies its
		// partner near the end of Update.
		if(gameManager.is2D){
			
			if(!gameManager.instance.isOnePlayerMode){
				
				// While dying in 2D the character just sinks at 6 units per second with no input.
				if(is2DDying){
					speed = 0;
					controller.Move(new Vector3 (0, -6, 0) * Time.deltaTime);
				}else{
					
					jInput.GetAxis(Mapper.InputArray2p[jKeys.RIGHT]);
					jInput.GetAxis(Mapper.InputArray2p[jKeys.LEFT]); 
					
					contrarrestarSalto = controller.velocity.y;
					if(jInput.GetKey(Mapper.InputArray2p[jKeys.LT])){
						isTurbo = true;
					}
					
					if(jInput.GetKeyUp(Mapper.InputArray2p[jKeys.LT])){
						isTurbo = false;
					}
					
					// Bounds fall speed at -9.8 and rise speed at 100 before the vertical move.
					vSpeed = Mathf.Clamp(vSpeed, -9.8f, 100);
					
					if(controller.isGrounded){
						anim.SetBool("isGrounded", true);
						vSpeed = -9.8f;
					}
					
					if(!is2DDying){
						// Vertical motion is applied only above the death line. Below it the death
						// check further down takes over.
						if (transform.position.y > limiteYMuerte && !is2DDying) {
							controller.Move(new Vector3 (0, vSpeed, 0) * Time.deltaTime);
						}
						
					}


					// While hit in 2D the character sinks at 7 units per second and skips all
					// walking and jumping for the frame.
					if(isInDamage){
						controller.Move(new Vector3 (0, -7, 0) * Time.deltaTime);
						return;
					}
					
					hPositive = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.RIGHT]);
					hNegative = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.LEFT]);
					
					// For example, right held fully and left released gives h = 1, and both held
					// gives 0.
					h = (hPositive - hNegative);
					
					float hActual = 0;

					// A sign that differs from Hanterior marks a direction change. LateUpdate then
					// nudges forward instead of snapping back, and clears the flag.
					if(h != 0){
						hActual = h > 0 ? 1 : -1;
						if(hActual != Hanterior ){
							isCambiandoDireccion = true;
						}
						
					}
					
					// The character faces the next route point when going right and the previous
					// one when going left. With no point that way h becomes 0, so it cannot walk
					// past a route end.
					if (h > 0) {
						_isHaciaDelante = true;
						if(direccion2DPosterior != null){
							transform.LookAt(direccion2DPosterior);
							Hanterior = 1;
						}else{
							h = 0;
						}
						
					} else if (h < 0) {
						_isHaciaDelante = false;

						if(direccion2DAnterior != null){
							transform.LookAt(direccion2DAnterior);
							Hanterior = -1;
						}else{
							h = 0;
						}
					}
					
					velocidadH = h;
					// Keeps only the y and w components of the rotation, dropping x and z so the
					// character stays upright after LookAt.
					transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
					
					// Gives walk speed 0–1, doubled to 2 while turbo is held.
					speed = Mathf.Abs(h);

					if(isTurbo){
						speed = speed * 2;
					}
					
					if (!is2DDying && jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]) && !enteringGameFromReturn) {
						
						// A jump is allowed on the ground, or within 0.05 s of leaving it when no
						// jump is running. timeCanJump2D counts air time and resets on landing.
						if(controller.isGrounded || (timeCanJump2D < 0.05f && !jumping)){
							vSpeed = 4;
							moveDirection = transform.forward * speedInJump * (speed/2);
							moveDirection.y = vSpeed;
							vSpeed += gravedadSalto2D * Time.deltaTime;
							controller.Move(moveDirection * speedInJump * Time.deltaTime);
							is2DJumping = true;
							anim.SetTrigger("jump");
							canDoubleJump = true;
							jumping = true;
						}
						else if(canDoubleJump && !jumping){
							vSpeed = calculaSaltoAereo(Mathf.Clamp(contrarrestarSalto, -9.8f, 0));
							isDoubleJumping2D = true;
							anim.SetTrigger("doubleJump");
							canDoubleJump = false;
							jumping = true;
						}else if(canDoubleJump){
							vSpeed = 4;
							isDoubleJumping2D = true;
							anim.SetTrigger("doubleJump");
							canDoubleJump = false;
							jumping = true;
						}
					}
					
					// Airborne arc for a normal jump, or for a double jump started from a fall. In
					// the latter case vSpeed is divided by 1.1 every frame before gravity is
					// added.
					if ((!controller.isGrounded && is2DJumping) || (isDoubleJumping2D && !is2DJumping)) {
						timeCanJump2D += Time.deltaTime;
						
						if(!is2DDying){
							moveDirection = transform.forward * speedInJump * (speed/2);
							
						}

						if(isDoubleJumping2D && !is2DJumping){
							vSpeed = vSpeed/1.1f;
						}
						
						moveDirection.y = vSpeed;


						// Gravity is 1.7 times stronger in two-player mode while
						// permitirDesplazamiento is false.
						if(permitirDesplazamiento || gameManager.instance.isOnePlayerMode){
							vSpeed += gravedadSalto2D *  Time.deltaTime;
						}else{
							vSpeed += gravedadSalto2D * 1.7f *  Time.deltaTime;					
						}
							
						controller.Move(moveDirection * speedInJump * Time.deltaTime);
					}
					else if (!controller.isGrounded) {
						timeCanJump2D += Time.deltaTime;
						
						if(!is2DDying){
							if (transform.position.y > limiteYMuerte) {
								moveDirection = transform.forward * speedInJump * speed;
								controller.Move(moveDirection * Time.deltaTime);
							} 
						}
					}
					
					// Landing resets jump state. Any lingering jump, double-jump or falling
					// animation is forced back to grounded.
					if(controller.isGrounded){
						timeCanJump2D = 0;
						anim.SetBool("isGrounded", true);
						isDoubleJumping2D = false;
						canDoubleJump = true;
						jumping = false;
						is2DJumping = false;

						AnimatorStateInfo animstate = anim.GetCurrentAnimatorStateInfo(0);
						if(animstate.IsName("JUMP") || animstate.IsName("DOUBLEJUMP") || animstate.IsName("FALLING")){
							anim.StopPlayback();	
							anim.SetBool("isGrounded", true);
							anim.ResetTrigger("jump");
							anim.ResetTrigger("doubleJump");
						}
					}
					
					// Falling below the death line starts Death2D. In two-player mode the partner
					// is marked dying as well, so both restart together.
					if (transform.position.y < limiteYMuerte && !is2DDying ) {
						if(!gameManager.instance.isOnePlayerMode){

							is2DDying = true;
							speed = 0;
							Death2D();
							otherPlayer.is2DDying = true;
						}else{
							is2DDying = true;
							speed = 0;
							Death2D();
						}
					}
				}
			}
		
		} else {

			if(mode == controllingMode.IA){

				// While hit, an AI hands movement from the nav agent to the CharacterController so
				// the push can move it. Once recovered it swaps back and clears attack triggers.
				if(isInDamage){
					
					if(hardpushed_bool){
						GetComponent<CharacterController>().enabled = true;
						agent.enabled = false;
						hardPushing();
					}else{
						softPushing();
					}
					return;
				}else{
					
					if(!agent.enabled){
						clearAnimator();
						agent.enabled = true;
						GetComponent<CharacterController>().enabled = false;
					}
					
				}
				

				
				switch (state) {
					case playerStates.JUMPING:
						
						speed = 0;

						// On landing from a jump the AI returns to IDLE. It turns the controller
						// off, toggles the agent off and on, and resumes the agent's path.
						if (controller.isGrounded) {
							controller.enabled = false;
							state = playerStates.IDLE;
							
							agent.enabled = false;
							agent.enabled = true;


							agent.Resume();
						}
						
						break;
						
					case playerStates.IDLE:

						if(mode == controllingMode.IA){
							// If combat is active or any enemy is counted, combatManager takes
							// over and the AI stays IDLE this frame.
							if(combatManager.instance.isCombatActive || combatManager.cuentaEnemigos() > 0){
								combatManager.SetIAAtacking();

								break;
							}
						}
						
						// Follows from followStopDistance and stops under half of it. With 4, it
						// starts following at 4 m and stops under 2 m, which avoids flicker near
						// one threshold.
						if(getDistanceToPlayer() >= followStopDistance){
							
							state = playerStates.FOLLOWING;
						}
						else{
							
							speed = 0;
						}
						break;
						
					case playerStates.FOLLOWING:

						if(jumping){
							moveDirection = transform.forward * speedInJump * 1.5f;
							moveDirection.y = vSpeed;
							vSpeed += gravity * Time.deltaTime;
						}else if(otherPlayer.state == playerStates.DYING){
							
							if(getDistanceToPlayer() > distanceToHelp - 1){
								speed = Mathf.Lerp(speed, 1, Time.deltaTime * 5);

							}else{
								kunaiEnabled = false;

								
								if(otherPlayer.haveToHelp && allowHelpAnim){
									
									otherPlayer.haveToHelp = false;
									
									if(!isGettingUpOther && otherPlayer.actualLife <= 0){
										anim.SetTrigger("iaGettingUp");
										isGettingUpOther = true;
									}
								}else{
									anim.ResetTrigger("iaGettingUp");
								}
							}
							
							
						}else if(getDistanceToPlayer() < followStopDistance/2){
							state = playerStates.IDLE;
							
							speed = 0;
						}
						
						if(controller.isGrounded){
							jumping = false;
						}
						
						break;
					case playerStates.ATTACKING:

						// In LEVEL01 the AI will not attack until at least 3 enemies are killed.
						if(Application.loadedLevelName == "LEVEL01" && enemiesCount.enemiesKilled() < 3){
							state = playerStates.FOLLOWING;
							return;
						}

						if(targetEnemie == null){
							
							targetEnemie = selectEnemieTarget(true);
							
							combatManager.SetIAAtacking();
							
							if(targetEnemie == null){
								
								state = playerStates.IDLE;
								allowAttack = false;
							}
						}else{
							// The AI keeps offsetAttack + enemyTargetRadius from the target. With
							// 1.5 + 0.5 = 2, at 3 m it eases speed toward 1. At 1.8 m it eases
							// toward 0 and may attack once speed is under 0.2. An exact 2 m leaves
							// speed and allowAttack unchanged.
							float distanceTarget = offsetAttack + enemyTargetRadius;
							float distanceReal = Vector3.Distance(transform.position, targetEnemie.transform.position);
							
							if(distanceReal > distanceTarget){
								
								speed = Mathf.Lerp(speed, 1, Time.deltaTime);
								allowAttack = false;
							}
							else if(distanceReal < distanceTarget ){
								
								speed = Mathf.Lerp(speed, 0, Time.deltaTime * 5);
								allowAttack = false;
								
								if(speed < 0.2f){
									allowAttack = true;
									speed = 0;
								}
							}
						}
						break;

					case playerStates.WAIT:
						break;
						
					case playerStates.DYING:
						break;
					case playerStates.DIE:
						break;
				}
				
				// Gravity is applied through the controller only when not jumping and while the
				// controller is on, that is while the agent is not steering.
				if (!jumping && controller.enabled) {
					controller.Move(Physics.gravity * Time.deltaTime);
				}
			}
			
			if(mode == controllingMode.controlled){
				
				if(enemigoTarget != null && enemigoTarget.activeSelf == false){
					enemigoTarget = null;
				}
				
				// Both lunge modes take over the frame. They press the character down at 30 units
				// per second and skip all input until the lunge ends.
				if(entrarGoingtoPoint){
					controller.Move(new Vector3 (0, -30, 0) * Time.deltaTime);

					goToPointTargeting();
					return;
				}
				
				if(entrarGoingtoPointSelect){
					controller.Move(new Vector3 (0, -30, 0) * Time.deltaTime);
					goToPointTargetingSelect();
					return;
				}
				
				
				// While lockpicking, all movement and input wait until cancelLockPick clears the
				// flag.
				if(lockPicking){
					return;
				}
				
				if(state == playerStates.DYING || state == playerStates.DIE){
					
					controller.Move(Physics.gravity * Time.deltaTime);
					
					return;
				}
				
				controller.Move(new Vector3 (0, vSpeed, 0) * Time.deltaTime);

				// Buttons are read only when the second-player map has entries, even when isP2 is
				// false.
				if(Mapper.InputArray2p.Length>0){
				
				
				if(jInput.GetKey(isP2 ? Mapper.InputArray2p[jKeys.LT]: Mapper.InputArray[jKeys.LT])){
					isTurbo = true;
				}
				
				if(jInput.GetKeyUp(isP2 ? Mapper.InputArray2p[jKeys.LT]: Mapper.InputArray[jKeys.LT])){
					isTurbo = false;
				}
				
				if(jInput.GetKeyDown(isP2 ? Mapper.InputArray2p[jKeys.B]: Mapper.InputArray[jKeys.B]) && checkAllowAction("B_BROCCOLI") && !isInDamage){
					
					anim.SetTrigger("dodge");
					isAnimacionDodging = true;
					
				}
				
				// With a rescue available, X on the ground plays the revive and sets the partner's
				// actualDyingTime to 100. In the air it plays a refusal sound. Otherwise X is a
				// soft hit if the combo can continue.
				if(jInput.GetKeyDown(isP2 ? Mapper.InputArray2p[jKeys.X]: Mapper.InputArray[jKeys.X]) && !isInDamage){
					
					
					if(allowHelp && allowHelpAnim){
						
						if(controller.isGrounded){
							kunaiEnabled = false;
							
							anim.SetTrigger("iaGettingUp");
							allowHelpAnim = false;
							otherPlayer.actualDyingTime = 100;
							
						}else{
								playFx(Resources.Load("Audio/noChangePlayer"));
						}					
					
					}else if(checkAllowAction("X") && !isRepulsed && IsCanContinueCombo)
					{
						anim.SetTrigger("hitsoft");
					}
				}
				
				// On the ground A does the first match of pull, lockpick or jump. In the air it
				// does one double jump at 1.5 × jumpSpeed.
				if(jInput.GetKeyDown(isP2 ? Mapper.InputArray2p[jKeys.A]: Mapper.InputArray[jKeys.A]) && !isInDamage && !enteringGameFromReturn){
					
					if(controller.isGrounded){
						if(isInPullZone && combatManager.puedoActivarMecanismos()){
							
							// The character snaps to the pull spot and rotation, and a pull needs
							// the pull object's two-button quad not to be already fully active.
							if(checkAllowAction("A") && !pulling && !pullObject.quadBtn.bothBtnsActive()){
								transform.position = positionForPull;
								transform.rotation = rotationForPull;
							
								anim.SetTrigger("pull");
								pulling = true;
							}
							
						}else if(isInLockPickZone && positionForLockPick != Vector3.zero && !lockPicking  && canLockpick && combatManager.puedoActivarMecanismos()){
							// Lockpicking returns at once. Later frames stop at the lockPicking
							// check until cancelLockPick.
							if(checkAllowAction("A")){
								speed = 0;
								anim.SetTrigger("lockpickStart");
								anim.SetBool("isLockPicking", true);
								transform.position = positionForLockPick;
								lockpick.startQTE();
								lockPicking = true;
								usingCamera.GetComponent<gameplayCamera>().PosLockpickingCam(cameraLockPicking);
								return;
							}
						}
						else{
							
							
							if(checkAllowAction("A") && !isRepulsed){
								vSpeed = jumpSpeed;
								
								anim.SetTrigger("jump");
								canDoubleJump = true;
								jumping = true;
							}
						}
					}
					else if(canDoubleJump && !isRepulsed)
					{
						vSpeed = jumpSpeed*1.5f;
						
						anim.SetTrigger("doubleJump");
						canDoubleJump = false;
						jumping = true;
					}
					
				}

			}
				
				
					// Analog stick axes: v = up − down and h = right − left, each in [-1, 1].
					float vertical = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.UP]: Mapper.InputArray[jKeys.UP]);
					float downV = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.DOWN]: Mapper.InputArray[jKeys.DOWN]);
					float v = vertical - downV;
					
					float right = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.RIGHT]: Mapper.InputArray[jKeys.RIGHT]);
					float leftH = jInput.GetAxis(isP2 ? Mapper.InputArray2p[jKeys.LEFT]: Mapper.InputArray[jKeys.LEFT]);
					float h = right - leftH;

					// While hit, push movement runs and everything else in the frame is skipped.
					if(isInDamage){
						if(hardpushed_bool){
							hardPushing();
						}else{
							softPushing();
						}
						return;
					}
					
					// During a dodge animation speed and turning keep their previous values.
					if(!isAnimacionDodging){
					
					// Turbo speed is |h| + |v| + 1 with no clamp, so a diagonal 0.7 + 0.7 gives
					// 2.4. Without turbo the sum is clamped to 1.
					if(isTurbo){
						if(h != 0 || v != 0){
							if(Mathf.Abs(h) + Mathf.Abs(v) != 0){
								speed = Mathf.Abs(h) + Mathf.Abs(v) + 1;
							}
							
						}else{
							speed = Mathf.Clamp(Mathf.Abs(h) + Mathf.Abs(v), 0, 1);
						}
						
					}else{
						speed = Mathf.Clamp(Mathf.Abs(h) + Mathf.Abs(v), 0, 1);
					}
						
					if(lvlManagerController.isInCinematic){
						speed = 0;
					}
					
					if (h  != 0 || v != 0) {
						// The stick maps to a camera-relative heading. rot looks along forward·v +
						// right·h. rotEuler.y is the signed angle between the heading of rot
						// applied to camera forward (angleA) and the camera's own heading
						// (angleB).
						rot = Quaternion.LookRotation(usingCamera.transform.forward*v + usingCamera.transform.right*h);
						rot.x = 0; rot.z = 0; 
						rotFwd = rot*usingCamera.transform.forward;
						
						angleA = Mathf.Atan2(rotFwd.x, rotFwd.z)*Mathf.Rad2Deg;
						angleB = Mathf.Atan2(usingCamera.transform.forward.x, usingCamera.transform.forward.z)*Mathf.Rad2Deg;
						angleDiff = Mathf.DeltaAngle(angleA, angleB);									
						
						rotEuler = Vector3.zero;
						
						rotEuler.y = angleDiff * -1;
						
						rayTarget.transform.rotation = Quaternion.Euler(rotEuler);
						
					}else{
						// With no stick input rayTarget follows the character's facing, so
						// proximity selection uses where it currently looks.
						rayTarget.transform.rotation = transform.rotation;
					}



					Debug.DrawLine(rayTarget.transform.position,rayTarget.transform.position+rayTarget.transform.forward * 50, Color.blue);
					
					// The body only turns when speed is over 0.2, eased by rotationSpeed and
					// allowed by canRotate.
					if(speed >0.2f){								

						if(canRotate){
							transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (rotEuler), Time.deltaTime * rotationSpeed);	
						}
						
						
						pointer.transform.rotation = rot;
						
						Debug.DrawRay(pointer.transform.position, pointer.transform.forward * 6 , Color.green);
						
					}
					}
					// A target farther than reachDistance is dropped.
					if(enemigoTarget != null && Vector3.Distance(transform.position, enemigoTarget.transform.position) > reachDistance){
						enemigoTarget = null;
					}
					
					float verticalV = jInput.GetAxisRaw(isP2 ? Mapper.InputArray2p[jKeys.UP]: Mapper.InputArray[jKeys.UP]);
					float downVV = jInput.GetAxisRaw(isP2 ? Mapper.InputArray2p[jKeys.DOWN]: Mapper.InputArray[jKeys.DOWN]);
					float vGrafo = verticalV - downVV;
					
					float rightH = jInput.GetAxisRaw(isP2 ? Mapper.InputArray2p[jKeys.RIGHT]: Mapper.InputArray[jKeys.RIGHT]);
					float leftHH = jInput.GetAxisRaw(isP2 ? Mapper.InputArray2p[jKeys.LEFT]: Mapper.InputArray[jKeys.LEFT]);
					float hGrafo = rightH - leftHH;
					
					// With no raw stick input the nearest enemy in the facing cone is picked. With
					// input, selectHitTarget chooses.
					if(vGrafo == 0 && hGrafo == 0){
						CheckSelectorProximidad();
					}else{
						selectedTarget = selectHitTarget();
					}
					// A deactivated outlined enemy is unselected, so later code never uses a
					// hidden enemy's IABase.
					if(enemigoMaterial == null || (enemigoMaterial != null && !enemigoMaterial.gameObject.activeSelf)){
						if(enemigoMaterial != null){
							enemigoMaterial.isSeleccionado = false;
						}
						enemigoMaterial = null;
					}
					
					// In the air forward motion is scaled by speedInJump twice and vertical by
					// speedInJump once. With speedInJump 2, speed 1 and vSpeed 5, the step per
					// second is forward × 4 plus y 10.
					if (!controller.isGrounded || jumping) {
						moveDirection = transform.forward * speedInJump * speed;
						
						moveDirection.y = vSpeed;
						vSpeed += gravity * Time.deltaTime;
						
						controller.Move(moveDirection * speedInJump * Time.deltaTime);
					}
					
					// X can start a lunge. With the stick held, a target over 2 m away and
					// isCanMoveTargeting, it uses the fast move toward the target. With no stick
					// and an outlined enemy, it faces the enemy and uses the select move. The
					// window time is stamped either way.
					if(jInput.GetKeyDown(isP2 ? Mapper.InputArray2p[jKeys.X]: Mapper.InputArray[jKeys.X]) && checkAllowAction("X") && IsCanContinueCombo && !allowHelp){
						setCanChangeTarget(0);
						setCanRotate(0);
						
						if( enemigoTarget != null){
							if(Vector3.Distance(enemigoTarget.transform.position, transform.position) > 2){
								if(v != 0 || h != 0){
									if(isCanMoveTargeting){
										movingToHit = true;
										if(movingToHit && selectedTarget != null){
											inCombo = true;
											entrarGoingtoPoint = true;
											isGoingToHit = true;
										}
									}
								}
							}
							
							if(enemigoMaterial != null && v == 0 && h == 0 && !isRepulsed){
								transform.LookAt(new Vector3(enemigoTarget.transform.position.x, transform.position.y, enemigoTarget.transform.position.z));
								inCombo = true;
								entrarGoingtoPointSelect = true;
								isGoingToHit = true;
							}
						}
						goToPointTimeAux = Time.time;
					}
					
					if(jInput.GetKeyDown(isP2 ? Mapper.InputArray2p[jKeys.Y]: Mapper.InputArray[jKeys.Y]) && checkAllowAction("Y") && !isInDamage && !isRepulsed && IsCanContinueCombo){
						// The hard hit exists only when levelStageInicio is above 1. The window is
						// still stamped when it is not.
						if(gameManager.instance.levelStageInicio > 1){
							anim.SetTrigger("hithard");

							if(enemigoMaterial != null && v == 0 && h == 0 && !isRepulsed) {
								transform.LookAt(new Vector3(enemigoTarget.transform.position.x, transform.position.y, enemigoTarget.transform.position.z));
								inCombo = true;
								entrarGoingtoPointSelect = true;
								isGoingToHit = true;
							}
						}
						goToPointTimeAux = Time.time;
					}

			}
		}

		// The animator's grounded state comes from the partner in one-player 2D, from the
		// controller for a player, and from agent.isOnNavMesh for the AI.
		if(gameManager.is2D){
			if(gameManager.instance.isOnePlayerMode){
				anim.SetFloat("speed", otherPlayer.anim.GetFloat("speed"));
				anim.SetBool("doubleJump", otherPlayer.anim.GetBool("doubleJump"));
				anim.SetBool("isGrounded", otherPlayer.anim.GetBool("isGrounded"));
			}else{
				anim.SetBool("isGrounded", controller.isGrounded);
			}
			
		}else{
			if(mode == controllingMode.controlled){
				anim.SetBool("isGrounded", controller.isGrounded);
			}
			
			if(mode == controllingMode.IA){
				anim.SetBool("isGrounded", agent.isOnNavMesh);
			}
		}
		
		// A soft push moves the controller and decays until timePushAux, then the flag clears.
		if(pushed_bool && Time.time < timePushAux){
			controller.Move(pushDirection * Time.deltaTime);
			pushDirection = Vector3.Lerp(pushDirection, Vector3.zero, Time.deltaTime);
		}else{
			pushed_bool = false;
		}

		// Once the lunge window passes, animation speed goes back to normal. That undoes the 0.1
		// slow-down set by the lunge methods.
		if(Time.time > goToPointTime + goToPointTimeAux){
			anim.speed = 1;
			isGoingToHit = false;
		}

		if(gameManager.is2D){
			if(gameManager.instance.isOnePlayerMode){
					
					transform.rotation = otherPlayer.transform.rotation;
					// In one-player 2D this character trails the partner by 1.2 units along its
					// right axis, on the side behind the partner's facing. It also shares the
					// partner's route points.
					transform.position = otherPlayer.transform.position + transform.right * (otherPlayer._isHaciaDelante?-1.2f:1.2f);
					
					transform.rotation = otherPlayer.transform.rotation;
					direccion2DPosterior = otherPlayer.direccion2DPosterior;
					direccion2DAnterior = otherPlayer.direccion2DAnterior;
				
			}
		}

		// Cleared at the end of every Update, so it blocks jumping only on the first frame after
		// it is set.
		enteringGameFromReturn = false;
	}

	/// <summary>
	/// First clears the old outline and target. It then takes layer-9 colliders within 2 units and
	/// picks the one whose direction makes the smallest angle with rayTarget's forward. maxAngle
	/// starts at 360 so any hit qualifies. The winner's first "PintarOutline" child gets the
	/// selector material. No hits leaves no target.
	/// </summary>
	private void CheckSelectorProximidad(){
		enemigoTarget = null;
		if(enemigoMaterial != null){
			foreach(Transform child in enemigoMaterial.gameObject.transform	){
				if(child.tag == "PintarOutline"){
					child.GetComponent<Renderer>().material = enemigoMaterial.materialOriginal;
					child.parent.GetComponent<IABase>().pjSelecciona = null;
				}

			}
			enemigoMaterial.isSeleccionado = false;
			enemigoMaterial = null;
		}
		
		layerMask = 1 << 9;
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2, layerMask);
		float maxAngle = 360;

			foreach(Collider col in hitColliders){
				
				GameObject enemyT = col.gameObject;
				
				
				
				pointer.transform.LookAt(enemyT.transform.position);
				
				float angleTemp;
				if(enemyT.layer == 9){
					angleTemp = Vector3.Angle(pointer.transform.forward, rayTarget.transform.forward);
					if(angleTemp < maxAngle){
						pointer.transform.LookAt(enemyT.transform.position);
						maxAngle = angleTemp;
						
						enemigoTarget = enemyT;
						
					}

				}
			}
				
				
				if(enemigoTarget != null){
					foreach(Transform child in enemigoTarget.gameObject.transform	){
						if(child.tag == "PintarOutline"){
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
	/// Soft hit reaction: the character sinks at 7 per second, turbo is cancelled and speed is
	/// stopped, and vSpeed is reset so a later jump does not keep old momentum.
	/// </summary>
	void softPushing(){
		controller.Move(new Vector3 (0, -7, 0) * Time.deltaTime);
		isTurbo = false;
		speed = 0;
		vSpeed = - 9.8f;
	}
	
	/// <summary>
	/// Hard hit reaction: the character moves by pushDirection each frame. pushDirection decays ten
	/// times faster than the soft push only while braking is set.
	/// </summary>
	void hardPushing(){
		
		if(hardpushed_bool){
			
			controller.Move(new Vector3 (0, -9.8f, 0) * Time.deltaTime);
			isTurbo = false;
			
			controller.Move(pushDirection * Time.deltaTime);
			
			if(braking){
				pushDirection = Vector3.Lerp(pushDirection, Vector3.zero, Time.deltaTime * 10);
			}
			
			speed = 0;
			vSpeed = - 9.8f;
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so these resets override the animator
	/// triggers set earlier.
	/// </summary>
	void LateUpdate () {
		if(controller.isGrounded){
			anim.ResetTrigger("cancelaFalling");
			jumping = false;
			AnimatorStateInfo animstate = anim.GetCurrentAnimatorStateInfo(0);
			if(animstate.IsName("IDLE") && !lockPicking){
				anim.ResetTrigger("lockpickStart");
				anim.ResetTrigger("lockpickEnd");
			}

			if(gameManager.is2D && !gameManager.instance.isOnePlayerMode){
				if(animstate.IsName("JUMP") || animstate.IsName("DOUBLEJUMP") || animstate.IsName("FALLING")){
					anim.StopPlayback();
					anim.SetBool("isGrounded", true);
					anim.ResetTrigger("jump");
					anim.ResetTrigger("doubleJump");
				}
			}
		}

		// This block runs whenever the game is not in one-player mode, not only in 2D. It holds
		// the position unless the character is closer to the origin than the partner and moving
		// right or still. A direction change nudges forward at 5 per second instead.
		if(!gameManager.instance.isOnePlayerMode){
			if(!is2DDying){
				if(!permitirDesplazamiento && posicionAnterior2D != Vector3.zero){
					if(!(transform.position.magnitude < otherPlayer.transform.position.magnitude && velocidadH >= 0)){
						if(!isCambiandoDireccion){
							transform.position = new Vector3(posicionAnterior2D.x, transform.position.y, posicionAnterior2D.z);
						}else{
							controller.Move(transform.forward * 5 * Time.deltaTime);
						}
					}
				}
			}
			
			isCambiandoDireccion = false;
		}
	}
	
	
	/// <summary>
	/// Setting goToPointTimeAux to 0 makes the window count as expired as soon as Time.time exceeds
	/// goToPointTime.
	/// </summary>
	public void resetGoToPointTargeting(){
		anim.speed = 1;
		goToPointTimeAux = 0;
		isGoingToHit = false;
		entrarGoingtoPoint = false;
		entrarGoingtoPointSelect = false;
	}
	
	/// <summary>
	/// Fast lunge toward the outlined enemy at 20 units per second with animation slowed to 0.1
	/// during the window. It ends when within 0.5 m horizontally. With no outlined enemy it is
	/// cancelled at once.
	/// </summary>
	public void goToPointTargeting(){
		if(enemigoMaterial != null){
			if(Time.time > goToPointTime + goToPointTimeAux){
				anim.speed = 1;
				isGoingToHit = false;
				isTurbo = false;
			}else{
				anim.speed = 0.1f;
			}
			
			if(isGoingToHit){			
				isGoingToHit = true;
				
				goToPointRay = enemigoMaterial.transform.position - transform.position;
				
				
				
				goToPointRay = goToPointRay.normalized;
				
				transform.LookAt(new Vector3(enemigoMaterial.transform.position.x, transform.position.y, enemigoMaterial.transform.position.z));
				
				controller.Move(goToPointRay * 20 * Time.deltaTime);
				Vector3 posEnemit = new Vector3(enemigoMaterial.transform.position.x, 0, enemigoMaterial.transform.position.z);
				Vector3 posPlayer = new Vector3(transform.position.x, 0, transform.position.z);
				
				if(Vector3.Distance(posEnemit, posPlayer) < 0.5f){
					movingToHit = false;
					entrarGoingtoPoint = false;
					goToPointRay = Vector3.zero;
					canMoveTargeting(0);
					resetGoToPointTargeting();
					isTurbo = false;
				}
			}
			
		}else{
			anim.speed = 1;

			movingToHit = false;
			goToPointRay = Vector3.zero;
			isGoingToHit = false;
			entrarGoingtoPoint = false;
			isTurbo = false;
		}
	}

	/// <summary>
	/// Select lunge: the character moves along its facing at 10 units per second after turning to
	/// the enemy, and ends within 1.5 m horizontally. Without an outlined enemy it is cancelled.
	/// </summary>
	public void goToPointTargetingSelect(){
		if(enemigoMaterial != null){
			if(Time.time > goToPointTime + goToPointTimeAux){
				anim.speed = 1;
				isGoingToHit = false;
				isTurbo = false;
			}else{
				anim.speed = 0.1f;
			}
			
			if(isGoingToHit){			
				isGoingToHit = true;
				
				goToPointRay = enemigoMaterial.transform.position - transform.position;

				
				goToPointRay = goToPointRay.normalized;
				
				transform.LookAt(new Vector3(enemigoMaterial.transform.position.x, transform.position.y, enemigoMaterial.transform.position.z));
				
				controller.Move(transform.forward * 10 * Time.deltaTime);
				Vector3 posEnemit = new Vector3(enemigoMaterial.transform.position.x, 0, enemigoMaterial.transform.position.z);
				Vector3 posPlayer = new Vector3(transform.position.x, 0, transform.position.z);
				
				if(Vector3.Distance(posEnemit, posPlayer) < 1.5f){
					movingToHit = false;
					entrarGoingtoPointSelect = false;
					goToPointRay = Vector3.zero;
					canMoveTargeting(0);
					resetGoToPointTargeting();
					isTurbo = false;
				}
				
				
			}
			
		}else{
			anim.speed = 1;
			movingToHit = false;
			goToPointRay = Vector3.zero;
			isGoingToHit = false;
			entrarGoingtoPointSelect = false;
			isTurbo = false;
		}
	}

	/// <summary>
	/// Ends the lockpick on the animator and clears the lockpick spot, so a new A press needs the
	/// zone to supply a position again.
	/// </summary>
	public void cancelLockPick(){
		anim.ResetTrigger("lockpickStart");
		anim.SetBool("isLockPicking", false);
		anim.SetTrigger("lockpickEnd");
		
		lockPicking = false;
		positionForLockPick = Vector3.zero;
	}
	
	/// <summary>
	/// Touching any "enemie" collider during a lunge ends it, in case the distance checks are never
	/// reached.
	/// </summary>
	void OnTriggerStay(Collider other){
		
		if(entrarGoingtoPoint || entrarGoingtoPointSelect){
			if(other.gameObject.tag == "enemie"){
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
	/// Entering an enemy during a lunge ends it. If a target is selected, the outline moves to the
	/// touched enemy unless it is already the outlined one. Any exception, such as from a null
	/// reference, ends the retarget silently.
	/// </summary>
	void OnTriggerEnter(Collider other){
		
		if(entrarGoingtoPoint || entrarGoingtoPointSelect){
			if(other.gameObject.tag == "enemie"){
				movingToHit = false;
				entrarGoingtoPoint = false;
				entrarGoingtoPointSelect = false;
				goToPointRay = Vector3.zero;
				canMoveTargeting(0);
				resetGoToPointTargeting();
				isTurbo = false;
				if(selectedTarget != null){
				try{
					if(other.gameObject == enemigoMaterial.gameObject){
						//El prefab que entra en colisión es el material
						transform.LookAt(other.transform);
					}else{
							foreach(Transform child in enemigoTarget.transform){
								if(child.tag == "PintarOutline"){
									if(child.parent.GetComponent<IABase>().pjSelecciona == this){
										child.GetComponent<Renderer>().material = child.parent.GetComponent<IABase>().materialOriginal;
										child.parent.GetComponent<IABase>().isSeleccionado = false;
										child.parent.GetComponent<IABase>().pjSelecciona = null;
										enemigoMaterial = null;
									}
								}
								
							}
							foreach(Transform child in other.gameObject.transform){
								if(child.tag == "PintarOutline"){
									materialSelector.SetTexture("_MainTex", child.parent.GetComponent<IABase>().materialOriginal.mainTexture);
									child.GetComponent<Renderer>().material = materialSelector;
									child.parent.GetComponent<IABase>().isSeleccionado = true;
									child.parent.GetComponent<IABase>().pjSelecciona = this;
									enemigoMaterial = child.parent.GetComponent<IABase>();
									delayMarcadorAux = Time.time + delayMarcador;
								}
							}
							
							enemigoTarget = other.gameObject;

							if(!isRepulsed){
								transform.LookAt(new Vector3(enemigoTarget.transform.position.x, transform.position.y, enemigoTarget.transform.position.z));
							}
						}
					}catch{
					}
				}
			}
		}
		
		// Landing on a platform-tagged layer-12 trigger clears damage and dodge flags.
		if(other.gameObject.tag == "platform" && other.gameObject.layer == 12){
			resetInDamage();
		}
		MyOnTriggerEnter(other);
	}

	/// <summary>
	/// Hits are ignored while already hurt or once the partner has died. An AI dodges when
	/// Random.Range(0,101) + level &lt; defenseProbab. With 30 and level 5, rolls 0–24 dodge, 25 of
	/// 101. Either way, an attacker known to combatManager becomes the target.
	/// </summary>
	public override void damage(damageStruct d){		

		if(!isInDamage){
			IsCanContinueCombo = true;
			
			if(otherPlayer.state == playerStates.DIE){
				return;
			}

			if(state != playerStates.DYING && state != playerStates.DIE){
				if(Random.Range(0,101) + level < defenseProbab && !isDodging && mode == controllingMode.IA){
					if(d.parent != null)
						transform.LookAt(d.parent.transform);
					anim.SetTrigger("dodge");
					isDodging = true;
					pushed(d.dir * 2);
				}else if(!isDodging){
					lvlManagerController.noDamage = false;
					if(!isInDamage && state != playerStates.DYING && !isGettingUpOther){
						anim.SetTrigger("damage");
					}
					
					base.damage(d);
				}
				
				if(d.parent != null){
					if(combatManager.contengoEnemigo(d.parent)){
						targetEnemie = d.parent;
					}
				}
			}
		}

	}
	
	/// <summary>
	/// Hard hits are ignored while dodging, while already hurt, or in one-player 2D. They snap the
	/// animator to IDLE, push by d.dir × d.dmg and subtract d.dmg. Life under 1 is set to 0 and Die
	/// runs.
	/// </summary>
	public void hardDamaged(damageStruct d){
		
		
		if(isDodging){
			return;
		}
		
		if(!isInDamage){

			if(gameManager.instance.isOnePlayerMode && gameManager.is2D){
				return;
			}
			
			IsCanContinueCombo = true;
			
			if(state != playerStates.DYING && state != playerStates.DIE){
				
				if(gameManager.instance.isOnePlayerMode){
					// In one-player mode slow motion starts when either side is named ONION or
					// BROCCOLI and that name matches the active player. For the attacker this
					// check is done only when d.parent is set.
					if((d.parent != null && ((d.parent.gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") || (d.parent.gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name == "BROCCOLI"))) || (gameObject.name == "ONION" && gameManager.getActivePlayer().name == "ONION") || (gameObject.name == "BROCCOLI" && gameManager.getActivePlayer().name == "BROCCOLI")){
						gameManager.instance.activeSlowMode();
					}
				}else{
					if(d.parent != null){
						if(d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI" || gameObject.name == "ONION" || gameObject.name == "BROCCOLI"){
							if(d.parent.gameObject.name == "ONION" || d.parent.gameObject.name == "BROCCOLI"){
								
								// The slow mode gets the player's animator, plus the other side's
								// IABase animator when there is one.
								if(GetComponent<IABase>() == null){
									gameManager.instance.activeSlowMode(d.parent.GetComponent<basePlayerController>().anim);
								}else{
									gameManager.instance.activeSlowMode(d.parent.GetComponent<basePlayerController>().anim, GetComponent<IABase>().anim);
								}
								
							}else if(gameObject.name == "ONION" || gameObject.name == "BROCCOLI"){
								if(d.parent.GetComponent<IABase>() == null){
									gameManager.instance.activeSlowMode(GetComponent<basePlayerController>().anim);
								}else{
									gameManager.instance.activeSlowMode(GetComponent<basePlayerController>().anim, d.parent.GetComponent<IABase>().anim);
								}
								
							}
						}
					}
				}
				
				speed = 0;
				
				anim.Play("IDLE");
				
				clearAnimator();
				setDodging(0);
				
				if(d.parent != null){
					if(combatManager.contengoEnemigo(d.parent)){
						targetEnemie = d.parent;
					}
				}
				
				
				pushedHard(d.dir * d.dmg);
				
				
				actualLife -= d.dmg;
				
				if(particlesDamage == null){
					particlesDamage = (GameObject)Resources.Load("prefabs/particles");
				}
				
				if(actualLife < 1){
					actualLife = 0;
					Die();
				}else{
					speed = 0;
					isInDamage = true;
					anim.SetTrigger("damageHard");
				}
			}
		}
	}


	public override void pushed(Vector3 dir){
		base.pushed(dir);
	}
	
	/// <summary>
	/// Gates each button on animator bools. Unknown keys always return false.
	/// </summary>
	private bool checkAllowAction(string keycode) {
		switch (keycode) {
		case "B":
			if (anim.GetBool ("isGrounded") && !anim.GetBool ("inCombo") && !anim.GetBool ("launch")) {
				return true;
			}
			break;
			
		case "B_BROCCOLI":
			if (anim.GetBool ("isGrounded")) {
				return true;
			}
			break;
			
		case "RB":
		case "Y":
			if (anim.GetBool ("isGrounded") && !anim.GetBool ("launch")) {
				return true;
			}
			break;
			
		case "A":
			if (anim.GetBool ("isGrounded") && !anim.GetBool ("inCombo") && !anim.GetBool ("launch") && !isAnimacionDodging) {
				return true;
			}
			break;
		case "X":
			if (anim.GetBool ("isGrounded") && !anim.GetBool ("launch") && !anim.GetBool ("dodge")) {
				return true;
			}
			break;
		}
		return false;
	}
	
	
	public void resetInDamage(){
		isInDamage = false;
		isDodging = false;
		isAnimacionDodging = false;
	}
	
	/// <summary>
	/// 1 allows moving toward a target and any other value blocks it. Every call also restarts the
	/// lunge window.
	/// </summary>
	public void canMoveTargeting(int value){
		isCanMoveTargeting = value == 1;
		goToPointTimeAux = Time.time;
	}
	
	/// <summary>
	/// Cancels queued soft and hard hits and the revive, pull and repulse flags.
	/// </summary>
	public void clearAnimator(){
		anim.ResetTrigger("hitsoft");
		anim.ResetTrigger("hithard");
		isGettingUpOther = false;
		pulling = false;
		isRepulsed = false;
	}

	/// <summary>
	/// 1 shows the weapon and any other value hides it.
	/// </summary>
	public void setWeaponVisible(int weaponVisible = 1){
		weapon.SetActive(weaponVisible == 1);
	}

	/// <summary>
	/// 1 sets both dodge flags and any other value clears both.
	/// </summary>
	public void setDodging(int value){
		isDodging = value == 1;
		isAnimacionDodging = value == 1;
	}

	public void setHandKatana(){
	}

	public void setArmed(){
	}

	public void setCanMove(int value){
	}

	/// <summary>
	/// Turns off both nunchaku and all four trigger hitboxes at once.
	/// </summary>
	public void reiniciaDamages(){
		nunchakoDerecho.gameObject.SetActive(false);
		nunchakoIzquierdo.gameObject.SetActive(false);
		pushTrigger.SetActive(false);
		soryukenTrigger.SetActive(false);
		wushuTrigger.SetActive(false);
		kickTrigger.SetActive(false);
		isRepulsed = false;
	}

	/// <summary>
	/// Any positive value enables the right nunchaku with that force, and 0 or less disables it.
	/// </summary>
	public void setCanDamageR(int value){
		nunchakoDerecho.gameObject.SetActive(value>0);
		nunchakoDerecho.force = value;
	}

	public void setCanDamageL(int value){
		nunchakoIzquierdo.gameObject.SetActive(value>0);
		nunchakoIzquierdo.force = value;
	}
	
	/// <summary>
	/// Only values above 1 enable the trigger. 1 or 0 disables it but still writes the force and
	/// the current facing as its direction.
	/// </summary>
	public void push(int activateTrigger){
		pushTrigger.SetActive(activateTrigger > 1);
		pushTrigger.GetComponent<pushTriggerController>().force = activateTrigger;
		pushTrigger.GetComponent<pushTriggerController>().dir = transform.forward;
	}
	
	public void soryuken(int activateTrigger){
		
		soryukenTrigger.SetActive(activateTrigger > 1);
		soryukenTrigger.GetComponent<soryukenTriggerController>().force = activateTrigger;
		soryukenTrigger.GetComponent<soryukenTriggerController>().dir = transform.forward;
	}

	public void wushu(int activateTrigger){
		
		wushuTrigger.SetActive(activateTrigger > 1);
		wushuTrigger.GetComponent<wushuTriggerController>().force = activateTrigger;
		wushuTrigger.GetComponent<wushuTriggerController>().dir = transform.forward;
	}

	public void kick(int activateTrigger){
		
		kickTrigger.SetActive(activateTrigger > 1);
		kickTrigger.GetComponent<kickTriggerController>().force = activateTrigger;
		kickTrigger.GetComponent<kickTriggerController>().dir = transform.forward;
	}
	
	/// <summary>
	/// Respawns at checkpoint2D and rebuilds the route: the checkpoint becomes the previous point
	/// and getNextPoint gives the next one. A null next point stops walking right. The death line
	/// and camera floor come from the "DeathPoint" and "CameraMinPoint" children, and the character
	/// is detached from any parent.
	/// </summary>
	public void resetDeath2d(){

		transform.position = checkpoint2D.transform.position;

		Route2D routerScript = checkpoint2D.transform.parent.GetComponent<Route2D>();
		posicionAnterior2D = checkpoint2D.transform.position;
		GameObject nextPoint = routerScript.getNextPoint(checkpoint2D.gameObject);
		camera2D camera2d = usingCamera.transform.parent.GetComponent<camera2D>();
		direccion2DAnterior = checkpoint2D.transform;
		direccion2DPosterior = nextPoint == null ? null : nextPoint.transform;
		
		limiteYMuerte = checkpoint2D.transform.Find("DeathPoint").transform.position.y;
		camera2d.limitDownY = checkpoint2D.transform.Find("CameraMinPoint").transform.position.y;
		camera2d.pointY = checkpoint2D.transform.position.y;
		
		if(!gameManager.instance.isOnePlayerMode){
			camara2DFrustrum.GetComponent<camera2DFrustrum>().setPosition(checkpoint2D.transform.position);
		}

		is2DDying = false;
		resetAnimator();

		allowReset2D = true;

		transform.parent = null;
	}
	
	/// <summary>
	/// Cancels queued soft, hard and dodge triggers without touching combo state.
	/// </summary>
	public void clearAttacks(){
		anim.ResetTrigger("hitsoft");
		anim.ResetTrigger("hithard");
		anim.ResetTrigger("dodge");
	}
	
	/// <summary>
	/// Like clearAttacks but also lets the combo continue. value is not read.
	/// </summary>
	public void resetComboValues(int value){
			anim.ResetTrigger("hitsoft");
			anim.ResetTrigger("hithard");
			IsCanContinueCombo = true;
			anim.ResetTrigger("dodge");
	}
}
