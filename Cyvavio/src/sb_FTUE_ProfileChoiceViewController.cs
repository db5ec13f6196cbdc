/*
 * Lets a new player choose between logging in and creating a driver profile. On entry it also
 * posts the onboarding-ready caster emotion.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.EmotionService;


public class sb_FTUE_ProfileChoiceViewController : ViewController {

  public OverdriveButton LoginButton;
  public OverdriveButton NewDriverbutton;
  [SerializeField]
  private Text _TitleText;
  // View Lifecycle
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    ApplicationServices.EmotionService.PostCasterEmotionEvent(CasterEmotionEvent.OnboardingReady);
    // Listeners are added on each WillTransitionIn and never removed here.
    LoginButton.onClick.AddListener(() => OnLoginButtonPressed());
    NewDriverbutton.onClick.AddListener(() => OnNewDriverButtonPressed());
  }

  private void OnLoginButtonPressed() {
    NavigationController.Segue("ftue_profilelogin");
  }

  private void OnNewDriverButtonPressed() {
    NavigationController.Segue("ftue_profilecreate");
    
  }
  
}
