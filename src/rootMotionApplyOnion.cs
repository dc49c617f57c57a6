using UnityEngine;

/// <summary>
/// Turns off root motion for a computer-controlled onion while this state runs; both exit branches
/// turn it back on.
/// </summary>
public class rootMotionApplyOnion : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (gameManager.instance.playerOne.mode == controllingMode.IA) {
			animator.applyRootMotion = false;
		} else {
			animator.applyRootMotion = true;
		}
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(gameManager.instance.playerOne.mode == controllingMode.IA) {
			animator.applyRootMotion = true;
		} else {
			animator.applyRootMotion = true;
		}
	}
}
