/*
 * Animates one of four garlics in the spinning group. enable restores its saved local pose and
 * starts the spin animation, and Update triggers separation while isSeparar is set. bombaHumoGroup
 * releases smoke and counts the garlics that have finished; the fourth resets garlicManager's
 * group attack before hiding.
 */
using UnityEngine;

public class IAGarlicDummy : MonoBehaviour {

    [HideInInspector]
    public Animator anim;
    public bool isSeparar;
    public ParticleSystem humoSpawn;
	private NavMeshObstacle navObstacle;
	
	private Vector3 firstPosition= Vector3.zero;
	private Quaternion firstRotation= Quaternion.identity;

    public void enable()
    {
        // The first enable lifts the garlic by 0.4 and stores that pose, and later enables restore
        // it. A pose that equals zero or identity counts as unsaved.
        if (firstPosition == Vector3.zero)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.4f, transform.localPosition.z);
            firstPosition = transform.localPosition;
        }
        else
        {
            transform.localPosition = firstPosition;
        }
        if (firstRotation == Quaternion.identity)
        {
            firstRotation = transform.localRotation;
        }
        else
        {
            transform.localRotation = firstRotation;
        }
        if(!this.gameObject.activeSelf)
        {
        this.gameObject.SetActive(true);
        }
        // Smoke starts off and cleared. Pending triggers are reset before the spin posture plays,
        // so triggers left from a previous cycle cannot fire.
        humoSpawn.simulationSpace = ParticleSystemSimulationSpace.World;
        humoSpawn.enableEmission = false;
        humoSpawn.Clear();
        anim = GetComponent<Animator>();
        anim.ResetTrigger("separar");
        anim.ResetTrigger("irQuietos");
        anim.ResetTrigger("irGiro");
        anim.Play("posturaGiro");
        anim.SetTrigger("irGiro");
        anim.speed = 1;
		navObstacle= GetComponent<NavMeshObstacle>();
		// The obstacle is off during the spin and is enabled once separation begins.
		navObstacle.enabled=false;		
    }
	
	void Update()
	{
		// The triggers are set on every frame while isSeparar stays true; IAGarlicGroup sets the
		// flag when the spin stops and clears it at spawn.
		if(isSeparar)
			{
				navObstacle.enabled=true;
				anim.enabled=true;
				Debug.Log("anim.speed -> " + anim.speed);
				anim.SetTrigger("separar");
				anim.SetTrigger("irQuietos");
			}
	}
	
    public void bombaHumoGroup()
    {  
        humoSpawn.transform.parent = this.transform;
        humoSpawn.transform.position = this.transform.position;
        humoSpawn.enableEmission = true;
        humoSpawn.Play();
		// The smoke is unparented, so it keeps playing after this object is deactivated.
		humoSpawn.transform.parent=null;
        garlicManager.instance.nAjosTerminaBombaHumo++;
        // The fourth garlic to finish resets the group attack and zeroes the counter.
        if (garlicManager.instance.nAjosTerminaBombaHumo == 4)
        {
            garlicManager.instance.resetAtaqueGrupo();
            garlicManager.instance.nAjosTerminaBombaHumo = 0;
        }
       this.gameObject.SetActive(false);
    }

}
