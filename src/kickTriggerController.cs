/*
 * Kick hitbox for the player returned by gameManager.getPlayer(false) in Start: on entering an
 * enemie or boss trigger collider it sends damage with a 0.2 forward push, then calls that
 * player's broccoliController.kick(0).
 */
using UnityEngine;

public class kickTriggerController : MonoBehaviour {

    public Vector3 dir;
    public GameObject parent;
    public int force = 1;


    void Start()
    {
        parent = gameManager.getPlayer(false);
    }

   void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger)
        {
            if (other.tag == "enemie" || other.tag == "boss")
            {
                other.gameObject.SendMessage("damage",
                    new damageStruct(parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.2f, true), SendMessageOptions.DontRequireReceiver);

                parent.GetComponent<broccoliController>().kick(0);
            }
        }
    }
}
