/*
 * Mode-select screen that routes to tournament, open play or training through segues.
 * WillTransitionIn clears the match's training flag, fills the tournament progress slider and
 * decides whether to show the training click-hole. Unless an experiment force-disables the prompt,
 * it also records in the local profile that the overlay was seen. Tournament and open-play clicks
 * update persistent prefs or show onboarding before they segue, and button listeners are paired
 * between RegisterCallbacks and UnregisterCallbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class PlayModeSelectVC : Cyvavio.Core.UI.Navigation.ViewController
{
    [SerializeField] OverdriveButton _TournamentButton;
    [SerializeField] OverdriveButton _OpenPlayButton;
    [SerializeField] OverdriveButton _TrainingButton;
    [SerializeField] OverdriveImage _TournamentSlider;
    [SerializeField] GameObject _ClickHoleObject;

    /// <summary>
    /// Only Enabled shows the click-hole; ForceDisabled also skips marking the overlay as seen.
    /// </summary>
    enum TrainingPromptStatus
    {
        Enabled = 0,
        ForceDisabled,
        Disabled
    }
    
    #region DevButtons
    [DevButton]
    public void TrainingMode()
    {
        DidClickTrainingButton();
    }
    #endregion
    

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        // Null-guarded; the training flag is reset every time this screen is entered.
        if (Cyvavio.ApplicationServices.GameConfig != null)
        {
            Cyvavio.ApplicationServices.GameConfig.Match.IsTraining = false;
        }
        _TournamentSlider.fillAmount = GetTournamentProgression();
        TrainingPromptStatus trainingPromptStatus = GetTrainingPromptStatus();
        if (_ClickHoleObject != null)
        {
            if (trainingPromptStatus == TrainingPromptStatus.Enabled)
            {
                _ClickHoleObject.SetActive(true);
            }
            else
            {
                _ClickHoleObject.SetActive(false);
            }
        }
        // Because the overlay is marked seen here, an entry that shows the click-hole makes the
        // next entry return Disabled, so the click-hole appears on at most one visit. Under
        // ForceDisabled the flag stays unset, so the prompt can still appear if the experiment
        // later returns a different value.
        if (trainingPromptStatus != TrainingPromptStatus.ForceDisabled)
        {
            ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
            profileData.SetHasSeenTraining(ProfileData.TrainingOverlays.ClickHolePlayModeSelect, true);
        }
    }

    #region View

    protected override void RegisterCallbacks()
    {
        _TournamentButton.onClick.AddListener(DidClickTournamentButton);
        _OpenPlayButton.onClick.AddListener(DidClickOpenPlayButton);
        // The training button is optional in the layout, so its listener is only wired when the
        // button is assigned.
        if (_TrainingButton)
        {
            _TrainingButton.onClick.AddListener(DidClickTrainingButton);
        }
    }

    protected override void UnregisterCallbacks()
    {
        _TournamentButton.onClick.RemoveListener(DidClickTournamentButton);
        _OpenPlayButton.onClick.RemoveListener(DidClickOpenPlayButton);
        if (_TrainingButton)
        {
            _TrainingButton.onClick.RemoveListener(DidClickTrainingButton);
        }
    }

    #endregion

    #region Callbacks

    private TrainingPromptStatus GetTrainingPromptStatus()
    {
        // The experiment check comes first and short-circuits the profile and onboarding lookups.
        string skipTrainingExperimentValue = Cyvavio.ApplicationServices.CyvavioLabActivateExperiment("skip-training-funnel");
        if (skipTrainingExperimentValue == "treatment")
        {
            return TrainingPromptStatus.ForceDisabled;
        }

        ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
        bool trainingAlreadyComplete = profileData.HasSeenTraining(ProfileData.TrainingOverlays.ClickHolePlayModeSelect);
        bool hasPlayedRankedMatch = SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission();
        // Having seen the overlay, or being past the final rank or mission, is each enough to
        // suppress the prompt.
        if (trainingAlreadyComplete || hasPlayedRankedMatch)
        {
            return TrainingPromptStatus.Disabled;
        }
        return TrainingPromptStatus.Enabled;
    }
    
    private void DidClickTournamentButton()
    {
        MarkTournamentClicked();
        PerformSegueWithIdentifier("Tournament_Push");
    }

    private void DidClickOpenPlayButton()
    {
        ShowOpenPlayOnboarding();
        PerformSegueWithIdentifier("OpenPlayV2_Push");
    }

    void DidClickTrainingButton()
    {
        PerformSegueWithIdentifier("Training_Push");
    }

    #endregion
    
    #region Helper

    private float GetTournamentProgression()
    {
        // For example, progress 0 becomes 0.025, while 0.4 stays 0.4.
        ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
        // Make at least a bit of slider show so people can see it.
        return Mathf.Max(0.025f, profileData.GetTournamentProgress());
    }
    
    private void MarkTournamentClicked()
    {
        // Resets the local profile's mission-select focus to -1 and records a persistent pressed
        // flag before the segue runs.
        Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().missionSelectFocus = -1;
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HomeScreenTournamentButtonPressed, 1);
    }

    private void ShowOpenPlayOnboarding()
    {
        if (ShouldShowOpenPlayOnboarding())
        {
            // Trace: count 0 loads the full onboarding and stores 1; a later eligible visit with
            // count 1 loads the reprise and stores 2, after which the count check in
            // ShouldShowOpenPlayOnboarding fails.
            int visitCount = CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 0);
            // OpenPlayVisited is set so the onboarding does not show again while that flag stays
            // true, even when the persistent count is still below 2.
            SceneDirector.Instance.OnboardingDirector.OpenPlayVisited = true;
            string onboardingVCPrefabName = visitCount != 0 ?
                "OpenPlayOnboardingReprise_VC_OD" : "OpenPlayOnboarding_VC_OD";
            Cyvavio.Core.UI.Navigation.View onboardingOverlay = PrefabLoader.Instance.InstantiatePrefab(onboardingVCPrefabName).
                    GetComponent<Cyvavio.Core.UI.Navigation.ViewController>().View;
            SceneDirector.Instance.OverlayViewLayer = onboardingOverlay;
            visitCount++;
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, visitCount);
            // Save persists the incremented count immediately.
            CyvavioPrefs.Save();
        }
    }

    private bool ShouldShowOpenPlayOnboarding()
    {
        return !SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission() &&
               !SceneDirector.Instance.OnboardingDirector.OpenPlayVisited &&
               CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 0) < 2;
    }
    
    void ClearMutators()
    {
        var lobbyData = SceneDirector.Instance.Context.Lobby.LobbyData;
        if (lobbyData != null)
        {
            foreach (var mutatorData in lobbyData.ActiveMutators)
            {
                Cyvavio.ApplicationServices.GameService.SendSetMutatorState(mutatorData, false);
            }
        }
    }

    #endregion
}
