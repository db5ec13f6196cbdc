using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

  // Defines the navigation controller for the player list widget
public class PlayerList_NavigationController : NavigationController
{
  // define the default view controller as a class member
  PlayerListController_ViewController _PlayerListVC;

  // override the default implementation of ViewDidLoad()
  protected override void ViewDidLoad()
  {
    // we should always call our base class's implementation of the event handler
    base.ViewDidLoad();
    // Uses the controller owned by SceneDirector, so ViewDidLoad must run after
    // SceneDirector.Instance exists.
    _PlayerListVC = SceneDirector.Instance.PlayerListController;
    ForegroundView = _PlayerListVC.View;
    // Starts hidden with a zero duration so the list shows no entry animation when loaded.
    _PlayerListVC.SetAnimState(PlayerListController_ViewController.AnimationState.Hidden, false, 0.0f);
  }
          
  // Use this for initialization
  void Start()
  {
  }
}
