/*
 * Animator state behaviour that sets the IsIdle bool when a state named onboarding_idle is
 * entered.
 */
using UnityEngine;

public class Onboarding_StateBehavior_IsIdle : StateMachineBehaviour 
{	
  override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (stateInfo.IsName("onboarding_idle"))
    {
      animator.SetBool("IsIdle", true);
    }
  }
}
