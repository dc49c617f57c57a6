using UnityEngine;

/**
 * This class controls the shooter destructors, which uses a particleSystem to work, and have a localized long collider beside the particleSystem itself.
 */
public class ShooterController : externalActivationInterface
{
    /**
     * Particle types which this object can use.
     */
    public enum Type { FIRE, VAPOR, SMOKE, GEISER };

    /**
     * Working modes.
     * INTERVAL: It works in intervals of time, calculated by sleepTime and shootingTime.
     * CONSTANT: It is always activated, and can be activated by other scripts.
     * TRIGGER: It is enabled by external events, and works for a time with no possibility of abort it. When it must be repeated, it should be activated by other scripts.
     */
    public enum Mode { INTERVAL, CONSTANT, TRIGGER };

    public float sleepTime = 3f;        // Time for choosing the 'sleep' state on Interval mode
    public float shootingTime = 5f;     // Time for choosing the 'shoot' state on Interval mode

    public ParticleSystem currentParticlesSystem;   // Particle system instantiated for the shooting
    public CapsuleCollider damageCollider;          // Collider for causing damage to the player (invisible wall)
    public Transform exit;                          // Exit position
    public Collider[] colliders;                // Colliders of this object

    public bool doDamage;                       // Do damage?
    public float timeShootAux;                  // Aux of time for shooting
    public float timeShoot;                     // Time for shooting
    public bool shooting;                       // True if shooting

    public int damage;                          // Damage

    public ParticleSystem fireParticles;            // Fire particle prefab
    public ParticleSystem vaporParticles;           // Vapor particle prefab
    public ParticleSystem smokeParticles;           // Smoke particle prefab
    public ParticleSystem waterParticles;           // Water particle prefab
    public Mode shootingMode = Mode.INTERVAL;       // Interval of shoot 

    public Type particlesType;                      // Type of the shooter
    public Light luz;

    public Object audioFire;
    public Object audioWater;
    public NavMeshObstacle obstacle;

    private void Awake()
    {
        exit = gameObject.transform.FindChild("Exit");
        colliders = GetComponents<Collider>();

        // INTERVAL and CONSTANT start with particles; TRIGGER waits for setActive.
        if (shootingMode == Mode.CONSTANT || shootingMode == Mode.INTERVAL)
            InstantiateParticleSystem(true);
        else if (shootingMode == Mode.TRIGGER)
            InstantiateParticleSystem(false);

        obstacle=GetComponent<NavMeshObstacle>();
    }
    private void Start()
    {
        colliders = GetComponents<Collider>();
    }

    private void Update()
    {
        if (active)
        {
            switch (shootingMode)
            {
                case Mode.INTERVAL:  //Si estaba disparando comprueba el tiempo, si era el de dejar de disparar, lo desactiva, sino lo paraba y desactiva el commponente

                    // The state changes once the current phase is over: timeShoot holds that
                    // phase's length, and timeShootAux holds when it began.
                    if (Time.time > timeShoot + timeShootAux)
                    {
                        timeShootAux = Time.time;
                        // The value is picked before shooting flips: when a shooting phase ends,
                        // the sleep length is next. With the defaults that is 5 s of fire, then 3
                        // s of rest.
                        timeShoot = shooting ? sleepTime : shootingTime;

                        if (shooting)
                        {
                            playFx(audioFire);
                            disableColliders();
                            cambiaCentros();
                            if(obstacle!=null)
                                obstacle.carving=false;
                        }
                        else
                        {
                            // shooting is still false here, so colliders get enabled = true for
                            // SMOKE and VAPOR; FIRE and GEISER keep theirs off.
                            activeColliders(shooting);
                            if (particlesType == Type.FIRE || particlesType == Type.GEISER)
                            {
                                if(obstacle!=null)
                                    obstacle.carving=true;

                                creceCollider();
                            }
                        }
                        shooting = !shooting;

                    }
                    break;

                case Mode.CONSTANT:
                    shooting = active;
                    break;
            }
            if (currentParticlesSystem != null)
            {
				currentParticlesSystem.enableEmission = shooting;
			}
        }
        else
            if (shootingMode == Mode.INTERVAL)
            {
				// When inactive in INTERVAL mode, emission follows the last shooting value, while a
				// particle system exists.
				if (currentParticlesSystem != null)
					currentParticlesSystem.enableEmission = shooting;

                return;
            }
    }

