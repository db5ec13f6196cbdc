/*
 * Details modal whose close button dismisses the current modal. The listener is attached each time
 * the view transitions in.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class ZFXDetails_ViewController : ViewController
{
  [SerializeField]
  public OverdriveButton _CloseButton;
  // Use this for initialization
  protected override void WillTransitionIn()
  {
    _CloseButton.onClick.AddListener(delegate {
      NavigationController.DismissModal();
    });
  }

}
