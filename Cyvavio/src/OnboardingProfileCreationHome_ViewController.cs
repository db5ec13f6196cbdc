/*
 * Shows the profile start screen: it posts the onboarding-ready emotion event once on load, and
 * its two buttons fire the segues "LoginProfile_Push" and "CreateProfile_Push", which the profile
 * creation storyboard maps to its login and new-player nodes.
 */
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Profile start screen that offers login or creating a new player.
/// </summary>
public class OnboardingProfileCreationHome_ViewController : ViewController {

  public OverdriveButton LoginButton;

  public OverdriveButton NewDriverbutton;

  [SerializeField]
  private Text _TitleText;

  protected override void OnLoad() {
    base.OnLoad();
    // Posted once at load, not per transition.
    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingReady);
  }

  protected override void ViewDidLoad() {
    base.ViewDidLoad();

    LoginButton.onClick.AddListener(() => {
      OnLoginButtonPressed();
    });

    NewDriverbutton.onClick.AddListener(() => {
      OnNewDriverButtonPressed();
    });
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
  }

  void OnLoginButtonPressed() {
    // The identifier must match a segue on this screen's storyboard node, or the button leads
    // nowhere.
    PerformSegueWithIdentifier("LoginProfile_Push");
  }

  void OnNewDriverButtonPressed() {
    PerformSegueWithIdentifier("CreateProfile_Push");
  }
}
