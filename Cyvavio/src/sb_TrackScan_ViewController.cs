/*
 * Runs the pre-match track scan screen. On transition in it builds a Match, picks a starting phase
 * from the host role, game mode and whether a previous track exists, wires the buttons, and
 * subscribes to gamepad and GameService events. It unsubscribes from the gamepad and GameService
 * events on transition out. Button handlers send scan, skip, cancel or start requests, and service
 * events move the screen through SetTrackScanPhase, which swaps the visible sub-view and passes
 * the phase to its ITrackScanView. Flags such as _PendingScan, _IsSkippingScan and _DetectedZFX
 * carry state between these handlers. Disconnects and lobby failures destroy or reset the game and
 * show an alert whose OK leads into ViewPop.
 */
using UnityEngine;
using Cyvavio.Core.Utilities;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.MatchService;
using static Cyvavio.ApplicationServices;
using Cyvavio.RequestService;
using Cyvavio.UI;
using System;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Audio;
using Cyvavio.AudioEngine.Multiplexer;

/// <summary>
/// At most one of _SkipScan, _InitiateScan and _TrackScan is active at a time; it is tracked in
/// _CurrentView.
/// </summary>
[DevFixture]
public class sb_TrackScan_ViewController : ViewController {
  /// <summary>
  /// Sub-view shown in the SkipScan phase, which holds the previous track preview.
  /// </summary>
  [SerializeField] private GameObject _SkipScan;
  /// <summary>
  /// Sub-view shown in the ReadyToScan phase.
  /// </summary>
  [SerializeField] private GameObject _InitiateScan;
  
  [SerializeField] private OverdriveButton _BeginScanButton;
  [SerializeField] private OverdriveButton _LineUpButton;
  [SerializeField] private OverdriveButton _SkipScanButton;
  [SerializeField] private OverdriveButton _ScanNewButton;
  [SerializeField] private OverdriveButton _ReScanButton;
  [SerializeField] private OverdriveButton _CancelScanButton;
  [SerializeField] private OverdriveButton _BeginMatchButton;
  
  /// <summary>
  /// Sub-view shown in both the Scanning and the LiningUp phase.
  /// </summary>
  [SerializeField] private GameObject _TrackScan;
  /// <summary>
  /// Only one of _PreviousTrack and _PreviousTrackGen1 is shown. The choice depends on whether the
  /// Gen1 track code is Invalid: a topology view built from a track string, or an image loaded by
  /// key.
  /// </summary>
  [SerializeField] private TrackTopologyView _PreviousTrack;
  [SerializeField] private OverdriveImage _PreviousTrackGen1;
  [SerializeField] private OverdriveImage _DiscoveredTrackGen1;
  [SerializeField] private GameObject _WorldViz;

  /// <summary>
  /// The container is shown only when a track string contains Z or W. _FXZButtonReal receives the
  /// clicks. _FXZButtonFake only mirrors the unlocked state through its interactable flag, and
  /// _FXZLock is visible while the content is locked.
  /// </summary>
  [SerializeField] private GameObject _FXZContainer;
  [SerializeField] private GameObject _FXZLock;
  [SerializeField] private OverdriveButton _FXZButtonReal;
  [SerializeField] private OverdriveButton _FXZButtonFake;
  /// <summary>
  /// This is null until the first phase that has a view. The Onboarding phase leaves it unchanged.
  /// </summary>
  private GameObject _CurrentView;

  /// <summary>
  /// Passed to the celebration modal's ShowUnlocks as its duration.
  /// </summary>
  private const float PLACECARS_DURATION = 3.0f;

  /// <summary>
  /// Starts as SkipScan. A first SetTrackScanPhase(SkipScan) call therefore counts as a repeat of
  /// the same phase.
  /// </summary>
  private TrackScanPhase _Phase = TrackScanPhase.SkipScan;
  private Match _Match;
  private Gamepad _LocalGamePad;
  /// <summary>
  /// The initializer keeps the field non-null until WillTransitionIn assigns the scene context's
  /// lobby.
  /// </summary>
  private Lobby _Lobby = new Lobby();
  /// <summary>
  /// Last track string from a discovery event. It is read when ReadyForGame arrives so the host can
  /// check it for Z or W pieces.
  /// </summary>
  private string _TrackString = string.Empty;
  private bool _IsPlayingVO = false;
  /// <summary>
  /// Limits the calibration prompt to one play for each controller instance.
  /// </summary>
  private bool _HasPlayedTrackScanningPromptVO = false;
  private bool _hasPlayedMission = false;
  private bool _HasShownNoJumpPopup = false;
  /// <summary>
  /// True from a scan or rescan request until the next phase entry clears it. While true, the
  /// lobby-update handler keeps the start buttons disabled.
  /// </summary>
  private bool _PendingScan = false;
  /// <summary>
  /// A one-shot flag. SkipScanOption sets it, and the SetTrackScanPhase call that follows reads it
  /// and then clears it.
  /// </summary>
  private bool _IsSkippingScan = false;
  private bool _HasPreviousTrack = true;
  /// <summary>
  /// Lobby state from the previous lobby update. A client compares it with the new state to detect
  /// a change.
  /// </summary>
  private GameLobbyState _GameLobbyState;
  /// <summary>
  /// Keeps the powerzone voice line to one play per scan. StartScanOption resets it.
  /// </summary>
  private bool _DetectedZFX;
  private ContentLockedView _ContentLockedView;

