/*
 * Drives the lobby's vehicle selection screen. It lists discovered vehicles, lets the selected
 * player claim or release one, auto-assigns vehicles to commander slots and runs firmware updates.
 * It also decides when the host may continue or a client may mark itself ready. Lobby, vehicle
 * pool and firmware events mostly just mark the UI dirty; Update then runs _UpdateUI, which
 * rebuilds a ViewPhaseStateFlag set from every slot player and takes the host or the client path.
 * Three dictionaries keyed by vehicle UuId hold in-flight connections, disconnections and firmware
 * updates, and the connect, disconnect and update methods check them first. Discovery and the
 * popup coroutines start in the transition-in hooks and stop in WillTransitionOut, and
 * UnregisterCallbacks undoes RegisterCallbacks and also detaches every observed vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio.Core.Utilities;

public class VehicleSelect_ViewController  : ViewController
{
    /// <summary>
    /// Assigned in the inspector. Its label and click behaviour are set in OnLoad, and
    /// _UpdateUI_Host or _UpdateUI_Client decides whether it is shown.
    /// </summary>
    [SerializeField]
    private OverdriveButton _NextButton;
    [SerializeField]
    private ListView _VehicleListView;
    [SerializeField]
    private OverdriveButton _TeamPlayToggle;
    [SerializeField]
    private OverdriveImage _TeamPlayCheckmark;
    /// <summary>
    /// Presented as a modal when the game mode panel's mutators button is clicked; see
    /// ShowMutatorModal.
    /// </summary>
    [SerializeField]
    private GameObject _mutatorModalPrefab;
    /// <summary>
    /// Shows the waiting or instruction text whenever _NextButton is hidden, and is hidden when the
    /// button is shown.
    /// </summary>
    [SerializeField]
    private OverdriveText _StatusLabel;

    /// <summary>
    /// Delay in seconds before the single Bluetooth check in DisplayBluetoothRequiredPopup.
    /// </summary>
    private static float POPUP_BLUETOOTH_REQUIRED_DELAY_SECS = 1f;
    /// <summary>
    /// Seconds between the checks made by DisplayGen1VehiclePopup.
    /// </summary>
    private static float POPUP_CHECK_INTERVAL_SECS = 3f;
    /// <summary>
    /// Seconds that _InitialVO waits before choosing which voice line to post.
    /// </summary>
    private static float INITIAL_VO_DELAY_SECS = 3f;

    /// <summary>
    /// The one alert currently shown, if any. Each Show*Alert method dismisses it before creating a
    /// new one, and the cancel callbacks set it back to null.
    /// </summary>
    private AlertView _AlertView;
    private PlayerListController_ViewController _PlayerForegroundVC;
    private Lobby _Lobby;
    /// <summary>
    /// Starts true so that the first Update call runs _UpdateUI. Handlers set it again through
    /// SetUIDirty, and the update paths set it directly when they want to be run again on the next
    /// frame.
    /// </summary>
    private bool _UIDirty = true;
    /// <summary>
    /// Vehicles whose firmware events this controller has subscribed to. UnregisterCallbacks walks
    /// this list to detach them and then empties it.
    /// </summary>
    private List<Vehicle> _ObservedVehicles = new List<Vehicle>();

    /// <summary>
    /// Flags are combined with bitwise OR, so one value can say several things at once about the
    /// lobby, such as all humans connected, AI still connecting and firmware current. The composite
    /// members are sums of disjoint bits, so + gives the same result as |.
    /// </summary>
    [System.Flags]
    public enum ViewPhaseStateFlag
    {
        None            = 0x0,

        RCConnecting    = 0x2,
        RCConnected     = 0x4,
        RCReady         = 0x8,
        AIConnecting    = 0x10,
        AIConnected     = 0x20,
        /// <summary>
        /// 0x4 + 0x20 = 0x24, meaning every non-commander and every commander slot is connected.
        /// </summary>
        AllConnected    = RCConnected + AIConnected,
        AnyUpdating     = 0x40,
        AllUpdated      = 0x80,

        /// <summary>
        /// 0x4 + 0x20 + 0x8 + 0x80 = 0xAC. _UpdateUI_Host needs all four bits before it considers
        /// showing the continue button.
        /// </summary>
        AllReady        = RCConnected + AIConnected + RCReady + AllUpdated,
    }

    /// <summary>
    /// Result of the last _DetermineCurrentViewPhaseState call. _UpdateUI compares the new value
    /// against the old one to detect the first pass after None.
    /// </summary>
    private ViewPhaseStateFlag _CurrentViewPhaseState;
    private LobbyVehiclePool _VehiclePool;
    /// <summary>
    /// Maps a vehicle UuId to the GamePlayerId it is being connected to. The entry is added in
    /// _ConnectVehicleToPlayer and removed by _HandleVehicleChanged once the vehicle leaves
    /// Connecting, or when its player is removed.
    /// </summary>
    private Dictionary<ulong, byte> _PendingConnections = new Dictionary<ulong, byte>();
    /// <summary>
    /// Maps a vehicle UuId to the GamePlayerId being disconnected. The entry is added in
    /// _DisconnectVehicleForPlayer and removed in _DisconnectComplete.
    /// </summary>
    private Dictionary<ulong, byte> _PendingDisconnections = new Dictionary<ulong, byte>();
    /// <summary>
    /// Maps a vehicle UuId to the GamePlayerId for whom a firmware update was started. The entry is
    /// removed in OnFirmwareComplete.
    /// </summary>
    private Dictionary<ulong, byte> _PendingFirmwareUpdates = new Dictionary<ulong, byte>();
    /// <summary>
    /// Commanders with an automatic connection already requested, so _SelectVehicleForCommander
    /// does not pick a second vehicle for them. The list is emptied only when a non-commander
    /// connection is started.
    /// </summary>
    private List<GamePlayerData> _ConnectingCommanders = new List<GamePlayerData>();
    /// <summary>
    /// While true, _UpdateUI hides the navigation back button. It is set when an update starts or
    /// reports progress, and recomputed in OnFirmwareComplete.
    /// </summary>
    private bool _IsUpdatingFirmware = false;

    private bool _StartInitialVOTimmer;
    private bool _HasPlayedInitalVO;
    /// <summary>
    /// Slot player count seen by the last lobby data update. A change triggers
    /// _PlayerVehicleUpdateVO. It starts at 0, so the first update with any players also triggers
    /// it.
    /// </summary>
    private int _LastKnownPlayerCount;

    private bool _DidShowBluetoothRequiredPrompt = false;
    private Coroutine _BluetoothPopupCoroutine;
    private Coroutine _Gen1PopupCoroutine;

    /// <summary>
    /// True only when every bit of testMask is present in flags. For example, flags 0x2C with mask
    /// AllConnected (0x24) gives true, while flags 0x04 with the same mask gives false because the
    /// AI bit 0x20 is missing.
    /// </summary>
    private bool IsFlagSet(ViewPhaseStateFlag flags, ViewPhaseStateFlag testMask)
    {
        return (flags & testMask) == testMask;
    }

    protected override void OnLoad()
    {
        base.OnLoad ();
        // The lobby is cached once here and reused by every later handler. Most of them
        // dereference it without a null check.
        _Lobby = Context.Lobby;
        
        var pool = global::Cyvavio.Models.VehiclePool.CreateVehiclePool();
        // Wraps a new model pool with the lobby, so the vehicle-to-player lookups used throughout
        // this class go through the lobby's slots.
        _VehiclePool = new Cyvavio.DriveEngine.LobbyVehiclePool(pool, _Lobby);
        
        // Set "ready button" text based on lobby type
        var lobbyMode = _Lobby.Mode;
        if (lobbyMode == Lobby.LobbyMode.Client)
        {
            _NextButton.TextLabel = "#carSelect.readyButton";
        }
        else
        {
            _NextButton.TextLabel = "#cyvavioButton.continue";
        }
        
        // lobbyMode is captured when the view loads. A client press marks the client LobbyReady
        // and forces a UI refresh, so the button is swapped for the guest text. A host press
        // pushes the next screen. Any other mode does nothing.
        _NextButton.onClick.AddListener(() =>
                                        {
                                            if (lobbyMode == Lobby.LobbyMode.Client)
                                            {
                                                ApplicationServices.GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady);
                                                SetUIDirty();
                                            }
                                            else if (lobbyMode == Lobby.LobbyMode.Host)
                                            {
                                                ViewPush();
                                            }
                                        });
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Hidden until _UpdateUI decides the host or client can proceed.
        _NextButton.gameObject.SetActive(false);

        // Pull in handle to global player list
        _PlayerForegroundVC = SceneDirector.Instance.PlayerListController;

        // enable toggle on host but not tournament
        _TeamPlayToggle.gameObject.SetActive(_Lobby.LobbyData != null && !_Lobby.IsTournamentGame && _Lobby.LobbyData.LocalPlayer.IsHost());

        // The team toggle listener is attached only when the lobby exists at enable time. The
        // checkmark starts out mirroring the lobby's current team selection flag.
        if(_Lobby.DoesLobbyExist)
        {
            _TeamPlayCheckmark.gameObject.SetActive(_Lobby.LobbyData.IsTeamSelectionEnabled);

            // IsTeamSelectionEnabled still holds the old value inside this handler, so the new
            // state is its negation. It is used both for the analytics event and for the checkmark
            // before the change is sent to the game service.
            _TeamPlayToggle.onClick.AddListener(() =>
            {
                SetUIDirty();

                // log new state
                DAS.Event("lobby.open_play.toggle_teams_available", string.Format("{0}", !_Lobby.LobbyData.IsTeamSelectionEnabled));

                // activate checkmark based on new state
                _TeamPlayCheckmark.gameObject.SetActive( !_Lobby.LobbyData.IsTeamSelectionEnabled );

                // Turning teams on splits the slot players by their enumeration order. With 5
                // players, numPlayers/2 is 2, so the first two get team 0 and the remaining three
                // get team 1.
                if(!_Lobby.LobbyData.IsTeamSelectionEnabled)
                {
                    List<PlayerTeam> listTeamDoubles = new List<PlayerTeam>();

                    int numPlayers = _Lobby.SlotPlayers.Count;

                    // assign teams
                    int count = 0;

                    foreach (GamePlayerData player in _Lobby.SlotPlayers.Values)
                    {
                        listTeamDoubles.Add( new PlayerTeam(player.GamePlayerId, (byte)((count < numPlayers/2)? 0 : 1)));
                        count++;
                    }

                    _PlayerForegroundVC.isSplitListView = true;
                    ApplicationServices.GameService.SendEnableTeams(listTeamDoubles);
                    
                }
                else
                {
                    _PlayerForegroundVC.isSplitListView = false;
                    ApplicationServices.GameService.SendDisableTeams();
                }

            });
        }

        // The info and switch buttons in the vehicle cells route back to this controller.
        // OnDisable removes both handlers again.
        _VehicleListView.GetComponent<VehicleSelect_VehicleCellBinding>().OnInfoButton += OnInfoButton;
        _VehicleListView.GetComponent<VehicleSelect_VehicleCellBinding>().OnSwitchButton += OnSwitchButton;

        _PlayerForegroundVC.ShowAddPlayerButton(true);
    }

    protected override void OnDisable ()
    {
        base.OnDisable ();
        _VehicleListView.GetComponent<VehicleSelect_VehicleCellBinding>().OnInfoButton -= OnInfoButton;
        _VehicleListView.GetComponent<VehicleSelect_VehicleCellBinding>().OnSwitchButton -= OnSwitchButton;

    }
    
    protected override void WillTransitionOut()
    {
        base.WillTransitionOut();
        // The player list controller is shared, so the mutators listener added in DidTransitionIn
        // is removed here before the view leaves.
        _PlayerForegroundVC._gameModePanel.MutatorsButton.onClick.RemoveListener(ShowMutatorModal);
        _VehiclePool.StopDiscoveringVehicles();
        // Both popup coroutines loop with waits, so they are stopped here so that they cannot show
        // a modal after the view has gone.
        if (_BluetoothPopupCoroutine != null)
                   StopCoroutine(_BluetoothPopupCoroutine);
        if (_Gen1PopupCoroutine != null)
                   StopCoroutine(_Gen1PopupCoroutine);
        if (null != _AlertView)
        {
            _AlertView.DismissAlertView();
            _AlertView = null;
        }
    }

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        // With automatic updates off, the list changes only through the UpdateVehicleList calls in
        // this controller, which happen on pool or vehicle change events.
        VehicleListDataSource.AutoUpdateVehicles = false;
        _VehiclePool.StartDiscoveringVehicles();
        NavigationController.NavigationBar.BackButtonHidden = false;
    }

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();

        // Make sure we are not in the game state.
        ApplicationServices.GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.InLobby);

        // If local player exists and is connected, force transition back to lobby if they are in connected state
        if (_Lobby.LocalPlayer != null && ((int)_Lobby.LocalPlayer.ClientLobbyState) < ((int)Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby))
        {
            ApplicationServices.GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby);
        }

        if (_VehicleListView != null)
        {
            // The data source must be given the pool before UpdateVehicleList, because that call
            // reads from it.
            VehicleListDataSource.VehiclePool = _VehiclePool;
            UpdateVehicleList();
        }

		if (_VehicleListView != null)
		{
			_VehicleListView.IsHorizontalScrollDirection = true;
		}

        // Update Player List
        if (_PlayerForegroundVC != null)
        {
            _PlayerForegroundVC.OnPlayerListEvent += ReceivedPlayerCellEvent;
			_PlayerForegroundVC.SetCanRemovePlayers (false);
			_PlayerForegroundVC.SetInteractableProfileButtons (true);
            _PlayerForegroundVC.SetScaleCellsOnSelect(true);
			_PlayerForegroundVC.showEmptySlots = false;
			// The list is split into two columns exactly when the lobby has team selection
			// enabled. The analytics "$group" global follows the same flag.
			_PlayerForegroundVC.isSplitListView = _Lobby.LobbyData.IsTeamSelectionEnabled;

            if(_Lobby.LobbyData.IsTeamSelectionEnabled)
            {
                DAS.SetGlobal("$group", string.Format("{0}", _Lobby.LocalPlayer.PlayerTeam.TeamId));
            }
            else
            {
                DAS.SetGlobal("$group", string.Empty);
            }

            _PlayerForegroundVC.ReloadPlayerList();
            // Selects the local player, so vehicle taps in _ReceivedDidSelectVehicleCell apply to
            // that player unless another cell is selected.
            _PlayerForegroundVC.SelectSelf();
        }

        if (_VehicleListView != null && _VehicleListView.CellBinding != null)
        {
            var cellBinding = (VehicleSelect_VehicleCellBinding)_VehicleListView.CellBinding;
            cellBinding.DidSelectVehicleCell += _ReceivedDidSelectVehicleCell;

            // With 3 or fewer vehicles the horizontal list is centred; with more it starts at the
            // leading edge so that it can scroll.
            if (_VehicleListView.DataSource.NumberOfItems(0) <= 3)
            {
                _VehicleListView.ListAlignment = ListView.ContentViewAlignment.Middle;
            }
            else
            {
                _VehicleListView.ListAlignment = ListView.ContentViewAlignment.Beginning;
            }
        }

        SetUIDirty();

        // Listen for vehicle firmware updates
        foreach (Vehicle v in _VehiclePool.AvailableVehicles())
        {
            StartObservingVehicle(v);
        }

        if (!Context.Lobby.IsTournamentGame)
        {
            _PlayerForegroundVC._gameModePanel.SetMutatorPanelState(GameMode_Panel.GameModePanelMutatorState.Full);
            // The shared player list's button outlives this controller, so the listener is
            // removed again in WillTransitionOut.
            _PlayerForegroundVC._gameModePanel.MutatorsButton.onClick.AddListener(ShowMutatorModal);
        }

        // network: do not show bluetooth warning to clients. Host informs them if needed.
        _BluetoothPopupCoroutine = StartCoroutine(DisplayBluetoothRequiredPopup());
        _Gen1PopupCoroutine = StartCoroutine(DisplayGen1VehiclePopup());
    }

    /// <summary>
    /// Each subscription here has a matching removal in UnregisterCallbacks.
    /// </summary>
    protected override void RegisterCallbacks()
    {
        ApplicationServices.GameService.OnGameLobbyDataUpdated += _ReceivedGameLobbyDataUpdated;
        _VehiclePool.ContentsChangedEvent += _HandleVehiclePoolContentsChanged;
        _VehiclePool.VehicleChangedEvent += _HandleVehicleChanged;
    }

    protected override void UnregisterCallbacks()
    {
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= _ReceivedGameLobbyDataUpdated;
        _VehiclePool.ContentsChangedEvent -= _HandleVehiclePoolContentsChanged;
        _VehiclePool.VehicleChangedEvent -= _HandleVehicleChanged;

        if (_PlayerForegroundVC != null)
        {
            _PlayerForegroundVC.OnPlayerListEvent -= ReceivedPlayerCellEvent;
        }

        if (_VehicleListView != null && _VehicleListView.CellBinding != null)
        {
            var cellBinding = (VehicleSelect_VehicleCellBinding)_VehicleListView.CellBinding;
            cellBinding.DidSelectVehicleCell -= _ReceivedDidSelectVehicleCell;
        }

        // Detaches every vehicle this controller subscribed to and then empties the list. Without
        // emptying it, StartObservingVehicle would skip those vehicles on the next transition in.
        for (int i = 0; i < _ObservedVehicles.Count; i++)
        {
            var v = _ObservedVehicles[i];
            v.FirmwareUpdateEvent -= _OnFirmwareProgress;
            v.OnFirmwareComplete -= OnFirmwareComplete;
        }
        _ObservedVehicles.Clear();
    }

    /// <summary>
    /// Opens the garage detail screen for the tapped vehicle. The new storyboard shares this list's
    /// data source and receives the vehicle's UuId. Nothing happens when there is no navigation
    /// controller.
    /// </summary>
    private void OnInfoButton(global::Cyvavio.Models.Vehicle vehicle)
    {
        if (null != NavigationController)
        {
            var dataSource = _VehicleListView.DataSource as LobbyVehicleDataSource;
            var viewControllerObject = PrefabLoader.Instance.InstantiatePrefab("Garage_VehicleSelect_Storyboard_OD");
            var vc = viewControllerObject.GetComponent<ViewController>();
            var storyboard = viewControllerObject.GetComponent<Garage_VehicleSelect_Storyboard>();
            storyboard.VehicleDataSource = dataSource;
            storyboard.VehicleId = vehicle.UuId;

            if (vc != null)
            {
                NavigationController.PushViewController(vc, SegueAnimationTransition.AnimationType.Fade, 0.3f);
            }
        }
    }

    private void ViewPush()
    {
        // Moves on to the next screen. It is used by the host's continue button and by
        // _ReceivedGameLobbyDataUpdated when the host reaches GameReady.
        PerformSegueWithIdentifier("Push");
    }
    
    /// <summary>
    /// Asks a client to confirm leaving the match. Confirming calls the base class back handler
    /// directly, so this controller's override, which would show the alert again, is skipped.
    /// </summary>
    private void ShowClientExitAlert(NavigationController navigationController)
    {
        if (null != _AlertView)
        {
            _AlertView.DismissAlertView();
            _AlertView = null;
        }

        _AlertView = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "carSelect.clientExitMatchAlert.message");
        _AlertView.SetButtonOne("cyvavioButton.confirm", delegate()
                                {
                                    // Kill the currently running scene so that GameService.OnClientDisconnected is not called (unwanted).
                                    if (SceneDirector.HasInstance)
                                      SceneDirector.Instance.KillCurrentScene();
                                    if (!Context.Lobby.IsTournamentGame)
                                    {
                                        _PlayerForegroundVC._gameModePanel.SetMutatorPanelState(GameMode_Panel.GameModePanelMutatorState.Inactive);
                                    }
                                    // Calls the base class directly, not this class's override.
                                    base.NavigationControllerBackPressed(navigationController);
                                });
        _AlertView.SetCancelButton("cyvavioButton.cancel", delegate()
                              {
                                 // Only the reference is cleared; leaving the match is done by the
                                 // confirm button alone.
                                 _AlertView = null;
                              });
        _AlertView.ShowAlertView(this.gameObject);

    }

    /// <summary>
    /// A client must confirm through an alert before leaving. The host leaves at once, after the
    /// mutator panel is set inactive (except in tournaments).
    /// </summary>
    public override void NavigationControllerBackPressed(NavigationController navigationController)
    {
        var lobbyMode = _Lobby.Mode;
        if (lobbyMode == Lobby.LobbyMode.Client)
        {
            ShowClientExitAlert(navigationController);
        }
        else
        {
            if (!Context.Lobby.IsTournamentGame)
            {
                _PlayerForegroundVC._gameModePanel.SetMutatorPanelState(GameMode_Panel.GameModePanelMutatorState.Inactive);
            }
            base.NavigationControllerBackPressed(navigationController);
        }
    }

    /// <summary>
    /// Runs _UpdateUI at most once per frame, however many events marked the UI dirty since the
    /// last frame. The flag is cleared before the call so that _UpdateUI can set it again to ask
    /// for another pass.
    /// </summary>
    private void Update()
    {
        if (_UIDirty)
        {
            _UIDirty = false;
            _UpdateUI();
        }
    }

    /// <summary>
    /// Stored as an int preference that is saved on every set: 0 means not yet shown, and any other
    /// value means shown.
    /// </summary>
    private bool DidShowTournamentGen1VehicleModal
    {
        get
        {
            int shownGen = CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.ShownTournamentGen1Vehicles, 0);
            return (shownGen != 0);
        }
        set
        {
            if(value)
                CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.ShownTournamentGen1Vehicles, 1);
            else
                CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.ShownTournamentGen1Vehicles, 0);
            CyvavioPrefs.Save();
        }
    }

    /// <summary>
    /// Every POPUP_CHECK_INTERVAL_SECS seconds, until the modal has been recorded as shown, checks
    /// for a tournament lobby with no overlay playing. It counts pool vehicles that are not
    /// OverDrive models and are disconnected; if there is at least one, it presents the modal once
    /// and records it. In a non-tournament lobby the loop ends at the first check.
    /// </summary>
    private IEnumerator DisplayGen1VehiclePopup()
    {
        while (!DidShowTournamentGen1VehicleModal)
        {
            yield return new WaitForSeconds(POPUP_CHECK_INTERVAL_SECS);

            if (!_Lobby.IsTournamentGame)
            {
                break;
            }

            // show this modal after overlay is done playing
            bool isOverlayPlaying = (SceneDirector.Instance.OverlayDirector.CurrentOverlay != null);

            if (!isOverlayPlaying && !DidShowTournamentGen1VehicleModal)
            {
                // A vehicle counts here only when it is not an OverDrive model and its
                // ConnectionState is Disconnected.
                int gen1Vehicles = _VehiclePool.VehicleList().Where(vehicle => (!vehicle.IsOverDriveModel() && ConnectionState.Disconnected == vehicle.ConnectionState)).Count();

                if (gen1Vehicles > 0)
                {
                    GameObject canvasObject = PrefabLoader.Instance.InstantiatePrefab("TournamentCarSelectGen1Detected");
                    Gen1ModalView vc = canvasObject.GetComponent<Gen1ModalView>();
                    PresentModalViewController(vc);
                    DidShowTournamentGen1VehicleModal = true;
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Instantiates the Bluetooth help prompt and wires the first button found in its children to
    /// dismiss it before presenting it modally.
    /// </summary>
    private void ShowBluetoothRequiredPrompt()
    {
        GameObject bleHelpCanvasObject = PrefabLoader.Instance.InstantiatePrefab("HomeBLEPrompt");
        ViewController vc = bleHelpCanvasObject.GetComponent<ViewController>();
        OverdriveButton button = bleHelpCanvasObject.GetComponentInChildren<OverdriveButton>();
        button.onClick.AddListener(() =>
                                   {
                                       vc.DismissViewController();
                                   });
        PresentModalViewController(vc);
    }
    
    /// <summary>
    /// The flag is set after the first wait whatever the outcome, so this check runs once per
    /// controller instance: after 1 second, and only for a host whose Bluetooth is off.
    /// </summary>
    private IEnumerator DisplayBluetoothRequiredPopup()
    {
        while (!_DidShowBluetoothRequiredPrompt)
        {
            yield return new WaitForSeconds(POPUP_BLUETOOTH_REQUIRED_DELAY_SECS);
            
            if (_Lobby.Mode == Lobby.LobbyMode.Host && !global::Cyvavio.ApplicationServices.IsBluetoothEnabled())
            {
                ShowBluetoothRequiredPrompt();
            }
            
            _DidShowBluetoothRequiredPrompt = true;
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Casts the list view's data source, and returns null only when the list view itself is
    /// missing.
    /// </summary>
    private LobbyVehicleDataSource VehicleListDataSource
    {
        get
        {
            LobbyVehicleDataSource dataSource = null;
            if (null != _VehicleListView)
            {
                dataSource = (LobbyVehicleDataSource)_VehicleListView.DataSource;
            }
            return dataSource;
        }
    }

    private VehicleSelect_VehicleCellBinding VehicleListCellBinding
    {
        get
        {
            VehicleSelect_VehicleCellBinding cellBinding = null;
            if (null != _VehicleListView)
            {
                cellBinding = (VehicleSelect_VehicleCellBinding)_VehicleListView.CellBinding;
            }
            return cellBinding;
        }
    }

    private void UpdateVehicleList()
    {
        DAS.Debug("VehicleSelect_ViewController.UpdateVehicleList", "");
        VehicleListDataSource.UpdateVehicleList();
    }

    /// <summary>
    /// Only marks the UI dirty. The actual refresh happens on the next Update, so several events in
    /// one frame lead to a single _UpdateUI.
    /// </summary>
    private void SetUIDirty()
    {
        _UIDirty = true;
    }

    /// <summary>
    /// Recomputes the phase flags and runs the client or host update. It then sets back button
    /// visibility and reloads the player list when asked. On the first pass after a None phase it
    /// also starts the initial voice line timer.
    /// </summary>
    private void _UpdateUI()
    {
        ViewPhaseStateFlag previousPhase = _CurrentViewPhaseState;
        ViewPhaseStateFlag currentPhase = _DetermineCurrentViewPhaseState();
        _CurrentViewPhaseState = currentPhase;
        DAS.Debug("VehicleSelect_ViewController._UpdateUI", "CurrentPhase: " + _CurrentViewPhaseState);
        bool forceReloadPlayerList = false;
        var lobbyMode = _Lobby.Mode;
        if (lobbyMode == Lobby.LobbyMode.Client)
        {
            forceReloadPlayerList = _UpdateUI_Client();
        }
        else
        {
            forceReloadPlayerList = _UpdateUI_Host();
        }

        if (_IsUpdatingFirmware)
        {
            // Hidden while any firmware update is running, so the player cannot leave mid update.
            // Otherwise the host can always go back, and a client cannot once its state is
            // LobbyReady or any later state.
            NavigationController.NavigationBar.BackButtonHidden = true;
        }
        else
        {
            var localPlayer = _Lobby.LocalPlayer;
            if (localPlayer != null)
            {
                if (localPlayer.IsHost())
                {
                    NavigationController.NavigationBar.BackButtonHidden = false;
                }
                else
                {
                    bool backButtonHidden = localPlayer.ClientLobbyState >= Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
                    NavigationController.NavigationBar.BackButtonHidden = backButtonHidden;
                }
            }
        }

        // A None phase means the lobby did not exist at the previous pass, or this is the first
        // pass. The voice line coroutine is started by name at most once per instance, but the
        // player list reload is forced every time.
        if (previousPhase == ViewPhaseStateFlag.None)
        {
            if (!_StartInitialVOTimmer)
            {
                _StartInitialVOTimmer = true;
                // Started by method name; the coroutine handle is not kept.
                StartCoroutine("_InitialVO");
            }
            forceReloadPlayerList = true;
        }

        // force reload if any vehicles finished updating, the player list will just show the text
        if (forceReloadPlayerList && _PlayerForegroundVC != null)
        {
            _PlayerForegroundVC.ReloadPlayerList();
        }

        // _Lobby.LocalPlayer is read here only once it is known and team play is on.
        if(_Lobby.IsTeamPlayEnabled && _Lobby.LocalPlayer != null)
        {
            DAS.SetGlobal("$group", string.Format("{0}", _Lobby.LocalPlayer.PlayerTeam.TeamId));
        }
        else
        {
            DAS.SetGlobal("$group", string.Empty);        
        }
    }

    /// <summary>
    /// Returns true whenever the local player is known, so the player list is always reloaded for
    /// clients. An unknown local player sets _UIDirty and returns false, so the check is repeated
    /// on the next frame.
    /// </summary>
    private bool _UpdateUI_Client()
    {
        var localPlayer = _Lobby.LocalPlayer;
        bool ready = false;
        bool connected = false;

        if (localPlayer == null)
        {
            // Do not know our player data yet, wait.
            _UIDirty = true;
            return false;
        }
        if (null != _PlayerForegroundVC)
        {
            _PlayerForegroundVC.SelectSelf();
        }
        // The variable names are swapped relative to the buttons. A connected client that is not
        // yet LobbyReady sets ready, which shows the Ready button. A client that is already
        // LobbyReady sets connected, which shows the guest waiting text. A client that is not
        // connected gets the feedback text.
        if (localPlayer.ConnectionState == Cyvavio.ConnectionState.Connected)
        {
            if (localPlayer.ClientLobbyState == Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady)
            {
                connected = true;
            }
            else
            {
                connected = false;
                ready = true;
            }
        }

        if (ready)
        {
            _StatusLabel.gameObject.SetActive(false);
            _NextButton.gameObject.SetActive(true);
        }
        else
        {
            _NextButton.gameObject.SetActive(false);
            _StatusLabel.gameObject.SetActive(true);
            if (connected)
            {
                _StatusLabel.text = Localization.Get("carSelect.guestText");
            }
            else
            {
                _StatusLabel.text = Localization.Get("carSelect.feedbackText");
            }
        }

        return true;
    }

    /// <summary>
    /// Tries the phases from the most advanced down and stops at the first that matches. All ready:
    /// checks the player count and team balance. All connected: starts firmware updates. All human
    /// slots connected: auto-connects commanders. It then picks the status text. Returns whether
    /// the player list should be reloaded.
    /// </summary>
    private bool _UpdateUI_Host()
    {
        var currentPhase = _CurrentViewPhaseState;
        bool hostReady = false;
        bool forceReloadPlayerList = false;

        // Example: phase 0xAC with 3 slot players and a MinPlayers of 2 makes the host ready,
        // unless team play is on and the player list reports an invalid balance.
        if ((currentPhase & ViewPhaseStateFlag.AllReady) == ViewPhaseStateFlag.AllReady)
        {
            hostReady = _Lobby.SlotPlayers.Count >= _Lobby.GetGameType().MinPlayers;
            if (hostReady && _Lobby.IsTeamPlayEnabled)
            {
                hostReady = _PlayerForegroundVC.ValidTeamBalance();
            }
            forceReloadPlayerList = true;
        }
        else if (IsFlagSet(currentPhase, ViewPhaseStateFlag.AllConnected))
        {
            // Firmware updates start only when some vehicle is outdated and none is updating, so
            // each pass does not restart work that is already in progress.
            if (!IsFlagSet(currentPhase, ViewPhaseStateFlag.AllUpdated) && !IsFlagSet(currentPhase, ViewPhaseStateFlag.AnyUpdating))
            {
                DAS.Debug("VehicleSelect_ViewController._UpdateUI", "UpdateFirmware");
                UpdateFirmware();
            }
        }
        else if (IsFlagSet(currentPhase, ViewPhaseStateFlag.RCConnected))
        {
            // Need to auto-connect the remaining commanders
            if(!IsFlagSet(currentPhase, ViewPhaseStateFlag.AIConnecting))
            {
                _SelectVehicleForCommander();
                forceReloadPlayerList = true;
            }
            else
            {
                _UIDirty = true;
            }
        }

        if (hostReady)
        {
            _StatusLabel.gameObject.SetActive(false);
            _NextButton.gameObject.SetActive(true);
        }
        else
        {
            _NextButton.gameObject.SetActive(false);
            // Status text priority: the local player is neither connected nor connecting, then
            // clients are not all ready, then teams are unbalanced. If none of these applies, the
            // label is hidden.
            if (_Lobby.LocalPlayer != null && _Lobby.LocalPlayer.ConnectionState != Cyvavio.ConnectionState.Connected && _Lobby.LocalPlayer.ConnectionState != Cyvavio.ConnectionState.Connecting)
            {
                _StatusLabel.gameObject.SetActive(true);
                _StatusLabel.text = Localization.Get("carSelect.feedbackText");
            }
            else if (!IsFlagSet(currentPhase, ViewPhaseStateFlag.RCReady))
            {
                _StatusLabel.gameObject.SetActive(true);
                _StatusLabel.text = Localization.Get("carSelect.hostWaitText");
            }
            else if (_Lobby.IsTeamPlayEnabled && !_PlayerForegroundVC.ValidTeamBalance())
            {
                _StatusLabel.gameObject.SetActive(true);
                _StatusLabel.text = Localization.Get("carSelect.adjustTeamsText");
            }
            else
            {
                _StatusLabel.gameObject.SetActive(false);
            }
        }

        return forceReloadPlayerList;
    }

    /// <summary>
    /// Builds the phase flags in one pass over the slot players. Each "all" flag starts true and is
    /// cleared by the first player who fails it. A lobby that does not exist gives None. An empty
    /// slot list gives RCConnected, AIConnected, RCReady and AllUpdated, which together make
    /// AllReady.
    /// </summary>
    private ViewPhaseStateFlag _DetermineCurrentViewPhaseState()
    {
        ViewPhaseStateFlag phase = ViewPhaseStateFlag.None;

        // While waiting for lobby, unknown
        if (!_Lobby.DoesLobbyExist)
        {
            return phase;
        }

        ViewPhaseStateFlag connecting = ViewPhaseStateFlag.None;
        bool allConnected = true;
        bool allCommandersConnected = true;
        bool allClientsReady = true;
        bool allUpdated = true;
        bool isAnyUpdating = false;
        foreach (var slotPlayer in _Lobby.SlotPlayers)
        {
            var playerData = slotPlayer.Value;

            // Determine Overall UI States First
            if (playerData.ConnectionState != Cyvavio.ConnectionState.Connected)
            {
                // Non-commander players affect RCConnected. Commanders affect AIConnected instead,
                // and only a commander whose state is exactly Connecting sets AIConnecting.
                if (!playerData.IsCommander())
                {
                    connecting |= ViewPhaseStateFlag.RCConnecting;
                    allConnected = false;
                }
                else
                {
                    if (playerData.ConnectionState == Cyvavio.ConnectionState.Connecting)
                    {
                        connecting |= ViewPhaseStateFlag.AIConnecting;
                    }
                    allCommandersConnected = false;
                }
            }

            Vehicle vehicle;
            // Players without a vehicle in the pool do not affect the firmware flags, so a lobby
            // where no player has a vehicle still counts as AllUpdated.
            if (_VehiclePool.TryGetVehicleForPlayer(playerData.GamePlayerId, out vehicle))
            {
                if (!vehicle.IsCompatibleWithCurrentFirmware())
                {
                    allUpdated = false;
                }

                if (vehicle.FirmwareUpdating)
                {
                    isAnyUpdating = true;
                }
            }

            // Only client players (neither host nor commander) must be LobbyReady for RCReady.
            if (!playerData.IsHost() && !playerData.IsCommander() && playerData.ClientLobbyState != Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady)
            {
                allClientsReady = false;
            }
        }

        phase |= connecting;
        {
            if (allConnected)
            {
                phase |= ViewPhaseStateFlag.RCConnected;
            }
            if (allCommandersConnected)
            {
                phase |= ViewPhaseStateFlag.AIConnected;
            }
            if (allClientsReady)
            {
                phase |= ViewPhaseStateFlag.RCReady;
            }
            if (isAnyUpdating)
            {
                phase |= ViewPhaseStateFlag.AnyUpdating;
            }
            if (allUpdated)
            {
                phase |= ViewPhaseStateFlag.AllUpdated;
            }
        }

        return phase;
    }

    /// <summary>
    /// A vehicle can be auto-assigned only if it is disconnected, its battery is not low, it does
    /// not need a newer app, and it has no pending connection or firmware update.
    /// </summary>
    private bool IsVehicleAvailable(Vehicle vehicle)
    {
        if (vehicle.ConnectionState != ConnectionState.Disconnected)
        {
            return false;
        }

        if (vehicle.IsBatteryLow())
        {
            return false;
        }

        if (vehicle.FirmwareRequiresAppUpdate())
        {
            return false;
        }

        if (_PendingConnections.ContainsKey(vehicle.UuId) || _PendingFirmwareUpdates.ContainsKey(vehicle.UuId))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false if the player already owns a vehicle in the pool, or is the target of a
    /// pending connection or firmware update. These are searched by value because the dictionaries
    /// are keyed by vehicle.
    /// </summary>
    private bool PlayerNeedsVehicle(GamePlayerData gamePlayer)
    {
        // If the player already has a vehicle, return false
        Vehicle vehicle;
        if (_VehiclePool.TryGetVehicleForPlayer(gamePlayer.GamePlayerId, out vehicle))
        {
            return false;
        }

        // If player already has a pending connection attempt, return false
        if (_PendingConnections.ContainsValue(gamePlayer.GamePlayerId) ||
            _PendingFirmwareUpdates.ContainsValue(gamePlayer.GamePlayerId))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Skips unavailable vehicles and trucks. It takes the first candidate, switches to the first
    /// OverDrive model if the first was not one, and stops at once on a model matching the
    /// commander's preferred id. Example: [A non-OD, B OD, C OD matching] selects A, then B, then
    /// stops on C; without C, B wins because a later OD never replaces an OD.
    /// </summary>
    private bool TryGetVehicleForCommander(CommanderType commander, out Vehicle commanderVehicle)
    {
        byte configVehicleID = commander.PreferenceVehicleId;
        var availableVehicles = _VehiclePool.AvailableVehicles();
        Vehicle selectedVehicle = null;

        for (var i = 0; i < availableVehicles.Count; ++i)
        {
            var configVehicle = availableVehicles[i];

            if (! IsVehicleAvailable(configVehicle))
            {
                continue;
            }
            
            if (configVehicle.VehicleClass == MG.VehicleClass.Truck)
            {
                continue;
            }

            // Default to selecting first available
            if (selectedVehicle == null)
            {
                selectedVehicle = configVehicle;
            }

            // Default to prefer OD's then override if we match the model
            if ((selectedVehicle != null) && !Vehicle.IsOverDriveModelId(selectedVehicle.ModelId) && Vehicle.IsOverDriveModelId(configVehicle.ModelId))
            {
                selectedVehicle = configVehicle;
            }

            // Default to starter kit car, explicit
            if (configVehicle.ModelId == configVehicleID)
            {
                selectedVehicle = configVehicle;
                break;
            }
        }

        commanderVehicle = selectedVehicle;
        return (selectedVehicle != null);
    }

    /// <summary>
    /// Replaces any current alert with a single OK alert; dismissing it only clears the reference.
    /// </summary>
    private void ShowFutureFirmwareAlert()
    {
        if (null != _AlertView)
        {
            _AlertView.DismissAlertView();
            _AlertView = null;
        }

        _AlertView = AlertView.CreateInstance("vehicle.futureFirmwareAlert.title", "vehicle.futureFirmwareAlert.description");
        _AlertView.SetCancelButton("cyvavioButton.ok", delegate() {
            _AlertView = null;
            });
        
        _AlertView.ShowAlertView(this.gameObject);
    }
    
    /// <summary>
    /// Auto-assigns a vehicle to the first commander the player list reports as needing one. It
    /// skips commanders that already own a vehicle, have a pending operation, or are already in
    /// _ConnectingCommanders. It does nothing while the list view or its data source is missing.
    /// </summary>
    private void _SelectVehicleForCommander()
    {
        if (_VehicleListView == null || _VehicleListView.DataSource == null)
        {
            return;
        }

        // Find the Player that needs a vehicle
        GamePlayerData gamePlayer = _PlayerForegroundVC.FirstCommanderWhoNeedsVehicle();

        // If player already has a vehicle, or does not need a vehicle, do nothing
        if (gamePlayer == null || !PlayerNeedsVehicle(gamePlayer) || _ConnectingCommanders.Contains(gamePlayer))
        {
            return;
        }

        
        Vehicle selectedVehicle = null;
        CommanderType commander = gamePlayer.GetCommander();
        if (TryGetVehicleForCommander(commander, out selectedVehicle))
       {
            // The commander is recorded before the connect call, so it is not picked again even if
            // ShouldAllowConnectionAttempt then rejects the attempt.
            _ConnectingCommanders.Add(gamePlayer);
            _ConnectVehicleToPlayer(gamePlayer, selectedVehicle);
        }
    }

    /// <summary>
    /// Removing each handler before adding it leaves at most one subscription per vehicle, even if
    /// the same handlers were attached elsewhere. Membership in the list stops repeated work on
    /// repeated calls.
    /// </summary>
    private void StartObservingVehicle(Vehicle v)
    {
        if (!_ObservedVehicles.Contains(v))
        {
            _ObservedVehicles.Add(v);
            v.OnFirmwareComplete -= OnFirmwareComplete;
            v.FirmwareUpdateEvent -= _OnFirmwareProgress;
            v.OnFirmwareComplete += OnFirmwareComplete;
            v.FirmwareUpdateEvent += _OnFirmwareProgress;
        }
    }

    /// <summary>
    /// Detaches the firmware handlers but leaves the vehicle in _ObservedVehicles.
    /// </summary>
    private void StopObservingVehicle(Vehicle v)
    {
        if (_ObservedVehicles.Contains(v))
        {
            v.OnFirmwareComplete -= OnFirmwareComplete;
            v.FirmwareUpdateEvent -= _OnFirmwareProgress;
        }
    }

    /// <summary>
    /// Rejects a null or not-disconnected vehicle, a vehicle or player already in a pending
    /// connection or firmware update, and firmware that needs an app update. In that last case it
    /// also shows the future firmware alert as a side effect.
    /// </summary>
    private bool ShouldAllowConnectionAttempt(GamePlayerData player, Vehicle vehicle)
    {
        if (vehicle == null)
        {
            return false;
        }

        if (vehicle.ConnectionState != ConnectionState.Disconnected)
        {
            return false;
        }

        if (vehicle.FirmwareRequiresAppUpdate())
        {
            ShowFutureFirmwareAlert();
            return false;
        }

        if (_PendingConnections.ContainsKey(vehicle.UuId) ||
            _PendingConnections.ContainsValue(player.GamePlayerId) ||
            _PendingFirmwareUpdates.ContainsKey(vehicle.UuId))
        {
            return false;
        }

        if (player != null && _PendingFirmwareUpdates.ContainsValue(player.GamePlayerId))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requests that the lobby connect the player's slot to the vehicle and records the attempt as
    /// pending. A client player (neither commander nor host) whose vehicle has outdated firmware is
    /// sent to a firmware update instead. OnFirmwareComplete later retries the connection for that
    /// player.
    /// </summary>
    private void _ConnectVehicleToPlayer(GamePlayerData player, Vehicle vehicle)
    {
        if (player == null || vehicle == null)
        {
            DAS.Error("VehicleSelectVehicleListView._ConnectVehicleToPlayer", "Vehicle or PlayerData are NULL");
            return;
        }

        if (!ShouldAllowConnectionAttempt(player, vehicle))
        {
            return;
        }

        if (!vehicle.IsCompatibleWithCurrentFirmware())
        {
            if(!player.IsCommander() && !player.IsHost())
            {
                _UpdateFirmware(vehicle, player);
                return;
            }
        }

        DAS.Debug("VehicleSelect_ViewController._ConnectVehicleToPlayer", string.Format("{0:X} Connect To GamePlayerId {1}", vehicle.UuId, player.GamePlayerId));
        // Added before the lobby call, so every check that runs before the vehicle reaches
        // Connecting already sees the attempt.
        _PendingConnections[vehicle.UuId] = player.GamePlayerId;
        
        // A non-commander connection empties the commander list, so commanders that never got
        // connected can be picked again by _SelectVehicleForCommander.
        if (!player.IsCommander())
        {
            _ConnectingCommanders.Clear();
        }
        
        _Lobby.ConnectSlotToVehicle(player.SlotId, vehicle.UuId);
    }

    /// <summary>
    /// Releases only a vehicle that is connected and has no pending connection or firmware update.
    /// The slot is cleared through the lobby, and the entry is tracked until _HandleVehicleChanged
    /// sees the disconnect.
    /// </summary>
    private void _DisconnectVehicleForPlayer(GamePlayerData player, Vehicle vehicle)
    {
        if (vehicle.ConnectionState != ConnectionState.Connected)
        {
            return;
        }

        if (_PendingConnections.ContainsKey(vehicle.UuId) || _PendingFirmwareUpdates.ContainsKey(vehicle.UuId))
        {
            return;
        }

        DAS.Debug("VehicleSelect_ViewController._DisconnectVehicleForPlayer", string.Format("{0:X} Connect To GamePlayerId {1}", vehicle.UuId, player.GamePlayerId));
        _PendingDisconnections[vehicle.UuId] = player.GamePlayerId;
        _Lobby.RemoveVehicle(player.SlotId);
    }

    /// <summary>
    /// Collects every outdated vehicle that belongs to a slot player and is not already updating,
    /// then starts the updates in order. Insert(0) reverses the non-commanders among themselves.
    /// Slot order P1, C1 (commander), P2 gives [P2, P1, C1].
    /// </summary>
    private void UpdateFirmware()
    {
        var playersInOrder = new List<Vehicle>();

        // Can maintain expected order with following logic
        //  Insert inpath vehicles at the front of the list
        //  Add commanders to the end of lest    
        foreach (var slotPlayer in _Lobby.SlotPlayers)
        {
            var playerData = slotPlayer.Value;
            Vehicle vehicle;
            // The lookup here passes GamePlayerId, as _DetermineCurrentViewPhaseState does.
            if (_VehiclePool.TryGetVehicleForPlayer(playerData.GamePlayerId, out vehicle))
            {
                if (vehicle.IsCompatibleWithCurrentFirmware())
                {
                    continue;
                }
                
                if (_PendingFirmwareUpdates.ContainsKey(vehicle.UuId))
                {
                    continue;
                }

                if(playerData.IsCommander())
                {
                    playersInOrder.Add(vehicle);
                }
                else
                {
                    playersInOrder.Insert(0, vehicle);
                }

            }
        }

        // Update each vehicle in order
        for (int i=0; i<playersInOrder.Count; ++i)
        {
            var vehicle = playersInOrder[i];
            GamePlayerData gamePlayer;
            if (_Lobby.TryGetPlayerForVehicle(vehicle.UuId, out gamePlayer))
            {
                _UpdateFirmware(vehicle, gamePlayer);
            }
        }
    }

    /// <summary>
    /// Records the pending update, then asks the vehicle to update to the current firmware.
    /// Commanders and the host use NoDisconnect; clients use None, and their connection is retried
    /// in OnFirmwareComplete. It also posts a public address event and marks the UI dirty. A
    /// repeated call for the same vehicle only logs.
    /// </summary>
    private void _UpdateFirmware(Vehicle aVehicle, GamePlayerData firmwarePlayer)
    {
        if (_PendingFirmwareUpdates.ContainsKey(aVehicle.UuId))
        {
            DAS.Debug("VehicleSelect_ViewController._FirmwareConnect", string.Format("{0:X} : {1} Firmware Update in progress", aVehicle.UuId, firmwarePlayer.GamePlayerId));
            return;
        }

        DAS.Debug("VehicleSelect_ViewController._FirmwareConnect", string.Format("{0:X} : GamePlayerId {1} requested Firmware Update", aVehicle.UuId, firmwarePlayer.GamePlayerId));

        _PendingFirmwareUpdates[aVehicle.UuId] = firmwarePlayer.GamePlayerId;
        var fwOptions = FirmwareUpdateOptions.NoDisconnect;
        if (!firmwarePlayer.IsCommander() && !firmwarePlayer.IsHost())
        {
            fwOptions = FirmwareUpdateOptions.None;
        }
        aVehicle.UpdateFirmware(Vehicle.GetCurrentFirmwareVersion(), fwOptions);
        _IsUpdatingFirmware = true;

        ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.VehicleNeedsUpdate, false, null, null);
        SetUIDirty();
    }

	/// <summary>
	/// Remove releases the player's vehicle, drops any pending connection for it, and then removes
	/// the slot: AI slots through the game service, humans by a disconnect request. AddPlayer opens
	/// player selection.
	/// </summary>
	private void ReceivedPlayerCellEvent(GamePlayerData player, PlayerListController_ViewController.PlayerListEventType eventType)
    {
        if (eventType == PlayerListController_ViewController.PlayerListEventType.Remove)
        {
            // Disconect Vehicle for removed player
            var playerVehicle = player.Vehicle;

            if(playerVehicle != null)
            {
                _DisconnectVehicleForPlayer(player, playerVehicle);

                if(_PendingConnections.ContainsKey(playerVehicle.UuId))
                {
                    _PendingConnections.Remove(playerVehicle.UuId);
                }
            }

            if (player.IsCommander())
            {
                ApplicationServices.GameService.SendRemoveSlotAI(player.SlotId);
            }
            else
            {
                ApplicationServices.PlayerService.SendRequestDisconnect(player.GamePlayerId);
            }
        }
        else if (eventType == PlayerListController_ViewController.PlayerListEventType.AddPlayer)
        {
            //Perform player add segue
            PerformSegueWithIdentifier("Push_PlayerSelect");
        }
    }

    /// <summary>
    /// Applies a tapped vehicle to the player selected in the player list. If a connection is
    /// allowed, it connects. Otherwise, tapping the vehicle already in the player's slot
    /// disconnects it, so a second tap on the same vehicle toggles it off.
    /// </summary>
    private void _ReceivedDidSelectVehicleCell(Cyvavio.Models.Vehicle vehicle, Cyvavio.UI.IndexPath indexPath)
    {
        GamePlayerData player = _PlayerForegroundVC.SelectedPlayer();
        if (player == null)
        {
            DAS.Debug("VehicleSelect_ViewController._ReceivedDidSelectVehicleCell", string.Format("{0:X} : GamePlayerId NULL", vehicle));
            return;
        }
        DAS.Debug("VehicleSelect_ViewController._ReceivedDidSelectVehicleCell", string.Format("{0:X} : GamePlayerId {1}", vehicle, player.GamePlayerId));

        StartObservingVehicle(vehicle);

        if (ShouldAllowConnectionAttempt(player, vehicle))
        {
            _ConnectVehicleToPlayer(player, vehicle);
        }
        else
        {
            ulong beforeId = 0;
            if (_Lobby.TryGetVehicleIdForSlot(player.SlotId, out beforeId))
            {
                DAS.Debug("VehicleSelect_ViewController._ReceivedDidSelectVehicleCell", string.Format("GamePlayerId {0} => connected: {1:X} current: {2:X}", player.GamePlayerId, player.VehicleConnectionUUID, vehicle.UuId));
                if (beforeId == vehicle.UuId)
                {
                    _DisconnectVehicleForPlayer(player, vehicle);
                }
            }
        }

        // Marks the initial voice line as done, so the player count voice line in
        // _PlayerVehicleUpdateVO can run. _InitialVO also skips its line if this was set before it
        // started.
        _HasPlayedInitalVO = true;

    }

    /// <summary>
    /// Moves the vehicle's player to another disconnected vehicle of the same model. It prefers the
    /// first disconnected one after the current vehicle, and otherwise wraps to the first
    /// disconnected one. Example: [V0 free, V1 current, V2 taken, V3 free] picks V3; without V3 it
    /// picks V0.
    /// </summary>
    private void OnSwitchButton(Cyvavio.Models.Vehicle vehicle, Cyvavio.UI.IndexPath indexPath)
    {
        byte modelId = vehicle.ModelId;
        var vehiclesForModel = _VehiclePool.VehiclesForModelId(modelId);

        // We know the current is connected (since that's the only way to get the switch button)
        // So we have 2 options - the next or the first one in the list
        int thisIndex = -1;
        global::Cyvavio.Models.Vehicle nextVehicle = null;
        
        for (int i = 0; i < vehiclesForModel.Count; ++i)
        {
            var v = vehiclesForModel[i];
            if (v.UuId == vehicle.UuId)
            {
                thisIndex = i;
            }
            if (v.ConnectionState == global::Cyvavio.ConnectionState.Disconnected)
            {
                if (nextVehicle == null)
                {
                    // Always choose the first available different vehicle 
                    nextVehicle = v;
                }
                if ((thisIndex >= 0) && (i > thisIndex))
                {
                    // Cease search on first greater order disconnected
                    nextVehicle = v;
                    break;
                }
            }
        }

        GamePlayerData player;
        // Nothing happens if no other disconnected vehicle of the model exists or the vehicle has
        // no player.
        if ((nextVehicle != null) && _VehiclePool.TryGetPlayerForVehicle(vehicle.UuId, out player))
        {
            DAS.Debug("VehicleSelect_ViewController.OnSwitchButton", string.Format("GamePlayerId {0} => current: {1:X} new: {2:X}", player.GamePlayerId, vehicle.UuId, nextVehicle.UuId));
            _ConnectVehicleToPlayer(player, nextVehicle);
        }
    }

    private void _HandleVehiclePoolContentsChanged(global::Cyvavio.UpdateType updateType, global::Cyvavio.Models.Vehicle vehicle)
    {
        DAS.Debug("VehicleSelect_ViewController._HandleVehiclePoolContentsChanged", string.Format("{0:X}", vehicle.UuId));

        UpdateVehicleList();
        SetUIDirty();
    }

    /// <summary>
    /// Marks a pending connection as finished, whether it succeeded or failed.
    /// </summary>
    private void _ConnectionAttemptComplete(global::Cyvavio.Models.Vehicle vehicle)
    {
        _PendingConnections.Remove(vehicle.UuId);
    }

    /// <summary>
    /// Plays the deselect tone when the vehicle belonged to the local player, or to a commander
    /// while this device is the host. It then clears the pending disconnection. The player lookup
    /// may fail here, and then no tone plays.
    /// </summary>
    private void _DisconnectComplete(global::Cyvavio.Models.Vehicle vehicle)
    {
        var localPlayer = _Lobby.LocalPlayer;
        bool isHost = localPlayer != null && localPlayer.IsHost();

        bool isvehiclelocalplayer = false;
        bool isvehiclecommander = false;
        // if the vehicle is my vehicle, play the deselect tone.  By the time we get the callback that we're disconnected, we've already popped off the players array
        GamePlayerData vehicleplayer;
        if (_VehiclePool.TryGetPlayerForVehicle(vehicle.UuId, out vehicleplayer))
        {
            var localPlayerId = localPlayer == null ? GamePlayerData.NO_PLAYER_ID : localPlayer.GamePlayerId;
            if (vehicleplayer.GamePlayerId == localPlayerId)
            {
                isvehiclelocalplayer = true;
            }
            isvehiclecommander = vehicleplayer.IsCommander();
        }

        // do not play deselect sound in open play matches; host is never an AI commander, so always check for local player
        if (isvehiclelocalplayer || (isvehiclecommander && isHost == true))
        {
            vehicle.PostEmotionEvent(Cyvavio.DriveEngine.EmotionService.VehicleEmotionEvent.Deselect);
        }

        _PendingDisconnections.Remove(vehicle.UuId);
        
    }

    /// <summary>
    /// Completes a pending connection once the vehicle leaves Connecting, and a pending
    /// disconnection once it is Disconnected. It then observes the vehicle and refreshes both the
    /// list and the UI. A vehicle in neither dictionary only gets the refresh.
    /// </summary>
    private void _HandleVehicleChanged(global::Cyvavio.Models.Vehicle vehicle)
    {
        DAS.Debug("VehicleSelect_ViewController._HandleVehicleChanged", string.Format("{0:X}", vehicle.UuId));

        if (_PendingConnections.ContainsKey(vehicle.UuId))
        {
            if (vehicle.ConnectionState != Cyvavio.ConnectionState.Connecting)
            {
                _ConnectionAttemptComplete(vehicle);
            }
        }
        else if (_PendingDisconnections.ContainsKey(vehicle.UuId))
        {
            if (vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnected || vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnected)
            {
                _DisconnectComplete(vehicle);
            }
        }

        StartObservingVehicle(vehicle);
        UpdateVehicleList();
        SetUIDirty();
    }

    /// <summary>
    /// For a network lobby, a failure reason leaves the screen and host state GameReady or later
    /// moves forward. Either way the handler unsubscribes first, so further lobby updates do not
    /// start a second segue. Otherwise it handles player count voice lines, syncs the team display
    /// and marks the UI dirty.
    /// </summary>
    private void _ReceivedGameLobbyDataUpdated()
    {
        DAS.Debug("VehicleSelectVehicleListView", "ReceivedGameLobbyDataUpdated");

        // Not all host cancel invocations end here. If connection setup failed or
        // player is here and exits prematurely, lobby state is unknown.
        if (_Lobby.DoesLobbyExist && !_Lobby.LobbyData.IsLocalGame)
        {

            if (Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.NoReason != _Lobby.LobbyData.FailedReason)
            {
                ApplicationServices.GameService.OnGameLobbyDataUpdated -= _ReceivedGameLobbyDataUpdated;
                PerformSegueWithIdentifier("Pop");
             
                return;
            }

            if (_Lobby.LobbyData.HostState >= Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady)
            {
                ApplicationServices.GameService.OnGameLobbyDataUpdated -= _ReceivedGameLobbyDataUpdated;
                ViewPush();
              
                return;
            }
        }

        int currentNumberOfPlayers = _Lobby.SlotPlayers.Count;
        if (_LastKnownPlayerCount != currentNumberOfPlayers)
        {
            _LastKnownPlayerCount = currentNumberOfPlayers;
            _PlayerVehicleUpdateVO();
        }

        if(_Lobby.DoesLobbyExist)
        {
            _TeamPlayCheckmark.gameObject.SetActive(_Lobby.LobbyData.IsTeamSelectionEnabled);

            // show team options
            _PlayerForegroundVC.isSplitListView = _Lobby.LobbyData.IsTeamSelectionEnabled;
        }

        SetUIDirty();
    }
    
    /// <summary>
    /// Clears the pending update for the vehicle. If the vehicle is not connected and belongs to a
    /// client player, its connection is retried. _IsUpdatingFirmware is recomputed from the whole
    /// pool, so it stays true while any other vehicle is still updating.
    /// </summary>
    private void OnFirmwareComplete(ulong vehicleId, ushort version)
    {
        byte playerData = 0;
        global::Cyvavio.Models.Vehicle vehicle = null;
        if (_PendingFirmwareUpdates.TryGetValue(vehicleId, out playerData))
        {
            _PendingFirmwareUpdates.Remove(vehicleId);
        }
        _VehiclePool.TryGetVehicle(vehicleId, out vehicle);
        GamePlayerData gamePlayer;
        Vehicle commandVehicle;
        // The reconnect runs only for a car that is not connected and whose player is neither a
        // commander nor the host.
        if ((vehicle != null) &&
            (vehicle.ConnectionState != Cyvavio.ConnectionState.Connected) &&
            _VehiclePool.TryGetPlayerForVehicle(vehicleId, out gamePlayer) &&
            _VehiclePool.TryGetVehicle(vehicleId, out commandVehicle))
        {
            if (!gamePlayer.IsCommander() && !gamePlayer.IsHost())
            {
                _ConnectVehicleToPlayer(gamePlayer, commandVehicle);
            }
        }

        var vehicles = _VehiclePool.VehicleList();
        int updatedCount = vehicles.Where(v => v.FirmwareUpdating).Count();
        // Example: two vehicles were updating and one finishes; the count is 1, so the back button
        // stays hidden.
        _IsUpdatingFirmware = updatedCount > 0;
        SetUIDirty();
    }

    /// <summary>
    /// Updates the progress meter of the vehicle's visible cell while updating, or reloads the cell
    /// when updating has stopped. Vehicles without a cell in the list are only logged.
    /// </summary>
    private void _OnFirmwareProgress(ulong uuid, bool isUpdating, float progress)
    {
        IndexPath indexPath;
        if (!VehicleListDataSource.TryGetIndexPathForVehicleId(uuid, out indexPath))
        {
            DAS.Debug("VehicleSelect_ViewController._OnFirmwareProgress", string.Format("{0:X} => (CELL NOT FOUND) progress: {1}", uuid, progress));
            return;
        }
        
        if (isUpdating)
        {
            // Cells that are scrolled out of view return null; their progress is only logged.
            var cell = (VehicleSelect_VehicleListViewCell)_VehicleListView.VisibleCellAtIndexPath(indexPath);
            if (cell != null)
            {
                var indexPaths = new List<IndexPath>();
                indexPaths.Add(indexPath);
                _VehicleListView.ReloadDataAtIndexPaths(indexPaths);
                cell.FirmwareProgressMeter.fillAmount = progress;
               DAS.Debug("VehicleSelect_ViewController._OnFirmwareProgress", string.Format("{0:X} => UpdateCell {1} progress: {2}", uuid, cell.GetInstanceID(), progress));
            }
            else
            {
                DAS.Debug("VehicleSelect_ViewController._OnFirmwareProgress", string.Format("{0:X} => (CELL IS NULL) progress: {1}", uuid, progress));
            }
        
            // Set on every progress report, so the back button hides even for updates this
            // controller did not start.
            _IsUpdatingFirmware = true;
        }
        else
        {
            // if fimrware isn't being updated, have the celll reload its data & recalc the display
            var indexPaths = new List<IndexPath>();
            indexPaths.Add(indexPath);
            _VehicleListView.ReloadDataAtIndexPaths(indexPaths);
        }
    }

	/// <summary>
	/// Runs once, started from the first _UpdateUI pass after a None phase. After
	/// INITIAL_VO_DELAY_SECS it picks a voice line. The host compares available vehicles with slot
	/// players who are neither connected nor connecting. A client hears the choose line if it is
	/// not connected.
	/// </summary>
	private IEnumerator _InitialVO()
	{
		if(_HasPlayedInitalVO)
		{
			yield break;
		}

		yield return new WaitForSeconds( INITIAL_VO_DELAY_SECS );

        bool isOverlayPlaying = (SceneDirector.Instance.OverlayDirector.CurrentOverlay != null);

		if(_Lobby.Mode == Lobby.LobbyMode.Host)
		{
			// Host VO
			int numRobots = _VehiclePool.AvailableVehicles().Count;
			int numViableUsers = _Lobby.SlotPlayers.Select(elem => elem.Value).Where (gp => (gp.ConnectionState != ConnectionState.Connected && gp.ConnectionState != ConnectionState.Connecting)).Count ();
			// Example: 3 such players and 2 vehicles post NotEnoughVehicles. 0 vehicles with any
			// such player posts NoVehiclesFound. The choose line is posted only when no overlay is
			// playing.
			if(numRobots == 0 && numViableUsers > 0)
			{
				ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.NoVehiclesFound, false, null, null);
			}
			else if(numViableUsers > numRobots)
			{
				ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.NotEnoughVehicles, false, null, null);
			}
			else if(numViableUsers > 0)
			{
                // show vo after overlay is done playing
                if(!isOverlayPlaying)
				    ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.ChooseYourVehicle, false, null, null);
			}
		}
		else
		{
			// Client VO
			var localPlayer = _Lobby.LocalPlayer;
			if(localPlayer != null && localPlayer.ConnectionState != ConnectionState.Connected)
			{
				ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.ChooseYourVehicle, false, null, null);
			}
		}
        // Set after posting, which lets _PlayerVehicleUpdateVO run from then on.
        _HasPlayedInitalVO = true;
		yield return null;
    }

	/// <summary>
	/// Runs when the slot count changes, and only after the initial voice line or a vehicle tap. It
	/// warns when more slot players lack a connection than there are available vehicles.
	/// </summary>
	private void _PlayerVehicleUpdateVO()
	{
        if(!_HasPlayedInitalVO)
        {
            return;
        }

		int numRobots = _VehiclePool.AvailableVehicles().Count;
		int numViableUsers = _Lobby.SlotPlayers.Select(elem => elem.Value).Where (gp => (gp.ConnectionState != ConnectionState.Connected && gp.ConnectionState != ConnectionState.Connecting)).Count ();

		if(numViableUsers > numRobots)
		{
			ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.NotEnoughVehicles, false, null, null);
		}
	}
    /// <summary>
    /// Plays the primary select UI sound, then shows the mutator modal.
    /// </summary>
    private void ShowMutatorModal()
	{
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectprimary);
		PresentModalViewController(_mutatorModalPrefab);
	}

	/// <summary>
	/// A game mode detail screen reached from here receives the lobby's current game type before it
	/// appears.
	/// </summary>
	public override void PrepareForSegue(NavigationSegue segue)
	{
		base.PrepareForSegue(segue);

		if(segue.DestinationViewController is GameModeDetailVC)
		{
			GameModeDetailVC vc = segue.DestinationViewController as GameModeDetailVC;
			vc.GameMode = Context.Lobby.GetGameType();
		}
	}

}
