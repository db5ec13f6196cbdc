/*
 * Greets the player by name and avatar after login, then routes onward. Profile update events
 * refresh the name and avatar until ViewPush unsubscribes them. Button listeners are attached in
 * DidTransitionIn, after the entry transition.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.Models;
using Cyvavio.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class sb_FTUE_WelcomeCommanderViewController : OverdriveViewController {
  [SerializeField] private OverdriveButton _JoinButton;
  [SerializeField] private OverdriveButton _StartButton;
  
  [SerializeField] private Text _PlayerName;
  [SerializeField] private AvatarPaperDollController _PlayerAvatar;

  /// <summary>
  /// Set by CancelVO; checked by PlayMultiPlayInstructionVO after its half-second wait.
  /// </summary>
  private bool _voCancelled;
  
  [DevButton]
  private bool ToggleTrainingModule() {
    return ApplicationServices.ToggleTrainingModule();
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    ApplicationServices.ProfileService.RequestProfileData();
    ApplicationServices.ProfileService.OnLocalProfileUpdated += UpdateName;
    ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated += UpdateAvatar;
    // Calls both updaters right away, so whatever profile is already stored shows before any
    // update event arrives.
    UpdateName();
    UpdateAvatar();
    _PlayerAvatar.Flip();
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();  
    _StartButton.onClick.AddListener(() => {
      // The Content_Unlock feature flag decides which play-mode path the start button opens.
      if (ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Content_Unlock)) {
        ViewPush("[root]:home/imf_playmode");
      } else {
        ViewPush("[root]:home/playmode");
      }
    });

    _JoinButton.onClick.AddListener(() => {
      CancelVO();
      ViewPush("[root]:home/join");
    });
  }

  /// <summary>
  /// Always unsubscribes the profile handlers before leaving. An analytics event is sent only when
  /// the identifier equals one of the three exit names; any other identifier is navigated to with
  /// no event.
  /// </summary>
  private void ViewPush(string identifier){
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= UpdateName;
    ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated -= UpdateAvatar;
    switch (identifier) {
      case "Exit_JoinAFriend_Push":
        DAS.Event("onboarding.to_joinafriend", string.Empty);
        break;
      case "Exit_Tournament_Push":
        DAS.Event("onboarding.to_tournament", string.Empty);
        break;
      case "Exit_PlayMode_Push":
        DAS.Event("onboarding.to_playmode", string.Empty);
        break;
      default:
        break;        
    }
    NavigationController.Goto(identifier);
  }

  private void CancelVO() {
    _voCancelled = true;
    // Sets the flag before silencing, so a pending PlayMultiPlayInstructionVO will skip its
    // announcement.
    ApplicationServices.EmotionService.PostSilenceEverythingEvent();
  }

  private IEnumerator PlayMultiPlayInstructionVO() {
    yield return new WaitForSeconds(0.5f);

    if (!_voCancelled) {
      ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.Multiplayer_Preview);
    }
  }

  private void UpdateName() {
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    // A name such as "driver" becomes "DRIVER!"; an empty name clears the label.
    if (profile.GetName() != string.Empty) {
      _PlayerName.text = (profile.GetName() + "!").ToUpper();
    }
    else {
      _PlayerName.text = string.Empty;
    }
  }

  private void UpdateAvatar() {
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    _PlayerAvatar.ConfigureAvatar(profile.GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody);
  }
}
