using UnityEngine;

/**
 * This class handles the collision of the object which uses the particle system controller for causing damage to the players. The players will receive damage in the specific state
 * of the particle system when it is attacking (particle system flame in flames when attacking)
 **/
public class ShooterControllerFireDamage : MonoBehaviour
{

    public float delayOnionAux=0;         //Aux for onion's pain
    public float delayBroccoliAux=0;     //Aux for broccoli's pain

    public int damage = 1;
    public float delayOnion = 0.3f;    // Delay between several damages to Onion
    public float delayBroccoli = 0.3f; // Delay between several damages to Broccoli

    void OnParticleCollision(GameObject other)
    {

        if (other.gameObject.tag == "player")
        {

            if (gameManager.instance.isOnePlayerMode && gameManager.is2D)
            {
                // One-player 2D mode always hurts player one, with zero damage, whichever player
                // the particle hit.
                if (Time.time >= delayOnionAux + delayOnion)
                {
                    gameManager.instance.playerOne.SendMessage("hardDamaged", new damageStruct(this.gameObject, 0, -other.transform.forward * 1f, true, false, true));
                    delayOnionAux = Time.time;
                }
                return;

            }

            else if (!gameManager.instance.isOnePlayerMode && gameManager.is2D)
            {
                // In two-player 2D, damage goes to the matching player with zero damage, and each
                // has their own cooldown.
                if (other.GetComponent<onionController>() != null)
                {
                    if (Time.time >= delayOnionAux + delayOnion)
                    {
                        gameManager.instance.playerOne.SendMessage("hardDamaged", new damageStruct(this.gameObject, 0, -other.transform.forward * 1f, true, false, true));
                        delayOnionAux = Time.time;
                    }
                }
                else if (Time.time >= delayBroccoliAux + delayBroccoli)
                {
                    gameManager.instance.playerTwo.SendMessage("hardDamaged", new damageStruct(this.gameObject, 0, -other.transform.forward * 1f, true, false, true));
                    delayBroccoliAux = Time.time;
                }
                return;
            }
                
            // In 3D, damage is limited by a cooldown for each player: with 0.3 s, hits come at
            // most about three times a second.
            if (other.GetComponent<onionController>() != null)
            {
                if (Time.time >= delayOnionAux + delayOnion)
                {


                    // IA-controlled players get no knockback, and human players 0.1 units.
                    other.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, damage , -other.transform.forward * (other.GetComponent<basePlayerController>().mode != controllingMode.IA ? 0.1f : 0f),  true,false,true), SendMessageOptions.DontRequireReceiver);
                    delayOnionAux = Time.time;

                }
            }
            else
            {
                if (Time.time >= delayBroccoliAux + delayBroccoli)
                {


                    other.gameObject.SendMessage("hardDamaged", new damageStruct(this.gameObject, damage , -other.transform.forward * (other.GetComponent<basePlayerController>().mode != controllingMode.IA ? 0.1f : 0f), true,false,true), SendMessageOptions.DontRequireReceiver);
                    delayBroccoliAux = Time.time;

                }
            }
        }
    }
}
