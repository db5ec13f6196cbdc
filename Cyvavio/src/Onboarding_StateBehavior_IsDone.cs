/*
 * Animator state behaviour that sets the IsDone bool when a state named done is entered.
 */
using UnityEngine;

public class Onboarding_StateBehavior_IsDone : StateMachineBehaviour 
{	
  override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (stateInfo.IsName("done"))
    {
      animator.SetBool("IsDone", true);
    }
  }
}
