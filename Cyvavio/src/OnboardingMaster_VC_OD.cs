/*
 * Once the view loads, hooks the primary button to the "Primary" segue and the secondary button to
 * the "Secondary" segue.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;


public class OnboardingMaster_VC_OD : ViewController {
  [SerializeField] OverdriveButton _PrimaryButton;
  [SerializeField] OverdriveButton _SecondaryButton;

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    _PrimaryButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Primary");
    });
    _SecondaryButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Secondary");
    });
  }
}
