/*
 * Welcome screen of onboarding. On load it posts the welcome emotion event, wires Get Started to
 * VehicleDiagnostics_Push, and wires Learn More to Guide_Push.
 */
using UnityEngine;
using Cyvavio.UI;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class OnboardingWelcome_VC_OD : ViewController {

  [SerializeField]
  private OverdriveButton _GetStartedButton;

  [SerializeField]
  private OverdriveButton _LearnMoreButton;

  [SerializeField]
  private Text _ViewText;

  /// <summary>
  /// The listeners are attached in OnLoad rather than in WillTransitionIn.
  /// </summary>
  protected override void OnLoad() {
    base.OnLoad();

    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingWelcome);
    _GetStartedButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("VehicleDiagnostics_Push");
    });
    _LearnMoreButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Guide_Push");
    });
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
  }

}
