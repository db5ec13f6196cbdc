/*
 * Play-mode menu controller with three cells: campaign, open play and test track. When a cell is
 * selected and any lobby setup it needs succeeds, the code checks
 * ContentUnlockService.CanHostGames. If hosting is not allowed, it swaps the current modal for the
 * vehicle gate modal and subscribes a success handler plus OnVehicleGateClosed. Otherwise it calls
 * the matching success handler directly with null. Every success handler unsubscribes from the
 * modal before it sets or clears the campaign game and segues to its storyboard.
 */
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

public class imf_PlayMode_ViewController : ViewController
{
  [SerializeField] private imf_PlayModeListViewCell _CampaignCell;
  [SerializeField] private imf_PlayModeListViewCell _OpenPlayCell;
  [SerializeField] private imf_PlayModeListViewCell _TestTrackCell;

  /// <summary>
  /// Dev helpers for the vehicle gate preference: unlock marks the gate passed through
  /// ContentUnlockService, and lock resets the value to 0 only when the key already exists.
  /// </summary>
  [DevButton]
  private void UnlockVehicleGate()
  {
    Cyvavio.ApplicationServices.ContentUnlockService.MarkHasPassedVehicleGate();
  }

  [DevButton]
  private void LockVehicleGate()
  {
    if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasPassedFFVehicleGate))
    { 
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedFFVehicleGate, 0);
    }
  }

  protected override void WillTransitionIn()
  {
    // INITIALIZE CELLS
    InitializeCampaignCell();
    InitializeOpenPlayCell();
    InitializeTestTrackCell();
  }

  /// <summary>
  /// Runs after the transition, so a player who cannot host sees the gate modal at once; no success
  /// handlers are attached on this path.
  /// </summary>
  protected override void DidTransitionIn()
  {
    // IF CLOUD HAS NO HOST AND NEEDS GATE => SHOW MODAL
    if (!Cyvavio.ApplicationServices.ContentUnlockService.CanHostGames())
    {
      NavigationController.DismissModal(); // DISMISS CURRENT GATE MODAL
      NavigationController.PresentModal("ff_vehicle_gate_modal");
    }
  }

  private void InitializeCampaignCell()
  {
    ProfileData data = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    // Floors the bar at 0.025 so some fill always shows: progress 0 gives 0.025, and progress 0.4
    // stays 0.4.
    float fillAmount = Mathf.Max(0.025f, data.GetTournamentProgress());

    // Only the key's presence matters, not its stored value.
    bool showBadge = CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CampaignBadgedCommander);

    _CampaignCell.Initialize("Icons/ui_selectMode_tournament", "cyvavioButton.tournament", showBadge, false, true, fillAmount);
    _CampaignCell.OnSelected += () =>
    {
      MarkTournamentClicked();

      // Nothing happens when the lobby request fails; on success the gate check runs inside this
      // callback.
      Cyvavio.RequestService.CreateLobbyRequest lobbyRequest = new Cyvavio.RequestService.CreateLobbyRequest(false, (res, success) =>
        {
          if (success)
          {
            if (!Cyvavio.ApplicationServices.ContentUnlockService.CanHostGames())
            {
              NavigationController.DismissModal(); // DISMISS CURRENT GATE MODAL
              // The named modal must be an sb_FoxtrotVehicleGate_Modal, since the as cast
              // otherwise gives null and the subscriptions below throw.
              sb_FoxtrotVehicleGate_Modal vc = NavigationController.PresentModal("ff_vehicle_gate_modal") as sb_FoxtrotVehicleGate_Modal;
              vc.OnVehicleGateCompleteEvent += OnVehicleGateSuccessCampaign;
              vc.OnVehicleGateClosedEvent += OnVehicleGateClosed;
            }
            else
            {
              OnVehicleGateSuccessCampaign(null);
            }
          }
        });

      GameManager.RequestSession.SendRequest(lobbyRequest);
    };
  }

  private void InitializeOpenPlayCell()
  {
    bool hasTrainPassBadge = Cyvavio.ApplicationServices.ContentUnlockService.HasUnlockedGameModes();
    _OpenPlayCell.Initialize("Icons/ui_selectMode_openPlay", "cyvavioButton.openPlay", hasTrainPassBadge, Cyvavio.ApplicationServices.ContentUnlockService.IsOpenPlayLocked(), false, 0.0f);
    _OpenPlayCell.OnSelected += () =>
    {
      if (!Cyvavio.ApplicationServices.ContentUnlockService.CanHostGames())
      {
        NavigationController.DismissModal(); // DISMISS CURRENT GATE MODAL
        sb_FoxtrotVehicleGate_Modal vc = NavigationController.PresentModal("ff_vehicle_gate_modal") as sb_FoxtrotVehicleGate_Modal;
        vc.OnVehicleGateCompleteEvent += OnVehicleGateSuccessOpenPlay;
        vc.OnVehicleGateClosedEvent += OnVehicleGateClosed;
      }
      else
      {
        OnVehicleGateSuccessOpenPlay(null);
      }
    };
  }

  private void InitializeTestTrackCell()
  {
    // Test track reuses the open play lock state and shows no badge or progress bar.
    _TestTrackCell.Initialize("Icons/ui_selectMode_practice", "cyvavioButton.testTrack", false, Cyvavio.ApplicationServices.ContentUnlockService.IsOpenPlayLocked(), false, 0.0f);
    _TestTrackCell.OnSelected += () =>
    {
      // The global GameConfig is replaced before the lobby and gate steps, and it is not restored
      // if those steps fail or the gate modal is closed.
      ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(GameType.GAME_DEFINITION_ID_PRACTICE_MODE);
      ApplicationServices.GameConfig.Session = GameManager.RequestSession;
      ApplicationServices.GameConfig.ConfigureLobby((success) => 
      {
        if (success)
        {
          if (!Cyvavio.ApplicationServices.ContentUnlockService.CanHostGames())
          {
            NavigationController.DismissModal(); // DISMISS CURRENT GATE MODAL
            sb_FoxtrotVehicleGate_Modal vc = NavigationController.PresentModal("ff_vehicle_gate_modal") as sb_FoxtrotVehicleGate_Modal;
            vc.OnVehicleGateCompleteEvent += OnVehicleGateSuccessTestTrack;
            vc.OnVehicleGateClosedEvent += OnVehicleGateClosed;
          }
          else 
          {
            OnVehicleGateSuccessTestTrack(null);
          }
        }
      });
    };
  }

  public void OnVehicleGateSuccessTestTrack(sb_FoxtrotVehicleGate_Modal vc)
  {
    OnVehicleGateClosed(vc);
    Cyvavio.ApplicationServices.CampaignService.ClearCampaignGame();
    NavigationController.Segue("gameconfig_storyboard");
  }

  public void OnVehicleGateSuccessCampaign(sb_FoxtrotVehicleGate_Modal vc)
  {
    OnVehicleGateClosed(vc);
    Cyvavio.ApplicationServices.CampaignService.SetCampaignGame(Cyvavio.ApplicationServices.CampaignService.CurrentCampaign.Identifier);
    NavigationController.Segue("campaign_storyboard");
  }

  public void OnVehicleGateSuccessOpenPlay(sb_FoxtrotVehicleGate_Modal vc)
  {
    OnVehicleGateClosed(vc);
    Cyvavio.ApplicationServices.CampaignService.ClearCampaignGame();
    NavigationController.Segue("imf_openplay_storyboard");
  }

  /// <summary>
  /// Removes every success handler because it cannot tell which one was added; removing a delegate
  /// that was never added does nothing. A null vc, as passed on the direct paths, skips the
  /// removals.
  /// </summary>
  public void OnVehicleGateClosed(sb_FoxtrotVehicleGate_Modal vc)
  {
    if (vc)
    {
      vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccessTestTrack;
      vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccessOpenPlay;
      vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccessCampaign;
      vc.OnVehicleGateClosedEvent -= OnVehicleGateClosed;
    }
  }

  private void MarkTournamentClicked()
  {
    // Remove player's preference to start missions menu scrolled to where the commander is
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().missionSelectFocus = -1.0f;
    // used to show "press ahead" toothbar during controller loop
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HomeScreenTournamentButtonPressed, 1);
  }
}
