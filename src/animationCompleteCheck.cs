using UnityEngine;

/// <summary>
/// Mirrors whether this state is running into the Animator bool "stateDone": false while inside,
/// true once it exits.
/// </summary>
public class animationCompleteCheck : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("stateDone", false);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("stateDone", true);
    }
}
