/*
 * Runs a developer sound board: four volume panels mirror and set the game audio client's music,
 * SFX, voice and vehicle throttle volumes, and buttons push child view controllers onto the
 * navigation stack. ViewDidLoad wires the panel delegates and button listeners. OnEnable copies
 * the current volumes into the panels, and OnDisable writes the panel values back. Slider handlers
 * also apply each change as it happens. The announcer and overlay buttons both clone one generic
 * VO prefab and give each clone its own emotion enum type and play and stop actions, which post to
 * the emotion service. Back navigation either unloads the dev scene or dismisses this controller,
 * depending on a feature gate.
 */
using UnityEngine;
using Cyvavio.DriveEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.EmotionService;

namespace Cyvavio.Dev {
  public class SoundBoard_Root_ViewController : ViewController {

    [SerializeField]
    private VolumeChannelPanel _MusicVolumePanel;
    [SerializeField]
    private VolumeChannelPanel _SFXVolumePanel;
    [SerializeField]
    private VolumeChannelPanel _VoiceVolumePanel;
    [SerializeField]
    private VolumeChannelPanel _VehicleThrottleVolumePanel;

    [SerializeField]
    private Cyvavio.Core.UI.Navigation.ViewController _UI_Music_Audio_VC;

    [SerializeField]
    private Cyvavio.Core.UI.Navigation.ViewController _CommanderVO_VC;

    [SerializeField]
    private Cyvavio.Core.UI.Navigation.ViewController _VehicleVO_VC;

    [SerializeField]
    private Cyvavio.Core.UI.Navigation.ViewController _VehicleItem_VC;

    [SerializeField]
    private Cyvavio.Core.UI.Navigation.ViewController _EngineThrottle_VC;

    /// <summary>
    /// Prefab cloned separately by the announcer and overlay buttons, so each clone keeps its own
    /// enum type, actions and title.
    /// </summary>
    [SerializeField]
    private Soundboard_VO_ViewController _GenericVO_VC;

    [SerializeField]
    private Button _UIAudioButton;
    [SerializeField]
    private Button _CommanderVOButton;
    /// <summary>
    /// Optional, like _OverlayOnboardingButton: ViewDidLoad attaches a listener only when one is
    /// assigned in the inspector.
    /// </summary>
    [SerializeField]
    private Button _AnnouncerButton = null;
    [SerializeField]
    private Button _OverlayOnboardingButton = null;
    [SerializeField]
    private Button _VehicleVOButton;
    [SerializeField]
    private Button _VehicleItemButton;
    [SerializeField]
    private Button _EngineThrottleButton;


    /// <summary>
    /// Starts false, so the first music button press plays and the next one silences; only
    /// HandleMusicButtonPressed changes it.
    /// </summary>
    bool _isPlayingMusic;

