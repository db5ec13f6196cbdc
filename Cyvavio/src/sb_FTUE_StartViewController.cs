/*
 * Runs the first screen of first-time setup. The primary button goes to the sound check, and a
 * privacy-policy link shows only when the current locale asks for it.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class sb_FTUE_StartViewController : ViewController {

  [SerializeField]
  private OverdriveButton _PrimaryButton;
  [SerializeField]
  private Button _PrivacyDisclaimerButton;
  [SerializeField]
  private Text _PrivacyDisclaimerText;

  [DevButton]
  public bool ToggleTrainingModule() {
    return ApplicationServices.ToggleTrainingModule();
  }

  // View Lifecycle
  protected override void WillTransitionIn() {
    // Marks the "background" subview persistent. This is done on every entry to this screen.
    NavigationController.BackgroundView.GetSubview("background").IsPersistent = true;
    _PrimaryButton.onClick.AddListener(() => {
      NavigationController.Segue("ftue_soundcheck");
    });
    var currentLocale = ApplicationServices.GetCurrentLocale();
    // In the hidden case no listener is added, so the privacy button never opens the URL.
    if (currentLocale.ShouldShowPrivacyAtStartScreen()) {
      _PrivacyDisclaimerButton.onClick.AddListener(() => {
        GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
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
