/*
 * Drives one of two cooperating player characters. Each character switches between direct control,
 * which uses the CharacterController and root motion, and AI control, which uses the NavMeshAgent
 * plus a kinematic Rigidbody, while its Animator parameters are kept in step through property
 * setters. The AI side runs on a repeating SetDestination timer and on protected checks for attack
 * decisions, manual off-mesh-link jumps and the downed/dead sequence. Many methods read and write
 * the partner's fields through otherPlayer (state, life, dying time, help flags), so the two
 * instances together form one shared down, revive and death cycle. Awake must fetch the components
 * before it calls changePlayer, because changePlayer toggles them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity adds this audio component automatically when the script is attached and refuses to remove
/// it while this script is present.
/// </summary>
[RequireComponent(typeof(VirtualAudioSource_NormalizedMultiSources))]
public class basePlayerController : interfaceLife
{
    private static Dictionary<string, int> de;
    public Texture baseSkin;
    public Texture proSkin;
    public GameObject visualMesh;
    public Material materialOriginal;
    public Material materialSelector;
    /// <summary>
    /// Enemy whose outline parts this player has swapped to materialSelector in selectHitTarget; it
    /// is read and written through enemigoMaterial.
    /// </summary>
    private IABase _enemigoMaterial;
    public GameObject esfera;
    public Camera usingCamera;
    public CapsuleCollider repulsion;
    public bool haveToHelp;
    public basePlayerController otherPlayer;
    public controllingMode mode;
    public bool isInPullZone;
    public bool isInMagicZone;
    public bool isInLockPickZone;
    public bool canLockpick;
    public bool waitForGrounded;
    /// <summary>
    /// Overwritten with 1 &lt;&lt; 9 (512, layer 9 only) every time selectHitTarget runs its scan.
    /// </summary>
    public int layerMask;
    public floatingBubbleController bubble;
    public floatingBubbleController bubble2;
    protected bool _lockPicking;
    public GameObject cameraLockPicking;
    public PullTriggerController pullObject;
    public Vector3 positionForPull;
    public Quaternion rotationForPull;
    /// <summary>
    /// Converts the animator speed (0..2) into NavMeshAgent speed when root motion is off, so a
    /// speed of 1 gives an agent speed of 7.
    /// </summary>
    private float factorVelocidad = 7f;
    public float rotationSpeed = 1f;
    public float gravity = -1f;
    public float jumpSpeed = 2f;
    public float speedInJump = 3f;
    internal float speedInJump2D = 4f;
    public Animator anim;
    internal bool isTurbo;
    /// <summary>
    /// Toggled by Jump to allow exactly one extra jump while airborne, and cleared by
    /// cancelDoubleJump.
    /// </summary>
    internal bool canDoubleJump;
    /// <summary>
    /// Backing value for speed, always kept within 0..2 by the setter.
    /// </summary>
    internal float _speed;
    [HideInInspector]
    public Vector3 pointToGo;
    [HideInInspector]
    public bool movingToHit;
    internal Quaternion rot;
    internal Vector3 rotFwd;
    internal Vector3 moveDirection;
    internal float angleA;
    internal float angleB;
    internal float angleDiff;
    internal Vector3 rotEuler;
    internal CharacterController controller;
    [HideInInspector]
    public bool jumping;
    public bool pulling;
    internal bool isDoubleJumping2D;
    internal bool isRecienAterrizadoDobleSalto;
    public playerStates state;
    public GameObject pointer;
    public GameObject dummyKunai;
    public bool canMoveObject;
    public bool movingObject;
    public float turbo2D;
    public int recoverLifeValue = 1;
    public bool pulled;
    public int defenseProbab = 10;
    public float maxJumpSpeed = 0.8f;
    public float vSpeed = 4f;
    public bool is2DDying;
    public GameObject camara2DFrustrum;
    public bool waterFireDead;
    public bool fader;
    public float FoV = 160f;
    public float reachDistance = 3f;
    private bool _kunaiEnabled = true;
    public bool canChangeTarget = true;
    public bool pushDamage;
    public int valuePushDamage;
    public bool _inCombo;
    public Transform direccion2DAnterior;
    public Transform direccion2DPosterior;
    public GameObject checkpoint2D;
    public float limiteYMuerte;
    internal int _level = 1;
    public bool permitirDesplazamiento = true;
    public float Hanterior;
    public bool isCambiandoDireccion;
    public bool braking;
    public bool isInDamage;
    internal float gravedad2D = -9.8f;
    internal Vector3 gravedad2DVector = new Vector3(0f, -9.8f, 0f);
    internal float gravedadSalto2D = -9.8f;
    internal float dobleSalto2DFuerza = 1.1f;
    internal float airAcceleration2D = 2f;
    internal Vector3 airAcceleration2DVector = new Vector3(2f, 0f, 2f);
    public GameObject rayTarget;
    /// <summary>
    /// Vertical speed that change2D3D and Death2D assign when entering 2D or restarting after a 2D
    /// death.
    /// </summary>
    internal float vspeedBase2D = -9.8f;
    internal NavMeshAgent agent;
    internal NavMeshObstacle obstacle;
    internal kunaiController realKunai;
    /// <summary>
    /// Seconds a downed player waits for a revive before switching to DIE; also the lifetime of the
    /// dying bubbles.
    /// </summary>
    protected float dyingTime = 10f;
    /// <summary>
    /// Maximum distance between the partners for the revive prompt and for turning to face a downed
    /// partner.
    /// </summary>
    protected float distanceToHelp = 3f;
    internal float timeAttackAux;
    public float minDistFollow = 5f;
    /// <summary>
    /// FOLLOWING speeds up while farther than followStopDistance + 2 (8 by default) and slows
    /// toward zero inside it.
    /// </summary>
    public float followStopDistance = 6f;
    public GameObject targetEnemie;
    /// <summary>
    /// Radius of the overlap sphere that selectEnemieTarget searches.
    /// </summary>
    public float sphereRadius = 8f;
    public float attackDistance = 2f;
    public float timeAttack = 3f;
    public bool canRotate = true;
    public GameObject kunai;
    public bool iaJumping;
    public bool iaIdling;
    /// <summary>
    /// _traversingLink, _endLink, startPos, endPos and lerpLink together hold the state of the
    /// hand-driven off-mesh-link jump in CheckIAJumping.
    /// </summary>
    public bool _traversingLink;
    public bool _endLink;
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 lookAtPoint;
    public float lerpLink;
    protected SphereCollider helpingArea;
    /// <summary>
    /// Countdown used by CheckDyingStates: first the revive window while DYING, then the delay
    /// before the checkpoint reset while DIE.
    /// </summary>
    public float actualDyingTime;
    /// <summary>
    /// True while the partner is downed within distanceToHelp and this player is alive.
    /// </summary>
    protected bool allowHelp;
    /// <summary>
    /// Written by the partner's setAllowHelpAnim, not by this instance, and required both for the
    /// revive prompt and for the AI to go to FOLLOWING.
    /// </summary>
    protected bool allowHelpAnim;
    /// <summary>
    /// Slot 0 holds the buttons the AI has already pressed in the current combo; slots 1 to 4 are
    /// the combo table that CheckIAAttacking_CheckCombo fills when first needed.
    /// </summary>
    protected string[] combos = new string[5];
    /// <summary>
    /// Pending AI decision: empty, "DEF", or "ATK"/"CMB" followed by the chosen button X or Y.
    /// </summary>
    protected string proxDec = string.Empty;
    /// <summary>
    /// Life restored by Help; Awake sets it to totalLife and Start then halves it.
    /// </summary>
    protected int reviveWithLives;
    protected Renderer buttonQuad;
    protected float tiempoIA;
    protected bool enCombo;
    /// <summary>
    /// porcATK and porcSigCombo are percentages rewritten every AI attack frame in
    /// CheckIAAttacking.
    /// </summary>
    protected float porcATK;
    protected float porcSigCombo;
    /// <summary>
    /// A non-combo decision fires once actualTiempoDecision reaches tiempoDecision seconds.
    /// </summary>
    protected float tiempoDecision;
    protected float actualTiempoDecision;
    protected string proxDecAnterior;
    /// <summary>
    /// Set by throwIAComboNow; it allows the next combo step to fire and is cleared after each use.
    /// </summary>
    protected bool allowIACombo;
    protected bool allowAttack;
    /// <summary>
    /// Percent chance of picking X rather than Y whenever the AI chooses between the two buttons.
    /// </summary>
    protected float porcXSobreY = 70f;
    protected float enemyTargetRadius;
    protected bool isGettingUpOther;
    protected float offsetAttack = 2f;
    protected bool isDefending;
    protected float delayMarcador = 0.4f;
    private bool isCanContinueCombo = true;
    public GameObject particlesLevel;
    public int porcentajePasos;
    public UnityEngine.Object[] audioPasos;
    public GameObject enemigoTarget;
    public bool isRepulsed;
    public bool allowReset2D;
    public bool entrarGoingtoPoint;
    public bool entrarGoingtoPointSelect;
    /// <summary>
    /// selectHitTarget only scans while Time.time is past this value.
    /// </summary>
    protected float delayMarcadorAux;
    public bool IsCanContinueCombo
    {
        get
        {
            return isCanContinueCombo;
        }
        set
        {
            isCanContinueCombo = value;
        }
    }
    public bool enteringGameFromReturn;
    public bool isParticulasInstanciadas;
    public float timeCanJump2D;
    /// <summary>
    /// Clearing the selected enemy restores normal animator speed, which undoes the anim.speed = 0
    /// that WaterDie applies.
    /// </summary>
    public IABase enemigoMaterial
    {
        get
        {
            return _enemigoMaterial;
        }
        set
        {
            _enemigoMaterial = value;
            if (_enemigoMaterial == null)
            {
                anim.speed = 1f;
            }
        }
    }
    /// <summary>
    /// Every change is passed on to the gameplayCamera on usingCamera, so the camera follows the
    /// lockpicking state.
    /// </summary>
    public bool lockPicking
    {
        get
        {
            return _lockPicking;
        }
        set
        {
            _lockPicking = value;
            usingCamera.GetComponent<gameplayCamera>().Lockpicking(value);
        }
    }
    /// <summary>
    /// Clamps to 0..2 and feeds the animator. In AI mode it also drives the agent: with root motion
    /// the agent speed equals the value, otherwise it is scaled, so setting 3 gives 2 in the
    /// animator and 2 * 7 = 14 on a non-root-motion agent.
    /// </summary>
    internal float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = Mathf.Clamp(value, 0f, 2f);
            anim.SetFloat("speed", speed);
            if (mode == controllingMode.IA)
            {
                if (anim.applyRootMotion)
                {
                    agent.speed = _speed;
                }
                else
                {
                    agent.speed = _speed * factorVelocidad;
                }
            }
        }
    }
    /// <summary>
    /// Each assignment, including a self-assignment, pushes the value to the "pjLevel" animator
    /// integer.
    /// </summary>
    internal int level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            anim.SetInteger("pjLevel", _level);
        }
    }
    /// <summary>
    /// Leaving damage also zeroes pushDirection; setting the isInDamage field directly skips this
    /// step.
    /// </summary>
    internal bool IsInDamage
    {
        get
        {
            return isInDamage;
        }
        set
        {
            isInDamage = value;
            if (!isInDamage)
                pushDirection = Vector3.zero;
        }
    }
    /// <summary>
    /// Forced to false while lvlManagerController.isInCinematic is set, whatever value is assigned.
    /// </summary>
    internal bool inCombo
    {
        get
        {
            return _inCombo;
        }
        set
        {
            _inCombo = value && !lvlManagerController.isInCinematic;
            anim.SetBool("inCombo", _inCombo);
        }
    }
    protected bool kunaiEnabled
    {
        get
        {
            return _kunaiEnabled;
        }
        set
        {
            _kunaiEnabled = value;
        }
    }
    public float timeCheckPathOther = 2f;
    public bool isCanMoveTargeting = true;
    public bool _isHaciaDelante = true;
    /// <summary>
    /// Runs before Start, so reviveWithLives is overwritten there. The component lookups must come
    /// before changePlayer, which enables and disables them. Manual off-mesh-link traversal is
    /// selected here so that CheckIAJumping can move the character itself.
    /// </summary>
    private void Awake()
    {
        reviveWithLives = totalLife;
        controller = GetComponent<CharacterController>();
        agent = GetComponent<NavMeshAgent>();
        agent.autoTraverseOffMeshLink = false;
        obstacle = GetComponent<NavMeshObstacle>();
        anim = GetComponent<Animator>();
        changePlayer(mode == controllingMode.IA);
        buttonQuad = transform.Find("Quad").GetComponent<Renderer>();
        anim.enabled = true;
        // After a 1 second delay, the AI path update runs every 0.1 seconds rather than every
        // frame.
        InvokeRepeating("SetDestination", 1f, 0.1f);
    }
    /// <summary>
    /// Integer halving: a totalLife of 10 revives with 5, and 7 revives with 3.
    /// </summary>
    public virtual void Start()
    {
        reviveWithLives = totalLife / 2;
    }
    /// <summary>
    /// Runs after movement each frame to detect landing. Only the controlled character reads the
    /// real grounded state; an AI character is always reported as grounded.
    /// </summary>
    private void LateUpdate()
    {
        if (mode == controllingMode.controlled)
        {
            anim.SetBool("isGrounded", controller.isGrounded);
            // The first grounded frame after a jump stops movement and clears pending jump
            // triggers if the animator is still in a jump, double-jump or falling state, so a
            // queued jump does not replay on landing.
            if (controller.isGrounded && jumping)
            {
                speed = 0f;
                jumping = false;
                AnimatorStateInfo currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(0);
                if (currentAnimatorStateInfo.IsName("JUMP") || currentAnimatorStateInfo.IsName("DOUBLEJUMP") || currentAnimatorStateInfo.IsName("FALLING"))
                {
                    anim.StopPlayback();
                    anim.SetBool("isGrounded", true);
                    anim.ResetTrigger("jump");
                    anim.ResetTrigger("doubleJump");
                }
            }
        }
        else
        {
            anim.SetBool("isGrounded", true);
        }
    }
    /// <summary>
    /// Returns every animator parameter except "pjLevel" to its default, so the level survives a
    /// reset. Triggers can only be reset, not given a default. Root motion and the cinematic flag
    /// are then reapplied before jumping to IDLE.
    /// </summary>
    public override void resetAnimator()
    {
        Animator animator = GetComponent<Animator>();
        AnimatorControllerParameter[] parameters = animator.parameters;
        foreach (AnimatorControllerParameter animatorControllerParameter in parameters)
        {
            if (animatorControllerParameter.name != "pjLevel")
            {
                switch (animatorControllerParameter.type)
                {
                    case AnimatorControllerParameterType.Int:
                        animator.SetInteger(animatorControllerParameter.name, animatorControllerParameter.defaultInt);
                        break;
                    case AnimatorControllerParameterType.Float:
                        animator.SetFloat(animatorControllerParameter.name, animatorControllerParameter.defaultFloat);
                        break;
                    case AnimatorControllerParameterType.Bool:
                        animator.SetBool(animatorControllerParameter.name, animatorControllerParameter.defaultBool);
                        break;
                    case AnimatorControllerParameterType.Trigger:
                        animator.ResetTrigger(animatorControllerParameter.name);
                        break;
                }
            }
        }
        animator.applyRootMotion = true;
        animator.SetBool("inCinematic", lvlManagerController.isInCinematic);
        animator.Play("IDLE");
    }
    /// <summary>
    /// Repeating AI path update. It does nothing while damaged, during a cinematic or when
    /// player-controlled. WAIT leaves the agent as it is, FOLLOWING chases a ground point, and
    /// ATTACKING chases targetEnemie.
    /// </summary>
    protected void SetDestination()
    {
        if (isInDamage)
        {
            return;
        }
        if (lvlManagerController.isInCinematic)
        {
            return;
        }
        if (mode != controllingMode.IA)
        {
            return;
        }
        switch (state)
        {
            case playerStates.WAIT:
                break;
            case playerStates.FOLLOWING:
                {
                    RaycastHit hitInfo;
                    Vector3 destination = Vector3.zero;
                    if (!agent.isActiveAndEnabled)
                    {
                        return;
                    }
                    // The ray starts one unit above a reference transform on combatManager and is
                    // cast straight down along its up axis; the length of the direction vector is
                    // ignored and the distance is unlimited. If no ray hits, or neither character
                    // component is present, destination stays at the world origin.
                    if (GetComponent<onionController>() != null)
                    {
                        if (
                            Physics.Raycast(
                                combatManager.instance.rayPositionBroccoli.transform.up +
                                combatManager.instance.rayPositionBroccoli.transform.position,
                                -combatManager.instance.rayPositionBroccoli.transform.up * 50f, out hitInfo,
                                float.PositiveInfinity))
                        {
                            destination = hitInfo.point;
                            Debug.DrawLine(
                                combatManager.instance.rayPositionBroccoli.transform.up +
                                combatManager.instance.rayPositionBroccoli.transform.position,
                                combatManager.instance.rayPositionBroccoli.transform.position -
                                combatManager.instance.rayPositionBroccoli.transform.up * 50f, Color.green);
                        }
                    }
                    else if (GetComponent<broccoliController>() != null)
                    {
                        if (
                            Physics.Raycast(
                                combatManager.instance.rayPositionOnion.transform.up +
                                combatManager.instance.rayPositionOnion.transform.position,
                                -combatManager.instance.rayPositionOnion.transform.up * 50f, out hitInfo,
                                float.PositiveInfinity))
                        {
                            destination = hitInfo.point;
                            Debug.DrawLine(
                                combatManager.instance.rayPositionOnion.transform.up +
                                combatManager.instance.rayPositionOnion.transform.position,
                                combatManager.instance.rayPositionOnion.transform.position -
                                combatManager.instance.rayPositionOnion.transform.up * 50f, Color.white);
                        }
                    }
                    // Snaps the destination to the nearest NavMesh point within 1 unit; farther
                    // points are kept unsnapped.
                    NavMeshHit hit;
                    if (NavMesh.SamplePosition(destination, out hit, 1f, NavMesh.AllAreas))
                    {
                        destination = hit.position;
                    }
                    // A current path that is partial or invalid makes the AI give up and go idle
                    // instead of issuing a new destination.
                    if (agent.path.status == NavMeshPathStatus.PathComplete)
                    {
                        agent.SetDestination(destination);
                        if (!agent.pathPending)
                        {
                            if (agent.hasPath)
                            {
                                // The speed eases toward its goal by deltaTime * 5 of the
                                // remaining gap per call; for example, starting from 0 with a
                                // deltaTime of 0.02, one call gives 0.1.
                                if (getDistanceToPlayer() > followStopDistance + 2f)
                                {
                                    speed = Mathf.Lerp(speed, 1f, Time.deltaTime * 5f);
                                }
                                else if (getDistanceToPlayer() <= followStopDistance + 2f)
                                {
                                    speed = Mathf.Lerp(speed, 0f, Time.deltaTime * 5f);
                                }
                            }
                            else
                            {
                                // A finished request without a path means the destination is
                                // unreachable, so the agent is stopped, its path cleared and the
                                // AI goes idle.
                                state = playerStates.IDLE;
                                agent.Stop();
                                agent.ResetPath();
                                speed = 0f;
                            }
                        }
                    }
                    else
                    {
                        state = playerStates.IDLE;
                        agent.Stop();
                        agent.ResetPath();
                        speed = 0f;
                    }
                    break;
                }
            // Only re-targets when no path is being computed, so the moving enemy does not flood
            // the agent with path requests.
            case playerStates.ATTACKING:
                if (targetEnemie != null && agent.isOnNavMesh)
                {
                    if (!agent.pathPending)
                    {
                        agent.SetDestination(targetEnemie.transform.position);
                    }
                }
                else
                {
                }
                break;
        }
    }
    /// <summary>
    /// Runs the down and death sequence for both partners. At zero life the first pass downs the
    /// player (DYING, bubble, revive window). When the window expires the player moves to DIE,
    /// which through realDie also forces the partner to DIE. When the DIE timer expires the level
    /// resets to the checkpoint. While alive, the method only tracks whether the partner can be
    /// revived.
    /// </summary>
    protected void CheckDyingStates()
    {
        if (actualLife <= 0)
        {
            if (state == playerStates.DIE)
            {
                actualDyingTime -= Time.deltaTime;
                if (actualDyingTime <= 0f)
                {
                    // Exact name match: only objects named exactly "BROCCOLI" or "ONION" get their
                    // animator cleared before the reset.
                    if (name == "BROCCOLI")
                    {
                        GetComponent<broccoliController>().clearAnimator();
                        GetComponent<Animator>().Play("IDLE");
                    }
                    if (name == "ONION")
                    {
                        GetComponent<onionController>().clearAnimator();
                        GetComponent<Animator>().Play("IDLE");
                    }
                    actualDyingTime = 0f;
                    // Both the level checkpoint and the saved object state are restored when the
                    // DIE timer ends.
                    lvlManagerController.resetToCheckpoint();
                    ResetObjectManager.LoadState();
                }
            }
            else
            {
                // While DYING, haveToHelp stays raised so the partner knows a revive is needed.
                if (state == playerStates.DYING)
                {
                    actualDyingTime -= Time.deltaTime;
                    haveToHelp = true;
                    if (actualDyingTime <= 0f)
                    {
                        state = playerStates.DIE;
                        if (bubble != null)
                        {
                            Destroy(bubble.gameObject);
                        }
                        if (otherPlayer.bubble != null)
                        {
                            Destroy(otherPlayer.bubble.gameObject);
                        }
                        // After the revive window ends, a fixed 2 second DIE delay runs before the
                        // checkpoint reset.
                        actualDyingTime = 2f;
                        anim.SetFloat("speed", 0f);
                        anim.ResetTrigger("iaDying");
                        anim.ResetTrigger("iaGetUp");
                        anim.SetTrigger("iaDead");
                        combatManager.changeTargetDie(this);
                        haveToHelp = false;
                        otherPlayer.haveToHelp = false;
                        realDie();
                    }
                }
                else if (!waterFireDead)
                {
                    pushDirection = Vector3.zero;
                    hardpushed_bool = false;
                    actualLife = 0;
                    actualDyingTime = dyingTime;
                    allowHelpAnim = false;
                    state = playerStates.DYING;
                    createDyingBubble();
                    anim.SetTrigger("iaDying");
                    combatManager.changeTargetDie(this);
                    // Restores the original material on the enemy this player had outlined and
                    // clears its selection, so a downed player leaves no highlighted target.
                    if (enemigoMaterial != null)
                    {
                        foreach (Transform part in enemigoMaterial.gameObject.transform)
                        {
                            if (part.tag == "PintarOutline")
                            {
                                part.GetComponent<Renderer>().material = enemigoMaterial.materialOriginal;
                            }
                        }
                        enemigoMaterial.isSeleccionado = false;
                        enemigoMaterial.pjSelecciona = null;
                        enemigoMaterial = null;
                    }
                }
            }
        }
        else
        {
            // While alive, help is allowed only if the partner is DYING within distanceToHelp and
            // allowHelpAnim is set. The character turns to face the partner unless movement input
            // is held, so player steering is not overridden.
            float distanceToPlayer = getDistanceToPlayer();
            if (otherPlayer.state == playerStates.DYING && distanceToPlayer <= distanceToHelp && allowHelpAnim)
            {
                if (state != playerStates.DIE)
                {
                    allowHelp = true;
                    if (!MovingPlayer())
                    {
                        Vector3 position = otherPlayer.transform.position;
                        position.y = transform.position.y;
                        transform.LookAt(position);
                    }
                }
            }
            else
            {
                allowHelp = false;
            }
        }
        // An AI partner that is still alive is sent to FOLLOWING whenever the other player is down
        // and help is allowed, overriding attack or idle.
        if (mode == controllingMode.IA && state != playerStates.DYING && state != playerStates.DIE &&
            otherPlayer.state == playerStates.DYING && allowHelpAnim)
        {
            state = playerStates.FOLLOWING;
        }
    }
    /// <summary>
    /// Revives this downed player; it is reached through the partner's launchHelp. It does nothing
    /// after a water or fire death.
    /// </summary>
    public void Help()
    {
        if (waterFireDead)
        {
            return;
        }
        if (mode == controllingMode.IA)
        {
            agent.enabled = true;
        }
        // Revived life comes from reviveWithLives, half of totalLife after Start.
        actualLife = reviveWithLives;
        cancelCombo();
        anim.SetTrigger("iaGetUp");
        if (bubble != null)
        {
            Destroy(bubble.gameObject);
        }
        otherPlayer.isGettingUpOther = false;
        combatManager.changeTargetRevive();
        // Turns the rescuer toward this player at the rescuer's own height, so the partner only
        // rotates around the vertical axis.
        Vector3 position = transform.position;
        position.y = otherPlayer.transform.position.y;
        otherPlayer.transform.LookAt(position);
        lvlManagerController.cancelDyingEffect(this);
    }
    public void throwIAComboNow()
    {
        allowIACombo = true;
    }
    /// <summary>
    /// Shows the revive prompt above this downed player only while the partner is alive, within
    /// distanceToHelp and has allowHelpAnim set. In one-player mode it is hidden for the active
    /// player. The quad faces the partner's camera so the partner can read it.
    /// </summary>
    protected void CheckButtonQuads()
    {
        bool showPrompt = false;
        if (!(gameManager.instance.isOnePlayerMode && gameManager.getActivePlayer() == gameObject) && state == playerStates.DYING &&
            otherPlayer.state != playerStates.DYING && otherPlayer.state != playerStates.DIE &&
            getDistanceToPlayer() <= distanceToHelp && otherPlayer.allowHelpAnim)
        {
            showPrompt = true;
        }
        buttonQuad.enabled = showPrompt;
        if (showPrompt)
        {
            buttonQuad.transform.LookAt(otherPlayer.usingCamera.transform.position);
        }
    }
    /// <summary>
    /// AI attack driver. Outside AI mode, outside ATTACKING, or while attacks are not allowed, it
    /// clears all decision state. Otherwise it decides when nothing is pending, fires a plain
    /// decision after tiempoDecision seconds, and fires a combo step only once allowIACombo is
    /// already set; if that flag is missing, the combo state is cleared.
    /// </summary>
    protected void CheckIAAttacking()
    {
        // A target that has been deactivated is dropped, so the AI never keeps aiming at a hidden
        // enemy.
        if (targetEnemie != null && !targetEnemie.activeSelf)
        {
            targetEnemie = null;
        }
        if (mode != controllingMode.IA)
        {
            CheckIAAttacking_Default();
        }
        else if (state != playerStates.ATTACKING)
        {
            CheckIAAttacking_Default();
        }
        else if (!allowAttack)
        {
            CheckIAAttacking_Default();
        }
        else
        {
            tiempoIA += Time.deltaTime;
            level = gameManager.instance.levelStageInicio;
            tiempoDecision = 0.1f;
            porcATK = 85f;
            // The combo chance grows with the stage level: at level 5, porcSigCombo = 40 + 15 =
            // 55.
            porcSigCombo = 40f + level * 3f;
            if (proxDec == string.Empty)
            {
                CheckIAAttacking_Decide();
            }
            else
            {
                if (!enCombo)
                {
                    if (actualTiempoDecision >= tiempoDecision)
                    {
                        CheckIAAttacking_Attack();
                    }
                    else
                    {
                        actualTiempoDecision += Time.deltaTime;
                    }
                }
                else
                {
                    if (allowIACombo)
                    {
                        CheckIAAttacking_Attack();
                        allowIACombo = false;
                    }
                    else
                    {
                        CheckIAAttacking_Default();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Full reset of the AI attack state, including the combo history in combos[0], so the next
    /// decision starts a fresh sequence.
    /// </summary>
    private void CheckIAAttacking_Default()
    {
        proxDec = string.Empty;
        enCombo = false;
        for (int i = 0; i < combos.Length; i++)
        {
            combos[i] = string.Empty;
        }
        actualTiempoDecision = 0f;
        tiempoIA = 0f;
        allowIACombo = false;
    }
    /// <summary>
    /// Random.Range(1, 101) gives 1..100. With porcATK at 85, a roll of 86 or higher (15%) chooses
    /// "DEF". Otherwise a second roll above porcSigCombo continues the combo ("CMB") when a history
    /// exists, and every other result gives a plain "ATK". For example, with porcSigCombo 55 and
    /// history "X", a roll of 70 gives "CMB".
    /// </summary>
    private void CheckIAAttacking_Decide()
    {
        int attackRoll = UnityEngine.Random.Range(1, 101);
        if (attackRoll > porcATK)
        {
            proxDec = "DEF";
            combos[0] = string.Empty;
            enCombo = false;
        }
        else
        {
            int comboRoll = UnityEngine.Random.Range(1, 101);
            if (comboRoll > porcSigCombo)
            {
                if (combos[0].Length == 0)
                {
                    proxDec = "ATK";
                }
                else
                {
                    proxDec = "CMB";
                }
            }
            else
            {
                proxDec = "ATK";
            }
            // The defend branch stops at "DEF", while both attack kinds still need a button
            // appended here.
            CheckIAAttacking_CheckCombo();
        }
    }
    /// <summary>
    /// Appends the X or Y button to proxDec and tracks the sequence in combos[0]. The enCombo flag
    /// marks whether the step continues a combo listed in the table.
    /// </summary>
    private void CheckIAAttacking_CheckCombo()
    {
        // The table is filled once. Only characters whose name contains "BROCCOLI" get the fourth
        // entry; for others it stays empty and never matches a non-empty history.
        if (combos[1] == string.Empty)
        {
            combos[1] = "XXX";
            combos[2] = "XXY";
            combos[3] = "XYY";
            if (name.Contains("BROCCOLI"))
            {
                combos[4] = "YY-";
            }
        }
        // A plain attack starts a new history of one button; only BROCCOLI names can roll Y, all
        // others always use X.
        if (proxDec == "ATK")
        {
            if (name.Contains("BROCCOLI"))
            {
                string button = UnityEngine.Random.Range(1, 101) <= porcXSobreY ? "X" : "Y";
                proxDec += button;
                combos[0] = button;
                enCombo = false;
            }
            else
            {
                proxDec += "X";
                combos[0] = "X";
                enCombo = false;
            }
        }
        else
        {
            if (proxDec == "CMB")
            {
                bool canFollowX = false;
                bool canFollowY = false;
                // Collects which buttons can follow the current history. For history "X" the
                // entries XXX and XXY offer X and XYY offers Y, so both are allowed. For history
                // "XX" the entries XXX and XXY offer X and Y. For history "XXX", no entry is
                // longer, so nothing follows.
                for (int i = 1; i < combos.Length; i++)
                {
                    bool isPrefix = true;
                    for (int j = 0; j < combos[0].Length && isPrefix; j++)
                    {
                        // A table entry shorter than the history cannot contain it, so it is
                        // rejected before any character comparison.
                        if (combos[0].Length <= combos[i].Length)
                        {
                            if (combos[0][j] != combos[i][j])
                            {
                                isPrefix = false;
                            }
                        }
                        else
                        {
                            isPrefix = false;
                        }
                    }
                    if (isPrefix)
                    {
                        string nextButton = string.Empty;
                        // An entry exactly as long as the history leaves nextButton empty, and a
                        // "-" character matches neither X nor Y; either way the entry adds no
                        // follow-up.
                        if (combos[i].Length > combos[0].Length)
                        {
                            nextButton = string.Empty + combos[i][combos[0].Length];
                        }
                        if (nextButton == "X")
                        {
                            canFollowX = true;
                        }
                        else
                        {
                            if (nextButton == "Y")
                            {
                                canFollowY = true;
                            }
                        }
                    }
                }
                // When both buttons can follow, porcXSobreY decides between them; when only one
                // can follow, that button is forced.
                if (canFollowX && canFollowY)
                {
                    string button = UnityEngine.Random.Range(1, 101) <= porcXSobreY ? "X" : "Y";
                    proxDec += button;
                    combos[0] += button;
                    enCombo = true;
                }
                else
                {
                    if (canFollowX)
                    {
                        proxDec += "X";
                        combos[0] += "X";
                        enCombo = true;
                    }
                    else
                    {
                        if (canFollowY)
                        {
                            proxDec += "Y";
                            combos[0] += "Y";
                            enCombo = true;
                        }
                        else
                        {
                            string button = UnityEngine.Random.Range(1, 101) <= porcXSobreY ? "X" : "Y";
                            proxDec = "ATK" + button;
                            combos[0] = button;
                            enCombo = false;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Turns flat toward the target, stops any block, then fires the animator trigger for the
    /// decision. "DEF" only dodges for an object named exactly "BROCCOLI" and does nothing
    /// otherwise. The decision and its timer are then cleared, while combos[0] is kept so a later
    /// "CMB" can extend it.
    /// </summary>
    private void CheckIAAttacking_Attack()
    {
        if (targetEnemie != null)
        {
            Vector3 position = targetEnemie.transform.position;
            position.y = transform.position.y;
            transform.LookAt(position);
        }
        if (isDefending)
        {
            anim.ResetTrigger("iaIdle");
            anim.SetTrigger("iaIdle");
            isDefending = false;
            ResetBlocking();
        }
        switch (proxDec)
        {
            case "ATKX":
                anim.SetTrigger("hitsoft");
                break;
            case "ATKY":
                anim.SetTrigger("hithard");
                break;
            case "CMBX":
                anim.SetTrigger("hitsoft");
                break;
            case "CMBY":
                anim.SetTrigger("hithard");
                break;
            case "DEF":
                if (transform.name == "BROCCOLI")
                {
                    anim.SetTrigger("dodge");
                }
                break;
        }
        proxDec = string.Empty;
        actualTiempoDecision = 0f;
        allowIACombo = false;
    }
    public void ResetBlocking()
    {
        anim.SetBool("blocking", false);
    }
    /// <summary>
    /// Moves an AI agent across off-mesh links by hand, because Awake turned off automatic
    /// traversal. If control passes to the player mid-jump, the character snaps to whichever link
    /// end is closer in progress.
    /// </summary>
    protected void CheckIAJumping()
    {
        if (mode == controllingMode.IA)
        {
            if (!agent.enabled)
            {
                return;
            }
            if (agent.isOnOffMeshLink)
            {
                // The first frame on a link records its ends, restarts the animation into a jump
                // and turns toward the far end on the horizontal plane.
                if (!_traversingLink)
                {
                    _traversingLink = true;
                    _endLink = false;
                    lerpLink = 0f;
                    anim.Play("IDLE");
                    anim.SetTrigger("iaJump");
                    startPos = agent.currentOffMeshLinkData.startPos;
                    endPos = agent.currentOffMeshLinkData.endPos;
                    lookAtPoint = agent.currentOffMeshLinkData.endPos;
                    lookAtPoint.y = transform.position.y;
                    transform.LookAt(lookAtPoint);
                }
                // Progress grows by real time, so every link takes about one second whatever its
                // length.
                lerpLink += Time.deltaTime;
                if (lerpLink >= 1f)
                {
                    lerpLink = 1f;
                    _endLink = true;
                }
                Vector3 position =
                    Vector3.Lerp(agent.currentOffMeshLinkData.startPos, agent.currentOffMeshLinkData.endPos, lerpLink);
                // Adds a sine arc of height 2: zero at both ends and a peak of +2 units at
                // lerpLink 0.5.
                position.y += 2f * Mathf.Sin(Mathf.PI * lerpLink);
                transform.position = position;
                // At the end the character is placed exactly on the link end and the agent is
                // released to continue its path.
                if (_endLink)
                {
                    transform.position = agent.currentOffMeshLinkData.endPos;
                    _traversingLink = false;
                    _endLink = false;
                    lerpLink = 0f;
                    agent.CompleteOffMeshLink();
                    agent.Resume();
                    anim.SetTrigger("iaIdle");
                }
            }
            else
            {
                // Leaving the link by other means (for example the agent repathing) still clears
                // the traversal state and completes the link.
                if (_traversingLink)
                {
                    anim.SetTrigger("iaIdle");
                    _traversingLink = false;
                    _endLink = false;
                    lerpLink = 0f;
                    agent.CompleteOffMeshLink();
                    agent.Resume();
                }
            }
        }
        else
        {
            // Fewer than half the progress puts the character back at the start, otherwise at the
            // end, so a player never takes over in mid-air.
            if (_traversingLink)
            {
                if (lerpLink < 0.5f)
                {
                    transform.position = startPos;
                }
                else
                {
                    transform.position = endPos;
                }
                _traversingLink = false;
                _endLink = false;
                lerpLink = 0f;
                anim.SetTrigger("iaIdle");
            }
        }
    }
    public float getDistanceToPlayer()
    {
        return Vector3.Distance(transform.position, otherPlayer.transform.position);
    }
    /// <summary>
    /// Target point one unit behind the partner on the ground: the ray goes down from above the
    /// partner's rayTarget. If it misses, the partner's own position is returned. The optional
    /// esfera marker is moved to the same point.
    /// </summary>
    public Vector3 getPointToGo()
    {
        Vector3 position = otherPlayer.transform.position;
        RaycastHit hitInfo;
        Vector3 groundPoint = Vector3.zero;
        if (
            Physics.Raycast(
                otherPlayer.rayTarget.transform.up + otherPlayer.rayTarget.transform.position,
                -otherPlayer.rayTarget.transform.up * 50f, out hitInfo, float.PositiveInfinity))
        {
            groundPoint = hitInfo.point;
            if (esfera != null)
            {
                esfera.transform.position = groundPoint - otherPlayer.transform.forward;
            }
            position = groundPoint - otherPlayer.transform.forward;
        }
        return position;
    }
    /// <summary>
    /// Spawns water or lava splash particles and handles death by water. In 2D, a splash is spawned
    /// once until Death2D clears isParticulasInstanciadas; in 3D, every entry spawns one. A 2D
    /// route point that is a checkpoint is enabled on entry.
    /// </summary>
    public void MyOnTriggerEnter(Collider other)
    {
        if (gameManager.is2D)
        {
            if (other.tag == "particlesWater" && !isParticulasInstanciadas)
            {
                Instantiate(
                    (GameObject)Resources.Load("prefabs/ParticlesWater"),
                    new Vector3(transform.position.x, other.transform.position.y - 1.3f, transform.position.z),
                    Quaternion.identity);
                isParticulasInstanciadas = true;
            }
            if (other.tag == "particlesLava" && !isParticulasInstanciadas)
            {
                Instantiate((GameObject)Resources.Load("prefabs/ParticlesLava"),
                    new Vector3(transform.position.x, other.transform.position.y, transform.position.z),
                    Quaternion.identity);
                isParticulasInstanciadas = true;
            }
        }
        else
        {
            if (other.tag == "particlesWater")
            {
                Instantiate((GameObject)Resources.Load("prefabs/ParticlesWater"),
                    new Vector3(transform.position.x, other.transform.position.y - 0.5f, transform.position.z),
                    Quaternion.identity);
            }
            if (other.tag == "particlesLava")
            {
                Instantiate((GameObject)Resources.Load("prefabs/ParticlesLava"), transform.position,
                    Quaternion.identity);
            }
        }
        // In 2D, water calls Death2D once thanks to is2DDying. In 3D, only the player-controlled
        // character dies in water, starting a cinematic before WaterDie.
        if (other.tag == "water")
        {
            if (gameManager.is2D)
            {
                if (!is2DDying)
                {
                    Debug.Log("he muerto");
                    lvlManagerController.noDeath = false;
                    is2DDying = true;
                    Death2D();
                }
            }
            else
            {
                if (mode == controllingMode.controlled)
                {
                    lvlManagerController.isInCinematic = true;
                    Debug.Log("he muerto");
                    lvlManagerController.noDeath = false;
                    WaterDie();
                }
            }
        }
        if (mode == controllingMode.IA && other.tag == "enemie")
        {
        }
        if (gameManager.is2D)
        {
            if (!is2DDying)
            {
                if (other.tag == "2DRotationPoint")
                {
                    Route2D route = other.transform.parent.GetComponent<Route2D>();
                    if (route.isCheckpoint(other.gameObject))
                    {
                        route.enableCheckpoint(other.gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// While inside a 2D route point, this updates the checkpoint (for both partners in two-player
    /// mode), the pair of route points around the player, the death height and the camera limits.
    /// Which point supplies these values depends on the direction the player is moving along the
    /// route.
    /// </summary>
    public void MyOnTriggerStay(Collider other)
    {
        if (gameManager.is2D)
        {
            if (!is2DDying)
            {
                if (other.tag == "2DRotationPoint")
                {
                    Route2D route = other.transform.parent.GetComponent<Route2D>();
                    if (route.isCheckpoint(other.gameObject))
                    {
                        checkpoint2D = other.gameObject;
                        if (!gameManager.instance.isOnePlayerMode)
                        {
                            otherPlayer.checkpoint2D = other.gameObject;
                        }
                    }
                    GameObject prevPoint = route.getPrevPoint(other.gameObject);
                    GameObject nextPoint = route.getNextPoint(other.gameObject);
                    camera2D cam2D = usingCamera.transform.parent.GetComponent<camera2D>();
                    // Moving forward, the current point is the previous one and its own
                    // DeathPoint, CameraMinPoint and camera data apply. Lookup failures are only
                    // logged, which leaves the earlier limits in place.
                    if (_isHaciaDelante)
                    {
                        direccion2DAnterior = other.transform;
                        direccion2DPosterior = nextPoint == null ? null : nextPoint.transform;
                        try
                        {
                            limiteYMuerte = other.transform.Find("DeathPoint").transform.position.y;
                            cam2D.limitDownY = other.transform.Find("CameraMinPoint").transform.position.y;
                            cam2D.ChangePosZoom(route.getPointDataPos(other.gameObject),
                                route.getPointDataZoom(other.gameObject));
                            cam2D.pointY = other.transform.position.y;
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("Nombre collision: -> " + other.name);
                            Debug.LogError("Error -> " + e.Message);
                        }
                    }
                    else
                    {
                        // Moving backward, the limits come from the route's previous point when
                        // there is one, otherwise from the current point.
                        direccion2DAnterior = prevPoint == null ? null : prevPoint.transform;
                        direccion2DPosterior = other.transform;
                        if (prevPoint != null)
                        {
                            limiteYMuerte = prevPoint.transform.Find("DeathPoint").transform.position.y;
                            cam2D.limitDownY = prevPoint.transform.Find("CameraMinPoint").transform.position.y;
                            cam2D.ChangePosZoom(route.getPointDataPos(prevPoint),
                                route.getPointDataZoom(prevPoint));
                            cam2D.pointY = prevPoint.transform.position.y;
                        }
                        else
                        {
                            limiteYMuerte = other.transform.Find("DeathPoint").transform.position.y;
                            cam2D.limitDownY = other.transform.Find("CameraMinPoint").transform.position.y;
                            cam2D.ChangePosZoom(route.getPointDataPos(other.gameObject),
                                route.getPointDataZoom(other.gameObject));
                        }
                    }
                }
                // In two-player mode, a death zone restarts both partners and moves the shared 2D
                // frustum to this player. In one-player mode only a character whose name contains
                // "ONION" calls Death2D.
                if (other.tag == "2DDeath")
                {
                    is2DDying = true;
                    if (!gameManager.instance.isOnePlayerMode)
                    {
                        Death2D();
                        otherPlayer.Death2D();
                        camara2DFrustrum.GetComponent<camera2DFrustrum>().setPosition(transform.position);
                    }
                    else
                    {
                        if (name.Contains("ONION"))
                        {
                            Death2D();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Finds an enemy or boss on layer 9 within sphereRadius. byDistance picks the nearest one
    /// closer than 15 units. Otherwise it picks the smallest angle, under FoV (160 by default),
    /// between the facing direction and the direction to the enemy. The result always replaces
    /// targetEnemie, and finding nothing sends the character to FOLLOWING.
    /// </summary>
    public GameObject selectEnemieTarget(bool byDistance = true)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, sphereRadius);
        GameObject closest = null;
        float nearestDistance = 15f;
        float smallestAngle = FoV;
        float angle = 0f;
        float distance = 0f;
        foreach (Collider collider in colliders)
        {
            if (collider.tag == "enemie" || collider.tag == "boss")
            {
                if (collider.gameObject.layer == 9)
                {
                    if (byDistance)
                    {
                        distance = Vector3.Distance(transform.position, collider.transform.position);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            closest = collider.gameObject;
                        }
                    }
                    else
                    {
                        // The pointer transform is turned toward each candidate so that its
                        // forward vector becomes the direction to that enemy for the angle test.
                        pointer.transform.LookAt(collider.transform.position);
                        Debug.DrawLine(pointer.transform.position, pointer.transform.position + pointer.transform.forward * 8f, Color.red);
                        angle = Vector3.Angle(pointer.transform.forward, transform.forward);
                        if (angle < smallestAngle)
                        {
                            smallestAngle = angle;
                            closest = collider.gameObject;
                        }
                    }
                }
            }
        }
        if (closest == null)
        {
            state = playerStates.FOLLOWING;
        }
        targetEnemie = closest;
        return closest;
    }
    /// <summary>
    /// Scripted jump toward point v: the character is switched to AI mode with the agent off and
    /// the CharacterController on. The first call while grounded sets canDoubleJump to true so one
    /// more call is accepted in the air; that second call sets it back to false, which blocks a
    /// third.
    /// </summary>
    public void Jump(Vector3 v)
    {
        if (!jumping || canDoubleJump)
        {
            speed = 0f;
            mode = controllingMode.IA;
            anim.StopPlayback();
            jumping = true;
            agent.enabled = false;
            controller.enabled = true;
            vSpeed = jumpSpeed;
            anim.SetTrigger("jump");
            canDoubleJump = !canDoubleJump;
            jumping = true;
            transform.LookAt(v);
        }
    }
    /// <summary>
    /// Ends a scripted jump by returning to player control with the agent still disabled.
    /// </summary>
    public void reachedPoint()
    {
        mode = controllingMode.controlled;
        anim.StopPlayback();
        jumping = false;
        agent.enabled = false;
        controller.enabled = true;
    }
    /// <summary>
    /// Switches between AI and player control unless a cinematic is running. The agent and obstacle
    /// are mutually exclusive, as are the agent and CharacterController, and root motion is only
    /// used under player control. For playerOne, the code assumes an onionController and cancels
    /// any active pedestal or charged attack so no half-finished action survives the switch.
    /// </summary>
    public void changePlayer(bool isIA)
    {
        if (!lvlManagerController.isInCinematic)
        {
            mode = isIA ? controllingMode.IA : controllingMode.controlled;
            speed = 0f;
            agent.enabled = isIA;
            obstacle.enabled = !isIA;
            controller.enabled = !isIA;
            anim.applyRootMotion = !isIA;
            if (gameManager.instance.playerOne.gameObject == gameObject)
            {
                if (GetComponent<onionController>().pedestal_group_collider != null)
                {
                    GetComponent<onionController>().reseteaPedestal();
                    GetComponent<onionController>().isInMagicZone = false;
                    GetComponent<onionController>().pedestal_group_collider = null;
                    GetComponent<onionController>().anim.Play("IDLE");
                }
                if (GetComponent<onionController>().accumulatedForce != 0f)
                {
                    GetComponent<onionController>().sliding = false;
                    GetComponent<onionController>().accumulatedForce = 0f;
                    anim.ResetTrigger("hithard");
                    anim.SetBool("inCombo", false);
                    anim.SetBool("pressedHard", false);
                    anim.Play("IDLE");
                    GetComponent<onionController>().ocultaSword();
                }
            }
            // The AI gets a kinematic Rigidbody without gravity, so the agent alone moves it; the
            // player-controlled side removes it so the CharacterController is not disturbed.
            if (isIA)
            {
                state = jumping ? playerStates.JUMPINGTOATTACK : playerStates.IDLE;
                Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
                if (rigidbody == null)
                {
                    rigidbody = gameObject.AddComponent<Rigidbody>();
                }
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;
            }
            else
            {
                if (GetComponent<Rigidbody>() != null)
                {
                    Destroy(GetComponent<Rigidbody>());
                }
            }
        }
    }
    /// <summary>
    /// Same switch as changePlayer, but it also runs during cinematics and only resets the
    /// pedestal, not a charged attack.
    /// </summary>
    public void changePlayerGameManager(bool isIA)
    {
        mode = isIA ? controllingMode.IA : controllingMode.controlled;
        speed = 0f;
        agent.enabled = isIA;
        obstacle.enabled = !isIA;
        controller.enabled = !isIA;
        anim.applyRootMotion = !isIA;
        if (gameManager.instance.playerOne.gameObject == gameObject && GetComponent<onionController>().pedestal_group_collider != null)
        {
            GetComponent<onionController>().reseteaPedestal();
            GetComponent<onionController>().isInMagicZone = false;
            GetComponent<onionController>().pedestal_group_collider = null;
            GetComponent<onionController>().anim.Play("IDLE");
        }
        if (isIA)
        {
            state = jumping ? playerStates.JUMPINGTOATTACK : playerStates.IDLE;
            Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                rigidbody = gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }
        else
        {
            if (GetComponent<Rigidbody>() != null)
            {
                Destroy(GetComponent<Rigidbody>());
            }
        }
    }
    public void Stop()
    {
        speed = 0f;
    }
    /// <summary>
    /// Reconfigures the character for 2D or 3D. In one-player mode, playerTwo is player-controlled
    /// in 2D and AI-driven in 3D. Any off-mesh link in progress is completed at once. The onion or
    /// broccoli component then gets the jump physics and layer for the chosen mode.
    /// </summary>
    public void change2D3D(bool is2D)
    {
        if (gameManager.instance.playerTwo.gameObject == gameObject && gameManager.instance.isOnePlayerMode)
        {
            mode = (is2D ? controllingMode.controlled : controllingMode.IA);
            GetComponent<CharacterController>().enabled = is2D;
            GetComponent<NavMeshAgent>().enabled = !is2D;
            GetComponent<Animator>().applyRootMotion = !is2D;
        }
        if (agent.isOnOffMeshLink)
        {
            agent.ActivateCurrentOffMeshLink(true);
            agent.autoTraverseOffMeshLink = true;
            agent.CompleteOffMeshLink();
        }
        // 2D values: gravity -5, jumpSpeed 9, speedInJump 3, the vertical speed taken from
        // vspeedBase2D, and layer 10.
        if (is2D)
        {
            if (gameManager.instance.playerOne.gameObject == gameObject)
            {
                GetComponent<onionController>().gravity = -5f;
                GetComponent<onionController>().jumpSpeed = 9f;
                GetComponent<onionController>().speedInJump = 3f;
                GetComponent<onionController>().vSpeed = vspeedBase2D;
                gameObject.layer = 10;
            }
            else
            {
                if (gameManager.instance.playerTwo.gameObject == gameObject)
                {
                    GetComponent<broccoliController>().gravity = -5f;
                    GetComponent<broccoliController>().jumpSpeed = 9f;
                    GetComponent<broccoliController>().speedInJump = 3f;
                    GetComponent<broccoliController>().vSpeed = vspeedBase2D;
                    gameObject.layer = 10;
                }
            }
        }
        else
        {
            // 3D values: gravity -9.8, jumpSpeed 4, speedInJump 2.5, vertical speed and movement
            // speed set to zero, turbo off, and layer 11.
            if (gameManager.instance.playerOne.gameObject == gameObject)
            {
                GetComponent<onionController>().gravity = -9.8f;
                GetComponent<onionController>().jumpSpeed = 4f;
                GetComponent<onionController>().speedInJump = 2.5f;
                GetComponent<onionController>().vSpeed = 0f;
                GetComponent<onionController>().speed = 0f;
                GetComponent<onionController>().isTurbo = false;
                gameObject.layer = 11;
            }
            else
            {
                if (gameManager.instance.playerTwo.gameObject == gameObject)
                {
                    GetComponent<broccoliController>().gravity = -9.8f;
                    GetComponent<broccoliController>().jumpSpeed = 4f;
                    GetComponent<broccoliController>().speedInJump = 2.5f;
                    GetComponent<broccoliController>().vSpeed = 0f;
                    GetComponent<broccoliController>().speed = 0f;
                    GetComponent<broccoliController>().isTurbo = false;
                    gameObject.layer = 11;
                }
            }
        }
    }
    /// <summary>
    /// Enters ATTACKING unless the character is down or dead. A null target keeps the current one.
    /// If that target is not in combatManager's active enemy list, it is dropped and the character
    /// goes back to FOLLOWING.
    /// </summary>
    public void IntoAttacking(GameObject target)
    {
        if (state != playerStates.DYING && state != playerStates.DIE)
        {
            state = playerStates.ATTACKING;
            if (target != null)
            {
                targetEnemie = target;
            }
            if (targetEnemie != null)
            {
                if (combatManager.listadoEnemigosActivos.Contains(targetEnemie.GetComponent<IABase>()))
                {
                    enemyTargetRadius = targetEnemie.GetComponent<IABase>().radiusEnemy;
                }
                else
                {
                    state = playerStates.FOLLOWING;
                    targetEnemie = null;
                }
            }
        }
    }
    /// <summary>
    /// Acts only when is2DDying is set on this instance. With a checkpoint, it records that a death
    /// happened and starts Manager2D's death handling. It always clears the splash flag, restores
    /// the base vertical speed and detaches from any moving parent.
    /// </summary>
    public void Death2D()
    {
        if (is2DDying)
        {
            if (checkpoint2D != null)
            {
                Debug.Log("he muerto");
                lvlManagerController.noDeath = false;
                lvlManagerController.noDamage = false;
                Manager2D.death();
            }
            isParticulasInstanciadas = false;
            vSpeed = vspeedBase2D;
            transform.parent = null;
        }
    }
    /// <summary>
    /// Air jump strength: |value * 10| / 9.8, never below 6. For example, -9.8 gives 10, while 2
    /// gives about 2.04 and is raised to 6.
    /// </summary>
    internal float calculaSaltoAereo(float _contrarrestarSalto)
    {
        float strength = Mathf.Abs(_contrarrestarSalto * 10f) / 9.8f;
        return (strength > 6f) ? strength : 6f;
    }
    /// <summary>
    /// The self-assignment re-runs the level setter, which pushes "pjLevel" to the animator again
    /// while neither partner is dead.
    /// </summary>
    protected void UpdateLevel()
    {
        if (state != playerStates.DIE && otherPlayer.state != playerStates.DIE)
        {
            level = level;
        }
    }
    /// <summary>
    /// Like IntoAttacking but without checking the active enemy list. With no target given and none
    /// held, it asks combatManager to assign one, and only enters ATTACKING if targetEnemie is set
    /// afterwards.
    /// </summary>
    public void SetIaAttacking(GameObject target)
    {
        if (state == playerStates.DYING || state == playerStates.DIE)
        {
            return;
        }
        if (target != null)
        {
            targetEnemie = target;
            enemyTargetRadius = targetEnemie.GetComponent<IABase>().radiusEnemy;
        }
        else
        {
            if (targetEnemie == null)
            {
                combatManager.SetIAAtacking();
            }
        }
        if (targetEnemie != null)
        {
            state = playerStates.ATTACKING;
        }
    }
    /// <summary>
    /// Picks the living layer-9 target within reachDistance whose direction lies within 30 degrees
    /// of rayTarget's forward, choosing the smallest angle. It keeps exactly one outlined enemy per
    /// player: the chosen one gets materialSelector showing its own texture, and any other enemy
    /// selected by this player gets its original material back.
    /// </summary>
    public GameObject selectHitTarget()
    {
        if (Time.time > delayMarcadorAux)
        {
            layerMask = 1 << 9;
            Collider[] colliders = Physics.OverlapSphere(transform.position, reachDistance, layerMask);
            float smallestAngle = 30f;
            GameObject closest = null;
            bool found = false;
            foreach (Collider collider in colliders)
            {
                pointer.transform.LookAt(collider.transform.position);
                if (collider.gameObject.layer == 9)
                {
                    float angle = Vector3.Angle(pointer.transform.forward, rayTarget.transform.forward);
                    if (angle < smallestAngle && collider.GetComponent<interfaceLife>() != null && collider.GetComponent<interfaceLife>().actualLife > 0)
                    {
                        pointer.transform.LookAt(collider.transform.position);
                        smallestAngle = angle;
                        closest = collider.gameObject;
                        enemigoTarget = collider.gameObject;
                        found = true;
                    }
                }
            }
            // When nothing qualifies, the previously targeted enemy's outline is removed, but only
            // if this player selected it, so the partner's selection stays.
            if (!found && enemigoTarget != null)
            {
                foreach (Transform part in enemigoTarget.transform)
                {
                    if (part.tag == "PintarOutline" && part.parent.GetComponent<IABase>().pjSelecciona == this)
                    {
                        part.GetComponent<Renderer>().material = part.parent.GetComponent<IABase>().materialOriginal;
                        part.parent.GetComponent<IABase>().isSeleccionado = false;
                        part.parent.GetComponent<IABase>().pjSelecciona = null;
                        enemigoMaterial = null;
                    }
                }
                return null;
            }
            foreach (Collider collider in colliders)
            {
                if (collider.gameObject.layer == 9)
                {
                    if (enemigoTarget == collider.gameObject)
                    {
                        foreach (Transform part in collider.gameObject.transform)
                        {
                            // A new outline is applied only when this player has none yet and
                            // entrarGoingtoPoint is off, so an existing selection is not replaced
                            // in the same scan.
                            if (part.tag == "PintarOutline" && enemigoMaterial == null && !entrarGoingtoPoint)
                            {
                                materialSelector.SetTexture("_MainTex", part.parent.GetComponent<IABase>().materialOriginal.mainTexture);
                                part.GetComponent<Renderer>().material = materialSelector;
                                part.parent.GetComponent<IABase>().isSeleccionado = true;
                                part.parent.GetComponent<IABase>().pjSelecciona = this;
                                enemigoMaterial = part.parent.GetComponent<IABase>();
                            }
                        }
                    }
                    else
                    {
                        foreach (Transform part in collider.gameObject.transform)
                        {
                            if (part.tag == "PintarOutline" && part.parent.GetComponent<IABase>().pjSelecciona == this)
                            {
                                part.GetComponent<Renderer>().material = part.parent.GetComponent<IABase>().materialOriginal;
                                part.parent.GetComponent<IABase>().isSeleccionado = false;
                                part.parent.GetComponent<IABase>().pjSelecciona = null;
                                enemigoMaterial = null;
                            }
                        }
                    }
                }
            }
            return closest;
        }
        return null;
    }
    /// <summary>
    /// Sets the partner's allowHelpAnim (value 1 means true) and restarts this player's revive
    /// countdown at dyingTime.
    /// </summary>
    public void setAllowHelpAnim(int value)
    {
        otherPlayer.allowHelpAnim = value == 1;
        ResetDyingTime();
    }
    /// <summary>
    /// Returns from the downed state to IDLE, except after water or fire deaths, which must go
    /// through the checkpoint reset.
    /// </summary>
    public void dyingToIdle()
    {
        if (waterFireDead)
        {
            return;
        }
        state = playerStates.IDLE;
        haveToHelp = false;
        isInDamage = false;
    }
    public void setInCombo(int value = 1)
    {
        inCombo = value == 1;
    }
    public void cancelDoubleJump()
    {
        canDoubleJump = false;
        anim.ResetTrigger("doubleJump");
    }
    /// <summary>
    /// Any value other than 1 cancels the combo.
    /// </summary>
    public void setInAttack(int value)
    {
        if (value != 1)
        {
            cancelCombo();
        }
    }
    /// <summary>
    /// Clears the combo flag and any queued attack triggers, so a pending hit does not fire after
    /// an interruption.
    /// </summary>
    public void cancelCombo()
    {
        inCombo = false;
        anim.ResetTrigger("hitsoft");
        anim.ResetTrigger("hithard");
        anim.ResetTrigger("pressedHard");
    }
    /// <summary>
    /// Releases the kunai prepared by createKunai toward targetEnemie, using the target's tag or
    /// "enemie" when there is none, and then drops the reference so it is launched only once.
    /// </summary>
    public void launchKunai()
    {
        if (realKunai != null)
        {
            realKunai.transform.parent = null;
            realKunai.target = targetEnemie;
            realKunai.launch(targetEnemie != null ? targetEnemie.tag : "enemie");
            realKunai = null;
        }
    }
    /// <summary>
    /// Runs the revive on the partner and re-enables kunai creation for this player.
    /// </summary>
    public void launchHelp()
    {
        otherPlayer.Help();
        kunaiEnabled = true;
        anim.ResetTrigger("iaGettingUp");
    }
    /// <summary>
    /// Spawns a kunai attached to dummyKunai with zero local offset and rotation, and picks the
    /// target by angle, not distance, for launchKunai to use.
    /// </summary>
    public void createKunai()
    {
        if (kunaiEnabled)
        {
            realKunai = UnityEngine.Object.Instantiate(kunai).GetComponent("kunaiController") as kunaiController;
            realKunai.parent = gameObject;
            realKunai.transform.parent = dummyKunai.transform;
            realKunai.transform.localPosition = Vector3.zero;
            realKunai.transform.localRotation = Quaternion.identity;
            targetEnemie = selectEnemieTarget(false);
        }
    }
    public void startPull()
    {
        pullObject.moveRing(true);
    }
    /// <summary>
    /// A value of 1 ends pulling and allows rotation; any other value blocks rotation without
    /// touching pulling.
    /// </summary>
    public void isPulling(int value)
    {
        if (value == 1)
        {
            pulling = false;
        }
        canRotate = (value == 1);
    }
    /// <summary>
    /// Ignored while pulling, so a pull keeps the character's facing locked.
    /// </summary>
    public void setCanRotate(int rotate)
    {
        if (!pulling)
        {
            canRotate = (rotate == 1);
        }
    }
    /// <summary>
    /// Re-enabling target changes also re-enables rotation, unless a pull is in progress.
    /// </summary>
    public void setCanChangeTarget(int change)
    {
        canChangeTarget = (change == 1);
        if (change == 1)
        {
            setCanRotate(1);
        }
    }
    public void setCanLockpick(int can)
    {
        canLockpick = (can == 1);
        if (!canLockpick)
        {
            anim.SetBool("isLockPicking", !canLockpick);
        }
    }
    /// <summary>
    /// For a SIMON game the pull object stays active until the game reports FINISHED; for every
    /// other listed game its active state is flipped.
    /// </summary>
    public void finishPull()
    {
        switch (pullObject.game)
        {
            case EGame.SIMON:
                {
                    SimonGameScript simon = pullObject.transform.parent.GetComponent<SimonGameScript>();
                    if (simon.stateOfGame == EnumStateOfGame.FINISHED)
                    {
                        pullObject.setActive(false);
                    }
                    else
                    {
                        pullObject.setActive(true);
                    }
                    break;
                }
            case EGame.SPIKES:
            case EGame.DOOR:
            case EGame.OTHER:
            case EGame.PUZZLELEVEL4:
                pullObject.setActive(!pullObject.active);
                break;
            case EGame.CHILIBOSS:
                pullObject.setActive(!pullObject.active);
                break;
        }
    }
    public void brake()
    {
    }
    public void helpDone()
    {
    }
    public void defending()
    {
        isDefending = true;
        if (mode == controllingMode.IA)
        {
        }
    }
    public void OnGUI()
    {
        if (state == playerStates.DYING)
        {
        }
    }
    /// <summary>
    /// Heals by recoverLifeValue only while the character is neither downed nor dead.
    /// </summary>
    private void recoverLife()
    {
        if (state != playerStates.DYING && state != playerStates.DIE)
        {
            increaseActualLife(recoverLifeValue);
        }
    }
    /// <summary>
    /// Death by water skips the revive window: both partners get a 5 second timer, this one goes
    /// straight to DIE with its animation frozen, and realDie forces the partner to DIE as well.
    /// </summary>
    private void WaterDie()
    {
        actualDyingTime = 5f;
        otherPlayer.actualDyingTime = 5f;
        waterFireDead = true;
        actualLife = 0;
        state = playerStates.DIE;
        if (bubble != null)
        {
            Destroy(bubble.gameObject);
        }
        speed = 0f;
        anim.speed = 0f;
        realDie();
    }
    public void subirDeNivel(int levelNuevo)
    {
        level = levelNuevo;
    }
    /// <summary>
    /// True when any of the four direction axes has a non-zero value. Objects named exactly "ONION"
    /// read the first input map, and all others read the second.
    /// </summary>
    public bool MovingPlayer()
    {
        bool usesSecondMap = transform.name != "ONION";
        float axisTotal = 0f;
        axisTotal += Mathf.Abs(jInput.GetAxis(usesSecondMap ? Mapper.InputArray2p[jKeys.UP] : Mapper.InputArray[jKeys.UP]));
        axisTotal += Mathf.Abs(jInput.GetAxis(usesSecondMap ? Mapper.InputArray2p[jKeys.DOWN] : Mapper.InputArray[jKeys.DOWN]));
        axisTotal += Mathf.Abs(jInput.GetAxis(usesSecondMap ? Mapper.InputArray2p[jKeys.LEFT] : Mapper.InputArray[jKeys.LEFT]));
        axisTotal += Mathf.Abs(jInput.GetAxis(usesSecondMap ? Mapper.InputArray2p[jKeys.RIGHT] : Mapper.InputArray[jKeys.RIGHT]));
        if (axisTotal > 0f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Random.Range(0, 100) gives 0..99, so the check passes for porcentajePasos + 1 values out of
    /// 100; for example, 30 plays a random step sound about 31% of the time.
    /// </summary>
    public void PlayFxPasos()
    {
        if (UnityEngine.Random.Range(0, 100) <= porcentajePasos)
        {
            UnityEngine.Object stepSound = audioPasos[UnityEngine.Random.Range(0, audioPasos.Length)];
            if (stepSound != null)
            {
                playFx(stepSound);
            }
        }
    }
    /// <summary>
    /// Puts the partner into DIE with a full dyingTime countdown, starts a cinematic to block
    /// control, and creates a fader from resources if the scene has none.
    /// </summary>
    public void realDie()
    {
        otherPlayer.speed = 0f;
        lvlManagerController.isInCinematic = true;
        otherPlayer.actualLife = 0;
        otherPlayer.state = playerStates.DIE;
        otherPlayer.actualDyingTime = dyingTime;
        fader fader = UnityEngine.Object.FindObjectOfType<fader>();
        if (fader == null)
        {
            UnityEngine.Object.Instantiate(Resources.Load("prefabs/fader") as GameObject);
        }
    }
    /// <summary>
    /// Shows the downed text bubble once; nothing happens if the character is already dead or a
    /// bubble exists. Bubbles destroy themselves after dyingTime, matching the revive window.
    /// </summary>
    public void createDyingBubble()
    {
        if (state == playerStates.DIE)
        {
            return;
        }
        if (bubble == null)
        {
            string text = "txtDieText";
            GameObject bubbleObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/bubbles/dialogue"));
            bubble = bubbleObject.GetComponent("floatingBubbleController") as floatingBubbleController;
            UnityEngine.Object.Destroy(bubbleObject, dyingTime);
            // In two-player 3D there is one bubble per split-screen camera (playerRender 0 and 1),
            // both labelled with this character's player index: 0 for playerOne, otherwise 1.
            if (!gameManager.instance.isOnePlayerMode)
            {
                if (!gameManager.is2D)
                {
                    bubble.player = ((gameManager.instance.playerOne.gameObject != gameObject) ? 1 : 0);
                    bubble.playerRender = 0;
                    bubble.cam = gameManager.instance.playerOne.usingCamera;
                    bubble.setText(text);
                    bubble.setRenderCam2P();
                    bubbleObject.name = "BUBBLE" + bubble.player;
                    GameObject bubbleObject2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/bubbles/dialogue"));
                    bubble2 = bubbleObject2.GetComponent("floatingBubbleController") as floatingBubbleController;
                    bubble2.cam = gameManager.instance.playerTwo.usingCamera;
                    bubble2.player = ((gameManager.instance.playerOne.gameObject != gameObject) ? 1 : 0);
                    bubble2.playerRender = 1;
                    bubble2.setText(text);
                    bubble2.setRenderCam2P();
                    bubble2.setActive(true);
                    bubbleObject2.name = "BUBBLE" + bubble2.player;
                    UnityEngine.Object.Destroy(bubbleObject2, dyingTime);
                }
            }
            else
            {
                // In one-player mode a single bubble uses the game manager's camera.
                bubble.cam = gameManager.instance.usingCamera.GetComponent<Camera>();
                bubble.player = ((gameManager.instance.playerOne.gameObject != gameObject) ? 1 : 0);
                bubble.setText(text);
            }
            bubble.setActive(true);
        }
    }
    /// <summary>
    /// Shows a three-second refusal bubble if this player has no bubble. In two-player 3D it is
    /// rendered on the camera of the player index passed in, and in one-player mode on the shared
    /// camera.
    /// </summary>
    public void createNotBubble(int player)
    {
        if (bubble == null)
        {
            GameObject bubbleObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/bubbles/dialogue"));
            bubble = bubbleObject.GetComponent("floatingBubbleController") as floatingBubbleController;
            UnityEngine.Object.Destroy(bubbleObject, 3f);
            if (!gameManager.instance.isOnePlayerMode)
            {
                if (!gameManager.is2D)
                {
                    bubble.player = player;
                    bubble.playerRender = player;
                    bubble.cam = ((player != 0) ? gameManager.instance.playerTwo.usingCamera : gameManager.instance.playerOne.usingCamera);
                    bubble.setText("txtcantdothat");
                    bubble.setRenderCam2P();
                    bubbleObject.name = "CAGONDIOS" + bubble.player;
                }
            }
            else
            {
                bubble.cam = gameManager.instance.usingCamera.GetComponent<Camera>();
                bubble.player = ((gameManager.instance.playerOne.gameObject != gameObject) ? 1 : 0);
                bubble.setText("txtcantdothat");
            }
            bubble.setActive(true);
        }
    }
    /// <summary>
    /// A value of 1 allows the current combo to continue; any other value blocks it.
    /// </summary>
    public void canContinueCombo(int value)
    {
        IsCanContinueCombo = (value == 1);
    }
    /// <summary>
    /// Restarts the revive countdown at the full dyingTime.
    /// </summary>
    public void ResetDyingTime()
    {
        actualDyingTime = dyingTime;
    }
}
