/*
 * Tracks which of the two players are inside this trigger. It starts the linked vignette when the
 * first player enters and sends the vignette to its end state once both have left.
 */
using UnityEngine;

public class vignetteTrigger : externalActivationInterface {

    public vignetteController vignette;

    public bool onionIn, broccoliIn;

	void OnTriggerEnter (Collider other) {

		if (gameManager.getPlayer (true) == other.gameObject) {
			onionIn = true;
		} else if (gameManager.getPlayer (false) == other.gameObject) {
			broccoliIn = true;
		}

		CheckState ();
	}

	void OnTriggerExit(Collider other){
		if (gameManager.getPlayer (true) == other.gameObject) {
			onionIn = false;
		} else if (gameManager.getPlayer (false) == other.gameObject) {
			broccoliIn = false;
		}

		CheckState ();
	}
	
	public void TriggerIn(){
        // The player index is 0 when onionIn is set and 1 otherwise. (bool)this is true while this
        // object exists.
        vignette.setActive((bool)this, 0, onionIn ? 0 : 1);

		active = true;
	}

    public void TriggerOut(){
        vignette.endWaiting();

		active = false;
    }

	public void CheckState(){
		if ( active && !onionIn && !broccoliIn ) 
		{
			TriggerOut ();
		} 
		else if ( !active ) 
		{
			if (onionIn || broccoliIn) {
				TriggerIn ();
			}
		}
	}    
}
