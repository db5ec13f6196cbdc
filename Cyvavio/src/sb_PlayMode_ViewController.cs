/*
 * Lets the player pick tournament, open play or training, and fills a tournament progress slider.
 * On entry it clears the training flag on the match config, decides whether to show the training
 * click hole and wires the buttons. The tournament path first sends a lobby creation request and
 * changes scene only when the response reports success. A feature gate decides whether that goes
 * to the campaign storyboard or the tournament storyboard.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;
using MG;
using DG.Tweening;
using Cyvavio.RequestService;

public class sb_PlayMode_ViewController : ViewController {

  [SerializeField] private OverdriveButton _TournamentButton = null;
  [SerializeField] private OverdriveButton _OpenPlayButton = null;
  [SerializeField] private OverdriveButton _TrainingButton = null;
  [SerializeField] private OverdriveImage _TournamentSlider = null;
  [SerializeField] private GameObject _ClickHoleObject = null;

  /// <summary>
  /// Enabled shows the click hole. ForceDisabled comes from the experiment and also skips marking
  /// training as seen. Disabled covers players who have already seen training or are past the final
  /// rank or mission.
  /// </summary>
  private enum TrainingPromptStatus {
    Enabled,
    ForceDisabled,
    Disabled
  }

  public sb_PlayMode_ViewController() {
  }

  [DevButton]
  public void TrainingMode() {
    DidClickTrainingButton();
  }

  protected override void WillTransitionIn() {
    if (ApplicationServices.GameConfig != null) {
      ApplicationServices.GameConfig.Match.IsTraining = false;
    }

    _TournamentSlider.fillAmount = GetTournamentProgression();

    var trainingStatus = GetTrainingPromptStatus();

    if (_ClickHoleObject != null) {
      if (trainingStatus == TrainingPromptStatus.Enabled) {
        _ClickHoleObject.SetActive(true);
      }
      else {
        _ClickHoleObject.SetActive(false);
      }
    }

    // Marking training as seen on entry means the click hole appears on the first eligible visit
    // only; under the experiment the flag is left unchanged.
    if (trainingStatus != TrainingPromptStatus.ForceDisabled) {
      var profile = ApplicationServices.ProfileService.GetLocalProfile();
      profile.SetHasSeenTraining(ProfileData.TrainingOverlays.ClickHolePlayModeSelect, true);
    }

    _TournamentButton.onClick.AddListener(DidClickTournamentButton);
    _OpenPlayButton.onClick.AddListener(DidClickOpenPlayButton);

    // The training button is optional and may not be assigned.
    if (_TrainingButton) {
      _TrainingButton.onClick.AddListener(DidClickTrainingButton);
    }
  }

  private TrainingPromptStatus GetTrainingPromptStatus() {
    // The experiment is checked first, so its treatment overrides the profile state.
    var treatment = ApplicationServices.CyvavioLabActivateExperiment("skip-training-funnel");
    if (treatment == "treatment") {
      return TrainingPromptStatus.ForceDisabled;
    }

    var profile = ApplicationServices.ProfileService.GetLocalProfile();
    var hasSeenTraining = profile.HasSeenTraining(ProfileData.TrainingOverlays.ClickHolePlayModeSelect);
    var isPastFinalRankOrFinalMission = SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission();

    if (hasSeenTraining || isPastFinalRankOrFinalMission) {
      return TrainingPromptStatus.Disabled;
    }

    return TrainingPromptStatus.Enabled;
  }

  private void DidClickTournamentButton() {
    MarkTournamentClicked();
    CreateLobbyRequest request = new CreateLobbyRequest(true, (Response res, bool success) => {
      // On failure nothing happens and the screen stays where it is.
      if (success) {
        if (ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor)) {
          ApplicationServices.CampaignService.SetCampaignGame(ApplicationServices.CampaignService.CurrentCampaign.Identifier);
          NavigationController.Segue("campaign_storyboard");
        }
        else {
          NavigationController.Segue("tournament_storyboard");
        }
      }
    });
    GameManager.RequestSession.SendRequest(request);
  }

  private void DidClickOpenPlayButton() {
    ShowOpenPlayOnboarding();
    ApplicationServices.CampaignService.ClearCampaignGame();
    NavigationController.Segue("openplay_storyboard");
  }

  private void DidClickTrainingButton() {
    NavigationController.Segue("training");
  }

  private float GetTournamentProgression() {
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    // The result never drops below 0.025, so zero progress still shows a sliver of fill, while 0.4
    // stays 0.4.
    return Mathf.Max(0.025f, profile.GetTournamentProgress());
  }

  private void MarkTournamentClicked() {
    // The mission select focus is reset and the button-press pref is recorded before the lobby
    // request goes out.
    ApplicationServices.ProfileService.GetLocalProfile().missionSelectFocus = -1f;
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HomeScreenTournamentButtonPressed, 1);
  }

  private void ShowOpenPlayOnboarding() {
  }

  private bool ShouldShowOpenPlayOnboarding() {
    // This is true only for a player who is still before the final rank or mission, has not
    // visited open play and has fewer than two recorded visits. The visit count defaults to 0 when
    // unset.
    return !SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission()
          && !SceneDirector.Instance.OnboardingDirector.OpenPlayVisited
          && CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 0) < 2;
  }

  private void ClearMutators() {
    // Does nothing when there is no lobby data; otherwise it sends an off state for every active
    // mutator.
    GameLobbyData lobb = SceneDirector.Instance.Context.Lobby.LobbyData;
    if (lobb != null) {
      foreach (MutatorData mut in lobb.ActiveMutators) {
        ApplicationServices.GameService.SendSetMutatorState(mut, false);
      }
    }
  }
}