  /// <summary>
  /// The check ignores case, so "abzc" becomes "ABZC", contains Z, and returns true. An empty
  /// string returns false.
  /// </summary>
  private static bool HasFoxtrotZFX(string trackString) {
    string trackCaps = trackString.ToUpper();
    return trackCaps.Contains("Z") || trackCaps.Contains("W");
  }

  /// <summary>
  /// Developer-only toggles that flip the Use_WorldMap feature gate on or off.
  /// </summary>
  [DevButton("Use WorldMap")]
  private void DevSelectWorldMap() {
    FeatureGate.SetFeatureEnabled(FeatureType.Use_WorldMap, true);
  }

  [DevButton("Use WorldViz")]
  private void DevSelectWorldViz() {
    FeatureGate.SetFeatureEnabled(FeatureType.Use_WorldMap, false);
  }

  /// <summary>
  /// Relies on Unity's overloaded equality. After the component is destroyed this returns false,
  /// even though the C# reference still exists.
  /// </summary>
  public bool IsAlive {
    get {
      return this != null;
    }
  }

  /// <summary>
  /// A host in crash course or tutorial mode enters Onboarding. A host with a skippable previous
  /// track enters SkipScan and sees a preview. Any other host, and every client, enters
  /// ReadyToScan.
  /// </summary>
  protected override void WillTransitionIn() {
    _Match = new Match();
    _HasPreviousTrack = _Match.CanSkipScan;
    if (_Match.IsHost) {
      if (_Match.GameModeID == GameType.GAME_DEFINITION_ID_CRASHCOURSE || _Match.GameModeID == GameType.GAME_DEFINITION_ID_TUTORIAL) {
        SetTrackScanPhase(TrackScanPhase.Onboarding);
      }
      else if (_HasPreviousTrack) {
        // A valid previous Gen1 code means the previous track is shown as an image. An Invalid
        // code means it is drawn from the stored track string.
        bool surfaceTrackSkip = GameService.PreviousGen1TrackCode != BaseStation.Gen1TrackCode.Invalid;
        _PreviousTrack.gameObject.SetActive(!surfaceTrackSkip);
        _PreviousTrackGen1.gameObject.SetActive(surfaceTrackSkip);
        if (surfaceTrackSkip == false) {
          _PreviousTrack.SetTrackString(GameService.PreviousTrackString);
        }
        else {
          // When the image key is null or empty, the sprite is left as it was.
          if (!string.IsNullOrEmpty(_Match.PreviousGen1TrackImageKey)) {
            _PreviousTrackGen1.SetSpriteFromKey(_Match.PreviousGen1TrackImageKey);
          }
        }
        SetTrackScanPhase(TrackScanPhase.SkipScan);
      }
      else {
        SetTrackScanPhase(TrackScanPhase.ReadyToScan);
      }
    }
    else {
      SetTrackScanPhase(TrackScanPhase.ReadyToScan);
    }

    _ScanNewButton.onClick.AddListener(this.OnScanNewButton);
    _SkipScanButton.onClick.AddListener(this.OnSkipScanButton);
    _ReScanButton.onClick.AddListener(this.OnRescanButton);
    _CancelScanButton.onClick.AddListener(this.OnCancelScanButton);
    _BeginScanButton.onClick.AddListener(this.OnBeginScanButton);
    _LineUpButton.onClick.AddListener(this.OnLineUpButton);
    _BeginMatchButton.onClick.AddListener(this.OnBeginMatchButton);
    // The rest of the handlers read this context lobby instead of the instance created by the
    // field initializer.
    _Lobby = SceneDirector.Instance.Context.Lobby;
    
    RegisterCallbacks();
    Cyvavio.ApplicationServices.CampaignService.RegisterForGamepadEvents();
    Cyvavio.ApplicationServices.DirectedTaskService.RegisterForGamepadEvents();
  }

  /// <summary>
  /// Removes every service and gamepad handler that RegisterCallbacks added.
  /// </summary>
  protected override void WillTransitionOut() {
    UnregisterCallbacks();
  }

  /// <summary>
  /// The gamepad is cached so that UnregisterCallbacks detaches from the same instance that was
  /// subscribed. When it is null, only the GameService events are hooked.
  /// </summary>
  private void RegisterCallbacks() {
    _LocalGamePad = GameService.LocalGamepad;
    NavigationBarBackPressed = this.HandleNavigationBarBackPressed;
    if (_LocalGamePad != null) {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent += OnNativeGamepadNavigateToGameCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent += this.OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent += OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent += OnGameEndEvent;
    }
    GameService.OnLobbyFailedEvent += this.OnLobbyFailedEvent;
    GameService.OnTrackDiscoveredEvent += OnTrackDiscoveredEvent;
    GameService.OnPreGameStateEvent += this.OnPreGameStateEvent;
    GameService.OnGameLobbyDataUpdated += this.OnGameLobbyDataUpdated;
    GameService.OnTrackDiscoveryErrorEvent += this.OnTrackDiscoveryErrorEvent;
    GameService.OnBsMessageReceived += this.ReceiveBaseStationMessage;
  }

