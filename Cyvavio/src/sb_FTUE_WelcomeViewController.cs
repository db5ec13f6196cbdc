/*
 * Welcomes the player during first-time setup and posts the welcome caster emotion. Get Started
 * moves on to the cars-on-charger step; Learn More uses Push rather than Segue to open the guide.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.EmotionService;

public class sb_FTUE_WelcomeViewController : ViewController {
  [SerializeField]
  private OverdriveButton _GetStartedButton;
  [SerializeField]
  private OverdriveButton _LearnMoreButton;
  [SerializeField]
  private Text _ViewText;

  // View Lifecycle
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    ApplicationServices.EmotionService.PostCasterEmotionEvent(CasterEmotionEvent.PaOnboardingWelcome);
    _GetStartedButton.onClick.AddListener(() => {
      NavigationController.Segue("ftue_carsoncharger");
    });

    _LearnMoreButton.onClick.AddListener(() => {
      NavigationController.Push("guide");
    });
  }
}
