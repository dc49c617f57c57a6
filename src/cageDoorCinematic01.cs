using UnityEngine;

public class cageDoorCinematic01 : externalActivationInterface {
    public Transform endPos; //Posición de destino

    private void Start() {

    }

    /// <summary>
    /// The step and player arguments are ignored; this overload just forwards the active flag.
    /// </summary>
    public override void setActive(bool active, int stepNumber, int player)
    {
        setActive(active);
    }

    //Coloca el objeto en la posición de destino.
    public override void setActive(bool active) {
        // Deactivating does nothing, so once snapped the door stays at endPos.
        if (active)
        {
            transform.position = endPos.position;
            transform.rotation = endPos.rotation;
        }
    }
}
