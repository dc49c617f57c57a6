/*
 * Opens and closes a rolling stone door driven by the inherited active flag. Update compares the
 * flag with the open state, and ActiveObject or DeactiveObject starts a movement. AnimatedDoor
 * then slides the first child along world x while spinning it in proportion to the distance
 * covered, so it appears to roll. Each setActive overload reports activations to the level
 * manager.
 */
using UnityEngine;

public class StoneDoorController : externalActivationInterface
{

    public float radio;
    public float speed = 1;
    public float radioDoor = 0.5f;
    public bool inMovement;
    public bool open;
    public float distance;
    public GameObject door;
    public float distanceMovement;
    public externalActivationInterface JumpObject;

    void Awake()
    {
        // The door must be the first child. Awake fails if there are no children.
        door = transform.GetChild(0).gameObject;
        // Effective rolling radius, scaled by the object's x scale, e.g. radioDoor 0.5 at scale 2
        // gives 1.
        radio = radioDoor * gameObject.transform.localScale.x;
        if (distanceMovement == 0)
        {
            // A zero travel distance counts as unset and defaults to 1.2 units.
            distanceMovement = 1.2f;
        }
        distance = 0;
        inMovement = false;
        open = false;
        // Runs the bool overload, so the linked JumpObject matches the starting state and an
        // active door is reported to the level manager.
        setActive(this.active);
    }
    void Update()
    {
        if (active)
        {
            ActiveObject();
        }
        else
        {
            DeactiveObject();
        }
        if (inMovement)
        {
            AnimatedDoor();
        }
    }
    void AnimatedDoor()
    {
        float step = Time.deltaTime * speed;
        // Travel is counted before the check, so the frame that would pass distanceMovement is not
        // applied and ends the movement instead. With speed 1 and distance 1.2, a movement lasts
        // about 1.2 s.
        distance += step;
        if (distance <= distanceMovement)
        {
            if (open)
            {
                door.transform.position = new Vector3(door.transform.position.x + step, door.transform.position.y, door.transform.position.z);
                // Spin per frame is step·360/(2·radio·π) degrees. Example: radio 0.5, step 0.01
                // gives about 1.15 degrees.
                door.transform.Rotate(new Vector3(0f, 0f, -(step * 360f / (2f * radio * Mathf.PI))));
            }
            else
            {
                // Closing mirrors opening: it moves toward negative x and spins the other way.
                door.transform.position = new Vector3(door.transform.position.x - step, door.transform.position.y, door.transform.position.z);
                door.transform.Rotate(new Vector3(0f, 0f, step * 360f / (2f * radio * Mathf.PI)));
            }
        }
        else
        {
            inMovement = false;
        }
    }
    #region methods
    public void ActiveObject()
    {
        // The open check starts a movement only on a change of state, not every frame that the
        // flag stays set.
        if (!open)
        {
            inMovement = true;
            open = true;
            distance = 0;
        }
    }
    public void DeactiveObject()
    {
        if (open)
        {
            inMovement = true;
            open = false;
            distance = 0;
        }
    }
	public override void setActive(bool active,int stepNumber,int player)
    {
        base.setActive(active,stepNumber,player);
        if (this.active)
        {
            lvlManagerController.ActivateObjects(this.gameObject, true);
        }
    }
    public override void setActive(bool active, int number)
    {
        base.setActive(active,number);
        if (this.active)
        {
            lvlManagerController.ActivateObjects(this.gameObject, true);
        }
    }
    public override void setActive(bool b)
    {
        base.setActive(b);
        
        // Only this overload forwards the state to JumpObject. The numbered overloads just notify
        // the level manager.
        if (JumpObject != null)
        {
            JumpObject.setActive(active);
        }
        if (active)
        {
            lvlManagerController.ActivateObjects(this.gameObject, true);
        }

    }
  #endregion  
}
