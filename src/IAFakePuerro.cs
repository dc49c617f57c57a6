/*
 * Runs the base external activation and then plays the animator's "thanks" state.
 */
using UnityEngine;

public class IAFakePuerro : externalActivationInterface {
    public override void setActive(bool active, int stepNumber=-1, int player=-1)
    {
        base.setActive(active, stepNumber, player);
        GetComponent<Animator>().Play("thanks");
    }
}
