/*
 * Runs the joint spin of four garlic dummies. Setting active adds an animator if none exists; in
 * the same Update the group enables all four dummies, plays smoke and starts the NavMeshAgent
 * chasing combatManager's onion. Animator speed ramps up from 0 and scales the agent speed. After
 * tiempoGiroFinal seconds it ramps down, and at zero pararGiro removes the animator, lowers the
 * dummies and tells them to separate.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAGarlicGroup : MonoBehaviour {

    public float velocidadMaximaAgente;

	//DummyPropiedades
	
    public IAGarlicDummy Garlic1, Garlic2, Garlic3, Garlic4;
    float velocidadGiroFinal = 5;
    float velocidadGiroDecremento = 0.1f;

    float tiempoGiroFinal = 15;
    float tiempoGiroFinalAux;

    List <GameObject> kunaiPool = new List<GameObject>();

    bool isEnable, isSpawn;
    public ParticleSystem humoSpawn, ciclon;


    Animator anim;
    NavMeshAgent agent;
    public RuntimeAnimatorController animController;
    public bool active;

    void activar()
    {
        // active is a one-shot request that is cleared on use, so setting it again starts a new
        // spin.
        if (active)
        {
            active = false;
            setAnimator();
            isEnable = true;
            isSpawn = true;
        }
    }
    void Start()
    {
        humoSpawn.simulationSpace = ParticleSystemSimulationSpace.World;
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        // Ten kunai prefab instances are created in advance into kunaiPool.
        for (int i = 0; i < 10; i++)
        {
            kunaiPool.Add(Object.Instantiate((GameObject)Resources.Load("prefabs/player/kunai")));
        }
    }

    void Update()
    {
        activar();
        if (isEnable)
        {
            if (isSpawn)
            {
                Garlic1.isSeparar = false;
                Garlic1.enable();
                Garlic2.isSeparar = false;
                Garlic2.enable();
                Garlic3.isSeparar = false;
                Garlic3.enable();
                Garlic4.isSeparar = false;
                Garlic4.enable();
                tiempoGiroFinalAux = Time.time;
                humoSpawn.transform.parent = this.transform;
                humoSpawn.transform.position = this.transform.position;
                humoSpawn.enableEmission = true;
                humoSpawn.Play();
                isSpawn = false;
                // The animator starts frozen. Its speed rises by 0.2 per second, so reaching 1
                // takes 5 seconds, and the agent moves at velocidadMaximaAgente times that factor;
                // at 0.5 the agent runs at half speed.
                anim.speed = 0;

                agent.enabled = true;
                agent.speed = velocidadMaximaAgente;
            }
            ciclon.transform.localPosition = this.transform.localPosition;
            if (anim.speed < 1 && tiempoGiroFinalAux + tiempoGiroFinal> Time.time)
            {

                anim.speed = anim.speed + Time.deltaTime * 0.2f;
                agent.speed = velocidadMaximaAgente * anim.speed;
            }
            seleccionaObjetivo();
            // After tiempoGiroFinal (15) seconds, the speed falls by 0.3 per second, about 3.3
            // seconds from 1 to 0. Agent speed is multiplied by the shrinking factor every frame,
            // so the agent slows faster than the animator.
            if (tiempoGiroFinalAux + tiempoGiroFinal < Time.time && anim.speed > 0)
            {
                anim.speed = anim.speed - Time.deltaTime * 0.3f;
                agent.speed = agent.speed * anim.speed;
                if (anim.speed <= 0)
                {
                    pararGiro();
                }
            }
        }
    }
    void seleccionaObjetivo()
    {
        // The destination is refreshed every frame to the onion's current position.
        agent.SetDestination(combatManager.instance.onion.transform.position);        
    }
    void pararGiro()
    {
        agent.enabled = false;
        // Destroying the animator lets setAnimator add a fresh one on the next activation. The
        // dummies are lowered 0.4 to undo enable's lift and given random speeds from 0.8 to 1, so
        // they separate out of step.
        Destroy(anim);
        //Desactivo Nav y animador
		Garlic1.transform.localPosition= new Vector3(Garlic1.transform.localPosition.x,Garlic1.transform.localPosition.y-0.4f,Garlic1.transform.localPosition.z);
		Garlic2.transform.localPosition= new Vector3(Garlic2.transform.localPosition.x,Garlic2.transform.localPosition.y-0.4f,Garlic2.transform.localPosition.z);
		Garlic3.transform.localPosition= new Vector3(Garlic3.transform.localPosition.x,Garlic3.transform.localPosition.y-0.4f,Garlic3.transform.localPosition.z);
		Garlic4.transform.localPosition= new Vector3(Garlic4.transform.localPosition.x,Garlic4.transform.localPosition.y-0.4f,Garlic4.transform.localPosition.z);
        Garlic1.anim.speed = Random.Range(0.8f, 1);
        Garlic2.anim.speed = Random.Range(0.8f, 1);
        Garlic3.anim.speed = Random.Range(0.8f, 1);
        Garlic4.anim.speed = Random.Range(0.8f, 1);
        Garlic1.isSeparar = true;
        Garlic2.isSeparar = true;
        Garlic3.isSeparar = true;
        Garlic4.isSeparar = true;
        isEnable = false;
        humoSpawn.enableEmission = false;
        humoSpawn.Clear();
    }
    void setAnimator()
    {
        if (this.GetComponent<Animator>() == null)
        {
            anim = this.gameObject.AddComponent<Animator>();
            // The controller is loaded from Resources and instantiated; speed 0 keeps it frozen
            // until Update ramps it up.
            anim.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate(Resources.Load("GARLICs"));
            anim.speed = 0;
        }
    }
}
