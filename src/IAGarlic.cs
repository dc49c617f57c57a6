/*
 * Controls a garlic enemy through IABase behaviour. The base Update runs only after a post-damage
 * wait, and not at all while the group spin is on. Public methods hide the garlic in a smoke puff
 * and count it as ready for the group spin, show it again afterwards, and switch the two kunai
 * damage objects.
 */
using UnityEngine;

public class IAGarlic : IABase {
    public weaponDamageBehaviour ObjectKunaiL,ObjectKunaiR;
    public ParticleSystem humo;
    protected kunaiController kunai;
    public bool isGrupoGirando;
    public SkinnedMeshRenderer kunaiL, kunaiR, tallo;

    void Awake()
    {
    }

	void Start () {
        // Smoke is simulated in world space, so puffs stay where they were emitted.
        humo.simulationSpace = ParticleSystemSimulationSpace.World;
	    nav=GetComponent<NavMeshAgent>();
        anim=GetComponent<Animator>();
        // A stalk renderer that is disabled at start is set to null, so the hide and show methods
        // leave it alone.
        if (tallo.enabled == false)
        {
            tallo = null;
        }
    }
	
	void Update () {
        if (!isGrupoGirando)
        {
            // The base Update resumes only after timeWaitReceiveDamage seconds have passed since
            // timeWaitReceiveDamageAux.
            if (Time.time > timeWaitReceiveDamage + timeWaitReceiveDamageAux)
            {
                base.Update();
            }
        }
	}

    //EVENTOS REALIZADOS DESDE EL ANIMATOR
    public void bombaHumoEmpezarGrupo()
    {
        humo.transform.parent = this.transform;
        humo.transform.position = this.transform.position;
        humo.enableEmission = true;
        humo.Play();
        // Counts this garlic as ready for the spin in garlicManager; it then hides the body, kunai
        // and stalk and disables the NavMeshAgent.
        garlicManager.instance.nAjosListosGiro++;
        isGrupoGirando = true;
        transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = false;
        kunaiL.enabled = false;
        kunaiR.enabled = false;
        if(tallo != null)
        tallo.enabled = false;      
        nav.enabled = false;
    }
    public void resetBombaHumoEmpezarGrupo()
    {
        isGrupoGirando = false;
        transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = true;
        kunaiL.enabled = true;
        kunaiR.enabled = true;
        if (tallo != null)
            tallo.enabled = true;
        nav.enabled = true;
    }
    public void setCanDamageR(int value)
    {
        // value acts both as switch and force: 0 hides the kunai, and 3 enables it with force 3.
        ObjectKunaiR.gameObject.SetActive(value > 0);
        ObjectKunaiR.force = value;
    }
    public void setCanDamageL(int value)
    {
        ObjectKunaiL.gameObject.SetActive(value > 0);
        ObjectKunaiL.force = value;
    }
    public override void Die(GameObject killer = null)
    {
        //Se ha añadido la particula
        Destroy(Object.Instantiate(targetDeath,transform.position,transform.rotation),4);
        base.Die(killer);

    }
    public override void reset()
    {
        base.reset();
        ObjectKunaiL.gameObject.SetActive(false);
        ObjectKunaiR.gameObject.SetActive(false);
    }
}
