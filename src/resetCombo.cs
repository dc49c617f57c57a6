using UnityEngine;

/// <summary>
/// Lets a new combo start when the next clip is an opening move, and clears combo values when the
/// state exits.
/// </summary>
public class resetCombo : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (animator.name == "BROCCOLI") {
			// Reads clip 0 of the next state on layer 0, so it throws if no transition is
			// underway.
			if (animator.GetNextAnimatorClipInfo (0) [0].clip.name == "HardAttack_01" || animator.GetNextAnimatorClipInfo (0) [0].clip.name == "attack_01" || animator.GetNextAnimatorClipInfo (0) [0].clip.name == "dodge") {
				gameManager.instance.playerTwo.canContinueCombo (0);
			}
		}

		if (animator.name == "ONION") {
			if (animator.GetNextAnimatorClipInfo (0) [0].clip.name == "softAttack01" || animator.GetNextAnimatorClipInfo (0) [0].clip.name == "hardAttack01start" || animator.GetNextAnimatorClipInfo (0) [0].clip.name == "defense" ) {
				gameManager.instance.playerOne.canContinueCombo (0);
			}
		}

	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Matches on the animator's object name, so renaming the character objects stops combo
		// resets.
		if(animator.name == "BROCCOLI") {
			gameManager.instance.playerTwo.GetComponent<broccoliController>().resetComboValues(0);
		}
        else if (animator.name == "ONION")
        {
            gameManager.instance.playerOne.GetComponent<onionController>().resetComboValues(0);
        }
	}
}