    protected override void ViewDidLoad() {
      base.ViewDidLoad();

      _MusicVolumePanel.SetTitle("Music Volume");
      _MusicVolumePanel.SetButtonTitle("Play");
      _MusicVolumePanel.ButtonDelegate += HandleMusicButtonPressed;
      _MusicVolumePanel.SliderDelegate += HandleMusicVolumeChange;

      _SFXVolumePanel.SetTitle("SFX Volume");
      _SFXVolumePanel.SetButtonTitle("Play");
      _SFXVolumePanel.ButtonDelegate += HandleSFXButtonPress;
      _SFXVolumePanel.SliderDelegate += HandleSFXVolumeChange;

      _VoiceVolumePanel.SetTitle("Voice Volume");
      _VoiceVolumePanel.SetButtonTitle("Play");
      _VoiceVolumePanel.ButtonDelegate += HandleVoiceButtonPress;
      _VoiceVolumePanel.SliderDelegate += HandleVoiceVolumeChange;

      // The throttle panel gets only a slider handler, with no button delegate or button title.
      _VehicleThrottleVolumePanel.SetTitle("Vehicle Throttle");
      _VehicleThrottleVolumePanel.SliderDelegate += HandleVehicleThrottleVolumeChange;

      // Each button clones its prefab with Instantiate, so every push gets a fresh controller. The
      // null check skips the push when this controller is not inside a navigation controller.
      _UIAudioButton.onClick.AddListener(() => {
        if(NavigationController != null) {
          ViewController uiAudioVC = Instantiate(_UI_Music_Audio_VC);
          NavigationController.PushViewController(uiAudioVC, SegueAnimationTransition.AnimationType.Fade);
        }
      });

      _CommanderVOButton.onClick.AddListener(() => {
        if(NavigationController != null) {
          ViewController commanderVOVC = Instantiate(_CommanderVO_VC);
          NavigationController.PushViewController(commanderVOVC, SegueAnimationTransition.AnimationType.Fade);
        }
      });

      _VehicleVOButton.onClick.AddListener(() => {
        if(NavigationController != null) {
          ViewController vehicleVoVC = Instantiate(_VehicleVO_VC);
          NavigationController.PushViewController(vehicleVoVC, SegueAnimationTransition.AnimationType.Fade);
        }
      });

      _VehicleItemButton.onClick.AddListener(() => {
        if(NavigationController != null) {
          ViewController vehicleItemVC = Instantiate(_VehicleItem_VC);
          NavigationController.PushViewController(vehicleItemVC, SegueAnimationTransition.AnimationType.Fade);
        }
      });

      _EngineThrottleButton.onClick.AddListener(() => {
        if(NavigationController != null) {
          ViewController engineThrottleVC = Instantiate(_EngineThrottle_VC);
          NavigationController.PushViewController(engineThrottleVC, SegueAnimationTransition.AnimationType.Fade);
        }
      });

      if (_AnnouncerButton != null) {
        _AnnouncerButton.onClick.AddListener(() => {
                // null checks
                if (NavigationController == null)
                  return;

                var announcerVOBoard = Instantiate(_GenericVO_VC);
                announcerVOBoard.VoEmotionEnumType = typeof(PublicAddressEmotionEvent);
                // The board hands back the chosen value as an object, and it is cast to the enum
                // type set above. The completion callback resets the button to Play, and the line
                // after the post switches it to Stop while the event plays.
                announcerVOBoard.PlayVOAction = (enumEvent) => {
                  var evt = (PublicAddressEmotionEvent)enumEvent;
                  // Game sync situations chosen on the board's own game sync controller travel
                  // with the event.
                  EmotionSituation[] situationList = announcerVOBoard.GameSyncVCInstance.GenerateSituationList();
                  ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(evt, true, situationList, () => {
                    announcerVOBoard.SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState.Play);
                  });
                  
                  announcerVOBoard.SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState.Stop);
                };

                // Stop silences the whole PublicAddress character, not just the event last posted.
                announcerVOBoard.StopVOAction = () => {
                  ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
                };

                announcerVOBoard.Title = "Announcer VO";

                NavigationController.PushViewController(announcerVOBoard, SegueAnimationTransition.AnimationType.Fade);
              });
      }

      if (_OverlayOnboardingButton != null) {
        _OverlayOnboardingButton.onClick.AddListener(() => {
                // null checks
                if (NavigationController == null)
                  return;

                var overlayVOBoard = Instantiate(_GenericVO_VC);
                overlayVOBoard.VoEmotionEnumType = typeof(CasterEmotionEvent);
                // Same flow as the announcer board, but with CasterEmotionEvent values and the
                // Caster character for silencing.
                overlayVOBoard.PlayVOAction = (enumEvent) => {
                  var evt = (CasterEmotionEvent)enumEvent;
                  EmotionSituation[] situationList = overlayVOBoard.GameSyncVCInstance.GenerateSituationList();
                  ApplicationServices.EmotionService.PostCasterEmotionEvent(evt, true, situationList, () => {
                    overlayVOBoard.SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState.Play);
                  });

                  overlayVOBoard.SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState.Stop);
                };

                overlayVOBoard.StopVOAction = () => {
                  ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.Caster);
                };

                overlayVOBoard.Title = "Overlay / Onboarding VO";

