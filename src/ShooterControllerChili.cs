using UnityEngine;
/**
 * This class controls the shooter destructors for the chilly boss level, which uses a particleSystem to work, and have a localized long collider beside the particleSystem itself.
 */

public class ShooterControllerChili : externalActivationInterface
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

    public float sleepTime = 3f;    // Time for choosing the 'sleep' state on Interval mode
    public float shootingTime = 5f; // Time for choosing the 'shoot' state on Interval mode

    private ParticleSystem currentParticlesSystem;  // Particle system instantiated for the shooting
    private CapsuleCollider damageCollider;         // Collider for causing damage to the player (invisible wall)
    private Transform exit;                         // Exit position
    private Collider[] colliders;               // Colliders of this object

    public bool doDamage;       // Do damage?
    public float timeShootAux;      // Aux of time for shooting
    public float timeShoot;         // Time for shooting
    public bool shooting;           // True if shooting

    public int damage;          // Damage

    public fireChiliBoss _fireChiliBoss;    // Fire controller with fireballs

    public ParticleSystem fireParticles;            // Fire particle prefab
    public ParticleSystem vaporParticles;           // Vapor particle prefab
    public ParticleSystem smokeParticles;           // Smoke particle prefab
    public ParticleSystem waterParticles;           // Water particle prefab
    public Mode shootingMode = Mode.INTERVAL;       // Interval of shoot 

    public Type particlesType;          // Type of the shooter
    public bool activo;                 // Is this shooter activated?
    public Light luz;               // light animation

    public Object audioFire;
    public Object audioWater;

    private void Awake()
    {
        exit = gameObject.transform.FindChild("Exit");
        colliders = GetComponents<Collider>();


    }
    private void Start()
    {
        colliders = GetComponents<Collider>();
        shooting = false;
        // The system is always created at start, and emission stays off until setActive turns
        // shooting on.
        InstantiateParticleSystem(true);
    }

    private void Update()
    {
        if (currentParticlesSystem != null)
        {
            currentParticlesSystem.enableEmission = shooting;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "player")
        {
            // Turns the player to face the shooter on the same height, so the knockback of
            // -forward pushes the player away from it.
            other.transform.LookAt(new Vector3(transform.position.x, other.transform.position.y, transform.position.z));
            other.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, damage , -other.transform.forward * 0.05f, false,true,false), SendMessageOptions.DontRequireReceiver);
        }
    }
    public override void setActive(bool active)
    {
        this.active = active;
        // When deactivateObj is set, switching off also disables the whole object, so Update stops
        // with it.
        if(deactivateObj)
            gameObject.SetActive(active);

        activo = active;
        shooting = active;
        luz.enabled = active;

        if (!activo)
        {
            //fire chili.
            _fireChiliBoss.stopFire();

            // Needs a NavMeshObstacle on this object and an assigned _fireChiliBoss, or
            // deactivation fails.
            GetComponent<NavMeshObstacle>().enabled = false;
        }
        else
        {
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

                if (audioClip != null)
                {
                    playFx(audioClip);
                }
            }
        }



    }

    public override void setActive(bool active, int stepNumber, int player)
    {
        setActive(active);
    }

    private void InstantiateParticleSystem(bool enabled)
    {
        ParticleSystem particlesPrefab = fireParticles;

        switch (particlesType)
        {
            case Type.FIRE:
                particlesPrefab = fireParticles;
                // Only FIRE sets up colliders and light; colliders 0 and 2 follow enabled and
                // collider 1 does the opposite.
                luz.gameObject.SetActive(enabled);
                colliders[0].enabled = enabled;
                colliders[0].isTrigger = enabled;

                colliders[1].enabled = !enabled;
                colliders[1].isTrigger = !enabled;

                colliders[2].enabled = enabled;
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


        // The old system's whole object is destroyed before a new one is made.
        if (currentParticlesSystem != null)
            Destroy(currentParticlesSystem.gameObject);
        if (enabled)
        {
            currentParticlesSystem = (ParticleSystem)Instantiate(particlesPrefab, exit.position, exit.rotation);
            currentParticlesSystem.simulationSpace = ParticleSystemSimulationSpace.World;
            currentParticlesSystem.transform.parent = transform;


            currentParticlesSystem.enableEmission = enabled;
        }
        if (doDamage && enabled)
        {
            damageCollider = currentParticlesSystem.gameObject.AddComponent<CapsuleCollider>();
            damageCollider.center = new Vector3(0, 13, 0);
            damageCollider.radius = 2;
            damageCollider.height = 20;
            damageCollider.direction = 1;
        }
    }
}
