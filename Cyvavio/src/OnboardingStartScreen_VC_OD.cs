/*
 * Start screen of onboarding. The primary button moves on through SoundCheck_Push, and a
 * privacy-policy link is shown or hidden depending on the current region. A dev button toggles the
 * training module.
 */
using UnityEngine;
using Cyvavio.UI;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI.Navigation;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class OnboardingStartScreen_VC_OD : ViewController {
  [SerializeField]
  private OverdriveButton _PrimaryButton;
  [SerializeField]
  private Button _PrivacyDisclaimerButton;
  [SerializeField]
  private Text _PrivacyDisclaimerText;

  /// <summary>
  /// Exposed as a dev-tool action and returns whatever ApplicationServices.ToggleTrainingModule
  /// reports.
  /// </summary>
  [DevButton]
  public bool ToggleTrainingModule() {
    return ApplicationServices.ToggleTrainingModule();
  }

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    _PrimaryButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("SoundCheck_Push");
    });

    RegionInfo info = ApplicationServices.GetCurrentLocale();
    // In regions that call for the notice, the button and its text are both turned on, and a
    // listener plays a small select sound and opens the policy URL. Elsewhere both are hidden and
    // no listener is added.
    if (info.ShouldShowPrivacyAtStartScreen()) {
      _PrivacyDisclaimerButton.onClick.AddListener(() => {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
        Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
      });
      _PrivacyDisclaimerButton.gameObject.SetActive(true);
      _PrivacyDisclaimerText.gameObject.SetActive(true);
    }
    else {
      _PrivacyDisclaimerButton.gameObject.SetActive(false);
      _PrivacyDisclaimerText.gameObject.SetActive(false);
    }
  }

}
