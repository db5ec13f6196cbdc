/*
 * Wait-or-setup choice screen. The wait button goes to the home root and sets
 * SceneDirector.Instance.HasPassedFTUE. The setup button segues to "ftue_flow_storyboard". Both
 * use a depth flip transition, and the buttons are wired in WillTransitionIn.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

public class sb_WaitOrSetup_ViewController : OverdriveViewController {
  [SerializeField]
  private OverdriveButton _WaitButton;
  [SerializeField]
  private OverdriveButton _SetupButton;

  protected override void WillTransitionIn() {
    _WaitButton.onClick.AddListener( DidClickWaitButton );
    _SetupButton.onClick.AddListener( DidClickSetupButton );
  }

  private void DidClickWaitButton(){
    NavigationController.Goto( "[root]:home", TransitionType.OverdriveFlipDepthLeftRight );
    SceneDirector.Instance.HasPassedFTUE = true;
  }

  private void DidClickSetupButton(){
    NavigationController.Segue( "ftue_flow_storyboard", TransitionType.OverdriveFlipDepthLeftRight );
  }
}
