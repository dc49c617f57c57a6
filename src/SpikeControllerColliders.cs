/*
 * Handles a player entering the spikes' trigger. It applies hard damage to a human-controlled
 * onion or broccoli hero, and in 2D mode it also starts a one-time death for that hero and its
 * partner and fires their death animations. AI-controlled players are ignored entirely.
 */
using UnityEngine;

public class SpikeControllerColliders : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.tag=="player")
        {
            // 2D mode deals zero damage because the death sequence below handles the outcome
            // instead.
            int dmg=gameManager.is2D ? 0 : 1;
            if(other.GetComponent<basePlayerController>().mode==controllingMode.IA)
                return;

			// The knock-back vector points opposite to the player's facing, scaled to length 0.1.
			damageStruct damage=new damageStruct(this.gameObject,dmg,-other.transform.forward.normalized*0.1f,true,true,true);
                if(other.gameObject.GetComponent<onionController>()!=null)other.gameObject.GetComponent<onionController>().hardDamaged(damage);if(other.gameObject.GetComponent<broccoliController>()!=null)other.gameObject.GetComponent<broccoliController>().hardDamaged(damage);

            if (gameManager.is2D)
            {
                if (other.gameObject.GetComponent<onionController>() != null)
                {
                    // The is2DDying flag keeps repeated trigger entries from restarting the death
                    // on both heroes.
                    if(!other.gameObject.GetComponent<onionController>().is2DDying){
                                other.gameObject.GetComponent<onionController>().is2DDying=true;
                                other.gameObject.GetComponent<onionController>().speed=0;
                                other.gameObject.GetComponent<onionController>().Death2D();
                                other.gameObject.GetComponent<onionController>().otherPlayer.is2DDying=true;
                                other.gameObject.GetComponent<onionController>().otherPlayer.speed=0;
                                other.gameObject.GetComponent<onionController>().otherPlayer.Death2D();
                    }
                }
                else if (other.gameObject.GetComponent<broccoliController>() != null&&!gameManager.instance.isOnePlayerMode)
                {
                    if(!other.gameObject.GetComponent<broccoliController>().is2DDying){
                                other.gameObject.GetComponent<broccoliController>().is2DDying=true;
                                other.gameObject.GetComponent<broccoliController>().speed=0;
                                other.gameObject.GetComponent<broccoliController>().Death2D();
                                other.gameObject.GetComponent<broccoliController>().otherPlayer.is2DDying=true;
                                other.gameObject.GetComponent<broccoliController>().otherPlayer.speed=0;
                                other.gameObject.GetComponent<broccoliController>().otherPlayer.Death2D();
                    }
                }
                // In one-player mode an onion hit animates both heroes. In two-player mode only
                // the hero that was hit gets the trigger here.
                if (gameManager.instance.isOnePlayerMode&&other.gameObject.GetComponent<onionController>() != null)
                {
                    other.gameObject.GetComponent<onionController>().anim.SetTrigger("iaDead");
                    other.gameObject.GetComponent<onionController>().otherPlayer.anim.SetTrigger("iaDead");
                }
                else if (other.gameObject.GetComponent<onionController>() != null)
                {
                    other.gameObject.GetComponent<onionController>().anim.SetTrigger("iaDead");
                }
                else if (other.gameObject.GetComponent<broccoliController>() != null&&!gameManager.instance.isOnePlayerMode)
                {
                    other.gameObject.GetComponent<broccoliController>().anim.SetTrigger("iaDead");
                }
            }
        }
    }
}
