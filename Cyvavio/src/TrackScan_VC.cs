using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.MatchService;
using Cyvavio.RequestService;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cyvavio.Core.Utilities;
using UnityEngine.Events;
using UnityEngine.UI;
using BaseStation;
using ApplicationServices = Cyvavio.ApplicationServices;

[DevFixture]
public class TrackScan_VC : ViewController
{
  [SerializeField]
  private GameObject _OnboardingBuildCapsule;

  [SerializeField]
  private OverdriveButton _OnboardingBuiltItButton;

  [SerializeField]
  private GameObject _SkipScan;

  [SerializeField]
  private GameObject _InitiateScan;

  [SerializeField]
  private OverdriveButton _BeginScanButton;

  [SerializeField]
  private OverdriveButton _LineUpButton;

  [SerializeField]
  private OverdriveButton _SkipScanButton;

  [SerializeField]
  private OverdriveButton _ScanNewButton;

  [SerializeField]
  private OverdriveButton _ReScanButton;

  [SerializeField]
  private OverdriveButton _CancelScanButton;

  [SerializeField]
  private OverdriveButton _BeginMatchButton;

  [SerializeField]
  private GameObject _TrackScan;

  [SerializeField]
  private TrackTopologyView _PreviousTrack;

  [SerializeField]
  private OverdriveImage _PreviousTrackGen1;

  [SerializeField]
  private OverdriveImage _DiscoveredTrackGen1;

  [SerializeField]
  private GameObject _WorldViz;

  // This object holds the current track scan view
  private GameObject _CurrentView;

  private AlertView _AlertView;

  // Place cars duration
  private const float PLACECARS_DURATION = 3f;

  private TrackScanPhase _Phase = TrackScanPhase.SkipScan;

  //an object for storing and manipulating lobby data
  private Lobby _Lobby = new Lobby();

  // Match object for storing Slot information and exposing interface functions
  private Match _Match;

  private Gamepad _LocalGamePad;

  private bool _IsPlayingVO;

  private bool _HasPlayedTrackScanningPromptVO;

  private bool _hasPlayedMission;

  private bool _HasPreviousTrack = true;

  private bool _HasShownNoJumpPopup = false;

  // Is there a pending request that will kick off a scan?
  private bool _PendingScan;

  private bool _IsSkippingScan;

  private GameLobbyState _GameLobbyState;

