using UnityEngine;

/**
 * This class handles the collider group of the pedestal that is fixed in the level. When the pumpkin is picked up, it returns to its location.
 */
public class PumpkinTriggerController : MonoBehaviour
{
    public Transform rightPosition;

    public QuadButton quadBtn;      // Button indicator that we can pick up the pumpkin.
    public Collider colliderBase;   // Collider for blocking.

    public bool canAttach;              // True when we can pick up the pumpkin
    public bool attached;               // True when we have picked up the pumpkin
    public Transform portal;            // Location of the pumpkin's parent

    public onionController player;      // Onion controller player

    public GameObject padrePedestal;

    public Camera cameraOnion;

    private void Awake()
    {

        // The hierarchy is assumed fixed: the great-grandparent is the pumpkin's resting parent,
        // and the grandparent's second child is the pedestal.
        portal = transform.parent.parent.parent;
        canAttach = false;
        attached = false;
        player = null;
        padrePedestal = transform.parent.parent.GetChild(1).gameObject;

        cameraOnion = gameManager.getPlayer(true).GetComponent<basePlayerController>().usingCamera;

        // Forces QuadButton to initialise first, since its Awake may not have run before this one.
        if(!quadBtn.awaked)
            quadBtn.Awake();

        quadBtn.DisableQuadOnion();
        quadBtn.DisableQuadBroccoli();

    }
    private void OnTriggerEnter(Collider other)
    {
        // Only the active onion with no other pedestal zone claims this trigger, so it holds one
        // pedestal at a time.
        if (gameManager.isOnionActivePlayer() && other.name.Contains("ONION") && other.gameObject.GetComponent<onionController>().pedestal_group_collider == null && combatManager.puedoActivarMecanismos())
        {
            other.gameObject.GetComponent<onionController>().pedestal_group_collider = this;
            canAttach = true;

            player = other.gameObject.GetComponent<onionController>(); 
            player.isInMagicZone = true;

            quadBtn.ChangeQuadOnion(Button.BUTTON_A);
            quadBtn.EnableQuadOnion();  //Show button indicator
        }
        if (!combatManager.puedoActivarMecanismos() && canAttach && other.GetComponent<basePlayerController>() != null)
            other.GetComponent<basePlayerController>().createNotBubble(0);


    }

    private void OnTriggerStay(Collider other)
    {
        if (other.name.Contains("ONION"))
        {
            // When control moves away from the onion, the pickup state is dropped and the blocking
            // collider becomes solid again.
            if (!gameManager.isOnionActivePlayer() && other.gameObject.GetComponent<onionController>().pedestal_group_collider == null)
            {
                canAttach = false;
                attached = false;
                colliderBase.isTrigger = false;

                if (player != null)
                {
                    player.isInMagicZone = false;
                    player = null;
                }
            }

            else
                canAttach = !attached;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        // Leaving while pushing keeps the pumpkin attached, so carrying it out of the zone does
        // not drop it.
        if (collider.name.Contains("ONION") && !collider.gameObject.GetComponent<onionController>().pushing)
        {
            if (player != null)
            {
                collider.gameObject.GetComponent<onionController>().pedestal_group_collider = null;
                player.cancelPush();
                player.isInMagicZone = false;
            }

            // The pumpkin group goes back under its resting parent.
            transform.parent.parent.parent = portal;
            canAttach = false;
            player = null;
            attached = false;
            colliderBase.isTrigger = false;

            quadBtn.ChangeQuadOnion(Button.BUTTON_A);

            quadBtn.DisableQuadOnion(); //Hide button indicator
        }
    }

    /**
     * End of level. Disable locking colliders.
     */
    public void end()
    {
        if (player != null)
        {
            player.cancelPush();
            player.isInMagicZone = false;
        }

        attached = false;
        // Detaching first, then reattaching under portal, drops any link to the player before the
        // resting parent is restored.
        transform.parent.parent.parent = null;
        transform.parent.parent.parent = portal;
        colliderBase.isTrigger = false;


        quadBtn.ChangeQuadOnion(Button.BUTTON_A);

        quadBtn.DisableQuadOnion();    //Hide button indicator

    }

    /**
     * Onion exit the magic area.
     */
    public void exitParent()
    {
        end();
    }

    /**
     * We have taken the pumpkin!
     */
    public void taked()
    {
        Loader.currentSettings.objectsTouched++;
        SteamManager.SetStat(SteamManager.NameStats.STAT_OBJECTSTOUCHED,1);

        attached = true;
        canAttach = false;

        // Needs player to be set by OnTriggerEnter first. The player is placed on this trigger and
        // turned towards the pumpkin on the same height, so only the yaw changes.
        player.transform.position = transform.position;

        Vector3 lookPoint = transform.parent.parent.transform.position;
        lookPoint.y = player.transform.position.y;
        player.transform.LookAt(lookPoint);


        // Parents the pumpkin group to the player so it is carried along; the blocking collider
        // becomes a trigger so it does not push against the carrier.
        transform.parent.parent.parent = player.transform;
        colliderBase.isTrigger = true;

        quadBtn.ChangeQuadOnion(Button.BUTTON_B);
    }

    /**
     * We have released the pumpkin.
     **/
    public void released()
    {
        exitParent();
    }

}
