/*
 * Activation hook that runs the base handling, then calls gameManager.change2D3D with the inverted
 * flag; step and player are ignored.
 */
using UnityEngine;

public class setIn3D : externalActivationInterface {

    public Transform point;

    public override void setActive(bool active, int stepNumber, int player) {
        setActive(active);
    }

    public override void setActive(bool active) {
        base.setActive(active);
        gameManager.change2D3D(!active);
    }
}
