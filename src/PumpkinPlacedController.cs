using UnityEngine;
/**
 * This class controls the pedestals where the onion and the broccoli can be placed in order to complete the pumpkin, and complete the lvl.
 * */
public class PumpkinPlacedController : externalActivationInterface
{
    public Transform pumpkinGroup;  // Pumpkin's transform
    public Transform portal;        // Pumpkin's portal transform
    public Transform pedestal;      // Pedestal's transform where we need to put the pumpkin
    public Transform colliders;     // Collider's transform
    public bool located;               // Check if we have placed the pumpkin already
    public externalActivationInterface door;

    private void Awake()
    {

        // These child names are fixed; if one is renamed, Awake fails before located is set.
        pumpkinGroup = transform.FindChild("PEDESTAL_GROUP");
        pedestal = pumpkinGroup.FindChild("YN_ENV_BUDDAH_PEDESTAL");
        colliders = pumpkinGroup.FindChild("COLLIDERS");
        located = false;

    }
    private void OnTriggerEnter(Collider other)
    {
        // The pumpkin must arrive tagged "pumpkin" and be the pedestal object itself; located
        // makes sure this runs only once.
        if (other.tag == "pumpkin" && !located && other.gameObject == pedestal.gameObject)
        {
            for (int i = 0; i < colliders.childCount; ++i)
            {

                // Every collider child must carry a PumpkinTriggerController, so each one can drop
                // the pumpkin before the group is locked.
                colliders.GetChild(i).GetComponent<PumpkinTriggerController>().end();


            }
            located = true;
            colliders.gameObject.SetActive(false);
            gameManager.getPlayer(true).GetComponent<onionController>().reseteaPedestal();

         

            // Snaps the pumpkin group onto this placement spot so it finishes exactly in position.
            pumpkinGroup.position = transform.position;
            pumpkinGroup.rotation = transform.rotation;
            setActive(true);
        }

    }
    public override void setActive(bool active)
    {
        this.active = active;
        // A door target is always opened, even when setActive(false) is called.
        if (door != null)
            door.setActive(true, number);

        // The level is informed on every call, whatever the active value.
        lvlManagerController.ActivateObjects(this.gameObject, true);
        //al habrse activado este objeto se activa el lvl
        if (active)
        {
            playFx(audioClip);
            createParticle(Resources.Load("prefabs/Particles_Pumpking_Done"));
        }
    }
}
