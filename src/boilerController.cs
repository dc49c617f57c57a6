/*
 * Toggles a list of game objects together with the inherited active flag. Every setActive overload
 * sets each object in activables to the new state, plays the activation sound when turned on, and
 * notifies the level manager. setActiveReset does the same toggling silently and without the
 * notification.
 */
using UnityEngine;
using System.Collections.Generic;


public class boilerController : externalActivationInterface
{
    public List<GameObject> activables;
    private void Start()
    {
        // Applies the serialized state at startup through the three-argument overload, so an
        // active boiler also plays its sound then.
        setActive(this.active,0,0);
    }
    public override void setActive(bool active)
    {
        base.setActive(active);
        foreach (GameObject obj in activables)
        {
            obj.SetActive(active);
        }
        if(active){
            playFxNow(audioClip);
        }
        // The level manager is notified with true whether the boiler was turned on or off.
        lvlManagerController.ActivateObjects(this.gameObject,true);

    }

    public void setActiveReset(bool active){
        base.setActive(active);
        foreach (GameObject obj in activables)
        {
            obj.SetActive(active);
        }
    }
    public override void setActive(bool active,int stepNumber)
    {
        base.setActive(active,stepNumber);
        foreach (GameObject obj in activables)
        {
            obj.SetActive(active);
        }
        if(active){
            playFxNow(audioClip);
        }
        lvlManagerController.ActivateObjects(this.gameObject,true);

    }
    public override void setActive(bool active,int stepNumber,int player)
    {
        base.setActive(active,stepNumber,player);
        foreach (GameObject obj in activables)
        {
            obj.SetActive(active);
        }
        if(active){
            playFxNow(audioClip);
        }
        lvlManagerController.ActivateObjects(this.gameObject,true);
    }

}
