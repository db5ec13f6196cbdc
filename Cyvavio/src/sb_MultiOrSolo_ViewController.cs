/*
 * Screen offering multiplayer or solo play. WillTransitionIn wires both buttons. Multi segues to
 * "waitsetupselect" and solo to "ftue_flow_storyboard", both with a depth flip transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

public class sb_MultiOrSolo_ViewController : OverdriveViewController {
  [SerializeField]
  private OverdriveButton _MultiButton;
  [SerializeField]
  private OverdriveButton _SoloButton;

  protected override void WillTransitionIn() {
      _MultiButton.onClick.AddListener( DidClickMultiButton );
      _SoloButton.onClick.AddListener( DidClickSoloButton );
  }

  private void DidClickMultiButton(){
    NavigationController.Segue( "waitsetupselect", TransitionType.OverdriveFlipDepthLeftRight );
  }

  private void DidClickSoloButton(){
    NavigationController.Segue( "ftue_flow_storyboard", TransitionType.OverdriveFlipDepthLeftRight );
  }
}
