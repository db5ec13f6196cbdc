/*
 * Garage screen controller that keeps the navigation bar visible while the screen is shown, puts
 * back the earlier bar state when leaving, and handles back by popping with a 0.3-second fade.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class Garage_ViewController : ViewController {
  bool wasNavBarHidden;
  /// <summary>
  /// The previous nav-bar state is saved here so that WillTransitionOut can restore it.
  /// </summary>
  protected override void WillTransitionIn() {
    wasNavBarHidden = NavigationController.NavigationBarHidden;
    NavigationController.NavigationBarHidden = false;
  }

  protected override void WillTransitionOut() {
    // If WillTransitionIn never ran, wasNavBarHidden is still its default false, so the bar is
    // left shown.
    NavigationController.NavigationBarHidden = wasNavBarHidden;
  }
  
  public override void NavigationControllerBackPressed(NavigationController navigationController) {
    DAS.Debug("Garage_ViewController.NavigationControllerBackPressed", "");

    NavigationController.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f);
  }

  void ViewWasPushed() {
  }
  void ViewPop() {
  }
  void ViewPush() {
  }
  void ViewPushTarget() {
  }
}
