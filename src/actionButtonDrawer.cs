/*
 * Keeps a public visible flag that starts false and follows each setActive call.
 */
using UnityEngine;

public class actionButtonDrawer : externalActivationInterface {
    protected GameObject parentObj;
    protected GameObject mainCam;
    public bool visible;   

    private void Start()
    {
        visible = false;
        // The object needs a parent, or this line throws.
        parentObj = transform.parent.gameObject;
    }

    public override void setActive(bool active)
    {
        base.setActive(active);
        visible = active;
    }
}