  private void UnregisterCallbacks() {
    if (_LocalGamePad != null) {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent -= OnNativeGamepadNavigateToGameCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent -= this.OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent -= this.OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent -= this.OnGameEndEvent;
    }
    GameService.OnLobbyFailedEvent -= this.OnLobbyFailedEvent;
    GameService.OnTrackDiscoveredEvent -= OnTrackDiscoveredEvent;
    GameService.OnPreGameStateEvent -= this.OnPreGameStateEvent;
    GameService.OnGameLobbyDataUpdated -= this.OnGameLobbyDataUpdated;
    GameService.OnTrackDiscoveryErrorEvent -= this.OnTrackDiscoveryErrorEvent;
    GameService.OnBsMessageReceived -= this.ReceiveBaseStationMessage;
  }

  /// <summary>
  /// Acts only on world messages that carry WorldTrackVizData. The first string in a scan that
  /// contains Z or W plays a voice line: a "locked" line when the content is not unlocked,
  /// otherwise a "detected" line. Later messages stay silent until StartScanOption clears
  /// _DetectedZFX.
  /// </summary>
  protected virtual void ReceiveBaseStationMessage(BaseStation.BsMessageContents msgContents) {
    if (msgContents.GetTag() != BaseStation.BsMessageContents.Tag.worldMessage) {
      return;
    }

    BaseStation.WorldMessage worldMsg = msgContents.worldMessage;
    if (worldMsg.messageContents.GetTag() == BaseStation.WorldMessageContents.Tag.WorldTrackVizData) {
      string trackVizString = worldMsg.messageContents.WorldTrackVizData.trackVizString;
      if (!_DetectedZFX && HasFoxtrotZFX(trackVizString)) {
        _DetectedZFX = true;
        if (!Cyvavio.ApplicationServices.ContentUnlockService.IsFXZUnlocked()) {
          GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.Play__Vo__Pa_Powerzones_Locked, GameObjectType.Intercom);
        }
        else {
          GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.Play__Vo__Pa_Powerzone_Detected, GameObjectType.Intercom);
        }
      }
    }
  }

  /// <summary>
  /// Plays nothing while a voice line is marked as playing, or once the prompt has played already.
  /// </summary>
  private void _PlayTrackCalibrationSound() {
    if (!_IsPlayingVO && !_HasPlayedTrackScanningPromptVO) {
      _HasPlayedTrackScanningPromptVO = true;
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibration);
    }
  }

  /// <summary>
  /// Silences the public-address character and clears the playing flag, so later prompts are
  /// allowed to play.
  /// </summary>
  private void _SilencePublicAddressSound() {
    Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
    _IsPlayingVO = false;
  }

  private void _StopScanningSoundEffect() {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Stop__Sfx__Trackcalibratingloopend);
  }

  /// <summary>
  /// Acknowledges the prompt and hides the back button. Only a non-local game that is still in
  /// ReadyToScan sends the start and moves to LiningUp.
  /// </summary>
  private void OnUserPromptGameStartEvent() {
    DAS.Debug("PlacePlusPush_ViewController", "OnUserPromptGameStartEvent");
    GameService.UserRespondedOK();
    ((sb_NavBar)NavigationController.ForegroundView.GetSubview("navbar")).HideBackButton();
    if ((!_Lobby.LobbyData.IsLocalGame) && (_Phase == TrackScanPhase.ReadyToScan)) {
      GameService.SendStartGame();
      SetTrackScanPhase(TrackScanPhase.LiningUp);
    }
  }

  /// <summary>
  /// Only user, vehicle and AI-vehicle disconnects count as a pause that ends the game. Any other
  /// pause state is ignored.
  /// </summary>
  private void OnGamePauseEvent() {
    DAS.Debug("PlacePlusPush_ViewController", "OnGamePauseEvent");
    bool isPauseEvent = true;
    string title = null;
    string message = null;
    switch (_LocalGamePad.PauseData.pauseState) {
      case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateUserDisconnected:
        title = "scanTrackScreen.gamePauseAlert.userDisconnected.title";
        // The message names the player who caused the pause, looked up by originatorId cast to a
        // byte.
        message = string.Format(Localization.Get("scanTrackScreen.gamePauseAlert.userDisconnected.message"), PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateVehicleDisconnected:
      case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateAIVehicleDisconnected:
        title = "scanTrackScreen.gamePauseAlert.vehicleDisconnected.title";
        message = string.Format(Localization.Get("scanTrackScreen.gamePauseAlert.vehicleDisconnected.message"), PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        break;
      default:
        isPauseEvent = false;
        break;
    }
    if (isPauseEvent) {
      _Lobby.DestroyGame();
      ShowAlert(title, message);
      KillOverlay();
    }
  }

  /// <summary>
  /// Dismisses every open alert, then shows one OK alert. When OK is pressed, a destroyed
  /// controller only dismisses the alert; a live one leaves the screen through ViewPop.
  /// </summary>
  private void ShowAlert(string title, string message) {
    AlertDescription alertDescription = new AlertDescription();
    alertDescription.Title = Localization.Get(title);
    alertDescription.Message = Localization.Get(message);
    alertDescription.ButtonFlags = AlertButtonFlag.OK;
    NavigationController.DismissAllAlerts();
    // Declared before the lambda so the callback can see the AlertView that ShowAlert returns.
    AlertView av = null;
    av = NavigationController.ShowAlert(alertDescription, (AlertView alertView, AlertButtonFlag result) => {
      if (!IsAlive) {
        GameManager.NavigationController.DismissAlert(av);
      }
      else {
        ViewPop();
      }
    });
  }
  /// <summary>
  /// Maps each end state to a pair of localization keys. A server-side device disconnect uses the
  /// host-quit message. Unlisted states are ignored and do not destroy the game.
  /// </summary>
  private void OnGameEndEvent() {
    DAS.Debug("TrackScan_VC.OnGameEndEvent", "GameEnd Event Recieved");
    bool isGameEndEvent = true;
    string title = string.Empty;
    string message = string.Empty;
    switch (_LocalGamePad.GameEndState) {
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateCrashed:
        title = "scanTrackScreen.gameEndAlert.gameCrashed.title";
        message = "scanTrackScreen.gameEndAlert.gameCrashed.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "Game Crashed");
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateServerVehicleDisconnected:
        title = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
        message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateServerDeviceDisconnected:
        title = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
        message = "scanTrackScreen.gameEndAlert.hostQuit.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateUserVehicleDisconnected:
        title = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
        message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateUserDeviceDisconnected:
        title = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
        message = "scanTrackScreen.gameEndAlert.playerDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;
      case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateEmptyTeam:
        title = "scanTrackScreen.gameEndAlert.notEnoughPlayers.title";
        message = "scanTrackScreen.gameEndAlert.notEnoughPlayers.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "Not enough players");
        break;
      default:
        isGameEndEvent = false;
        break;
    }
    if (isGameEndEvent) {
      _Lobby.DestroyGame();
      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// NoReason is ignored. Any other reason destroys the game and shows the generic lobby error.
  /// Vehicle and host disconnects swap in a more specific message.
  /// </summary>
  private void OnLobbyFailedEvent() {
    DAS.Debug("TrackScan_VC", "ReceivedLobbyFailedEvent - " + _Lobby);
    var failedReason = _Lobby.GetFailedReason();
    if (failedReason != GameLobbyFailedReason.NoReason) {
      _Lobby.DestroyGame();
      string title = "scanTrackScreen.lobbyErrorAlert.title";
      string message = "scanTrackScreen.lobbyErrorAlert.message";
      if (failedReason == GameLobbyFailedReason.VehicleDisconnected) {
        message = "scanTrackScreen.lobbyError.message";
      }
      else if (failedReason == GameLobbyFailedReason.HostDisconnected) {
        message = "scanTrackScreen.gameEndAlert.hostQuit.message";
      }
      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// Removes itself from SceneEnded first, so each subscription runs only once. It then plays the
  /// calibration prompt, but only for a local game.
  /// </summary>
  private void TrackCalibrationMessage() {
    SceneDirector.Instance.OverlayDirector.SceneEnded -= TrackCalibrationMessage;
    if (_Lobby.LobbyData.IsLocalGame) {
      _PlayTrackCalibrationSound();
    }
  }

  /// <summary>
  /// The three start buttons are enabled only when vehicles are ready and no scan is pending. A
  /// host that is still collecting data with a bad slot list gets an alert. A client follows the
  /// host's lobby state.
  /// </summary>
  private void OnGameLobbyDataUpdated() {
    DAS.Debug("TrackScan_VC.OnGameLobbyDataUpdated", "OnGameLobbyDataUpdated - " + _Lobby);
    bool isVehicleReady = _Match.VehiclesReadyForMatch;
    _BeginScanButton.interactable = isVehicleReady && !_PendingScan;
    _BeginMatchButton.interactable = isVehicleReady && !_PendingScan;
    _LineUpButton.interactable = isVehicleReady && !_PendingScan;

    if (_Phase == TrackScanPhase.ReadyToScan) {
      ITrackScanView view = _CurrentView.GetComponent<ITrackScanView>();
      if (view != null) {
        view.SetPhase(_Phase);
      }
    }

    if (_Match.IsHost && _Lobby.LobbyData.State == GameLobbyState.CollectingData) {
      // With MinPlayers set to 2, one slot triggers the alert. Two slots where one has no vehicle
      // also trigger it.
      if (_Match.Slots.Count < _Lobby.GetGameType().MinPlayers || _Match.Slots.Any(s => !s.HasVehicle)) {
        string title = Localization.Get("scanTrackScreen.lobbyErrorAlert.title");
        string message = Localization.Get("scanTrackScreen.lobbyError");
        ShowAlert(title, message);
      }
    }
    DAS.Debug("PlacePlusPush_ViewController", "ReceivedLobbyUpdate - " + _Lobby);
    if (_Match.LobbyExists && !_Match.IsHost) {
      var newlobbyStatus = GameService.CurrentLobbyData.State;
      // A client goes back to the scan-choice state only when the lobby state has changed since
      // the last update and has fallen to Initializing or earlier. Comparing with the stored
      // state stops repeated updates from cancelling more than once.
      if (newlobbyStatus != _GameLobbyState && newlobbyStatus <= GameLobbyState.Initializing) {
        OnScanCanceled(true);
      }
      // When the host returns to the lobby, the client leaves this screen as well.
      if (_Lobby.LobbyData.HostState == HostPreGameLobbyState.InLobby ||
          _Lobby.LobbyData.HostState == HostPreGameLobbyState.LobbyReady) {
        ViewPop();
      }
    }

    // This is stored last, so the comparison above always uses the previous update's state.
    _GameLobbyState = GameService.CurrentLobbyData.State;
  }

  /// <summary>
  /// ScanningTrack and LiningUpCars both show the scanning view and re-enable rescan and begin
  /// match. ReadyForGame posts the verified cue unless a voice line is playing. Other states are
  /// ignored.
  /// </summary>
  private void OnPreGameStateEvent(BaseStation.PreGameState state) {
    DAS.Debug("PlacePlusPush", "OnPreGameStateEvent: " + state);
    switch (state) {
      case BaseStation.PreGameState.ScanningTrack:
      case BaseStation.PreGameState.LiningUpCars:
        SetTrackScanPhase(TrackScanPhase.Scanning);
        _ReScanButton.interactable = true;
        _BeginMatchButton.interactable = true;
        break;
      case BaseStation.PreGameState.ReadyForGame:
        if (!_IsPlayingVO) {
            Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationVerified);
        }
        SetTrackScanPhase(TrackScanPhase.ReadyForGame);
        break;
    }
  }

  /// <summary>
  /// A valid Gen1 code switches both track previews to images and hides the topology view and
  /// WorldViz. An Invalid code does the reverse. Either way the phase becomes Scanning.
  /// </summary>
  private void OnTrackDiscoveredEvent(int[] trackPieceIds, BaseStation.Gen1TrackCode code, bool hasErrors, string trackString) {
    var surfaceTrackSurface = false;
    if (code != BaseStation.Gen1TrackCode.Invalid) {
      surfaceTrackSurface = true;
      _DiscoveredTrackGen1.SetSpriteFromKey(_Match.PreviousGen1TrackImageKey);
    }

    _DiscoveredTrackGen1.gameObject.SetActive(surfaceTrackSurface);
    _PreviousTrackGen1.gameObject.SetActive(surfaceTrackSurface);
    _PreviousTrack.gameObject.SetActive(!surfaceTrackSurface);
    _WorldViz.SetActive(!surfaceTrackSurface);
    SetTrackScanPhase(TrackScanPhase.Scanning);

    // The first error-free host scan that contains a J or H piece records SeenJumpPiece. After
    // that the preference key exists and this block is skipped.
    if (_Match.IsHost && !hasErrors && !CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.SeenJumpPiece)) {
      if (trackString.Contains("J") || trackString.Contains("H")) {
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.SeenJumpPiece, 1);
        CyvavioPrefs.Save();
      }
    }

    // If any slot's vehicle is a truck, the truck popup is shown. It appears at most once per
    // controller instance.
    if (trackString.Contains("J") || trackString.Contains("H")) {
      bool hasTruck = false;
      for (int i = 0; i < _Match.Slots.Count; i++) {
        if (_Match.Slots[i].Vehicle.IsTruck) {
          hasTruck = true;
          break;
        }
      }

      if (hasTruck && !_HasShownNoJumpPopup) {
        List<string> keyboardKeys = new List<string>();

        PopUp.sInstance.Create<TrucksDontJump_PopUp>(true, keyboardKeys.ToArray());
        _HasShownNoJumpPopup = true;
      }


    }

    // The FXZ container stays hidden until ReadyForGame checks the stored string again through
    // HandleTrackScanned.
    _TrackString = trackString;
    _FXZContainer.SetActive(false);
  }

  private void HandleTrackScanned(string trackString) {
    HandleZFXPiece(trackString);
  }

  /// <summary>
  /// Does nothing when the string has no Z or W. Listeners are cleared first, so repeated calls do
  /// not stack click handlers. Unlocked content opens a detail modal; locked content opens an
  /// explanation subview.
  /// </summary>
  private void HandleZFXPiece(string trackString) {
    if (HasFoxtrotZFX(trackString)) {
      _FXZContainer.SetActive(true);
      // Clear the real button listeners
      _FXZButtonReal.onClick.RemoveAllListeners();

      if (Cyvavio.ApplicationServices.ContentUnlockService.IsFXZUnlocked()) {
        _FXZLock.gameObject.SetActive(false);
        _FXZButtonFake.interactable = true;

        // Check for pref firsttimer, show celebration modal
        bool isFirstTimeUnlocked = IsFirstZFXSinceUnlock();
        // Shown only on the first detection after the content is unlocked. IsFirstZFXSinceUnlock
        // uses up the flag, so the celebration appears once.
        if (isFirstTimeUnlocked) {
          
          List<CelebrationUnlockData> unlocks = new List<CelebrationUnlockData>();
          CelebrationUnlockData data = new CelebrationUnlockData();
          data.IconKey = "Icons/ui_icon_pz_ff";
          data.Text = Localization.Get("powerzones.fnfName");
          unlocks.Add(data);

          CelebrationUnlockModal celebrationUnlockModal = NavigationController.PresentModal("unlock_celebration_modal") as CelebrationUnlockModal;
          celebrationUnlockModal.ShowUnlocks(unlocks, PLACECARS_DURATION);
          // Makes sure the detail modal opens only once, even if OnViewLeft fires more than once.
          bool preventRecursion = false;
          celebrationUnlockModal.OnViewLeft += viewController => {
            if (!preventRecursion) {
              preventRecursion = true;
              ShowZFXDetailModal();
            }
          };
        }

        _FXZButtonReal.onClick.AddListener(() => {
          ShowZFXDetailModal();
        });
      }
      else {
        _FXZLock.gameObject.SetActive(true);
        _FXZButtonFake.interactable = false;
        _FXZButtonReal.onClick.AddListener(() => {
          // Removes any earlier locked view before adding a new one, so repeated clicks leave a
          // single subview.
          NavigationController.ForegroundView.RemoveSubview(_ContentLockedView);
          _ContentLockedView = NavigationController.ForegroundView.AddSubview("locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as ContentLockedView;
          CampaignMission unlockMission = Cyvavio.ApplicationServices.ContentUnlockService.FXZUnlockMission;
          string message = Localization.Get("zfx.locked");
          // Argument 0 is the localized game type name of the unlock mission, and argument 1 is
          // its commander's name.
          string unlockMessage = string.Format(message, Localization.Get(unlockMission.GameType.Name), CommanderType.GetCommanderType(unlockMission.CommanderId).Name);
          _ContentLockedView.Initialize(unlockMessage);
          _ContentLockedView.SetButtonLocalizedText("cyvavioButton.ok");
          _ContentLockedView.OnButtonClicked += () => {
            NavigationController.ForegroundView.RemoveSubview(_ContentLockedView, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
          };
        });
      }
    }
  }

  private void ShowZFXDetailModal() {
    NavigationController.PresentModal("ff_powerzone_details");
  }
  /// <summary>
  /// Returns true exactly once after the preference is set to 1, because it deletes the key. A key
  /// holding any other value stays in place and returns false.
  /// </summary>
  private bool IsFirstZFXSinceUnlock() {
    if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.JustUnlockedFXZ)) {
      if (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.JustUnlockedFXZ, 0) == 1) {
        CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.JustUnlockedFXZ);
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Silences the announcer even on clients, which then ignore the error. On a local game, NoError
  /// only posts the "not verified" cue. Every other code resets the game, shows an alert, and
  /// cancels the scan when OK is pressed.
  /// </summary>
  private void OnTrackDiscoveryErrorEvent(BaseStation.TrackDiscoveryErrorMessageType errorCode) {
    _SilencePublicAddressSound();
    if (!_Lobby.LobbyData.IsLocalGame) {
      DAS.Debug("PlacePlusPush_ViewController", "Client ignoring OnTrackDiscoveryErrorEvent " + errorCode);
      return;
    }

    DAS.Debug("PlacePlusPush_ViewController", "Host received OnTrackDiscoveryErrorEvent - " + errorCode);

    if (BaseStation.TrackDiscoveryErrorMessageType.NoError == errorCode) {
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationNotVerified);
      return;
    }
    _Lobby.ResetGame();

    string errorIDStr = errorCode.ToString();
    // Lowercases the first letter of the enum name, so a name like FooBar becomes "fooBar" inside
    // both localization keys.
    errorIDStr = errorIDStr.First().ToString().ToLower() + errorIDStr.Substring(1);

    string title = "scanTrackScreen.trackScanErrorAlert." + errorIDStr + ".title";
    string message = "scanTrackScreen.trackScanErrorAlert." + errorIDStr + ".message";

    var alertDescription = new AlertDescription();
    alertDescription.Title = Localization.Get(title);
    alertDescription.Message = Localization.Get(message);
    alertDescription.ButtonFlags = AlertButtonFlag.OK;

    NavigationController.DismissAllAlerts();
    NavigationController.ShowAlert(alertDescription, (AlertView alertView, AlertButtonFlag result) => {
      OnCancelScanButton();
    });

    Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationIncomplete);
  }

  /// <summary>
  /// Follows the same flow as OnLobbyFailedEvent, but the host-disconnect case uses the hostQuit
  /// key without a ".message" suffix.
  /// </summary>
  private void ReceivedLobbyFailedEvent() {
    DAS.Debug("TrackScan_VC", "ReceivedLobbyFailedEvent - " + _Lobby);
    var failedReason = _Lobby.GetFailedReason();
    if (failedReason != GameLobbyFailedReason.NoReason) {
      _Lobby.DestroyGame();
      string title = "scanTrackScreen.lobbyErrorAlert.title";
      string message = "scanTrackScreen.lobbyErrorAlert.message";
      if (failedReason == GameLobbyFailedReason.VehicleDisconnected) {
        message = "scanTrackScreen.lobbyError.message";
      }
      else if (failedReason == GameLobbyFailedReason.HostDisconnected) {
        message = "scanTrackScreen.gameEndAlert.hostQuit";
      }
      ShowAlert(title, message);
    }
  }

  /// <summary>
  /// Reads the game mode from a new Match at the moment the event fires. The SDK mode goes to the
  /// SDK storyboard, and every other mode goes to the game storyboard.
  /// </summary>
  private void OnNativeGamepadNavigateToGameCountdownEvent() {
    DAS.Debug("TrackScan_VC", "OnNativeGamepadNavigateToGameCountdownEvent");
    Match match = new Match();
    uint gameTypeID = match.GameModeID;

    if (gameTypeID == GameType.GAME_DEFINITION_ID_SDK) {
      NavigationController.Segue("sdk_storyboard");
    }
    else {
      NavigationController.Segue("game_storyboard");
    }
  }

  /// <summary>
  /// isSamePhaseSet lets a repeated call skip the resets that happen once on entry. The back button
  /// is hidden during LiningUp and Scanning. Onboarding and ReadyForGame keep the current view.
  /// </summary>
  private void SetTrackScanPhase(TrackScanPhase phase) {
    bool isSamePhaseSet = _Phase == phase;
    _Phase = phase;
    GameObject oldView = _CurrentView;
    UpdateBackButtonHidden(phase == TrackScanPhase.LiningUp || phase == TrackScanPhase.Scanning);

    switch (_Phase) {
      case TrackScanPhase.Onboarding:
        break;
      case TrackScanPhase.SkipScan:
        _CurrentView = _SkipScan;
        break;
      case TrackScanPhase.ReadyToScan:
        _CurrentView = _InitiateScan;
        // _PendingScan is cleared only on a real entry into this phase, not on a repeat call.
        if (!isSamePhaseSet) {
          _PendingScan = false;
        }
        // A local game plays the calibration prompt unless this entry comes from a skip.
        if (_Lobby.LobbyData.IsLocalGame && !_IsSkippingScan) {
          _PlayTrackCalibrationSound();
        }
        // Runs on every call to this phase, repeats included, so a non-local game sends the start
        // request each time.
        if (!_Lobby.LobbyData.IsLocalGame) {
          GameService.SendStartGame();
        }
        break;
      case TrackScanPhase.Scanning:
      case TrackScanPhase.LiningUp:
        // On entry the cancel button stays interactable but is made inactive and fully
        // transparent.
        if (!isSamePhaseSet) {
          _PendingScan = false;
          _CancelScanButton.interactable = true;
          _CancelScanButton.gameObject.SetActive(false);

          CanvasGroup canvasGroup = _CancelScanButton.GetComponent<CanvasGroup>();
          canvasGroup.alpha = 0.0f;
        }
        _CurrentView = _TrackScan;
        break;
      case TrackScanPhase.ReadyForGame:
        if (_Match.IsHost) {
          HandleTrackScanned(_TrackString);
        }
        break;
      default:
        break;
    }

    // The active state changes only when the view changes. If both the old and new views are null,
    // as with Onboarding before any view exists, nothing is toggled.
    if (oldView != _CurrentView) {
      if (oldView != null) {
        oldView.SetActive(false);
      }
      _CurrentView.SetActive(true);
    }
    if (_CurrentView != null) {
      ITrackScanView view = _CurrentView.GetComponent<ITrackScanView>();
      if (view != null) {
        view.SetPhase(phase);
      }
    }
    // Clears the one-shot skip flag, so only this call sees it.
    _IsSkippingScan = false;
  }

  /// <summary>
  /// Disables itself and hides rescan, then tells the service the host is ready. The game id is
  /// saved to preferences.
  /// </summary>
  private void OnBeginMatchButton() {
    _BeginMatchButton.interactable = false;
    _ReScanButton.gameObject.SetActive(false);
    // The announcer is silenced only when a voice line is playing and a mission has played.
    if (_IsPlayingVO && _hasPlayedMission) {
      Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
    }
    GameService.HostIsReadyToStartGame();

    CyvavioPrefs.SetString(CyvavioPrefs.Prefs.CurrentGameId, _Lobby.GameId.ToString());
    CyvavioPrefs.Save();
  }

  /// <summary>
  /// Passes false for a full scan, while the line-up button passes true to skip it. The button
  /// stays disabled until a lobby update or OnScanCanceled enables it.
  /// </summary>
  private void OnBeginScanButton() {
    _BeginScanButton.interactable = false;
    StartScanOption(false);
  }

  /// <summary>
  /// Disabling the button stops a second cancel request from being sent. The result is handled in
  /// OnScanCanceled.
  /// </summary>
  private void OnCancelScanButton() {
    _CancelScanButton.interactable = false;
    DAS.Event("ui.scan.cancel_scan", string.Empty);
    _SilencePublicAddressSound();
    _StopScanningSoundEffect();
    CancelScanRequest cancelScan = new CancelScanRequest((Response res, bool suc) => {
      OnScanCanceled(suc);
    });
    GameManager.RequestSession.SendRequest(cancelScan);
  }

  private void OnLineUpButton() {
    _LineUpButton.interactable = false;
    StartScanOption(true);
  }

  private void OnOnboardingBuiltItButton() {
    SetTrackScanPhase(TrackScanPhase.ReadyToScan);
  }

  /// <summary>
  /// The phase becomes Rescanning directly, so the current view stays visible. A cancel request is
  /// sent, but only from a phase other than Rescanning, so repeated presses send nothing.
  /// </summary>
  private void OnRescanButton() {
    _ReScanButton.interactable = false;
    _BeginMatchButton.interactable = false;
    _PendingScan = true;
    UpdateBackButtonHidden(true);

    if (_Phase != TrackScanPhase.Rescanning) {
      TrackScanPhase previousPhase = _Phase;
      _Phase = TrackScanPhase.Rescanning;
      _StopScanningSoundEffect();
      CancelScanRequest cancelScan = new CancelScanRequest((Response res, bool suc) => {
        // If the cancel succeeds, a start request triggers the new scan. If it fails, the buttons,
        // the pending flag and the previous phase are restored.
        if (suc) {
          GameService.SendStartGame();
        }
        else {
          _ReScanButton.interactable = true;
          _BeginMatchButton.interactable = true;
          _PendingScan = false;
          _Phase = previousPhase;
        }
      });
      GameManager.RequestSession.SendRequest(cancelScan);
    }
  }

  /// <summary>
  /// Scanning a new track shows the begin-scan button. Skipping shows the line-up button instead.
  /// </summary>
  private void OnScanNewButton() {
    SkipScanOption(false);
  }

  private void OnSkipScanButton() {
    // Runs the FXZ check on the previous track, because that track will be reused.
    HandleTrackScanned(GameService.PreviousTrackString);
    SkipScanOption(true);
  }

  /// <summary>
  /// Calls show or hide only when the current state differs from the requested one.
  /// </summary>
  private void UpdateBackButtonHidden(bool hideBackButton) {
    var navBar = (sb_NavBar)NavigationController.ForegroundView.GetSubview("navbar");
    if (!hideBackButton && navBar.BackButtonHidden) {
      ((sb_NavBar)NavigationController.ForegroundView.GetSubview("navbar")).ShowBackButton();
    }
    else if (hideBackButton && !navBar.BackButtonHidden) {
      ((sb_NavBar)NavigationController.ForegroundView.GetSubview("navbar")).HideBackButton();
    }
  }
  
  /// <summary>
  /// Exactly one of the line-up and begin-scan buttons is visible. The skip flag lasts only for the
  /// SetTrackScanPhase call that follows.
  /// </summary>
  private void SkipScanOption(bool skip) {
    _LineUpButton.gameObject.SetActive(skip);
    _BeginScanButton.gameObject.SetActive(!skip);
    _IsSkippingScan = skip;
    SetTrackScanPhase(TrackScanPhase.ReadyToScan);
  }
  
  /// <summary>
  /// The skip request with its flag is sent before the start request. _DetectedZFX is cleared so
  /// the next track data can trigger the powerzone voice line again.
  /// </summary>
  private void StartScanOption(bool skip) {
    GameService.SendSkipScanRequest(skip);
    GameService.SendStartGame();
    _PendingScan = true;
    _DetectedZFX = false;
    UpdateBackButtonHidden(true);
    _SilencePublicAddressSound();
  }

  /// <summary>
  /// OK pops to home. Cancel keeps the client on this screen.
  /// </summary>
  private void ShowClientExitAlert() {
    var alertDescription = new AlertDescription();
    alertDescription.Title = Localization.Get("carSelect.clientExitMatchAlert.title");
    alertDescription.Message = Localization.Get("carSelect.clientExitMatchAlert.message");
    alertDescription.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;

    NavigationController.ShowAlert(alertDescription, (AlertView alertView, AlertButtonFlag result) => {
      if (result == AlertButtonFlag.OK) {
        NavigationController.Pop("home");
      }
    });
  }

  /// <summary>
  /// Success re-enables both start buttons and returns to ReadyToScan through SkipScanOption.
  /// Failure re-enables rescan and cancel so the user can try again.
  /// </summary>
  private void OnScanCanceled(bool success) {
    if (success) {
      _LineUpButton.interactable = true;
      _BeginScanButton.interactable = true;
      SkipScanOption(false);
    }
    else {
      _ReScanButton.interactable = true;
      _CancelScanButton.interactable = true;
    }
  }

  /// <summary>
  /// Marks the pop as coming from the back button, so a client is asked to confirm first.
  /// </summary>
  private void HandleNavigationBarBackPressed() {
    ViewPop(true);
  }

  private void ViewPop() {
    ViewPop(false);
  }

  /// <summary>
  /// With no lobby, the screen pops to home. A host stops all audio, sends a reset and pops. A
  /// client pops directly, unless the back button was used, in which case the exit alert appears
  /// first.
  /// </summary>
  private void ViewPop(bool fromBackButton) {
    KillOverlay();
    if (!_Match.LobbyExists) {
      NavigationController.Pop("home");
    }
    else if (_Match.IsHost) {
      _SilencePublicAddressSound();
      _StopScanningSoundEffect();
      GameService.SendResetGame();
      NavigationController.Pop();
    }
    else {
      if (fromBackButton) {
        ShowClientExitAlert();
      }
      else {
        NavigationController.Pop();
      }
    }
  }

  private void KillOverlay() {
  }
}