                NavigationController.PushViewController(overlayVOBoard, SegueAnimationTransition.AnimationType.Fade);
              });
      }
    }

    protected override void OnEnable() {
      base.OnEnable();

      // Reads the volumes each time the view is enabled, so the sliders match values changed
      // elsewhere since the last visit.
      _MusicVolumePanel.VolumeValue = Audio.GameAudioClient.VolumeMusic;
      _SFXVolumePanel.VolumeValue = Audio.GameAudioClient.VolumeSFX;
      _VoiceVolumePanel.VolumeValue = Audio.GameAudioClient.VolumeVoice;
      _VehicleThrottleVolumePanel.VolumeValue = Audio.GameAudioClient.VolumeVehicleThrottle;
    }

    protected override void OnDisable() {
      base.OnDisable();

      // Persist volume settings
      Audio.GameAudioClient.VolumeMusic = (byte)_MusicVolumePanel.VolumeValue;
      Audio.GameAudioClient.VolumeSFX = (byte)_SFXVolumePanel.VolumeValue;
      Audio.GameAudioClient.VolumeVoice = (byte)_VoiceVolumePanel.VolumeValue;
      Audio.GameAudioClient.VolumeVehicleThrottle = (byte)_VehicleThrottleVolumePanel.VolumeValue;
    }

    /// <summary>
    /// Flips the flag, then sets the label and music state to match: Prerace music with a Stop
    /// label, or Silent with a Play label.
    /// </summary>
    void HandleMusicButtonPressed() {
      _isPlayingMusic = !_isPlayingMusic;
      if(_isPlayingMusic) {
        _MusicVolumePanel.SetButtonTitle("Stop");
        Audio.GameAudioClient.SetMusicState(AudioMetaData.GameState.Musicstate.Prerace);
      }
      else {
        _MusicVolumePanel.SetButtonTitle("Play");
        Audio.GameAudioClient.SetMusicState(AudioMetaData.GameState.Musicstate.Silent);
      }
    }

    /// <summary>
    /// Applies slider moves live, with the same byte truncation as OnDisable.
    /// </summary>
    void HandleMusicVolumeChange(float volume) {
      Audio.GameAudioClient.VolumeMusic = (byte)volume;
    }

    void HandleSFXButtonPress() {
      // Posts a fixed crowd win effect as a sample for judging the SFX volume.
      Audio.GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx__Amb_Crowd_Race_Win);
    }

    void HandleSFXVolumeChange(float volume) {
      Audio.GameAudioClient.VolumeSFX = (byte)volume;
    }

    void HandleVoiceButtonPress() {
      // Voice sample posts two things: a fixed public address VO event through the audio client,
      // then a GameBegin emotion event through the emotion service.
      Audio.GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Complete_01);
      ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.GameBegin);
    }

    void HandleVoiceVolumeChange(float volume) {
      Audio.GameAudioClient.VolumeVoice = (byte)volume;
    }

    void HandleVehicleThrottleVolumeChange(float volume) {
      Audio.GameAudioClient.VolumeVehicleThrottle = (byte)volume;
    }

    /// <summary>
    /// Shows the bar and back button on arrival so that NavigationControllerBackPressed can be
    /// reached from this screen.
    /// </summary>
    protected override void DidTransitionIn() {
      base.DidTransitionIn();

      // Force unhide the nav bar and back button
      NavigationController.NavigationBarHidden = false;
      NavigationController.NavigationBar.BackButtonHidden = false;
    }

    public override void NavigationControllerBackPressed(NavigationController navigationController) {
      DAS.Debug("SoundBoard_Root_ViewController.NavigationControllerBackPressed", string.Empty);

      // With the navigation system feature on, leaving unloads the Soundboard_DevScene scene as a
      // whole, and the base back handling is skipped.
      if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Navigation_System)) {
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName("Soundboard_DevScene"));        
      } else {
        // Without the feature, the base back handling runs first and then this controller is
        // dismissed.
        base.NavigationControllerBackPressed(navigationController);

        NavigationController.DismissViewController();
      }
    }
  }
}