    void cambiaCentros()
    {
    }
    void creceCollider()
    {
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "player")
        {
            // Players under IA control get no knockback, while human players get 0.3 units.
            other.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, damage , -other.transform.forward * ( other.GetComponent<basePlayerController>().mode != controllingMode.IA ? 0.3f : 0f), true,false,true), SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void setActive(bool active)
    {
        this.active = active;

        // A second call only destroys the current system and leaves the state unchanged; a
        // following call rebuilds it.
        if (currentParticlesSystem != null)
            Destroy(currentParticlesSystem.gameObject);
        else
        {
            shooting = active;
            timeShootAux = Time.time;
            timeShoot = shootingTime;



            InstantiateParticleSystem(active);


            // Sound plays only on activation, and only for FIRE or GEISER, when realAudio is set.
            if (realAudio != null && active)
            {
                switch (particlesType)
                {
                    case Type.FIRE:
                        audioClip = audioFire;
                        break;
                    case Type.GEISER:
                        audioClip = audioWater;
                        break;

                }

                 if (audioClip != null) {
					
					playFx(audioClip);
                }
            }

        }
    }
    public override void setActive(bool active, int stepNumber, int player)
    {
        setActive(active);
    }

    private void disableColliders()
    {
        // Needs at least three Collider components on this object.
        colliders[0].enabled = false;
        colliders[0].isTrigger = false;

        colliders[1].enabled = false;
        colliders[1].isTrigger = false;

        colliders[2].enabled = false;
        colliders[2].isTrigger = false;
    }

    private void activeColliders(bool enabled)
    {
        switch (particlesType)
        {
            case Type.FIRE:
            case Type.GEISER:


                colliders[0].enabled = false;
                colliders[0].isTrigger = false;

                colliders[1].enabled = false;
                colliders[1].isTrigger = false;

                colliders[2].enabled = false;
                colliders[2].isTrigger = false;



                break;

            case Type.SMOKE:
                colliders[0].enabled = !enabled;
                colliders[1].enabled = !enabled;
                colliders[2].enabled = !enabled;
                break;

            case Type.VAPOR:
                colliders[0].enabled = !enabled;
                colliders[1].enabled = !enabled;
                colliders[2].enabled = !enabled;
                break;

        }
    }

    private void InstantiateParticleSystem(bool enabled)
    {
        ParticleSystem particlesPrefab = fireParticles;

        switch (particlesType)
        {
            case Type.FIRE:
                particlesPrefab = fireParticles;


                luz.gameObject.SetActive(enabled);
                break;

            case Type.SMOKE:
                particlesPrefab = smokeParticles;
                break;

            case Type.VAPOR:
                particlesPrefab = vaporParticles;
                break;

            case Type.GEISER:
                particlesPrefab = waterParticles;
                break;
        }
        activeColliders(enabled);



        if (currentParticlesSystem != null)
            Destroy(currentParticlesSystem);
        if (enabled)
        {
            currentParticlesSystem = (ParticleSystem)Instantiate(particlesPrefab, exit.position, exit.rotation);
            // Simulates in world space, so particles already emitted stay put when the shooter
            // moves.
            currentParticlesSystem.simulationSpace = ParticleSystemSimulationSpace.World;
            currentParticlesSystem.transform.parent = transform;


            currentParticlesSystem.enableEmission = enabled;
        }
        if (doDamage && enabled)
        {
            // Added to the system made just above.
            damageCollider = currentParticlesSystem.gameObject.AddComponent<CapsuleCollider>();
            // The capsule lies along the Y axis (direction 1): 20 units tall, radius 2, centred 13
            // units up, so it runs from y=3 to y=23 in local space.
            damageCollider.center = new Vector3(0, 13, 0);
            damageCollider.radius = 2;
            damageCollider.height = 20;
            damageCollider.direction = 1;
        }
    }
}
