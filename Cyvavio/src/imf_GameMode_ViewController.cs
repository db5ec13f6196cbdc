/*
 * Game mode selection screen. On transition in it loads and sorts the modes, clears active lobby
 * mutators, and hooks the back button and cell selection. If hosting is not allowed, it swaps any
 * modal for a vehicle gate modal whose closing returns home. A selection passes hosting and lock
 * checks, then builds a GameConfig for the mode and configures the lobby, moving to game setup on
 * success. If the lobby is too large, it offers to remove every other slot and retry.
 * WillTransitionOut drops the back and selection handlers added on transition in.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio.RequestService;
using Cyvavio.MatchService;
using Cyvavio.UI;
using System.Collections.Generic;
using Cyvavio.Audio;
using MG;
using System.Linq;
using AppServices = Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;

public class imf_GameMode_ViewController : ViewController
{
    [SerializeField]
    private imf_GameModeDataSource _DataSource;
    [SerializeField]
    private imf_GameModeCellBinding _CellBinding;
    [SerializeField]
    private ListView _ListView;

    /// <summary>
    /// Overlay from the last locked selection; it is removed and replaced each time another locked
    /// mode is picked.
    /// </summary>
    private ContentLockedView _ContentLockedView;

    [DevButton("Parade Mode")]
    private void DevSelectParadeMode()
    {
        HandleGameModeSelected(GameType.GAME_DEFINITION_ID_PARADE);
    }

    [DevButton("SDK Mode")]
    private void DevSelectSDKMode()
    {
        // Follows the same config path as HandleGameModeSelected for the SDK mode, but skips the
        // hosting and lock checks.
        ClearMutators();
        AppServices.GameConfig = GameConfig.GetGameConfigForGameMode(GameType.GAME_DEFINITION_ID_SDK);
        AppServices.GameConfig.Session = GameManager.RequestSession;
        AppServices.GameConfig.ConfigureLobby((bool success) =>
        {
            if (success)
            {
                NavigationController.Segue("gameconfig_storyboard");
            }
        });
    }

    protected override void WillTransitionIn()
    {
        // Loading before ForceInitialize lets the list build from the freshly sorted ids.
        _DataSource.LoadGameData();
        _ListView.ForceInitialize();

        ClearMutators();

        NavigationBarBackPressed = OnNavigationBarBackPressed;
        // Paired with the removal in WillTransitionOut so repeated visits do not stack handlers.
        _CellBinding.OnGameModeSelected += HandleGameModeSelected;

        if (!AppServices.ContentUnlockService.CanHostGames())
        {
            // Any open modal is dismissed before the gate is shown. Completing the gate only
            // unsubscribes and leaves the player here, while closing it sends them home.
            NavigationController.DismissModal();
            sb_FoxtrotVehicleGate_Modal modal = NavigationController.PresentModal("ff_vehicle_gate_modal") as sb_FoxtrotVehicleGate_Modal;
            modal.OnVehicleGateCompleteEvent += OnVehicleGateSuccess;
            modal.OnVehicleGateClosedEvent += OnVehicleGateClosed;
        }
    }

    protected override void WillTransitionOut()
    {
        NavigationBarBackPressed -= OnNavigationBarBackPressed;
        _CellBinding.OnGameModeSelected -= HandleGameModeSelected;
    }

    public void OnVehicleGateSuccess(sb_FoxtrotVehicleGate_Modal vc)
    {
        vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccess;
        vc.OnVehicleGateClosedEvent -= OnVehicleGateClosed;
    }

    public void OnVehicleGateClosed(sb_FoxtrotVehicleGate_Modal vc)
    {
        vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccess;
        vc.OnVehicleGateClosedEvent -= OnVehicleGateClosed;
        NavigationController.Goto("[root]:home");
    }

    private void ClearMutators()
    {
        // Turns off each mutator the current lobby has active; nothing is sent when there is no
        // lobby data.
        Lobby lobbyView = SceneDirector.Instance.Context.Lobby;
        GameLobbyData currentData = lobbyView.LobbyData;
        if (currentData != null)
        {
            foreach (MutatorData md in currentData.ActiveMutators)
            {
                AppServices.GameService.SendSetMutatorState(md, false);
            }
        }
    }

    private void OnNavigationBarBackPressed()
    {
        Match match = new Match();

        // Show an alert if are a joined client and we are about to back out.
        if (match.HasRemotePlayers)
        {
            AlertDescription alert = new AlertDescription();
            alert.Title = Localization.Get("carSelect.clientExitMatchAlert.title");
            alert.Message = Localization.Get("lobbyTeardown.hostDisband.message");
            alert.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
            NavigationController.ShowAlert(alert, (AlertView alertView, AlertButtonFlag result) =>
                {
                    // if the user hit OK, trigger the back.
                    if (result == AlertButtonFlag.OK)
                    {
                        NavigationController.Pop();
                    }
                });
        }
        // Nothing to worry about for the host, just go back.
        else
        {
            NavigationController.Pop();
        }
    }

    private bool CheckForLocked(uint gameModeId)
    {
        bool locked = AppServices.ContentUnlockService.IsGameModeLocked(gameModeId);

        if (locked)
        {
            // The previous overlay is removed before a new one is added, so repeated locked picks
            // replace it.
            NavigationController.ForegroundView.RemoveSubview(_ContentLockedView);
            _ContentLockedView = NavigationController.ForegroundView.AddSubview("locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as ContentLockedView;

            CampaignMission mission = AppServices.ContentUnlockService.GetCampaignToUnlockGameMode(gameModeId);
            // The details template is filled with the localized name of the unlocking mission's
            // game type and its commander's name.
            string detailsString = System.String.Format(Localization.Get("gameMode.locked.details"), Localization.Get(mission.GameType.Name), CommanderType.GetCommanderType(mission.CommanderId).Name);

            _ContentLockedView.Initialize(detailsString);

            // The overlay's button opens the campaign view where the mode can be unlocked.
            _ContentLockedView.OnButtonClicked += () =>
            {
                AppServices.CampaignService.LoadCampaignView(_ContentLockedView);
            };
        }

        return locked;
    }

    private void HandleGameModeSelected(uint gameModeId)
    {
        // Selections are ignored while hosting is not allowed, the same condition that shows the
        // vehicle gate.
        if (!AppServices.ContentUnlockService.CanHostGames())
        {
            return;
        }

        if (CheckForLocked(gameModeId))
        {
            GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Content_Locked);
            return;
        }

        GameType gameType = GameType.GetGameType(gameModeId);

        DAS.Info("GameModeSelectVC.ReceivedDidSelectGameType", Localization.Get(gameType.Name));

        // The config for the chosen mode gets the request session before ConfigureLobby; its
        // callback decides whether to move on or to offer the lobby-too-big alert.
        AppServices.GameConfig = GameConfig.GetGameConfigForGameMode(gameType.GameTypeId);
        AppServices.GameConfig.Session = GameManager.RequestSession;
        AppServices.GameConfig.ConfigureLobby((bool success) =>
        {
            if (success)
            {
                NavigationController.Segue("gameconfig_storyboard");
            }
            else if (AppServices.GameConfig.FailureReason == GameConfigFailureReason.TakeOverLobbyTooBig ||
                AppServices.GameConfig.FailureReason == GameConfigFailureReason.TimeTrialTooBig)
            {
                // Only the two too-big failure reasons get this alert; any other failure leaves
                // the player on this screen.
                AlertDescription lobbyTooBigAlert = new AlertDescription();
                lobbyTooBigAlert.Title = Localization.Get("lobbyTeardown.lobbyTooBig.title");
                lobbyTooBigAlert.Message = Localization.Get("lobbyTeardown.lobbyTooBig.message");
                lobbyTooBigAlert.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
                AlertView alertView = NavigationController.ShowAlert(lobbyTooBigAlert,
                    (AlertView view, AlertButtonFlag result) =>
                    {
                        if (result == AlertButtonFlag.OK)
                        {
                            // Only OK trims the lobby; Cancel leaves it as it is.
                            HandleLobbyTooBig();
                        }
                    });

                alertView.SetOKText(Localization.Get("cyvavioButton.confirm"));
                alertView.SetCancelText(Localization.Get("cyvavioButton.cancel"));
            }
        });
    }

    private void HandleLobbyTooBig()
    {
        // When the group request responds, the lobby is configured again whatever the response's
        // success flag, and a successful reconfigure moves on to game setup.
        GroupRequest grp = new GroupRequest(new List<Request>(),
            (Response res, bool success) =>
            {
                AppServices.GameConfig.ConfigureLobby((bool suc) =>
                {
                    if (suc)
                    {
                        NavigationController.Segue("gameconfig_storyboard");

                    }
                });
            });

        // Remove all the slots in the lobby except for yours
        AppServices.GameConfig.Match.Slots.Where(s => s.SlotID != AppServices.GameConfig.Match.LocalSlot.SlotID).ToList().ForEach(s =>
            {
                // Queues one removal per slot other than the local one; for example, four slots
                // with yours in one of them queue three removals.
                grp.AddRequest(new RemoveSlotRequest(s.SlotID));
            });

        GameManager.RequestSession.SendRequest(grp);
    }
}
