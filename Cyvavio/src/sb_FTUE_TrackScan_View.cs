/*
 * Runs the tutorial track-scan module through its phases: building the track, placing cars and
 * starting the scan, scanning, and the final "Lets Go" step. Activation creates a match, captures
 * the lobby, subscribes to gamepad and GameService events, and enters Onboarding. Transitioning
 * out removes those subscriptions. SetTrackScanPhase is the single point that swaps the visible
 * container, posts status text and voice lines, and rebuilds the module button. Button presses and
 * pre-game events advance the phase. Pause, game-end and lobby failures destroy the game and end
 * in ShowAlert, which restarts the tutorial. Track discovery errors instead reset the game and
 * show an alert whose OK cancels the scan.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Localizer = Cyvavio.Core.Utilities.Localization;
using UnityEngine.Events;

public class sb_FTUE_TrackScan_View : FTUEBaseModule {
  [SerializeField]
  private GameObject _OnboardingBuildTrack;

  [SerializeField]
  private GameObject _InitiateScanContainer;

  [SerializeField]
  private OverdriveButton _CancelScanButton;

  [SerializeField]
  private GameObject _TrackScanContainer;

  [SerializeField]
  private OverdriveImage _DiscoveredTrackGen1;

  /// <summary>
  /// The container currently shown. It is null until the first SetTrackScanPhase call, which is why
  /// that method null-checks the previous view.
  /// </summary>
  private GameObject _CurrentView;
  private TrackScanPhase _Phase;

  private const float PLACECARS_DURATION = 3f;

  private Cyvavio.MatchService.Match _Match;
  private Lobby _Lobby;
  private Gamepad _LocalGamePad;

  /// <summary>
  /// Set when Begin Scan is pressed and cleared on cancel or re-entry. While it is set, lobby
  /// updates stop re-enabling the module button.
  /// </summary>
  private bool _HasInitiatedScan;

  /// <summary>
  /// The match and lobby must be in place before SetTrackScanPhase runs. SetModuleButtonState reads
  /// _Match.VehiclesReadyForMatch, and later handlers use _Lobby.
  /// </summary>
  protected override void SetModuleActive() {
    base.SetModuleActive();
    _Match = new Cyvavio.MatchService.Match();
    _Lobby = SceneDirector.Instance.Context.Lobby;
    _CancelScanButton.onClick.AddListener(OnCancelScanButton);
    RegisterCallbacks();
    SetTrackScanPhase(TrackScanPhase.Onboarding);
  }

  protected override void SetModuleInactive() {
    base.SetModuleInactive();
    SetTrackScanPhase(TrackScanPhase.Onboarding);
  }

  protected override void SetModuleComplete() {
    this._CheckMarkObj.SetActive(true);
    this._ModuleIndicatorText.gameObject.SetActive(false);
  }

  /// <summary>
  /// Resets per-visit state so that a second visit starts with the cancel button hidden and no scan
  /// marked as started.
  /// </summary>
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    this._CancelScanButton.gameObject.SetActive(false);
    this._ModuleButtonText.text = Localizer.Get("scanTrackScreen.button.tutorialTrackBuilt");
    this._ModuleButton.interactable = false;
    this._HasInitiatedScan = false;
  }

  protected override void WillTransitionOut() {
    UnregisterCallbacks();
  }

  /// <summary>
  /// Each handler is removed before it is added. Removing a delegate that is not subscribed is a
  /// no-op in C#, so repeated activation never leaves a handler attached twice. The gamepad is
  /// stored in a field so that UnregisterCallbacks detaches from the same instance even if
  /// GameService.LocalGamepad changes later.
  /// </summary>
  private void RegisterCallbacks() {
    _LocalGamePad = GameService.LocalGamepad;

    if (_LocalGamePad != null) {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent -= OnNavigateToCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent -= OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent -= OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent -= OnGameEndEvent;
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent += OnNavigateToCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent += OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent += OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent += OnGameEndEvent;
    }

    GameService.OnLobbyFailedEvent -= OnLobbyFailedEvent;
    GameService.OnTrackDiscoveredEvent -= OnTrackDiscoveredEvent;
    GameService.OnPreGameStateEvent -= OnPreGameStateEvent;
    GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
    GameService.OnTrackDiscoveryErrorEvent -= OnTrackDiscoveryErrorEvent;
    GameService.OnLobbyFailedEvent += OnLobbyFailedEvent;
    GameService.OnTrackDiscoveredEvent += OnTrackDiscoveredEvent;
    GameService.OnPreGameStateEvent += OnPreGameStateEvent;
    GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
    GameService.OnTrackDiscoveryErrorEvent += OnTrackDiscoveryErrorEvent;
  }
    
  /// <summary>
  /// Mirrors RegisterCallbacks. If no gamepad was present at registration, only the GameService
  /// events are detached.
  /// </summary>
  private void UnregisterCallbacks() {        
    if (_LocalGamePad != null) {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent -= OnNavigateToCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent -= OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent -= OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent -= OnGameEndEvent;
    }

    GameService.OnLobbyFailedEvent -= OnLobbyFailedEvent;
    GameService.OnTrackDiscoveredEvent -= OnTrackDiscoveredEvent;
    GameService.OnPreGameStateEvent -= OnPreGameStateEvent;
    GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
    GameService.OnTrackDiscoveryErrorEvent -= OnTrackDiscoveryErrorEvent;
  }

  private void OnNavigateToCountdownEvent() {
    UpdateFTUEState();
  }

  /// <summary>
  /// Answers the game-start prompt automatically, so the tutorial never waits on the user here.
  /// </summary>
  private void OnUserPromptGameStartEvent() {
    DAS.Debug("sb_FTUE_TrackScan_View", "OnUserPromptGameStartEvent");
    GameService.UserRespondedOK();
  }

  /// <summary>
  /// Only user, vehicle and AI-vehicle disconnect pauses are acted on. Any other pause state leaves
  /// handled false and the game untouched.
  /// </summary>
  private void OnGamePauseEvent() {
    DAS.Debug("sb_FTUE_TrackScan_View", "OnGamePauseEvent");

    bool handled = true;
    string title = null;
    string message = null;

    // The originator id is narrowed to a byte before the player-name lookup.
    switch (_LocalGamePad.PauseData.pauseState) {
      case GamePauseState.GamePauseStateUserDisconnected: {
          title = "scanTrackScreen.gamePauseAlert.userDisconnected.title";
          message = string.Format(Localizer.Get( 
              "scanTrackScreen.gamePauseAlert.userDisconnected.message"),
            PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        }
        break;
      case GamePauseState.GamePauseStateVehicleDisconnected:
      case GamePauseState.GamePauseStateAIVehicleDisconnected: {
          title = "scanTrackScreen.gamePauseAlert.vehicleDisconnected.title";
          message = string.Format(Localizer.Get(                                               
              "scanTrackScreen.gamePauseAlert.vehicleDisconnected.message"),
            PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        }
        break;
      default:
        handled = false;
        break;
    }

    if (handled) {
      _Lobby.DestroyGame();
      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// Each recognised end state destroys the game and restarts through ShowAlert. Unlisted states
  /// are ignored.
  /// </summary>
  private void OnGameEndEvent() {
    DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "GameEnd Event Recieved");
    bool handled = true;
    string title = string.Empty;
    string message = string.Empty;

    switch (_LocalGamePad.GameEndState) {
      case GameEndState.GameEndStateCrashed: {
          title = "scanTrackScreen.gameEndAlert.gameCrashed.title";
          message = "scanTrackScreen.gameEndAlert.gameCrashed.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "Game Crashed");
        }
        break;
      case GameEndState.GameEndStateServerVehicleDisconnected: {
          title = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
          message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "User Disconnected");
        }
        break;
      case GameEndState.GameEndStateServerDeviceDisconnected: {
          title = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
          message = "scanTrackScreen.gameEndAlert.hostQuit.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "User Disconnected");
        }
        break;
      case GameEndState.GameEndStateUserVehicleDisconnected: {
          title = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
          message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "User Disconnected");
        }
        break;
      case GameEndState.GameEndStateUserDeviceDisconnected: {
          title = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
          message = "scanTrackScreen.gameEndAlert.playerDisconnected.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "User Disconnected");
        }
        break;
      case GameEndState.GameEndStateEmptyTeam: {
          title = "scanTrackScreen.gameEndAlert.notEnoughPlayers.title";
          message = "scanTrackScreen.gameEndAlert.notEnoughPlayers.message";
          DAS.Debug("sb_FTUE_TrackScan_View.OnGameEndEvent", "Not enough players");
        }
        break;
      default: {
          handled = false;
        }
        break;
    }

    if (handled) {
      _Lobby.DestroyGame();
      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// NoReason is treated as "no failure" and ignored. For a real failure, HostDisconnected is
  /// checked last, so its message replaces the generic one.
  /// </summary>
  private void OnLobbyFailedEvent() {
    DAS.Debug("sb_FTUE_TrackScan_View", "ReceivedLobbyFailedEvent - " + _Lobby);
    Cyvavio.DriveEngine.GameService.GameLobbyFailedReason reason = _Lobby.GetFailedReason();

    if (reason != Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.NoReason) {
      _Lobby.DestroyGame();
      string title = "scanTrackScreen.lobbyErrorAlert.title";
      string message = "scanTrackScreen.lobbyErrorAlert.message";

      if (reason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.VehicleDisconnected) {
        message = "scanTrackScreen.lobbyError.message";
      } 

      if (reason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.HostDisconnected) {
        message = "scanTrackScreen.gameEndAlert.hostQuit.message";        
      }

      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// Runs on every lobby data change. The first block keeps the Begin Scan button in step with
  /// vehicle readiness until a scan starts.
  /// </summary>
  private void OnGameLobbyDataUpdated() {
    DAS.Debug("sb_FTUE_TrackScan_View.OnGameLobbyDataUpdated", "OnGameLobbyDataUpdated - " + _Lobby);

    if (_Phase == TrackScanPhase.ReadyToScan && !_HasInitiatedScan ) {
      _ModuleButton.interactable = _Match.VehiclesReadyForMatch;
      // In the ReadyToScan phase this is the initiate-scan container, so it is told the phase
      // again to refresh.
      var trackScanView = _CurrentView.GetComponent<ITrackScanView>();

      if (trackScanView != null) {
        trackScanView.SetPhase(_Phase);
      }
    }

    // Only the host checks whether the lobby is valid while it is collecting data. The check fails
    // when there are fewer slots than the game type's minimum, or when any slot lacks a vehicle.
    if (_Match.IsHost && _Lobby.LobbyData.State == Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData) {
      if (_Match.Slots.Count < Cyvavio.ApplicationServices.GameConfig.GameType.MinPlayers || _Match.Slots.Any(s => !s.HasVehicle)) {
        string title = Localizer.Get("scanTrackScreen.lobbyErrorAlert.title");
        string message = Localizer.Get("scanTrackScreen.lobbyError");
        ShowAlert(title, message);
      }
    }

    DAS.Debug("sb_FTUE_TrackScan_View", "ReceivedLobbyUpdate - " + _Lobby);
  }
  /// <summary>
  /// Both ScanningTrack and LiningUpCars map to the Scanning phase, never to LiningUp. Pre-game
  /// states not listed here leave the phase unchanged.
  /// </summary>
  private void OnPreGameStateEvent(BaseStation.PreGameState state) {
    DAS.Debug("PlacePlusPush", "OnPreGameStateEvent: " + state);
    switch (state) {
      case BaseStation.PreGameState.ScanningTrack:
      case BaseStation.PreGameState.LiningUpCars:
        SetTrackScanPhase(TrackScanPhase.Scanning);
        break;
      case BaseStation.PreGameState.ReadyForGame:
        {
          DAS.Event("ui.ftue.track_scan.scan_complete", "");

          //switch the contents to show "Lets Go!"
          SetTrackScanPhase(TrackScanPhase.ReadyForGame);

          break;
        }
    }
  }

  /// <summary>
  /// A valid Gen1 code shows the previous track image keyed by the match. An Invalid code hides
  /// that image. Either way the module moves to Scanning.
  /// </summary>
  private void OnTrackDiscoveredEvent(int[] trackPieceIds, BaseStation.Gen1TrackCode code, bool hasErrors, string trackString) {
    bool showPreviousTrack = false;
    if (code != BaseStation.Gen1TrackCode.Invalid) {
      showPreviousTrack = true;
      _DiscoveredTrackGen1.SetSpriteFromKey(_Match.PreviousGen1TrackImageKey);
    }
    _DiscoveredTrackGen1.gameObject.SetActive(showPreviousTrack);
    
    SetTrackScanPhase(TrackScanPhase.Scanning);
  }

  /// <summary>
  /// An extra car only triggers a public-address emotion event and does not reset the game. Every
  /// other error resets the game and shows a localized alert.
  /// </summary>
  private void OnTrackDiscoveryErrorEvent(BaseStation.TrackDiscoveryErrorMessageType errorCode) {
    DAS.Debug("sb_FTUE_TrackScan_View", "Host received OnTrackDiscoveryErrorEvent - " + errorCode);
    if (errorCode == BaseStation.TrackDiscoveryErrorMessageType.ExtraCar) {
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(
        Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.TrackCalibrationNotVerified, false);
      return;
    }

    _Lobby.ResetGame();
    // The key is built from the enum name with its first letter lowercased. For a member named
    // "AbcDef", the key becomes "scanTrackScreen.trackScanErrorAlert.abcDef.title".
    string title = "scanTrackScreen.trackScanErrorAlert." + errorCode.ToString().First().ToString().ToLower() + errorCode.ToString().Substring(1) + ".title";
    string message = "scanTrackScreen.trackScanErrorAlert." + errorCode.ToString().First().ToString().ToLower() + errorCode.ToString().Substring(1) + ".message";

    var alertDescription = new AlertDescription();
    alertDescription.Title = Localizer.Get(title);
    alertDescription.Message = Localizer.Get(message);
    alertDescription.ButtonFlags = AlertButtonFlag.OK;
    // The alert's completion handler sends a cancel-scan request, which on success returns the
    // module to ReadyToScan.
    base.NavigationController.ShowAlert(alertDescription,
      (AlertView alertView, AlertButtonFlag result) => {
        OnCancelScanButton();
      });
    Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(
      Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.TrackCalibrationIncomplete, false);
  }

  private void ReceivedLobbyFailedEvent() {
    DAS.Debug("sb_FTUE_TrackScan_View", "ReceivedLobbyFailedEvent - " + _Lobby);
    Cyvavio.DriveEngine.GameService.GameLobbyFailedReason reason = _Lobby.GetFailedReason();

    if (reason != Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.NoReason) {
      _Lobby.DestroyGame();
      string title = "scanTrackScreen.lobbyErrorAlert.title";
      string message = "scanTrackScreen.lobbyErrorAlert.message";

      if (reason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.VehicleDisconnected) {
        message = "scanTrackScreen.lobbyError.message";
      }

      if (reason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.HostDisconnected) {
        message = "scanTrackScreen.gameEndAlert.hostQuit";        
      }


      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// On failure only the cancel button is re-enabled, so the user can retry. On success the current
  /// view is hidden and re-shown around the phase change. When the view does not change,
  /// SetTrackScanPhase alone would not toggle it, so this forces a disable and enable cycle.
  /// </summary>
  private void OnScanCanceled(bool success) {
    if (success) {
      _CurrentView.SetActive(false);
      SetTrackScanPhase(TrackScanPhase.ReadyToScan);
      _CurrentView.SetActive(true);
    } else {
      _CancelScanButton.interactable = true;
    }
  }

  /// <summary>
  /// SkipScan shares the ReadyToScan branch, and LiningUp shares the Scanning branch. The placement
  /// prompt and voice line depend on the current SKU, and an SKU matching neither branch posts no
  /// text or audio.
  /// </summary>
  private void SetTrackScanPhase(TrackScanPhase phase) {
    _Phase = phase;
    GameObject previousView = _CurrentView;
    switch (_Phase) {
      case TrackScanPhase.Onboarding: {
          _CurrentView = _OnboardingBuildTrack;
          SendStatusText(Localizer.Get("ftue.new.phaseTwo.build"));
        }
        break;

      case TrackScanPhase.SkipScan:
      case TrackScanPhase.ReadyToScan: {
          _CurrentView = _InitiateScanContainer;
          if (BaseKitService.CurrentSku == BaseKitService.overdriveSku) {
            SendStatusText(Localizer.Get("ftue.new.phaseTwo.placeAlt1"));
            Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Place_Vehicles_Track_Od);    
          } else if (BaseKitService.CurrentSku == BaseKitService.foxtrotSku) {
            SendStatusText(Localizer.Get("ftue.new.phaseTwo.placeAlt2"));
            Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Place_Vehicles_Track_Ft);        
          }
          this._CancelScanButton.gameObject.SetActive(true);
          _CancelScanButton.interactable = true;
        }
        break;

      case TrackScanPhase.Scanning:

      case TrackScanPhase.LiningUp: {
          _CurrentView = _TrackScanContainer;
          SendStatusText(Localizer.Get("ftue.new.phaseTwo.scanning"));
          Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Scanning_In_Process);        
        }
        break;

      case TrackScanPhase.ReadyForGame: {
          _CurrentView = _TrackScanContainer;
          SendStatusText(Localizer.Get("ftue.new.phaseThree.startRace"));
          SetModuleComplete();
          Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Tap_Lets_Go);        
        }
        break;
    }
    // The button is rebuilt before the views swap. SetModuleButtonState has no case for SkipScan
    // or LiningUp, so those phases leave the button with no listeners and keep its previous text
    // and interactable state.
    SetModuleButtonState();

    // A container is only toggled when the phase maps to a different one. For example, Scanning to
    // ReadyForGame keeps _TrackScanContainer active and only updates its phase.
    if (previousView != _CurrentView) {
      if (previousView != null) {
        previousView.SetActive(false);
      }

      _CurrentView.SetActive(true);
    }

    // The new phase is always forwarded to the container's ITrackScanView, if it has one, even
    // when the container did not change.
    var trackScanView = _CurrentView.GetComponent<ITrackScanView>();
    if (trackScanView != null) {
      trackScanView.SetPhase(phase);
    }
  }

  /// <summary>
  /// All listeners are cleared first so that each phase has exactly the handler added below and
  /// handlers never pile up across phase changes.
  /// </summary>
  private void SetModuleButtonState() {
    _ModuleButton.onClick.RemoveAllListeners();
    switch (_Phase) {
      case TrackScanPhase.Onboarding: {
          _ModuleButtonText.text = Localizer.Get("scanTrackScreen.button.tutorialTrackBuilt");
          _ModuleButton.interactable = true;

          _ModuleButton.onClick.AddListener(OnOnboardingBuiltItButton);
        }
        break;

      case TrackScanPhase.ReadyToScan: {
          _ModuleButtonText.text = Localizer.Get("cyvavioButton.beginScan");
          // Begin Scan is enabled only when the match reports that its vehicles are ready.
          // OnGameLobbyDataUpdated refreshes this later.
          _ModuleButton.interactable = _Match.VehiclesReadyForMatch;
          _ModuleButton.onClick.AddListener(OnBeginScanButton);
        }
        break;

      case TrackScanPhase.Scanning: {
        _ModuleButton.interactable = false;
          _ModuleButtonText.text = Localizer.Get("scanTrackScreen.trackScanInProgress");
        }
        break;

      case TrackScanPhase.ReadyForGame: {
          _ModuleButtonText.text = Localizer.Get("ftue.new.phaseThree.startButton");
          _ModuleButton.interactable = true;
          _ModuleButton.onClick.AddListener(OnLetsGoButtonPressed);
        }
        break;
    }
  }

  /// <summary>
  /// Disabling the button and setting the flag together stops lobby updates from re-enabling Begin
  /// Scan while the scan starts.
  /// </summary>
  private void OnBeginScanButton() {
    _ModuleButton.interactable = false;
    _HasInitiatedScan = true;
    DAS.Event("ui.button.ftue.track_scan.begin_scan", "");
    StartScanOption();
  }
    
  /// <summary>
  /// The cancel button stays disabled until the request's response arrives in OnScanCanceled.
  /// </summary>
  private void OnCancelScanButton() {
    _CancelScanButton.interactable = false;
    _HasInitiatedScan = false;
    DAS.Event("ui.button.ftue.track_scan.cancel_scan", "");
    var request = new Cyvavio.RequestService.CancelScanRequest((response, success) => OnScanCanceled(success));
    GameManager.RequestSession.SendRequest(request);
  }

  /// <summary>
  /// The button is disabled first, but entering ReadyToScan immediately sets interactable from
  /// vehicle readiness, so that value is the one that holds.
  /// </summary>
  private void OnOnboardingBuiltItButton() {
    DAS.Event("ui.button.ftue.track_scan.build_track", "");
    _ModuleButton.interactable = false;
    SetTrackScanPhase(TrackScanPhase.ReadyToScan);
  }

  /// <summary>
  /// Marks the module complete and saves the lobby's game id to prefs, after telling the service
  /// the host is ready.
  /// </summary>
  private void OnLetsGoButtonPressed() {
    DAS.Event("ui.button.ftue.track_scan.lets_go", "");
    _ModuleButton.interactable = false;
    GameService.HostIsReadyToStartGame();
    this.IsModuleComplete = true;

    CyvavioPrefs.SetString(CyvavioPrefs.Prefs.CurrentGameId, _Lobby.GameId.ToString());
    CyvavioPrefs.Save();
  }

  /// <summary>
  /// The campaign and directed task services register for gamepad events before the start request
  /// is sent, so they are listening when the game starts.
  /// </summary>
  private void StartScanOption() {
    Cyvavio.ApplicationServices.CampaignService.RegisterForGamepadEvents();
    Cyvavio.ApplicationServices.DirectedTaskService.RegisterForGamepadEvents();
    GameService.SendStartGame();
  }

  /// <summary>
  /// The pause, game-end, lobby-failure and lobby-data handlers all funnel here. The title and
  /// message are not used, and each call restarts the tutorial.
  /// </summary>
  private void ShowAlert(string title, string message) {
    RestartFTUE();
  }
}
