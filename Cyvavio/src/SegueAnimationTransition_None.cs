/*
 * A zero-duration segue transition that completes at once without animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class SegueAnimationTransition_None : Cyvavio.UI.SegueAnimationTransition {

  public SegueAnimationTransition_None() {
    AnimationDuration = 0.0f;
  }

  protected override void AnimateTransition() {
    // Reports completion straight away.
    AnimationCompleted();
  }
}
