/*
 * Runs the pre-race screen where the track is scanned, or a previous track is reused, and the cars
 * are lined up before a match, for both the host of a local game and a joined client. A private
 * ViewState picks which of six containers is shown, and _UpdateViewState hides them all and
 * re-shows one each time the state changes. The state moves forward through the host's button
 * handlers and through game service and gamepad events, such as track discovered, pre-game state,
 * errors, pause and game end, which RegisterCallbacks attaches. The cancel and rescan paths send a
 * reset, poll the lobby once a second until its state falls back to CollectingData, and then
 * re-enter the scanning states. Public-address voice lines are gated by _IsPlayingVO and
 * _HasPlayedTrackScanningPromptVO so they don't overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.GameService;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class PlacePlusPush_ViewController : ViewController
{
    #region Inspector Variables

    /// <summary>
    /// Renders the track world. _SetWorldVizCameraVisibility turns it on only in the confirming and
    /// lining-up states, and keeps it off whenever a Gen1 track was recognised.
    /// </summary>
    [SerializeField] private Camera _WorldVizCamera;


    // ------------------
    // Build Capsule Prompt
    // ------------------

    [SerializeField] private OverdriveImage _Gen1TrackImage;

    [Space(8)]
    [SerializeField] private GameObject _OnboardingBuildCapsuleContainer;
    [SerializeField] private OverdriveButton _BuiltItButton;

    // ------------------
    // Skip Scan Prompt
    // ------------------

    [Space(8)]
    [SerializeField] private GameObject _SkipScanPromptContainer;
    [SerializeField] private OverdriveImage _ScanNewTrackIconImage;
    [SerializeField] private OverdriveButton _ScanNewTrackButton;
    [SerializeField] private TrackTopologyView _ScannedTrack;
    [SerializeField] private OverdriveImage _PreviousGen1TrackImage;
    [SerializeField] private OverdriveButton _UsePreviousTrackButton;

    // ------------------
    // Confirming Previous Track
    // ------------------

    [Space(8)]
    [SerializeField] private GameObject _ConfirmingTrackContainer;
    [SerializeField] private OverdriveImage _LineUpImage;
    [SerializeField] private Text _LineUpText;
    [SerializeField] private OverdriveButton _StopLineUpButton;

    // ------------------
    // Place + Push Prompt UI
    // ------------------

    [Space(8)]
    [SerializeField] private GameObject _PlacePushPromptContainer;
    [SerializeField] private OverdriveImage _PreferredTrackImage;
    [SerializeField] private OverdriveImage _LeftCarImage;
    [SerializeField] private OverdriveImage _LeftLowCarImage;
    [SerializeField] private OverdriveImage _RightCarImage;
    [SerializeField] private OverdriveImage _RightLowCarImage;
    [SerializeField] private OverdriveButton _ScanTrackButton;
    [SerializeField] private OverdriveButton _LineUpCarsButton;

    // ------------------
    // Lining Up Vehicles UI
    // ------------------

    [Space(8)]
    [SerializeField] private GameObject _LiningUpVehiclesContainer;
    [SerializeField] private OverdriveButton _StopScanButton;
    [SerializeField] private Text _ScanningTrackText;
    [SerializeField] private OverdriveImage _ScanningTrackImage;

    // ------------------
    // Game Ready UI
    // ------------------

    [Space(8)]
    [SerializeField] private GameObject _ReadyToStartContainer;
    [SerializeField] private OverdriveButton _BeginMatchButton;
    [SerializeField] private OverdriveButton _RescanButton;
    [SerializeField] private Text _TrackReadyText;

    #endregion Inspector Variables

    /// <summary>
    /// The current screen step. Handlers and events set it, and _UpdateViewState applies it; each
    /// change needs a call to _UpdateViewState, or the containers stay as they were.
    /// </summary>
    private ViewState _ViewState;

    /// <summary>
    /// Taken from the game service at load and may be null. When it is null, no gamepad events are
    /// registered.
    /// </summary>
    private Gamepad _LocalGamePad;

    /// <summary>
    /// OnLoad replaces this with Context.Lobby, so every later read sees the shared lobby data.
    /// </summary>
    private Lobby _Lobby = new Lobby();

    /// <summary>
    /// The mission current at load. Only its preferred track name is used, to pick the preferred
    /// track image, and a null mission leaves that image as it is.
    /// </summary>
    private MissionData _Mission;

    /// <summary>
    /// True after a track discovery reports a known Gen1 layout. It hides the world camera and
    /// shows the Gen1 image; cancel, rescan and a ScanningTrack pre-game state clear it.
    /// </summary>
    private bool _FoundGen1Track;

    /// <summary>
    /// Set in OnScanTrackButton for tournament games from the commander's attempt count. It decides
    /// which intro plays and whether Begin Match waits for that intro.
    /// </summary>
    private bool _hasPlayedMission;

    /// <summary>
    /// True while a tournament intro is playing. The intro's completion callback clears it, and so
    /// does _SilencePublicAddressSound.
    /// </summary>
    private bool _IsPlayingVO;

    // HACK - Store if we've played the VO in this view
    // Because otherwise we'll keep triggering the event
    // on entering this view multiple times
    private bool _HasPlayedTrackScanningPromptVO = false;

    /// <summary>
    /// Non-null only while the client exit confirmation is on screen. ReceivedLobbyDataUpdate
    /// checks it so that a host returning to the lobby doesn't pop the view from under the open
    /// alert.
    /// </summary>
    private AlertView _LeaveGameAlertView = null;

    private Coroutine _ShowCancelCoroutine;

    #region UIViewController
    /// <summary>
    /// Runs at load: it binds the shared lobby, gamepad and mission, draws the car images, readies
    /// the lobby, hides the controls that clients can't use, and then picks the first ViewState.
    /// Button listeners are added only here.
    /// </summary>
    protected override void OnLoad()
    {
        DAS.Debug ("PlacePlusPush_ViewController", "OnLoad");

        base.OnLoad();

        _Lobby = Context.Lobby;

        DAS.Debug( "PlacePlusPush_ViewController", "Is Game Ready: " + _Lobby.IsGameReadyToStart() );

        _LocalGamePad = ApplicationServices.GameService.LocalGamepad;
        _Mission = MissionData.CurrentMission;

        if (_Mission != null) {
            _PreferredTrackImage.SetSpriteFromKey ("Tracks/" + _Mission.PreferredTrackName);
        }

        VehicleImageSetup ();

        // Called before the host/client split, so both sides mark the lobby ready.
        _Lobby.ReadyForStart();

        // On the host, the stop buttons start hidden and appear later through
        // ShowCancelScanAfterDelay, and the player service is told to stop scanning for guests.
        if( _Lobby.LobbyData.IsLocalGame )
        {
            _StopScanButton.gameObject.SetActive( false );
            _StopLineUpButton.gameObject.SetActive( false );
            ApplicationServices.PlayerService.SendStopScaningForGuests();

            // Raises the host state to GameReady only when it is lower, so a host already at or
            // past GameReady is not moved back.
            if( _Lobby.LobbyData.HostState < HostPreGameLobbyState.GameReady )
            {
                ApplicationServices.GameService.SetHostState( HostPreGameLobbyState.GameReady );
            }
        }
        else
        {
            // On a client, every scan, stop and rescan control is hidden, and progress arrives
            // from the host through events.
            _ScanTrackButton.gameObject.SetActive( false );
            _StopScanButton.gameObject.SetActive( false );
            _StopLineUpButton.gameObject.SetActive( false );
            _RescanButton.gameObject.SetActive( false );
        }

        // The default start for clients, and for hosts with neither an onboarding step nor a
        // previous track.
        _ViewState = ViewState.WaitingToScanTrack;

        if( _Lobby.LobbyData.IsLocalGame )
        {
            // A tournament game during the DrivingTutorial onboarding phase asks for the capsule
            // build first, and this takes precedence over the previous-track prompt.
            if (_Lobby.IsTournamentGame &&
                SceneDirector.Instance.OnboardingDirector.CurrentPhase == OnboardingDirector.OnboardingPhase.DrivingTutorial) {
                _ViewState = ViewState.BuildCapsule;
            }
            else if (_IsPreviousTrackAvailable()) {
                // An Invalid Gen1 code means the previous track is drawn from the stored track
                // string; any other code shows the matching Gen1 picture instead.
                if (ApplicationServices.GameService.PreviousGen1TrackCode == BaseStation.Gen1TrackCode.Invalid) {
                    _ScannedTrack.gameObject.SetActive (true);
                    _PreviousGen1TrackImage.gameObject.SetActive (false);
                    _ScannedTrack.SetTrackString (ApplicationServices.GameService.PreviousTrackString);
                } else {
                    _ScannedTrack.gameObject.SetActive (false);
                    _PreviousGen1TrackImage.gameObject.SetActive (true);

                    string spriteKey = GetGen1TrackSpriteKey (ApplicationServices.GameService.PreviousGen1TrackCode);
                    // GetGen1TrackSpriteKey returns null for codes it doesn't map, and a null key
                    // leaves the image's current sprite in place.
                    if (!string.IsNullOrEmpty (spriteKey)) {
                        _PreviousGen1TrackImage.SetSpriteFromKey (spriteKey);
                    }
                }

                _ViewState = ViewState.SkipScanPrompt;
            }
        }

        _BuiltItButton.onClick.AddListener(OnBuiltItButton);
        _ScanNewTrackButton.onClick.AddListener(OnScanNewTrackButton);
        _UsePreviousTrackButton.onClick.AddListener(OnUsePreviousTrackButton);
        _LineUpCarsButton.onClick.AddListener( OnLineUpCarsButton );
        _StopLineUpButton.onClick.AddListener( OnStopLineUpButton );
        _ScanTrackButton.onClick.AddListener( OnScanTrackButton );
        _StopScanButton.onClick.AddListener( OnStopScanButton );
        _RescanButton.onClick.AddListener( OnRescanButton );
        _BeginMatchButton.onClick.AddListener( OnBeginMatchButton );
    }

    /// <summary>
    /// Locks the shared player list for the scan and, outside tournament games, turns the mutator
    /// panel off. When no overlay is running, the calibration line plays from _UpdateViewState on
    /// entering WaitingToScanTrack instead.
    /// </summary>
    protected override void DidTransitionIn()
    {
        base.DidTransitionIn ();

        var hasOverlay = ( SceneDirector.Instance.OverlayDirector.CurrentOverlay != null );

        // We add this listener to trigger audio after the overlay scene
        // is complete to avoid overlapping VO sounds.
        // If we didn't have an overlay, we won't receive the event.
        if (hasOverlay) {
            SceneDirector.Instance.OverlayDirector.SceneEnded += TrackCalibrationMessage;
        }

        // Turns off profile taps, removals, cell scaling and the add-player button, then reloads
        // the list so it reflects those settings.
        PlayerListController_ViewController playerListController = SceneDirector.Instance.PlayerListController;
        playerListController.SetInteractableProfileButtons (false);
        playerListController.SetCanRemovePlayers(false);
        playerListController.SetScaleCellsOnSelect (false);
        playerListController.ShowAddPlayerButton (false);
        playerListController.ReloadPlayerList();

        if (!Context.Lobby.IsTournamentGame) {
            playerListController._gameModePanel.SetMutatorPanelState (GameMode_Panel.GameModePanelMutatorState.Inactive);
        }
    }

    /// <summary>
    /// Dismisses a still-open client exit alert so that it doesn't remain after the view leaves.
    /// </summary>
    protected override void WillTransitionOut()
    {
        base.WillTransitionOut ();

        if (_LeaveGameAlertView != null)
        {
            _LeaveGameAlertView.DismissAlertView();
            _LeaveGameAlertView = null;
        }
    }

    /// <summary>
    /// Maps a Gen1 track code to its sprite key; for example, Bottleneck gives
    /// "Tracks/Gen1_Track02". Invalid and any unlisted code give null. OnTrackDiscoveredEvent uses
    /// the same keys inline.
    /// </summary>
    private string GetGen1TrackSpriteKey( BaseStation.Gen1TrackCode code )
    {
        string key = null;

        switch (code) {
        case BaseStation.Gen1TrackCode.Invalid:
            break;
        case BaseStation.Gen1TrackCode.Oval:
            key = "Tracks/Gen1_Track01";
            break;
        case BaseStation.Gen1TrackCode.Bottleneck:
            key = "Tracks/Gen1_Track02";
            break;
        case BaseStation.Gen1TrackCode.CrossRoads:
            key = "Tracks/Gen1_Track03";
            break;
        }

        return key;
    }

    /// <summary>
    /// Passes true so that a client is asked to confirm leaving; a host resets and pops directly.
    /// </summary>
    public override void NavigationControllerBackPressed( NavigationController navigationController )
    {
        ViewPop( true );
    }
    #endregion UIViewController

    /// <summary>
    /// The SceneEnded handler attached in DidTransitionIn. It removes itself first so it runs once
    /// per overlay, and only the host plays the calibration line.
    /// </summary>
    private void TrackCalibrationMessage(){
        SceneDirector.Instance.OverlayDirector.SceneEnded -= TrackCalibrationMessage;

        if (_Lobby.LobbyData.IsLocalGame){
            _PlayTrackCalibrationSound ();
        }

    }

    #region State Management

    /// <summary>
    /// Service events are registered for every view, and gamepad events only when a local gamepad
    /// was found at load. UnregisterCallbacks must mirror this list, or handlers stay attached
    /// after the view goes.
    /// </summary>
    protected override void RegisterCallbacks()
    {
        base.RegisterCallbacks();

        ApplicationServices.GameService.OnLobbyFailedEvent += ReceivedLobbyFailedEvent;
        ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceivedLobbyDataUpdate;
        ApplicationServices.GameService.OnPreGameStateEvent += OnPreGameStateEvent;
        ApplicationServices.GameService.OnTrackDiscoveredEvent += OnTrackDiscoveredEvent;
        ApplicationServices.GameService.OnTrackDiscoveryErrorEvent += OnTrackDiscoveryErrorEvent;

        if( _LocalGamePad != null )
        {
            _LocalGamePad.OnUserPromptGameStartEvent += OnUserPromptGameStartEvent;
            _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent += OnNativeGamepadNavigateToGameCountdownEvent;
            _LocalGamePad.OnGamePauseEvent += OnGamePauseEvent;
            _LocalGamePad.OnGameEndEvent += OnGameEndEvent;
        }
    }

    protected override void UnregisterCallbacks()
    {
        base.UnregisterCallbacks();

        ApplicationServices.GameService.OnLobbyFailedEvent -= ReceivedLobbyFailedEvent;
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceivedLobbyDataUpdate;
        ApplicationServices.GameService.OnPreGameStateEvent -= OnPreGameStateEvent;
        ApplicationServices.GameService.OnTrackDiscoveredEvent -= OnTrackDiscoveredEvent;
        ApplicationServices.GameService.OnTrackDiscoveryErrorEvent -= OnTrackDiscoveryErrorEvent;

        if( _LocalGamePad != null )
        {
            _LocalGamePad.OnUserPromptGameStartEvent -= OnUserPromptGameStartEvent;
            _LocalGamePad.OnNativeGamepadNavigateToGameCountdownEvent -= OnNativeGamepadNavigateToGameCountdownEvent;
            _LocalGamePad.OnGamePauseEvent -= OnGamePauseEvent;
            _LocalGamePad.OnGameEndEvent -= OnGameEndEvent;
        }

        // Also drops the deferred calibration handler in case the overlay never ended. The
        // HasInstance check covers teardown, when SceneDirector may already be gone.
        if (SceneDirector.HasInstance &&
            SceneDirector.Instance.OverlayDirector != null) {
            SceneDirector.Instance.OverlayDirector.SceneEnded -= TrackCalibrationMessage;
        }
    }

    /// <summary>
    /// Applies the first state that OnLoad picked.
    /// </summary>
    protected override void ViewDidLoad()
    {
        base.ViewDidLoad();

        _UpdateViewState();
    }

    /// <summary>
    /// A request to show is overridden whenever a Gen1 track was found. For example,
    /// LiningUpVehicles asks for true, but with _FoundGen1Track set the camera stays off and the
    /// Gen1 image is shown instead.
    /// </summary>
    private void _SetWorldVizCameraVisibility( bool visible )
    {
        if( _FoundGen1Track )
        {
            visible = false;
        }

        _WorldVizCamera.gameObject.SetActive( visible );
    }

    /// <summary>
    /// Applies _ViewState: it logs the state, hides all six containers, refreshes the host's scan
    /// buttons, and then shows the state's container with its host or client variant and camera
    /// setting. The back button is hidden only in ConfirmingPreviousTrack and LiningUpVehicles. On
    /// every call in WaitingToScanTrack, a client resends the start request.
    /// </summary>
    private void _UpdateViewState()
    {
        DAS.Event("ui.scan.view_state", string.Format("{0}", _ViewState));

        var shouldHideBackButton = false;

        _OnboardingBuildCapsuleContainer.SetActive(false);
        _SkipScanPromptContainer.SetActive(false);
        _ConfirmingTrackContainer.SetActive(false);
        _PlacePushPromptContainer.SetActive( false );
        _LiningUpVehiclesContainer.SetActive( false );
        _ReadyToStartContainer.SetActive( false );

        // Interactability is recomputed on every pass, before the state-specific code shows or
        // hides those buttons.
        _UpdateButtonStates();

        switch( _ViewState )
        {
        case ViewState.BuildCapsule:
            _OnboardingBuildCapsuleContainer.SetActive(true);
            _SetWorldVizCameraVisibility(false);
            break;
        case ViewState.SkipScanPrompt:
            _SkipScanPromptContainer.SetActive(true);
            _SetWorldVizCameraVisibility(false);
            break;
        // After the previous track is chosen, the host gets Line Up Cars in place of Scan Track.
        case ViewState.WaitingToConfirmPreviousTrack:
            _PlacePushPromptContainer.SetActive( true );
            if( _Lobby.LobbyData.IsLocalGame )
            {
                _ScanTrackButton.gameObject.SetActive( false );
                _LineUpCarsButton.gameObject.SetActive( true );
            }
            else
            {
                _ScanTrackButton.gameObject.SetActive( false );
                _LineUpCarsButton.gameObject.SetActive( false );
            }
            _SetWorldVizCameraVisibility( false );
            break;
        case ViewState.ConfirmingPreviousTrack:

            _ConfirmingTrackContainer.SetActive (true);
            if (_Lobby.LobbyData.IsLocalGame) {
                _LineUpText.gameObject.SetActive (true);
                _LineUpImage.gameObject.SetActive (true);
            } else {
                _LineUpText.gameObject.SetActive (false);
                _LineUpImage.gameObject.SetActive (false);
            }
            _SetWorldVizCameraVisibility( true );
            shouldHideBackButton = true;
            break;
        case ViewState.WaitingToScanTrack:
            _PlacePushPromptContainer.SetActive( true );
            if( _Lobby.LobbyData.IsLocalGame )
            {
                _ScanTrackButton.gameObject.SetActive( true );
                _LineUpCarsButton.gameObject.SetActive( false );
            }
            else
            {
                _ScanTrackButton.gameObject.SetActive( false );
                _LineUpCarsButton.gameObject.SetActive( false );
            }
            _SetWorldVizCameraVisibility( false );
            // this is required when requesting a new track while in onboarding
            if (!_Lobby.LobbyData.IsLocalGame) {
               ApplicationServices.GameService.SendStartGame ();
            }
            break;
        case ViewState.LiningUpVehicles:
            _LiningUpVehiclesContainer.SetActive( true );
            if( _Lobby.LobbyData.IsLocalGame )
            {
                _ScanningTrackText.gameObject.SetActive( true );
                _ScanningTrackImage.gameObject.SetActive( true );
            }
            else
            {
                _ScanningTrackText.gameObject.SetActive( false );
                _ScanningTrackImage.gameObject.SetActive( false );
            }
            _SetWorldVizCameraVisibility( true );
            shouldHideBackButton = true;
            break;
        case ViewState.ReadyToStartGame:
            // While an overlay scene is running, the ready UI is held back and this method is
            // attached to SceneEnded so it reruns when the overlay finishes. That later pass
            // removes the handler and shows the ready container.
            if( SceneDirector.Instance.OverlayDirector.CurrentOverlay != null )
            {
                SceneDirector.Instance.OverlayDirector.SceneEnded += _UpdateViewState;
            }
            else
            {
                SceneDirector.Instance.OverlayDirector.SceneEnded -= _UpdateViewState;
                _ReadyToStartContainer.SetActive( true );
                EventManager.Instance.TS_End();

                _TrackReadyText.text = Localization.Get( "scanTrackScreen.scanComplete" );
                _UpdateBeginMatchButton();                
            }
            break;
        }

        // Runs after the switch so the prompt line follows the state's UI;
        // _PlayTrackCalibrationSound limits it to one play.
        if (_ViewState == ViewState.WaitingToScanTrack) {
            _PlayTrackCalibrationSound ();
        }

        // Either the controller or its bar can be null, so both are checked before the flag is
        // set.
        if( NavigationController != null && NavigationController.NavigationBar != null )
        {
            NavigationController.NavigationBar.BackButtonHidden = shouldHideBackButton;
        }
    }

    /// <summary>
    /// Posts the track-calibration line at most once per view instance and never while an intro is
    /// playing. A call skipped because an intro was playing leaves the flag unset, so a later call
    /// can still play the line.
    /// </summary>
    private void _PlayTrackCalibrationSound()
    {
        // Don't play VO on top of game ready VO
        // Don't play when the skip_scan VO is on the screen.
        if (!_IsPlayingVO && !_HasPlayedTrackScanningPromptVO) {
            _HasPlayedTrackScanningPromptVO = true;
            ApplicationServices.EmotionService.PostPublicAddressEmotionEvent (PublicAddressEmotionEvent.TrackCalibration);
        }
    }

    /// <summary>
    /// Silences the public-address character and clears _IsPlayingVO, which lets
    /// _UpdateBeginMatchButton show its buttons again.
    /// </summary>
    private void _SilencePublicAddressSound()
    {
        ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
        _IsPlayingVO = false;
    }

    /// <summary>
    /// True only when the game service holds a previous track. OnLoad uses this to offer the
    /// skip-scan prompt.
    /// </summary>
    private bool _IsPreviousTrackAvailable()
    {
        return (_ShouldShowSkipScan() &&
                ApplicationServices.GameService.PreviousTrackAvailable);
    }

    private bool _ShouldShowSkipScan()
    {
        return true;
    }

    private void _StopScanningSoundEffect()
    {
        #pragma warning disable 665 // This payload is a NoOp in non iOS/Android platforms
            Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Stop__Sfx__Trackcalibratingloopend);
        #pragma warning restore 665
    }

    /// <summary>
    /// Host only. Scan Track and Line Up Cars are enabled only when the lobby is in CollectingData,
    /// holds at least the game type's MinPlayers in its slots, and every slotted car is Connected
    /// with the bit of value 4 clear in its battery-state byte. For example, two slotted players
    /// with MinPlayers 2 enable both buttons, but one of those cars not being Connected disables
    /// both.
    /// </summary>
    private void _UpdateButtonStates()
    {
        if( _Lobby.LobbyData.IsLocalGame )
        {
            var interactable = true;

            if( _Lobby.LobbyData.State != GameLobbyState.CollectingData )
            {
                interactable = false;
            }
            else if( _Lobby.LobbyData.SlotPlayers.Count < _Lobby.GetGameType().MinPlayers )
            {
                interactable = false;
            }

            // The car check runs even when interactable is already false, and it stops at the
            // first car that disables the buttons.
            foreach( var carData in _Lobby.LobbyData.SlotPlayers.Values )
            {
                var batteryLow = ( ( (byte)carData.BatteryState & 4 ) != 0 );
                var carDisconnected = ( carData.ConnectionState != ConnectionState.Connected );

                if( batteryLow || carDisconnected )
                {
                    interactable = false;
                    break;
                }
            }

            _ScanTrackButton.interactable = interactable;
            _LineUpCarsButton.interactable = interactable;
        }
    }

    /// <summary>
    /// Shows Begin Match and Rescan together for the host, except while a first-time match intro
    /// plays. With _IsPlayingVO true and _hasPlayedMission false, they stay hidden until the
    /// intro's callback calls this again; with _hasPlayedMission true, they appear at once. Clients
    /// never see them.
    /// </summary>
    private void _UpdateBeginMatchButton()
    {
        // Can happen if the incoming callbacks occur after the view is destroyed (on quit)
        if( _BeginMatchButton == null )
        {
            DAS.Warn("PlacePlusPush_ViewController", "Callback running after view destroyed");
            return;
        }

        var shouldShowBeginMatchButton = false;

        if (_Lobby.LobbyData.IsLocalGame && !(_IsPlayingVO && !_hasPlayedMission) ) {
            shouldShowBeginMatchButton = true;
        }

        // Re-enables Begin Match after HandleRescan or OnBeginMatchButton disabled it.
        _BeginMatchButton.interactable = true;
        _BeginMatchButton.gameObject.SetActive( shouldShowBeginMatchButton );
        _RescanButton.gameObject.SetActive( shouldShowBeginMatchButton );
    }
    #endregion

    #region View Management

    /// <summary>
    /// Assigns each slotted player, in slot order, to one of four car images: left, right, lower
    /// left, lower right. Players past the fourth fall to the default and are drawn into the left
    /// image again. The second loop hides the parents of the images no player used; for example,
    /// two players leave both lower images hidden.
    /// </summary>
    private void VehicleImageSetup()
    {
        int numCarsUsed = 0;
        foreach (var kvp in _Lobby.SlotPlayers) {
            GamePlayerData player = kvp.Value;
            OverdriveImage carImage;

            switch ( numCarsUsed ) {
            case 0: 
                carImage= _LeftCarImage;
                break;
            case 1: 
                carImage= _RightCarImage;
                break;
            case 2: 
                carImage= _LeftLowCarImage;
                break;
            case 3: 
                carImage= _RightLowCarImage;
                break;
            default:
                carImage= _LeftCarImage;
                break;
            }
            numCarsUsed++;

            if (player.Vehicle != null) {
                if (carImage != null) {                                          

                    // Builds a small, left-facing image key from the vehicle's model id.
                    carImage.SetSpriteFromKey( MetaGameServices.GetVehicleImageResourceKey( player.Vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small ) );                       
                }

            } else {
                if (carImage != null) {
                    DAS.Warn ("PlacePlusPush_ViewController.VehicleImageSetup", "No vehicle data for your vehicle image");
                }
            }
        }

        // turns off the unused car image
        for (; numCarsUsed < 4; numCarsUsed++) {

            switch (numCarsUsed) {
            case 0: 
                _LeftCarImage.transform.parent.gameObject.SetActive (false);
                break;
            case 1: 
                _RightCarImage.transform.parent.gameObject.SetActive (false);
                break;
            case 2: 
                _LeftLowCarImage.transform.parent.gameObject.SetActive (false);
                break;
            case 3: 
                _RightLowCarImage.transform.parent.gameObject.SetActive (false);
                break;
            default:
                _LeftCarImage.transform.parent.gameObject.SetActive (false);
                break;
            }
        }
    }

    /// <summary>
    /// Acts only on a failed reason other than NoReason. It destroys the game and shows an alert
    /// whose OK calls ViewPop(). VehicleDisconnected and HostDisconnected swap in their own
    /// messages, and every other reason keeps the generic one.
    /// </summary>
    private void ReceivedLobbyFailedEvent()
    {
        DAS.Debug( "PlacePlusPush_ViewController", "ReceivedLobbyFailedEvent - " + _Lobby );

        var reason = _Lobby.GetFailedReason();

        if( reason != GameLobbyFailedReason.NoReason )
        {
            _Lobby.DestroyGame();

            var titleKey = "scanTrackScreen.lobbyErrorAlert.title";
            var messageKey = "scanTrackScreen.lobbyErrorAlert.message";

            if( reason == GameLobbyFailedReason.VehicleDisconnected )
            {
                messageKey = "scanTrackScreen.lobbyError.message";
            }
            else if( reason == GameLobbyFailedReason.HostDisconnected )
            {
                messageKey = "scanTrackScreen.gameEndAlert.hostQuit";
            }

            AlertView alertView = AlertView.CreateInstance( titleKey, messageKey );
            alertView.SetButtonOne( "cyvavioButton.ok", ViewPop );
            alertView.ShowAlertView( gameObject );
        }
    }

    /// <summary>
    /// Ignored once the lobby no longer exists. The host only re-evaluates its buttons. A client
    /// pops when the host is back at InLobby and no exit alert is open; otherwise it redraws the
    /// current state.
    /// </summary>
    private void ReceivedLobbyDataUpdate()
    {
        DAS.Debug( "PlacePlusPush_ViewController", "ReceivedLobbyUpdate - " + _Lobby );

        if( _Lobby.DoesLobbyExist )
        {
            if( _Lobby.LobbyData.IsLocalGame )
            {
                _UpdateButtonStates();
            }
            else
            {
                // server has exited early
                if( _Lobby.LobbyData.HostState == HostPreGameLobbyState.InLobby && _LeaveGameAlertView == null )
                {
                    ViewPop();
                }
                else
                {
                    _UpdateViewState();
                }
            }
        }
    }

    /// <summary>
    /// The host's line-up cancel. It stops the loop sound, hides the stop button and asks for a
    /// reset, then polls each second until the lobby state is at or below CollectingData before
    /// returning to WaitingToScanTrack. The logged count is the number of one-second waits: a reset
    /// that finishes after 2.5 s logs 3, and a lobby already at CollectingData logs 0.
    /// </summary>
    private IEnumerator HandleCancelLineup()
    {
        DAS.Event("ui.scan.cancel_lineup", string.Empty);
        _StopScanningSoundEffect();
        _StopLineUpButton.gameObject.SetActive( false );
        ApplicationServices.GameService.SendResetGame();
        var count = 0;
        while( _Lobby.LobbyData.State > GameLobbyState.CollectingData )
        {
            ++count;
            yield return new WaitForSeconds( 1.0f );
        }
        DAS.Event("ui.scan.wait_for_cancel_lineup", string.Format("{0}", count));

        _ViewState = ViewState.WaitingToScanTrack;

        _UpdateViewState();
    }

    /// <summary>
    /// The same reset-and-wait flow as HandleCancelLineup, for the scan stop button; the OK button
    /// of track error alerts also runs it.
    /// </summary>
    private IEnumerator HandleCancelScan()
    {
        DAS.Event("ui.scan.cancel_scan", string.Empty);
        _StopScanningSoundEffect();
        _StopScanButton.gameObject.SetActive( false );
        ApplicationServices.GameService.SendResetGame();
        var count = 0;
        while( _Lobby.LobbyData.State > GameLobbyState.CollectingData )
        {
            ++count;
            yield return new WaitForSeconds( 1.0f );
        }
        DAS.Event("ui.scan.wait_for_cancel_scan", string.Format("{0}", count));

        _ViewState = ViewState.WaitingToScanTrack;

        _UpdateViewState();
    }

    /// <summary>
    /// Resets and waits like the cancel paths, then goes straight to LiningUpVehicles, schedules
    /// the stop buttons for 3 s later and sends a new start. The view switches to lining up before
    /// the start request goes out.
    /// </summary>
    private IEnumerator HandleRescan()
    {
        DAS.Event("ui.scan.rescan", string.Empty);
        _StopScanningSoundEffect();
        _BeginMatchButton.interactable = false;
        _RescanButton.gameObject.SetActive( false );
        ApplicationServices.GameService.SendResetGame();
        var count = 0;
        while( _Lobby.LobbyData.State > GameLobbyState.CollectingData )
        {
            ++count;
            yield return new WaitForSeconds( 1.0f );
        }
        DAS.Event("ui.scan.wait_for_rescan", string.Format("{0}", count));

        _ViewState = ViewState.LiningUpVehicles;

        _UpdateViewState();

        _ShowCancelCoroutine = StartCoroutine( ShowCancelScanAfterDelay( 3.0f ) );

        ApplicationServices.GameService.SendStartGame();
    }

    /// <summary>
    /// Hides both stop buttons, then shows them again after delay seconds; every caller passes 3.
    /// </summary>
    IEnumerator ShowCancelScanAfterDelay( float delay )
    {
        _StopScanButton.gameObject.SetActive( false );
        _StopLineUpButton.gameObject.SetActive( false );
        yield return new WaitForSeconds( delay );
        _StopScanButton.gameObject.SetActive( true );
        _StopLineUpButton.gameObject.SetActive( true );
    }

    /// <summary>
    /// Confirms the onboarding capsule: the overlay director moves to its next overlay, and the
    /// view goes on to the scan prompt.
    /// </summary>
    private void OnBuiltItButton()
    {
        _ViewState = ViewState.WaitingToScanTrack;

        SceneDirector.Instance.OverlayDirector.SetNextOverlay();

        _UpdateViewState();
    }

    /// <summary>
    /// Declines the previous track by sending a skip-scan request of false, then shows the scan
    /// prompt.
    /// </summary>
    private void OnScanNewTrackButton()
    {
        ApplicationServices.GameService.SendSkipScanRequest(false);

        _ViewState = ViewState.WaitingToScanTrack;

        _UpdateViewState();
    }

    /// <summary>
    /// Accepts the previous track with a skip-scan request of true; the view then waits for the
    /// host to press Line Up Cars.
    /// </summary>
    private void OnUsePreviousTrackButton()
    {
        ApplicationServices.GameService.SendSkipScanRequest(true);

        _ViewState = ViewState.WaitingToConfirmPreviousTrack;

        _UpdateViewState();
    }

    /// <summary>
    /// Sends the start request and disables the button until _UpdateButtonStates next enables it. A
    /// track discovery or a LiningUpCars state then moves the view to ConfirmingPreviousTrack.
    /// </summary>
    private void OnLineUpCarsButton()
    {
        ApplicationServices.GameService.SendStartGame();
        _LineUpCarsButton.interactable = false;
        _ShowCancelCoroutine = StartCoroutine( ShowCancelScanAfterDelay( 3.0f ) );
    }

    /// <summary>
    /// Cancels the line-up: it silences the voice line and the loop sound, clears the Gen1 result,
    /// then runs HandleCancelLineup, which stops the loop sound again before its reset.
    /// </summary>
    private void OnStopLineUpButton()
    {
        _SilencePublicAddressSound();

        _StopScanningSoundEffect();
        _FoundGen1Track = false;
        _Gen1TrackImage.gameObject.SetActive( false );

        StartCoroutine( HandleCancelLineup() );
    }

    /// <summary>
    /// Starts the host's scan: it disables the button, schedules the stop buttons, sends a
    /// skip-scan request of false followed by the start request, and hides back. In a tournament
    /// game with a commander, the match intro starts at the same time, and _IsPlayingVO holds back
    /// the ready line until the intro ends.
    /// </summary>
    private void OnScanTrackButton()
    {
        _ScanTrackButton.interactable = false;
        _ShowCancelCoroutine = StartCoroutine( ShowCancelScanAfterDelay( 3.0f ) );
        ApplicationServices.GameService.SendSkipScanRequest(false);
        ApplicationServices.GameService.SendStartGame();

        if( NavigationController != null && NavigationController.NavigationBar != null )
        {
            NavigationController.NavigationBar.BackButtonHidden = true;
        }

        if (_Lobby.IsTournamentGame &&
            ApplicationServices.GameService.CurrentLobbyData != null &&
            ApplicationServices.GameService.CurrentLobbyData.CurrentMission != null &&
            ApplicationServices.GameService.CurrentLobbyData.CurrentMission.Commander != null) {

            CommanderType commander = ApplicationServices.GameService.CurrentLobbyData.CurrentMission.Commander;
            EmotionSituation situation =
                new EmotionSituation (EmotionSituationType.AudioSwitchState, commander.GetGameSyncGroup, commander.GetGameSyncState);

            ProfileData profileData = ApplicationServices.ProfileService.GetLocalProfile();
            // A commander with at least one recorded tournament attempt counts as already played,
            // which selects the alternate intro below.
            _hasPlayedMission = profileData.GetCommanderTournamentAttemptCount (commander.CommanderId) > 0;                       
            _IsPlayingVO = true;

            // On a first attempt, the intro's callback posts the verified line if the track became
            // ready meanwhile, because OnPreGameStateEvent skipped that line while the intro
            // played, and then shows Begin Match.
            if (!_hasPlayedMission) {
                EmotionSituation[] situations = new EmotionSituation[] {situation};

                ApplicationServices.EmotionService.PostPublicAddressEmotionEvent (
                    PublicAddressEmotionEvent.MatchIntro, false, situations,
                     
                     () => {
                         _IsPlayingVO = false;

                         if (_ViewState == ViewState.ReadyToStartGame) {
                             ApplicationServices.EmotionService.PostPublicAddressEmotionEvent (PublicAddressEmotionEvent.TrackCalibrationVerified);
                         }

                         _UpdateBeginMatchButton ();                         
                     });

            } else {

                // For returning players, stars earned set the Game_Result switch: more than zero
                // picks Player_Win, and zero picks Player_Lose.
                bool won = profileData.GetStarsEarned (commander.CommanderId) > 0;
                EmotionSituation situation2 =
                    new EmotionSituation (EmotionSituationType.AudioSwitchState, "Game_Result", won ? "Player_Win" : "Player_Lose");

                EmotionSituation[] situations = new EmotionSituation[] {situation,situation2};
                ApplicationServices.EmotionService.PostPublicAddressEmotionEvent (
                    PublicAddressEmotionEvent.MatchIntro_Alt, false, situations,
                    () => {
                        _IsPlayingVO = false;

                    });
            }

        }
    }

    /// <summary>
    /// Cancels the scan: it silences the voice line, clears the Gen1 result, then runs
    /// HandleCancelScan, which stops the loop sound and resets.
    /// </summary>
    private void OnStopScanButton()
    {
        _SilencePublicAddressSound();

        _FoundGen1Track = false;
        _Gen1TrackImage.gameObject.SetActive( false );

        StartCoroutine( HandleCancelScan() );
    }

    /// <summary>
    /// Clears the Gen1 result before the reset, so the world camera can show again for the next
    /// discovery, then runs HandleRescan.
    /// </summary>
    private void OnRescanButton()
    {
        _FoundGen1Track = false;
        _Gen1TrackImage.gameObject.SetActive( false );

        StartCoroutine( HandleRescan() );
    }

    /// <summary>
    /// The host's match start. It hides the world camera and blocks a second press, and when a
    /// returning player's alternate intro is still playing, it silences that line first. The
    /// lobby's game id is then saved to prefs.
    /// </summary>
    private void OnBeginMatchButton()
    {
        _SetWorldVizCameraVisibility( false );
        _BeginMatchButton.interactable = false;
        _RescanButton.gameObject.SetActive( false );

        if (_IsPlayingVO && _hasPlayedMission) {
            // Stop the game ready VO since the match intro plays after.
            ApplicationServices.EmotionService.PostSilenceCharacterEvent(CharacterEmotionType.PublicAddress);
        }

        ApplicationServices.GameService.HostIsReadyToStartGame();

        CyvavioPrefs.SetString( CyvavioPrefs.Prefs.CurrentGameId, _Lobby.GameId.ToString() );
        CyvavioPrefs.Save();
    }

    #endregion

    #region Bridge Callbacks

    /// <summary>
    /// Handles a scanned track. It records whether the track is a known Gen1 layout, swaps the Gen1
    /// picture for the drawn topology, stores the track string on the lobby, shows the host's
    /// one-time jump message, and then advances the waiting states. A code not listed in the switch
    /// leaves _FoundGen1Track at its earlier value.
    /// </summary>
    private void OnTrackDiscoveredEvent( int[] trackPieceIds, BaseStation.Gen1TrackCode gen1code, bool trackHasErrors, string trackString )
    {
        DAS.Debug("PlacePlusPush_ViewController", "OnTrackDiscoveredEvent - Code " + gen1code + " Errors " + trackHasErrors + " String " + trackString);

        switch( gen1code )
        {
        case BaseStation.Gen1TrackCode.Invalid:
            _FoundGen1Track = false;
            _Gen1TrackImage.gameObject.SetActive( false );
            break;
        case BaseStation.Gen1TrackCode.Oval:
            _FoundGen1Track = true;
            _Gen1TrackImage.SetSpriteFromKey( "Tracks/Gen1_Track01" );
            break;
        case BaseStation.Gen1TrackCode.Bottleneck:
            _FoundGen1Track = true;
            _Gen1TrackImage.SetSpriteFromKey( "Tracks/Gen1_Track02" );
            break;
        case BaseStation.Gen1TrackCode.CrossRoads:
            _FoundGen1Track = true;
            _Gen1TrackImage.SetSpriteFromKey( "Tracks/Gen1_Track03" );
            break;
        }

        // With a Gen1 track found, both Gen1 images are shown, the topology view is hidden and the
        // world camera is off; otherwise the reverse holds.
        _Gen1TrackImage.gameObject.SetActive( _FoundGen1Track );
        _PreviousGen1TrackImage.gameObject.SetActive( _FoundGen1Track );
        _ScannedTrack.gameObject.SetActive(!_FoundGen1Track);

        _SetWorldVizCameraVisibility( !_FoundGen1Track );

        // Stored on the shared lobby before any state change.
        _Lobby.TrackString = trackString;

        if( _Lobby.LobbyData.IsLocalGame )
        {
            // Requires an error-free track whose string contains "J" and an unset SeenJumpPiece
            // pref. The pref is set and saved before the message opens, so the message appears
            // only once.
            if( trackHasErrors == false && CyvavioPrefs.HasKey( CyvavioPrefs.Prefs.SeenJumpPiece ) == false && trackString.Contains( "J" ) )
            {
                CyvavioPrefs.SetInt( CyvavioPrefs.Prefs.SeenJumpPiece, 1 );
                CyvavioPrefs.Save();

                var ui = PrefabLoader.Instance.InstantiatePrefab("Jump_Messaging_VC_OD");
                var jumpMessaging = ui.GetComponent<ViewController>();
                var view = jumpMessaging.View;

                // The prefab's view becomes the scene's overlay layer.
                SceneDirector.Instance.OverlayViewLayer = view;
            }
        }

        // Only the two waiting states advance; a discovery in any other state just refreshes the
        // view.
        if( _ViewState == ViewState.WaitingToScanTrack )
        {
            _ViewState = ViewState.LiningUpVehicles;
        }
        else if( _ViewState == ViewState.WaitingToConfirmPreviousTrack )
        {
            _ViewState = ViewState.ConfirmingPreviousTrack;
        }

        _UpdateViewState();
    }

    /// <summary>
    /// Silences the voice line on every device, then lets only the host act. NoError posts the
    /// not-verified line and returns without a reset. Any other code resets the lobby, maps the
    /// error to localized alert keys, and shows an alert whose OK runs HandleCancelScan; the three
    /// power-zone errors share one message, and unmapped codes use the generic one.
    /// </summary>
    private void OnTrackDiscoveryErrorEvent( BaseStation.TrackDiscoveryErrorMessageType errorCode )
    {
        _SilencePublicAddressSound();

        if( _Lobby.LobbyData.IsLocalGame == false )
        {
            DAS.Debug( "PlacePlusPush_ViewController", "Client ignoring OnTrackDiscoveryErrorEvent " + errorCode );
            return;
        }

        DAS.Debug( "PlacePlusPush_ViewController", "Host received OnTrackDiscoveryErrorEvent - " + errorCode );

        if( errorCode == BaseStation.TrackDiscoveryErrorMessageType.NoError )
        {
            ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationNotVerified);
            return;
        }

        _Lobby.ResetGame();

        var titleKey = string.Empty;
        var messageKey = string.Empty;

        switch( errorCode )
        {
        case BaseStation.TrackDiscoveryErrorMessageType.JumpPieceWrongDirection:
            titleKey = "scanTrackScreen.trackScanErrorAlert.jumpPieceWrongDirection.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.jumpPieceWrongDirection.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.MoreThanOneStartPiece:
            titleKey = "scanTrackScreen.trackScanErrorAlert.moreThanOneStartPiece.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.moreThanOneStartPiece.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.NoStartPiece:
            titleKey = "scanTrackScreen.trackScanErrorAlert.noStartPiece.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.noStartPiece.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.UnconnectedIntersectionBranches:
            titleKey = "scanTrackScreen.trackScanErrorAlert.unconnectedIntersectionBranches.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.unconnectedIntersectionBranches.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedVinylTrack:
            titleKey = "scanTrackScreen.trackScanErrorAlert.noTournamentVinylTrack.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.noTournamentVinylTrack.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedIntersection:
            titleKey = "scanTrackScreen.trackScanErrorAlert.noOnboardingIntersection.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.noOnboardingIntersection.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedPowerZoneFoxtrot:
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedPowerZoneCombat:
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedPowerZoneDriving:
            titleKey = "scanTrackScreen.trackScanErrorAlert.noPowerZone.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.noPowerZone.message";
            break;
        case BaseStation.TrackDiscoveryErrorMessageType.GameModeUnsupportedJump:
            titleKey = "scanTrackScreen.trackScanErrorAlert.noOnboardingJumpPiece.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.noOnboardingJumpPiece.message";
            break;
        default:
            titleKey = "scanTrackScreen.trackScanErrorAlert.genericFail.title";
            messageKey = "scanTrackScreen.trackScanErrorAlert.genericFail.message";
            break;
        }

        AlertView alertView = AlertView.CreateInstance( titleKey, messageKey );
        alertView.SetButtonOne( "cyvavioButton.ok", () =>
            {
                StartCoroutine( HandleCancelScan() );
            });
        alertView.ShowAlertView( gameObject );

        ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TrackCalibrationIncomplete);
    }

    /// <summary>
    /// Acknowledges the gamepad's start prompt and hides back. Only a client still waiting to scan
    /// sends start and moves to LiningUpVehicles; the host reaches that state through its own
    /// buttons and pre-game events.
    /// </summary>
    private void OnUserPromptGameStartEvent()
    {
        DAS.Debug( "PlacePlusPush_ViewController", "OnUserPromptGameStartEvent" );

        ApplicationServices.GameService.UserRespondedOK();

        if( NavigationController != null && NavigationController.NavigationBar != null )
        {
            NavigationController.NavigationBar.BackButtonHidden = true;
        }

        // Car will be scanning now, so we're in the LiningUpVehicles state
        if( _Lobby.LobbyData.IsLocalGame == false && _ViewState == ViewState.WaitingToScanTrack )
        {
            ApplicationServices.GameService.SendStartGame();

            _ViewState = ViewState.LiningUpVehicles;

            _UpdateViewState();
        }
    }

    /// <summary>
    /// The native gamepad has moved on to the countdown, so the view follows with the Push segue.
    /// </summary>
    private void OnNativeGamepadNavigateToGameCountdownEvent()
    {
        DAS.Debug( "PlacePlusPush_ViewController", "OnNativeGamepadNavigateToGameCountdownEvent" );

        ViewPush();
    }

    /// <summary>
    /// Maps base-station pre-game states to view states. The host advances only from expected
    /// states; for example, ScanningTrack moves WaitingToScanTrack or ReadyToStartGame to
    /// LiningUpVehicles but leaves the previous-track states alone, while a client follows every
    /// event. ReadyForGame always goes to ReadyToStartGame and posts the verified line unless an
    /// intro is playing, and every event ends with a view refresh.
    /// </summary>
    private void OnPreGameStateEvent( BaseStation.PreGameState state )
    {
        DAS.Debug("PlacePlusPush", "OnPreGameStateEvent: "+state);

        switch( state )
        {
        case BaseStation.PreGameState.ScanningTrack:
            // A new car disconnected or reconnected and restarted scanning
            _FoundGen1Track = false;
            _Gen1TrackImage.gameObject.SetActive( false );

            if( _Lobby.LobbyData.IsLocalGame )
            {
                if( _ViewState == ViewState.WaitingToScanTrack || _ViewState == ViewState.ReadyToStartGame )
                {
                    _ViewState = ViewState.LiningUpVehicles;
                }
            }
            else
            {
                _ViewState = ViewState.LiningUpVehicles;
            }
            break;
        case BaseStation.PreGameState.LiningUpCars:
            if( _Lobby.LobbyData.IsLocalGame )
            {
                if( _ViewState == ViewState.WaitingToConfirmPreviousTrack )
                {
                    _ViewState = ViewState.ConfirmingPreviousTrack;
                }
            }
            else
            {
                _ViewState = ViewState.ConfirmingPreviousTrack;
            }
            break;
        case BaseStation.PreGameState.ReadyForGame:
            _ViewState = ViewState.ReadyToStartGame;

            if (!_IsPlayingVO) {
                ApplicationServices.EmotionService.PostPublicAddressEmotionEvent (PublicAddressEmotionEvent.TrackCalibrationVerified);
            }
            break;
        }

        _UpdateViewState();
    }

    /// <summary>
    /// Handles only user and vehicle disconnect pauses. The game is destroyed, the alert names the
    /// player found from the pause originator id cast to a byte, OK pops the view, and any overlay
    /// is killed at once. Every other pause state is ignored.
    /// </summary>
    private void OnGamePauseEvent()
    {
        DAS.Debug( "PlacePlusPush_ViewController", "OnGamePauseEvent" );

        var handled = true;
        string titleKey = null;
        string message = null;

        switch( _LocalGamePad.PauseData.pauseState )
        {
        case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateUserDisconnected:
            titleKey = "scanTrackScreen.gamePauseAlert.userDisconnected.title";
            message = string.Format( Localization.Get("scanTrackScreen.gamePauseAlert.userDisconnected.message"), ApplicationServices.PlayerService.GetPlayerName( (byte)_LocalGamePad.PauseData.originatorId ) );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateVehicleDisconnected:
        case Cyvavio.DriveEngine.ExternalInterface.GamePauseState.GamePauseStateAIVehicleDisconnected:
            titleKey = "scanTrackScreen.gamePauseAlert.vehicleDisconnected.title";
            message = string.Format( Localization.Get("scanTrackScreen.gamePauseAlert.vehicleDisconnected.message"), ApplicationServices.PlayerService.GetPlayerName( (byte)_LocalGamePad.PauseData.originatorId ) );
            break;
        default:
            handled = false;
            break;
        }

        if( handled )
        {
            _Lobby.DestroyGame();

            AlertView alertView = AlertView.CreateInstance( titleKey, message );
            alertView.SetButtonOne( "cyvavioButton.ok",() => { ViewPop();});
            alertView.ShowAlertView( gameObject );
            KillOverlay();
        }
    }

    /// <summary>
    /// Each handled end state destroys the game and shows an alert whose OK pops the view; unlisted
    /// end states are ignored. Both vehicle disconnect states share one title and message, and here
    /// message holds a localization key rather than formatted text.
    /// </summary>
    private void OnGameEndEvent()
    {
        DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "GameEnd Event Recieved" );

        var handled = true;
        var titleKey = string.Empty;
        var message = string.Empty;

        switch( _LocalGamePad.GameEndState )
        {
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateCrashed:
            titleKey = "scanTrackScreen.gameEndAlert.gameCrashed.title";
            message = "scanTrackScreen.gameEndAlert.gameCrashed.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "Game Crashed" );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateServerVehicleDisconnected:
            titleKey = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
            message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "User Disconnected" );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateServerDeviceDisconnected:
            titleKey = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
            message = "scanTrackScreen.gameEndAlert.hostQuit.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "User Disconnected" );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateUserVehicleDisconnected:
            titleKey = "scanTrackScreen.gameEndAlert.vehicleDisconnected.title";
            message = "scanTrackScreen.gameEndAlert.vehicleDisconnected.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "User Disconnected" );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateUserDeviceDisconnected:
            titleKey = "scanTrackScreen.gameEndAlert.playerDisconnected.title";
            message = "scanTrackScreen.gameEndAlert.playerDisconnected.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "User Disconnected" );
            break;
        case Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateEmptyTeam:
            titleKey = "scanTrackScreen.gameEndAlert.notEnoughPlayers.title";
            message = "scanTrackScreen.gameEndAlert.notEnoughPlayers.message";
            DAS.Debug( "PlacePlusPush_ViewController.OnGameEndEvent", "Team empty" );
            break;
        default:
            handled = false;
            break;
        }

        if( handled )
        {
            _Lobby.DestroyGame();

            AlertView alertView = AlertView.CreateInstance( titleKey, message );
            alertView.SetButtonOne( "cyvavioButton.ok",() => { ViewPop();});
            alertView.ShowAlertView( gameObject );
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// The client exit confirmation opened by the back button. Confirm leaves for home. Cancel
    /// clears the alert and pops only when the host is at or below InLobby; otherwise the client
    /// stays on this view.
    /// </summary>
    private void ShowClientExitAlert()
    {
        _LeaveGameAlertView = AlertView.CreateInstance( "carSelect.clientExitMatchAlert.title", "carSelect.clientExitMatchAlert.message" );
        _LeaveGameAlertView.SetButtonOne( "cyvavioButton.confirm", () =>
            {
                _LeaveGameAlertView = null;
                PerformSegueWithIdentifier( "Exit_Home_Pop" );
            } );
        _LeaveGameAlertView.SetCancelButton( "cyvavioButton.cancel", () =>
            {
                _LeaveGameAlertView = null;

                if( _Lobby.LobbyData.HostState <= HostPreGameLobbyState.InLobby )
                {
                    ViewPop();
                }
            } );
        _LeaveGameAlertView.ShowAlertView( gameObject );
    }

    /// <summary>
    /// The pop used by alerts and events. It passes false, so a client is never asked to confirm.
    /// </summary>
    void ViewPop()
    {
        ViewPop( false );
    }

    /// <summary>
    /// First kills any overlay and dismisses an open exit alert. With no lobby, it exits to home; a
    /// host silences the voice line, resets the game and pops; a client pops, or is asked to
    /// confirm when the call comes from the back button.
    /// </summary>
    void ViewPop( bool fromBackButton )
    {
        KillOverlay();

        if( _LeaveGameAlertView != null )
        {
            _LeaveGameAlertView.DismissAlertView();
            _LeaveGameAlertView = null;
        }

        // With no lobby left, the screen exits to home instead of a plain pop.
        if( _Lobby.DoesLobbyExist == false )
        {
            PerformSegueWithIdentifier( "Exit_Home_Pop" );
        }
        else if( _Lobby.LobbyData.IsLocalGame )
        {
            // A leaving host silences the voice line and resets the lobby before the pop.
            ApplicationServices.EmotionService.PostSilenceCharacterEvent( CharacterEmotionType.PublicAddress );
            ApplicationServices.GameService.SendResetGame();
            PerformSegueWithIdentifier( "Pop" );
        }
        else 
        {
            if (fromBackButton) {
                ShowClientExitAlert ();
            } else {
                PerformSegueWithIdentifier ("Pop");
            }

        }

    }

    void ViewPush()
    {
        PerformSegueWithIdentifier("Push");
    }

    /// <summary>
    /// Detaches the pending ready-state refresh before ending the overlay scene, so that refresh is
    /// no longer attached to the scene.
    /// </summary>
    void KillOverlay()
    {
        if( SceneDirector.Instance.OverlayDirector.CurrentOverlay != null )
        {
            SceneDirector.Instance.OverlayDirector.SceneEnded -= _UpdateViewState;
            SceneDirector.Instance.OverlayDirector.KillCurrentScene();
        }
    }

    #endregion

    /// <summary>
    /// The steps of the screen. BuildCapsule leads to WaitingToScanTrack, and SkipScanPrompt leads
    /// either there or to WaitingToConfirmPreviousTrack. These continue to LiningUpVehicles or
    /// ConfirmingPreviousTrack, and both reach ReadyToStartGame; cancels return to
    /// WaitingToScanTrack.
    /// </summary>
    private enum ViewState
    {
        BuildCapsule,
        SkipScanPrompt,
        WaitingToConfirmPreviousTrack,
        ConfirmingPreviousTrack,
        WaitingToScanTrack,
        LiningUpVehicles,
        ReadyToStartGame,
    }
}