  [DevButton("Use WorldMap")]
  void DevSelectWorldMap()
  {
    FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Use_WorldMap, true);
  }

  [DevButton("Use WorldViz")]
  void DevSelectWorldViz()
  {
    FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Use_WorldMap, false);
  }

  [DevButton("RaceLineUpScriptVars")]
  void DevSetRaceLineUpScriptVars(float defTrackSpeed = 0.8f, int defTrackLane = 15, int zfxLane = 5, int zfxLaneDelta = 10, float zfxHAcc = 0.4f, float zfxVAcc = 2f, float zfxSpeed = 0.4f)
  {
    ConsoleVarMenu.SetVarWithString("RaceLineUpDefLane", defTrackLane.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpTrackSpeed", defTrackSpeed.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpZFxLane", zfxLane.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpZFxLaneDelta", zfxLaneDelta.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpZFxHAcc", zfxHAcc.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpZFxVAcc", zfxVAcc.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpZFxSpeed", zfxSpeed.ToString());
    ConsoleVarMenu.SetVarWithString("RaceLineUpDefLane2", defTrackLane.ToString());
  }

  // Called before the view controller's view is about to transition into view.
  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    _Match = new Match();

    (NavigationController.NavigationBar as OverDriveNavigationBar).BladeHidden = false;

    // A new Match is built on every transition in, so reuse is always judged on current data.
    _HasPreviousTrack = _Match.CanSkipScan;

    if (_Match.IsHost)
    {
      // Onboarding check
      if ((_Match.GameModeID == GameType.GAME_DEFINITION_ID_CRASHCOURSE)
      || (_Match.GameModeID == GameType.GAME_DEFINITION_ID_TUTORIAL))
      {
        SetTrackScanPhase(TrackScanPhase.Onboarding);
      }
      // if this is the host, they can skip the setup by default
      else if (_HasPreviousTrack)
      {
        // A valid Gen1 code means the previous track is shown as an image, not as a topology
        // string.
        bool isGen1 = ApplicationServices.GameService.PreviousGen1TrackCode != Gen1TrackCode.Invalid;
        _PreviousTrack.gameObject.SetActive(!isGen1);
        _PreviousTrackGen1.gameObject.SetActive(isGen1);

        if (!isGen1)
        {
          _PreviousTrack.SetTrackString(ApplicationServices.GameService.PreviousTrackString);
        }
        else if (!string.IsNullOrEmpty(_Match.PreviousGen1TrackImageKey))
        {
          _PreviousTrackGen1.SetSpriteFromKey(_Match.PreviousGen1TrackImageKey);
        }

        SetTrackScanPhase(TrackScanPhase.SkipScan);
      }
      else
      {
        SetTrackScanPhase(TrackScanPhase.ReadyToScan);
      }
    }
    else
    {
      SetTrackScanPhase(TrackScanPhase.ReadyToScan);
    }
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();
    bool isOverlay = (SceneDirector.Instance.OverlayDirector.CurrentOverlay != null);
    if (isOverlay)
    {
      // The calibration cue waits until the running overlay ends; the handler then unsubscribes
      // itself.
      SceneDirector.Instance.OverlayDirector.SceneEnded += TrackCalibrationMessage;
    }
  }

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();

    _OnboardingBuiltItButton.onClick.AddListener(OnOnboardingBuiltItButton);
    _ScanNewButton.onClick.AddListener(OnScanNewButton);
    _SkipScanButton.onClick.AddListener(OnSkipScanButton);
    _ReScanButton.onClick.AddListener(OnRescanButton);
    _CancelScanButton.onClick.AddListener(OnCancelScanButton);
    _BeginScanButton.onClick.AddListener(OnBeginScanButton);
    _LineUpButton.onClick.AddListener(OnLineUpButton);
    _BeginMatchButton.onClick.AddListener(OnBeginMatchButton);

    _Lobby = Context.Lobby;
  }

  protected override void WillTransitionOut()
  {
    base.WillTransitionOut();

    if (_AlertView != null)
    {
      _AlertView.DismissAlertView();
      _AlertView = null;
    }
  }

  // Called when the viewcontroller starts observing game messages
  protected override void RegisterCallbacks()
  {
    _LocalGamePad = ApplicationServices.GameService.LocalGamepad;
    if (_LocalGamePad != null)
    {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent += OnNativeGamepadNavigateToGameCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent += OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent += OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent += OnGameEndEvent;
    }

    ApplicationServices.GameService.OnLobbyFailedEvent += OnLobbyFailedEvent;
    ApplicationServices.GameService.OnTrackDiscoveredEvent += OnTrackDiscoveredEvent;
    ApplicationServices.GameService.OnPreGameStateEvent += OnPreGameStateEvent;
    ApplicationServices.GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
    ApplicationServices.GameService.OnTrackDiscoveryErrorEvent += OnTrackDiscoveryErrorEvent;
  }

  // Called when the viewcontroller stops observing game messages
  protected override void UnregisterCallbacks()
  {
    if (_LocalGamePad != null)
    {
      _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent -= OnNativeGamepadNavigateToGameCountdownEvent;
      _LocalGamePad.OnUserPromptGameStartEvent -= OnUserPromptGameStartEvent;
      _LocalGamePad.OnGamePauseEvent -= OnGamePauseEvent;
      _LocalGamePad.OnGameEndEvent -= OnGameEndEvent;
    }

    ApplicationServices.GameService.OnLobbyFailedEvent -= OnLobbyFailedEvent;
    ApplicationServices.GameService.OnTrackDiscoveredEvent -= OnTrackDiscoveredEvent;
    ApplicationServices.GameService.OnPreGameStateEvent -= OnPreGameStateEvent;
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
    ApplicationServices.GameService.OnTrackDiscoveryErrorEvent -= OnTrackDiscoveryErrorEvent;

    // HasInstance is checked because the scene director may already be gone on teardown.
    bool isOverlay = SceneDirector.HasInstance && (SceneDirector.Instance.OverlayDirector != null);
    if (isOverlay)
    {
      SceneDirector.Instance.OverlayDirector.SceneEnded -= TrackCalibrationMessage;
    }
  }

  // Only play once per required overlay (client list)
  void _PlayTrackCalibrationSound()
  {
    // The calibration prompt plays at most once per screen instance, and never over a playing cue.
    if (!_IsPlayingVO && !_HasPlayedTrackScanningPromptVO)
    {
      _HasPlayedTrackScanningPromptVO = true;
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibration);
    }
  }

  void _SilencePublicAddressSound()
  {
    Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
    _IsPlayingVO = false;
  }

  void _StopScanningSoundEffect()
  {
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Stop__Sfx__Trackcalibratingloopend);
  }

  #region Callback Handlers

  // Called when EngineNative gets a UserPromptGameStart engine message.
  private void OnUserPromptGameStartEvent()
  {
    DAS.Debug("PlacePlusPush_ViewController", "OnUserPromptGameStartEvent");

    // The game must respond to the engine message
    ApplicationServices.GameService.UserRespondedOK();

    // Disable back button at this point
    if (NavigationController != null && NavigationController.NavigationBar != null)
    {
      NavigationController.NavigationBar.BackButtonHidden = true;
    }

    // We don't actually need to start the game here because the engine is expecting a message from us.
    // We will set the countdown timer and send the start game message to the engine
    // after the client responds OK to the EngineNative.OnNativeGamepadNavigateToGameCountdownEvent.
    if (!_Lobby.LobbyData.IsLocalGame && _Phase == TrackScanPhase.ReadyToScan)
    {
      ApplicationServices.GameService.SendStartGame();
      SetTrackScanPhase(TrackScanPhase.LiningUp);
    }
  }

  private void OnGamePauseEvent()
  {
    DAS.Debug("PlacePlusPush_ViewController", "OnGamePauseEvent");
    bool showAlert = true;
    string errorTitle = null;
    string errorMessage = null;
    switch (_LocalGamePad.PauseData.pauseState)
    {
      case GamePauseState.GamePauseStateUserDisconnected:
        errorTitle = "scanTrackScreen.gamePauseAlert.userDisconnected.title";
        // The originator id is cast to byte to look up the player's name.
        errorMessage = string.Format(Localization.Get("scanTrackScreen.gamePauseAlert.userDisconnected.message"), PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        break;
      case GamePauseState.GamePauseStateVehicleDisconnected:
      case GamePauseState.GamePauseStateAIVehicleDisconnected:
        errorTitle = "scanTrackScreen.gamePauseAlert.vehicleDisconnected.title";
        errorMessage = string.Format(Localization.Get("scanTrackScreen.gamePauseAlert.vehicleDisconnected.message"), PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        break;
      default:
        showAlert = false;
        break;
    }

    if (showAlert)
    {
      // The game is destroyed before the alert, so its OK button only has to leave the screen.
      _Lobby.DestroyGame();
      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }
      _AlertView = AlertView.CreateInstance(errorTitle, errorMessage);
      _AlertView.SetButtonOne("cyvavioButton.ok", () => ViewPop());
      _AlertView.ShowAlertView(gameObject);
      // Unlike the game-end alert, a pause alert also closes any running overlay.
      KillOverlay();
    }
  }

  private void OnGameEndEvent()
  {
    DAS.Debug("TrackScan_VC.OnGameEndEvent", "GameEnd Event Recieved");
    bool showAlert = true;
    string errorTitle = string.Empty;
    string errorMessage = string.Empty;
    switch (_LocalGamePad.GameEndState)
    {
      case GameEndState.GameEndStateCrashed:
        errorTitle = "scanTrackScreen.gameEndAlert.gameCrashed.title";
        errorMessage = "scanTrackScreen.gameEndAlert.gameCrashed.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "Game Crashed");
        break;

      case GameEndState.GameEndStateServerVehicleDisconnected:
        errorTitle = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
        errorMessage = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;

      case GameEndState.GameEndStateServerDeviceDisconnected:
        errorTitle = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
        errorMessage = "scanTrackScreen.gameEndAlert.hostQuit.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;

      case GameEndState.GameEndStateUserVehicleDisconnected:
        errorTitle = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
        errorMessage = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;

      case GameEndState.GameEndStateUserDeviceDisconnected:
        errorTitle = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
        errorMessage = "scanTrackScreen.gameEndAlert.playerDisconnected.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "User Disconnected");
        break;

      case GameEndState.GameEndStateEmptyTeam:
        errorTitle = "scanTrackScreen.gameEndAlert.notEnoughPlayers.title";
        errorMessage = "scanTrackScreen.gameEndAlert.notEnoughPlayers.message";
        DAS.Debug("TrackScan_VC.OnGameEndEvent", "Not enough players");
        break;

      default:
        showAlert = false;
        break;
    }

    if (showAlert)
    {
      _Lobby.DestroyGame();
      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }
      _AlertView = AlertView.CreateInstance(errorTitle, errorMessage);
      _AlertView.SetButtonOne("cyvavioButton.ok", () => ViewPop());
      _AlertView.ShowAlertView(gameObject);
    }
  }

  private void OnLobbyFailedEvent()
  {
    DAS.Debug("TrackScan_VC", "ReceivedLobbyFailedEvent - " + _Lobby);

    GameLobbyFailedReason failedReason = _Lobby.GetFailedReason();
    if (failedReason != GameLobbyFailedReason.NoReason)
    {
      _Lobby.DestroyGame();
      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }

      // looks like AFK timeouts occur at HostPreGameLobby state which triggers this event
      string errorTitle = "scanTrackScreen.lobbyErrorAlert.title";
      string errorMessage = "scanTrackScreen.lobbyErrorAlert.message";
      if (failedReason == GameLobbyFailedReason.VehicleDisconnected)
      {
        errorMessage = "scanTrackScreen.lobbyError.message";
      }
      else if (failedReason == GameLobbyFailedReason.HostDisconnected)
      {
        errorMessage = "scanTrackScreen.gameEndAlert.hostQuit.message";
      }
      _AlertView = AlertView.CreateInstance(errorTitle, errorMessage);
      _AlertView.SetButtonOne("cyvavioButton.ok", ViewPop);
      _AlertView.ShowAlertView(gameObject);
    }
  }

  private void TrackCalibrationMessage()
  {
    SceneDirector.Instance.OverlayDirector.SceneEnded -= TrackCalibrationMessage;
    if (_Lobby.LobbyData.IsLocalGame)
    {
      _PlayTrackCalibrationSound();
    }
  }

  // Called when EngineNative gets a game lobby message
  private void OnGameLobbyDataUpdated()
  {
    DAS.Debug("TrackScan_VC.OnGameLobbyDataUpdated", "OnGameLobbyDataUpdated - " + _Lobby);

    // If there aren't enough players or there are empty slots, be sure to not allow this game to start.
    bool canBeginMatch = _Match.VehiclesReadyForMatch;
    // All three start buttons stay locked while a scan request is pending, even when the vehicles
    // are ready.
    _BeginScanButton.interactable = canBeginMatch && !_PendingScan;
    _BeginMatchButton.interactable = canBeginMatch && !_PendingScan;
    _LineUpButton.interactable = canBeginMatch && !_PendingScan;

    if (_Phase == TrackScanPhase.ReadyToScan)
    {
      ITrackScanView trackScanView = _CurrentView.GetComponent<ITrackScanView>();
      if (trackScanView != null)
      {
        trackScanView.SetPhase(_Phase);
      }
    }

    if (_Match.IsHost && _Lobby.LobbyData.State == GameLobbyState.CollectingData)
    {
      // If there aren't enough players or there are empty slots, let the user know.
      if (_Match.Slots.Count < _Lobby.GetGameType().MinPlayers || _Match.Slots.Any(s => !s.HasVehicle))
      {
        if (_AlertView != null)
        {
          _AlertView.DismissAlertView();
        }
        _AlertView = AlertView.CreateInstance("scanTrackScreen.lobbyErrorAlert.title", "scanTrackScreen.lobbyError");
        _AlertView.SetButtonOne("cyvavioButton.ok", ViewPop);
        _AlertView.ShowAlertView(gameObject);
      }
    }

    DAS.Debug("PlacePlusPush_ViewController", "ReceivedLobbyUpdate - " + _Lobby);
    if (_Match.LobbyExists && !_Match.IsHost)
    {
      // If the host jumps straight from HostState.Frolic to HostState.PreGameLobby, a client will not get the event
      // that indicates the host is no longer in Frolic state.  OnLobbyData updated will receive the message that the
      // game state is now GameLobbyState.PreGame, while the alert percept is still not visible.
      // Since the host is in a disconnected state, this client needs to be sent back to the home screen.
      // Note that this case does maintain a check before pushing the view controllers.  This check will ensure that
      // the clients will always go back to the Track or CarSelect page if they normally would have transitioned.
      GameLobbyState gameLobbyState = ApplicationServices.GameService.CurrentLobbyData.State;
      // The lobby state is compared with the value saved at the end of the previous update, so a
      // drop to PreGame or earlier sends the client back to the scan start only once.
      if (gameLobbyState != _GameLobbyState && gameLobbyState <= GameLobbyState.Initializing)
      {
        OnScanCanceled(true);
      }

      // A client whose host is back in the lobby leaves this screen.
      if (_Lobby.LobbyData.HostState == HostPreGameLobbyState.InLobby || _Lobby.LobbyData.HostState == HostPreGameLobbyState.LobbyReady)
      {
        if (_AlertView != null)
        {
          _AlertView.DismissAlertView();
        }
        ViewPop();
      }
    }

    // The state is saved after all checks so that the next update can detect a change.
    _GameLobbyState = ApplicationServices.GameService.CurrentLobbyData.State;
  }

  private void OnPreGameStateEvent(PreGameState state)
  {
    DAS.Debug("PlacePlusPush", "OnPreGameStateEvent: " + state);
    switch (state)
    {
      case PreGameState.ScanningTrack:
      case PreGameState.LiningUpCars:
        SetTrackScanPhase(TrackScanPhase.Scanning);
        _ReScanButton.interactable = true;
        _BeginMatchButton.interactable = true;
        break;
      case PreGameState.ReadyForGame:
        if (!_IsPlayingVO)
        {
          Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationVerified);
        }
        SetTrackScanPhase(TrackScanPhase.ReadyForGame);
        break;
    }
  }

  // This will be invoked when a track segment has been scanned.
  private void OnTrackDiscoveredEvent(int[] trackPieceIds, Gen1TrackCode code, bool hasErrors, string trackString)
  {
    bool isGen1 = false;
    if (code != Gen1TrackCode.Invalid)
    {
      isGen1 = true;
      // The Gen1 image comes from the match's previous-track key, not from the code passed in.
      _DiscoveredTrackGen1.SetSpriteFromKey(_Match.PreviousGen1TrackImageKey);
    }

    _DiscoveredTrackGen1.gameObject.SetActive(isGen1);
    _PreviousTrackGen1.gameObject.SetActive(isGen1);
    _PreviousTrack.gameObject.SetActive(!isGen1);
    _WorldViz.SetActive(!isGen1);

    SetTrackScanPhase(TrackScanPhase.Scanning);

    // The jump-piece intro is shown at most once per device, because the pref is saved before the
    // overlay is created.
    if (_Match.IsHost && !hasErrors && !CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.SeenJumpPiece))
    {
      // Trigger the first jump piece scan message, if the track string contins jump pieces
      if (trackString.Contains("J") || trackString.Contains("H"))
      {
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.SeenJumpPiece, 1);
        CyvavioPrefs.Save();

        GameObject jumpMessaging = PrefabLoader.Instance.InstantiatePrefab("Jump_Messaging_VC_OD");
        View jumpMessagingView = jumpMessaging.GetComponent<ViewController>().View;
        SceneDirector.Instance.OverlayViewLayer = jumpMessagingView;
      }
    }

    // Add messaging info if the track string contains jump pieces AND any of the vehicles in a match are Trucks
    if (trackString.Contains("J") || trackString.Contains("H"))
    {
      bool hasMadeTruckPopup = false;
      // This reads Vehicle on every slot, so it expects each slot to have a vehicle here.
      for (int i = 0; i < _Match.Slots.Count; i++)
      {
        if (_Match.Slots[i].Vehicle.IsTruck)
        {
          hasMadeTruckPopup = true;
          break;
        }
      }

      // The trucks popup is shown once per screen instance, tracked by _HasShownNoJumpPopup.
      if (hasMadeTruckPopup && !_HasShownNoJumpPopup)
      {
        List<string> popupInfo = new List<string>();
        PopUp.sInstance.Create<TrucksDontJump_PopUp>(true, popupInfo.ToArray());
        _HasShownNoJumpPopup = true;
      }
    }
  }

  private void OnTrackDiscoveryErrorEvent(TrackDiscoveryErrorMessageType errorCode)
  {
    _SilencePublicAddressSound();

    // Only the local-game host shows scan error alerts, but every peer silences the announcer
    // first.
    if (!_Lobby.LobbyData.IsLocalGame)
    {
      //only local game hosts show errors
      DAS.Debug(this, "Client ignoring OnTrackDiscoveryErrorEvent " + errorCode);
    }
    else
    {
      DAS.Debug(this, "Host received OnTrackDiscoveryErrorEvent - " + errorCode);
      // An Invalid error code only plays the not-verified cue; the game is not reset and no alert
      // is shown.
      if (errorCode == TrackDiscoveryErrorMessageType.Invalid)
      {
        Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationNotVerified);
        return;
      }

      // The game is reset before the alert is shown; the alert's OK button then runs the same path
      // as the cancel button.
      _Lobby.ResetGame();

      string errorCodeString = errorCode.ToString();
      // Lowercases only the first character of the enum name to build the localization key, e.g.
      // "TrackTooShort" becomes "trackTooShort".
      errorCodeString = errorCode.ToString().First().ToString().ToLower() + errorCodeString.Substring(1);
      string errorTitle = "scanTrackScreen.trackScanErrorAlert." + errorCodeString + ".title";
      string errorMessage = "scanTrackScreen.trackScanErrorAlert." + errorCodeString + ".message";
      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }
      _AlertView = AlertView.CreateInstance(errorTitle, errorMessage);
      _AlertView.SetButtonOne("cyvavioButton.ok", OnCancelScanButton);
      _AlertView.ShowAlertView(gameObject);
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationIncomplete);
    }
  }

  #endregion

  //used to check between race_lineup and race_racing if the OnLobbyFailedEvent happens
  private void ReceivedLobbyFailedEvent()
  {
    DAS.Debug("TrackScan_VC", "ReceivedLobbyFailedEvent - " + _Lobby);

    GameLobbyFailedReason failedReason = _Lobby.GetFailedReason();

    if (failedReason != GameLobbyFailedReason.NoReason)
    {
      _Lobby.DestroyGame();

      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }

      // looks like AFK timeouts occur at HostPreGameLobby state which triggers this event
      string errorTitle = "scanTrackScreen.lobbyErrorAlert.title";
      string errorMessage = "scanTrackScreen.lobbyErrorAlert.message";
      if (failedReason == GameLobbyFailedReason.VehicleDisconnected)
      {
        errorMessage = "scanTrackScreen.lobbyError.message";
      }
      else if (failedReason == GameLobbyFailedReason.HostDisconnected)
      {
        errorMessage = "scanTrackScreen.gameEndAlert.hostQuit";
      }
      _AlertView = AlertView.CreateInstance(errorTitle, errorMessage);
      _AlertView.SetButtonOne("cyvavioButton.ok", ViewPop);
      _AlertView.ShowAlertView(gameObject);
    }
  }

  private void OnNativeGamepadNavigateToGameCountdownEvent()
  {
    DAS.Debug("TrackScan_VC", "OnNativeGamepadNavigateToGameCountdownEvent");

    Match match = new Match();
    // Mode 20 segues to a separate countdown target; every other mode uses the default push.
    switch (match.GameModeID)
    {
      case GameType.GAME_DEFINITION_ID_SDK:
        {
          PerformSegueWithIdentifier("Push_Sdk");
        }
        break;
      default:
        {
          PerformSegueWithIdentifier("Push");
        }
        break;
    }
  }

  // Sets the current track scan view
  private void SetTrackScanPhase(TrackScanPhase phase)
  {
    // isPhaseChange is true when the phase is unchanged, so "!isPhaseChange" below means the phase
    // has just changed and runs the entry-only resets.
    bool isPhaseChange = _Phase == phase;
    _Phase = phase;

    // Save the old view so it can be disabled later
    GameObject oldView = _CurrentView;

    // The back button is hidden only while scanning or lining up, and is shown again on every
    // other phase change.
    UpdateBackButtonHidden(phase == TrackScanPhase.LiningUp || phase == TrackScanPhase.Scanning);

    switch (_Phase)
    {
      case TrackScanPhase.Onboarding:
        _CurrentView = _OnboardingBuildCapsule;
        string overlayScene = "onboardingScene_SetupCapsulePrompt";
        if (!SceneDirector.Instance.OverlayDirector.SceneSeenBefore(overlayScene))
        {
          SceneDirector.Instance.OverlayDirector.StartNewScene(overlayScene);
          SceneDirector.Instance.OverlayDirector.SaveSeenScene(overlayScene);
        }
        break;

      case TrackScanPhase.SkipScan:
        _CurrentView = _SkipScan;
        break;

      case TrackScanPhase.ReadyToScan:
        _CurrentView = _InitiateScan;
        // Leaving _PendingScan alone when ReadyToScan is re-entered keeps the buttons locked while
        // a scan request is still outstanding.
        if (!isPhaseChange) // If this is the first time showing the scan page, reset pending scan to false
        {
          _PendingScan = false;
        }

        if (_Lobby.LobbyData.IsLocalGame && !_IsSkippingScan) // The host responsible for saying the track calibration phrase
        {
          _PlayTrackCalibrationSound();
        }

        if (!_Lobby.LobbyData.IsLocalGame)
        {
          // This is a bit odd. In local games, CozmoGame host will wait for the final phrase to finish speaking before setting the game state until
          // the client can move on to the next screen.  This is the same for local vs matchmade games.
          // However, we don't support voice for competitive games yet.  As a result, the client will need to know explicitly from the host that it's
          // ready to move on to the next state so that they don't both transition and crash (or to avoid/eliminate the random chance where the host
          // gets to the Race State before the clients).
          // Ideally, we will move to a system where the host is in complete control of the states here.  A system where all clients can send their states
          // to the host once they're ready and then the host can transition them accordingly will be far more reliable and should scale more.
          ApplicationServices.GameService.SendStartGame();
        }
        break;

      case TrackScanPhase.Scanning:
      case TrackScanPhase.LiningUp:
        // Scanning and LiningUp share one view, so moving between them does not reset the cancel
        // button's alpha.
        if (!isPhaseChange)
        {
          _PendingScan = false;

          // If this scene just started, we need to reset the alpha to 0.
          _CancelScanButton.interactable = true;
          _CancelScanButton.gameObject.SetActive(false);
          _CancelScanButton.GetComponent<CanvasGroup>().alpha = 0f;
        }

        _CurrentView = _TrackScan;
        break;

      case TrackScanPhase.Rescanning:
      case TrackScanPhase.WaitingToScan:
      case TrackScanPhase.ReadyForGame:
        // no view
        break;
    }

    // Phases with no view keep the previous view visible, since _CurrentView is left untouched for
    // them.
    if (oldView != _CurrentView)
    {
      if (oldView != null)
      {
        oldView.SetActive(false);
      }
      // This runs even when _CurrentView is null, so entering a "no view" phase before any view
      // was set would throw here.
      _CurrentView.SetActive(true);
    }

    ITrackScanView newBaseScanView = _CurrentView.GetComponent<ITrackScanView>();
    if (newBaseScanView != null)
    {
      newBaseScanView.SetPhase(phase);
    }

    // Skipping is a one-shot flag: SkipScanOption sets it right before this call, so it suppresses
    // the calibration VO for exactly one ReadyToScan entry.
    _IsSkippingScan = false;
  }

  private void OnBeginMatchButton()
  {
    _BeginMatchButton.interactable = false;
    _ReScanButton.gameObject.SetActive(false);

    // If this is the first time the player is starting a match, we should not queue the speaking cue twice
    // in VO.  Stop the first one instead.
    if (_IsPlayingVO && _hasPlayedMission)
    {
      // A returning player's intro is silenced with no fade, so it does not overlap the next cue.
      Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress, 0);
    }

    ApplicationServices.GameService.HostIsReadyToStartGame();
    // The game id is saved and written right away as the current game.
    CyvavioPrefs.SetString(CyvavioPrefs.Prefs.CurrentGameId, _Lobby.GameId.ToString());
    CyvavioPrefs.Save();
  }

  private void OnBeginScanButton()
  {
    _BeginScanButton.interactable = false;
    StartScanOption(false);
  }

  private void OnCancelScanButton()
  {
    _CancelScanButton.interactable = false;
    DAS.Event("ui.scan.cancel_scan", string.Empty, null);
    _SilencePublicAddressSound();
    _StopScanningSoundEffect();

    CancelScanRequest cancelScanRequest = new CancelScanRequest((res, suc) => OnScanCanceled(suc));
    GameManager.RequestSession.SendRequest(cancelScanRequest);
  }

  private void OnLineUpButton()
  {
    _LineUpButton.interactable = false;
    StartScanOption(true);
  }

  private void OnOnboardingBuiltItButton()
  {
    SceneDirector.Instance.OverlayDirector.SetNextOverlay();
    SetTrackScanPhase(TrackScanPhase.ReadyToScan);
  }

  private void OnRescanButton()
  {
    _ReScanButton.interactable = false;
    _BeginMatchButton.interactable = false;
    _PendingScan = true;

    if (_Phase != TrackScanPhase.Rescanning)
    {
      // Setting _Phase directly instead of calling SetTrackScanPhase keeps the current view on
      // screen while the cancel request is in flight, and makes repeated taps send just one
      // request.
      TrackScanPhase previousPhase = _Phase;
      _Phase = TrackScanPhase.Rescanning;

      _StopScanningSoundEffect();

      CancelScanRequest cancelScanRequest = new CancelScanRequest(
        (res, suc) =>
        {
          if (suc)
          {
            // A successful cancel is followed by a new start-game message, which restarts the scan
            // on the engine side.
            ApplicationServices.GameService.SendStartGame();
          }
          else
          {
            // On failure the buttons are re-enabled and the pending flag cleared, so the user can
            // try again.
            _Phase = previousPhase;
            _ReScanButton.interactable = true;
            _BeginMatchButton.interactable = true;
            _PendingScan = false;
          }
        });

      GameManager.RequestSession.SendRequest(cancelScanRequest);
    }
  }

  private void OnScanNewButton()
  {
    SkipScanOption(false);
  }

  private void OnSkipScanButton()
  {
    SkipScanOption(true);
  }

  // Temporarily disable the back button so that tapping during a track scan doesn't cancel or review it.
  private void UpdateBackButtonHidden(bool hideBackButton)
  {
    // Manually show the hidden back button, if it was hidden current.  This seems to be a bug with the abstract view controller
    // ignoring the canvas group fade when back button hidden, so we will force it to fade in.
    if (!hideBackButton)
    {
      NavigationController.NavigationBar.BackButtonHidden = false;
    }

    CanvasGroup canvas = NavigationController.NavigationBar.BackButton.GetComponent<CanvasGroup>();
    float alpha = hideBackButton ? 0f : 1f;
    // Hiding is committed only after the 0.3 s fade ends; showing is set right away so the fade-in
    // can be seen.
    canvas.DOFade(alpha, 0.3f).OnComplete(() =>
    {
      if (hideBackButton)
      {
        NavigationController.NavigationBar.BackButtonHidden = true;
      }
    });
  }

  // Scan new game or skip scan of an old one
  private void SkipScanOption(bool skip)
  {
    // Reusing a track shows Line Up in place of Begin Scan.
    _LineUpButton.gameObject.SetActive(skip);
    _BeginScanButton.gameObject.SetActive(!skip);
    _IsSkippingScan = skip;

    SetTrackScanPhase(TrackScanPhase.ReadyToScan);
  }

  private void StartScanOption(bool skip)
  {
    // send skip scan request
    ApplicationServices.GameService.SendSkipScanRequest(skip);
    ApplicationServices.GameService.SendStartGame();
    _PendingScan = true;

    UpdateBackButtonHidden(true);

    // stop track scanning sound
    _SilencePublicAddressSound();

    // Mission / Tournament specific logic.
    if (_Match.IsTournament)
    {
      // Grab the two VO parameters for the current mission.
      CommanderType commander = ApplicationServices.GameService.CurrentLobbyData.CurrentMission.Commander;
      EmotionSituation playerSituation = new EmotionSituation(
          EmotionSituationType.AudioSwitchState, commander.GetGameSyncGroup, commander.GetGameSyncState);

      //determine if this is the first time this user is playing a match
      ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
      // A nonzero attempt count with this commander means a returning player, who hears the
      // alternate intro.
      _hasPlayedMission = profile.GetCommanderTournamentAttemptCount(commander.CommanderId) != 0;

      //block back button while announcer cue is playing
      _IsPlayingVO = true;

      // Play the correct VO depending on if the player has played before or not.
      if (!_hasPlayedMission)
      {
        var situations = new[] { playerSituation };

        //hide the buttons until the PostPublicAddressEmotionEvent finishes
        _BeginMatchButton.gameObject.SetActive(false);
        _ReScanButton.gameObject.SetActive(false);
        Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.MatchIntro, false, situations, () => {
          _IsPlayingVO = false;
          //check that references still exist (if 'back' or 'race' button pressed during cue, there's a crash otherwise)
          if (_BeginMatchButton != null && _BeginMatchButton.gameObject != null &&
              _ReScanButton != null && _ReScanButton.gameObject != null)
          {
            //if a track has already been scanned, play the track scanning complete cue
            if (_Phase == TrackScanPhase.ReadyForGame)
            {
              Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationVerified);
            }
            _BeginMatchButton.gameObject.SetActive(true);
            _ReScanButton.gameObject.SetActive(true);
          }
        });

      }
      else
      {
        // Any earned stars count as a win for the result cue.
        var didWin = profile.GetStarsEarned(commander.CommanderId) != 0;
        var gameresultSituation = new EmotionSituation(
          EmotionSituationType.AudioSwitchState, "Game_Result", didWin ? "Player_Win" : "Player_Lose");

        var situations = new[] {playerSituation, gameresultSituation};

        Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.MatchIntro_Alt, false, situations, () => {
          _IsPlayingVO=false;
        });
      }
    }
  }

  private void ShowClientExitAlert()
  {
    // One case for Host, separate case for Client
    if (_AlertView != null)
    {
      _AlertView.DismissAlertView();
    }

    _AlertView = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "carSelect.clientExitMatchAlert.message");
    _AlertView.SetButtonOne("cyvavioButton.confirm", () =>
    {
      // The reference is cleared in both buttons so later dismissals don't touch a closed alert.
      _AlertView = null;
      PerformSegueWithIdentifier("Exit_Home_Pop");
    });
    _AlertView.SetCancelButton("cyvavioButton.cancel", () =>
    {
      _AlertView = null;
    });
    _AlertView.ShowAlertView(gameObject);
  }

  private void PopView(bool showAlert)
  {
    if (showAlert)
    {
      ShowClientExitAlert();
    }
    else
    {
      base.NavigationControllerBackPressed(NavigationController);
    }
  }

  // Called when the cancel scan request has finished.
  private void OnScanCanceled(bool success)
  {
    // On success the flow returns to the ready-to-scan screen in new-scan mode; on failure the
    // rescan and cancel buttons are enabled again.
    if (success)
    {
      _LineUpButton.interactable = true;
      _BeginScanButton.interactable = true;
      SkipScanOption(false);
    }
    else
    {
      _ReScanButton.interactable = true;
      _CancelScanButton.interactable = true;
    }
  }

  public override void NavigationControllerBackPressed(NavigationController navigationController)
  {
    // Back is treated as user-initiated, so a client in a lobby gets a confirm dialog instead of
    // leaving.
    ViewPop(true);
  }

  private void ViewPop()
  {
    ViewPop(false);
  }

  private void ViewPop(bool fromBackButton)
  {
    //If the tween for the back button has been interrupted for whatever reason, and has become disabled, it puts the back button's alpha at the value it was when it was interrupted.
    //At the beginning of a new scene, set the alpha back to 1.
    (NavigationController.NavigationBar.BackButton.GetComponent<CanvasGroup>()).alpha = 1.0f;
    KillOverlay();

    if (_AlertView != null)
    {
      _AlertView.DismissAlertView();
      _AlertView = null;
    }

    // Check for non local games
    if (!_Match.LobbyExists)
    {
      PerformSegueWithIdentifier("Exit_Home_Pop");
    }
    else if (_Match.IsHost)
    {
      _SilencePublicAddressSound();
      _StopScanningSoundEffect();

      // must go back to Car Select in order to exit game properly.
      ApplicationServices.GameService.SendResetGame();
      PerformSegueWithIdentifier("Pop");
    }
    else if (!fromBackButton)
    {
      PerformSegueWithIdentifier("Pop");
    }
    else
    {
      ShowClientExitAlert();
    }
  }

  private void KillOverlay()
  {
    if (SceneDirector.Instance.OverlayDirector.CurrentOverlay != null)
    {
      SceneDirector.Instance.OverlayDirector.KillCurrentScene();
    }
  }
}
