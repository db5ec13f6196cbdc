/*
 * Screen controller whose detail button performs the "Push" segue. A navigation back press pops
 * this controller with a 0.3-second fade through the navigation controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;

public class TracksHome_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  [SerializeField]
  private OverdriveButton _TrackDetailButton;

  protected override void OnLoad()
  {
    base.OnLoad();
    _TrackDetailButton.onClick.AddListener(ViewPush);
  }

  private void ViewPop()
  {
    NavigationController.PopViewController(Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade, 0.3f);
  }

  private void ViewPush()
  {
    PerformSegueWithIdentifier("Push");
  }

  public override void NavigationControllerBackPressed(Cyvavio.Core.UI.Navigation.NavigationController navigationController)
  {
    ViewPop();
  }

}
