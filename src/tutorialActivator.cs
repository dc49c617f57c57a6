/*
 * On entry by a player-tagged collider outside one-player and PRO modes, starts the tutorial step,
 * then disables itself.
 */
using UnityEngine;

public class tutorialActivator : MonoBehaviour {

    public externalActivationInterface tutorial;

    public int stepNumber;

    void OnTriggerEnter(Collider other){
        if(other.tag == "player" && !gameManager.instance.isOnePlayerMode && !Loader.currentSettings.playingPRO){
            tutorial.setActive(true, stepNumber, 0);
            transform.gameObject.SetActive(false);
        }
    }
}
