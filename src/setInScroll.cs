/*
 * Activation hook that moves both players to a marker point, calls change2D3D(true) and picks the
 * cameras: one-player mode enables only camera1p, otherwise camera2p and the frustum camera are
 * enabled.
 */
using UnityEngine;

public class setInScroll : externalActivationInterface {

    public Transform point;

    public camera2DFrustrum cameraFustrum;

    public camera2D camera1p;
    public camera2D camera2p;

    /// <summary>
    /// Step and player arguments are discarded; both overloads end in the same handling.
    /// </summary>
    public override void setActive(bool active, int stepNumber, int player) {
        setActive(active);
    }

    public override void setActive(bool active) {
        base.setActive(active);
        // These moves and camera switches run whether active is true or false.
        gameManager.instance.playerOne.transform.position = point.position;
        gameManager.instance.playerTwo.transform.position = point.position;
        gameManager.change2D3D(true);
        if(gameManager.instance.isOnePlayerMode) {
            camera2p.setActive(false);
            camera1p.setActive(true);
            cameraFustrum.setActive(false);
        } else {
            camera2p.setActive(true);
            camera1p.setActive(false);
            cameraFustrum.setActive(true);
        }
    }
}
