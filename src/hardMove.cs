/*
 * Hit-trigger components: the two trigger classes send a damage message to any enemie or boss
 * collider they enter, adding 2 to force in ProMode, and the animator behaviour switches
 * playerOne's onionController hardMoveObject on when its state begins and off when it ends.
 */
using UnityEngine;

public class hardMoveFinishOnion : MonoBehaviour
{

    public GameObject parent;
    public Vector3 dir;
    public int force = 1;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "enemie" || other.tag == "boss")
        {
            // The push is along the parent's forward axis scaled by 0.1, so the default force of 1
            // becomes 3 in ProMode.
            other.gameObject.SendMessage("damage",
                new damageStruct(parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.forward.normalized) * 0.1f, true), SendMessageOptions.DontRequireReceiver);
        }
    }

}


public class hardMoveOnion : MonoBehaviour
{

    public GameObject parent;
    public Vector3 dir;
    public int force = 0;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "enemie" || other.tag == "boss")
        {
            // fromOther points from the enemy to this trigger, and AngleDir uses it to decide
            // which side of the forward axis the enemy is on.
            Vector3 fromOther = transform.position - other.transform.position;
            // A result of 1 pushes the enemy along the parent's right; -1 or 0 (enemy straight
            // ahead or behind) pushes it to the left, with 0.4 of push.
            if (AngleDir(transform.forward, fromOther, transform.up) == 1)
            {
                other.gameObject.SendMessage("damage",
                    new damageStruct(parent, force + (gameManager.ProMode ? 2 : 0), (parent.transform.right.normalized) * 0.4f, true), SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                other.gameObject.SendMessage("damage",
                     new damageStruct(parent, force + (gameManager.ProMode ? 2 : 0), (-parent.transform.right.normalized) * 0.4f, true), SendMessageOptions.DontRequireReceiver);
            }

        }
    }

    /// <summary>
    /// Takes the sign of the cross product of fwd and targetDir measured along up, returning 1 or
    /// -1 for each side and 0 when the vectors are parallel or either is zero.
    /// </summary>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0f)
        {
            return 1.0f;
        }
        else if (dir < 0.0f)
        {
            return -1.0f;
        }
        else
        {
            return 0;
        }
    }
}

public class hardMoveOnionAnimator : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Paired with OnStateExit, so the hit trigger is live only while this animator state runs.
        gameManager.instance.playerOne.GetComponent<onionController>().hardMoveObject.gameObject.SetActive(true);
    }



    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gameManager.instance.playerOne.GetComponent<onionController>().hardMoveObject.gameObject.SetActive(false);
    }
}
