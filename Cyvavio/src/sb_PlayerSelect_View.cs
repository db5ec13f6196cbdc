/*
 * Lets the host fill one match slot, SlotId, with an AI commander or a nearby remote player, or
 * clear that slot. WillTransitionIn subscribes to player, lobby and network-status events, starts
 * scanning for guests and picks the commanders or players tab from the game config;
 * WillTransitionOut undoes those steps. A tapped list cell goes through DidSelectPlayer, which
 * sends connect, invite, add, swap or remove requests, and their success callbacks close the view.
 * Service events only set _IsUIDirty, and Update redraws the list at most once per frame. A
 * coroutine shows a join-a-friend hint while the players tab stays empty.
 */
using System;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.MatchService;
using Cyvavio.RequestService;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.NetworkService;
using Cyvavio.DriveEngine.Core;
using static Cyvavio.ApplicationServices;
using DG.Tweening;
using Cyvavio.Core.Utilities;

public class sb_PlayerSelect_View : View
{
  /// <summary>
  /// Seconds an empty players tab waits before the join-a-friend hint appears.
  /// </summary>
  private const float   HELPER_TEXT_DELAY = 2f;

  /// <summary>
  /// The slot this view fills or clears; it is looked up in _Match when a player or commander is
  /// picked and passed to the remove-slot request.
  /// </summary>
  public byte SlotId;

  /// <summary>
  /// Handed to the list data source in WillTransitionIn, before the data source is first updated
  /// from lobby data.
  /// </summary>
  [SerializeField]
  private int _unlockedCommandersCount;
    
  [Space]
  [SerializeField]
  private OverdriveButton _CloseButton;
  [SerializeField]
  private AvatarPaperDollController _AvatarRig;
  [SerializeField]
  private OverdriveButton _RemovePlayerButton;
  [SerializeField]
  private OverdriveButton _CommandersButton;
  [SerializeField]
  private OverdriveButton _PlayersButton;
  [SerializeField]
  private ListView _CommandersList;
  [SerializeField]
  private SlotPlayerCellDataSource _CommandersListDataSource;
  [SerializeField]
  private SlotPlayerCellBinding _CommandersListCellBinding;
  [SerializeField]
  private GameObject _CommanderContainer;
  [SerializeField]
  private Text _WifiText;
  [SerializeField]
  private OverdriveText _BluetoothText;
  [SerializeField]
  private OverdriveImage _BleIcon;
  [SerializeField]
  private OverdriveImage _WifiIcon;
  [SerializeField]
  private GameObject _HelperJoinAFriendText;
  [SerializeField]
  private OverdriveTabSystem _TabGroup;
  [SerializeField]
  private GameObject _LockedCommanderModalViewPrefab;

  /// <summary>
  /// Alpha for the Wi-Fi and Bluetooth icons when that connection is off; they fade to 1 when on.
  /// </summary>
  private const float DISABLED_OPACITY = 0.392f;

  /// <summary>
  /// Client ids with a connect request still in flight. A repeated tap on the same client skips the
  /// connect until OnRemoteClientConnected removes the id, whether the connect worked or not.
  /// </summary>
  private List<byte> _PendingClientIds = new List<byte>();

  /// <summary>
  /// Recreated on each WillTransitionIn and used here only to find the current occupant of SlotId.
  /// </summary>
  private Cyvavio.MatchService.Match _Match;
  /// <summary>
  /// Looping fade on the BLE or Wi-Fi icon while a connect request runs; kept so it can be killed
  /// before another starts or when the view leaves.
  /// </summary>
  private global::DG.Tweening.Tween _NetworkActivityTween;
  /// <summary>
  /// The pending delayed-hint coroutine, kept so a new delay or HideHelperText can stop it.
  /// </summary>
  private Coroutine _ShowHelperTextCoroutine;

  /// <summary>
  /// Invoked by OnCloseButton before the view removes itself, so it also fires after every
  /// successful request.
  /// </summary>
  public Action OnPlayerSelectClosed;

  /// <summary>
  /// Determines whether the view is "dirty". Dirty means the list view needs to be refreshed
  /// on the next update.
  /// </summary>
  private bool _IsUIDirty;

  /// <summary>
  /// Each subscription here has a matching removal in UnregisterCallbacks; the two must stay paired
  /// because the transitions call them once each.
  /// </summary>
  private void RegisterCallbacks()
  {
    ApplicationServices.PlayerService.OnPlayerServiceUpdated += OnPlayerServiceUpdate;
    ApplicationServices.GameService.OnGameLobbyDataUpdated += OnLobbyDataUpdated;
    ApplicationServices.GameService.OnGameLobbyEventReceived += OnLobbyEventReceived;
    ApplicationServices.GameService.OnLobbyFailedEvent += OnLobbyFailedEvent;
    // Expects a NetworkStatus component on this same GameObject.
    NetworkStatus networkStatus = this.gameObject.GetComponent<NetworkStatus>();
    networkStatus.OnNetworkConnectionUpdate += this.HandleNetworkUpdate;

  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.PlayerService.OnPlayerServiceUpdated -= OnPlayerServiceUpdate;
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnLobbyDataUpdated;
    ApplicationServices.GameService.OnGameLobbyEventReceived -= OnLobbyEventReceived;
    ApplicationServices.GameService.OnLobbyFailedEvent -= OnLobbyFailedEvent;
    NetworkStatus networkStatus = this.gameObject.GetComponent<NetworkStatus>();
    networkStatus.OnNetworkConnectionUpdate -= this.HandleNetworkUpdate;
  }

  /// <summary>
  /// Rebuilds the data source from lobby data, then only marks the list dirty, so the redraw
  /// happens in the next Update.
  /// </summary>
  public void UpdateFromLobbyData()
  {
    _CommandersListDataSource.UpdateFromLobbyData();
    Refresh();
  }

  protected override void WillTransitionIn()
  {
    RegisterCallbacks();

    _Match = new Cyvavio.MatchService.Match();

    _CommandersListDataSource.UnlockedCommandersCount = _unlockedCommandersCount;

    // Wire up button events
    _CloseButton.onClick.AddListener(OnCloseButton);
    _RemovePlayerButton.onClick.AddListener(OnRemovePlayerButton);
    _CommandersButton.onClick.AddListener(OnCommandersButton);
    _PlayersButton.onClick.AddListener(OnPlayersButton);

    // Initialize data
    UpdateFromLobbyData();
    _CommandersList.ForceInitialize();

    // Paired with SendStopScaningForGuests in WillTransitionOut.
    ApplicationServices.PlayerService.SendStartScaningForGuests();

    // Do not allow the player to switch to Commanders Tab if Human Only Game Type.
    if (ApplicationServices.GameConfig.IsHumansOnly)
    {
      // Tab rules, traced: humans-only shows players and disables the commanders button, AI-only
      // shows commanders and disables players, and neither flag shows commanders with both buttons
      // enabled. With both flags set, the AI-only block runs last, so commanders are shown and
      // both buttons are disabled.
      SelectPlayerList(_PlayersButton, DrivingLicenseCategory.CAR);
      _CommandersButton.interactable = false;
    }
    else
    {
      SelectCommanderList(_CommandersButton, DrivingLicenseCategory.CAR);
      _CommandersButton.interactable = true;
    }

    // Do not allow the player to switch to Human Tab if AI Only Game Type.
    if (ApplicationServices.GameConfig.IsAIOnly)
    {
      SelectCommanderList(_CommandersButton, DrivingLicenseCategory.CAR);
      _PlayersButton.interactable = false;
    }
    else
    {
      _PlayersButton.interactable = true;
    }
    // A second new match supplies the host avatar for the torso rig.
    Cyvavio.MatchService.Match localMatch = new Cyvavio.MatchService.Match();

    _AvatarRig.ConfigureAvatar(localMatch.Host.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
    _AvatarRig.gameObject.SetActive(true);

    Refresh();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();

    // Cancels a pending hint timer as well as hiding the hint, so it cannot pop up after the view
    // has left.
    HideHelperText();

    SetNetworkActivityIndicatorVisible(false);
    ApplicationServices.PlayerService.SendStopScaningForGuests();

  }

  protected override void DidTransitionIn()
  {
    // Subscribe to this slot player view to team cell binding
    _CommandersListCellBinding.DidSelectPlayer -= DidSelectPlayer;
    // Removing first keeps the handler from being attached twice when the view transitions in
    // again, which would run DidSelectPlayer twice per tap.
    _CommandersListCellBinding.DidSelectPlayer += DidSelectPlayer;

    // Automatically select the player option if default to joining a game
    _TabGroup.SelectedIndex = (ApplicationServices.GameConfig.IsHumansOnly) ? 0 : 1;
    // Humans-only games open on tab index 0 and all others on index 1; only humans-only games
    // start the hint timer here.
    if (ApplicationServices.GameConfig.IsHumansOnly)
    {
      ShowHelperTextAfterDelay(HELPER_TEXT_DELAY);
    }

  }
  /// <summary>
  /// Does nothing unless dev features are enabled. Any running pulse is killed first, so at most
  /// one icon pulses; a visible BLE or Wi-Fi request fades that icon to 0.5 alpha and back every
  /// 0.25 seconds without end, and any other connection type leaves no pulse.
  /// </summary>
  private void SetNetworkActivityIndicatorVisible(bool isVisible, ConnectionType connType = ConnectionType.NoConnection)
  {
    if (!DriveEngineContext.sInstance.AreDevFeaturesEnabled())
    {
      return;
    }
    if (!isVisible)
    {
      if (_NetworkActivityTween != null)
      {
        _NetworkActivityTween.Kill();
        _NetworkActivityTween = null;
      }
    }
    else
    {
      if (_NetworkActivityTween != null)
      {
        _NetworkActivityTween.Kill();
        _NetworkActivityTween = null;
      }

      if (connType == ConnectionType.BLE)
      {
        _NetworkActivityTween = _BleIcon.DOFade(0.5f, 0.25f).SetLoops(-1, LoopType.Yoyo);
      } 
      else if (connType == ConnectionType.Wifi)
      {
        _NetworkActivityTween = _WifiIcon.DOFade(0.5f, 0.25f).SetLoops(-1, LoopType.Yoyo);
      }
    }
  }

  /// <summary>
  /// Uses the local preferred connection unless the selected player lacks it, in which case BLE and
  /// Wi-Fi swap. For example, preferred BLE with a player without BLE sends Wi-Fi, and other types
  /// are kept. The reply goes to OnRemoteClientConnected, and the chosen type's icon starts
  /// pulsing.
  /// </summary>
  private void SendConnectPlayerRequest(byte clientId) {
    ConnectionType preferredNetworkConnection = ApplicationServices.PlayerService.GetPreferredConnectionType();
    PlayerData playerData = ApplicationServices.PlayerService.GetPlayer(clientId);
    ConnectionType preferredManufacturingConnection = preferredNetworkConnection;

    if (!playerData.IsNetworkConnectionTypeAvailable(preferredNetworkConnection))
    {
      if (preferredManufacturingConnection == ConnectionType.BLE)
      {
        preferredManufacturingConnection = ConnectionType.Wifi;
      }
      else if (preferredManufacturingConnection == ConnectionType.Wifi)
      {
        preferredManufacturingConnection = ConnectionType.BLE;
      }
    }

    GameManager.RequestSession.SendRequest(new ConnectPlayerRequest(clientId, preferredManufacturingConnection, OnRemoteClientConnected));
    SetNetworkActivityIndicatorVisible(true, preferredManufacturingConnection);
  }

  /// <summary>
  /// Locked commanders only open an alert. Remote players with incompatible versions get a logged
  /// event and a mismatch alert, or nothing if they are neither older nor newer. Otherwise a new
  /// client id starts a connect, or a commander id is added to an empty slot or swapped into the
  /// occupied one.
  /// </summary>
  private void DidSelectPlayer(SlotPlayerCellDataSource.PlayerAssignment pa)
  {
    PlayerData playerData = ApplicationServices.PlayerService.GetPlayer(pa.ClientId);
    if (pa.Locked)
    {
      AlertDescription alertDescription = new AlertDescription();
      alertDescription.Identifier = "openplaylocked";
      alertDescription.ButtonFlags = AlertButtonFlag.OK;
      // The alert's result callback is empty; the returned view is cast so the locked commander's
      // id can be passed to it.
      OpenPlayLockedCharacter_AlertView openPlayLockedAlert = NavigationController.ShowAlert(alertDescription, delegate(AlertView av, AlertButtonFlag res) { }) as OpenPlayLockedCharacter_AlertView;
      openPlayLockedAlert.Initialize(pa.CommanderId);
    }
    else if (playerData.PlayerType == GamePlayerType.Remote && !ApplicationServices.PlayerService.IsPlayerVersionCompatible(playerData))
    {
      DAS.Info("SlotPlayerSelect_ViewController", "VersionMismatch");
      if (ApplicationServices.PlayerService.IsPlayerVersionOlderThanLocalPlayer(playerData))
      {
        DAS.Event("SlotPlayerSelect_ViewController.ClientVersionOlderThanHost", string.Format("Client Version: {0} / {1} / {2}", playerData.AppVersion, playerData.ContentVersion, playerData.BundleVersion));
        ShowVersionMismatchAlert(true, playerData.PlayerName, playerData.BundleVersion);
      }
      else if (ApplicationServices.PlayerService.IsPlayerVersionNewerThanLocalPlayer(playerData))
      {
        DAS.Event("SlotPlayerSelect_ViewController.ClientVersionNewerThanHost", string.Format("Client Version: {0} / {1} / {2}", playerData.AppVersion, playerData.ContentVersion, playerData.BundleVersion));
        ShowVersionMismatchAlert(false, playerData.PlayerName, playerData.BundleVersion);
      }
    }
    else
    {
      DAS.Info("SlotPlayerSelect.DidSelectPlayer", string.Format("clientId: {0} | {1} | {2}", pa.ClientId, pa.PlayerType, pa.State));
      // A cell with client id 0, or a client whose connect is still pending, falls through to the
      // commander branch below.
      if (pa.ClientId != 0 && !_PendingClientIds.Contains(pa.ClientId))
      {
        _PendingClientIds.Add(pa.ClientId);

        // If this slot is already occupied, remove its occupant before connecting the new client
        Slot oldSlot = _Match.GetSlot(SlotId);
        // The connect is sent from the remove reply, so it follows the old occupant's removal
        // whatever that reply's success flag.
        if (oldSlot != null)
        {
          Cyvavio.RequestService.RemoveSlotRequest slotRequest = new Cyvavio.RequestService.RemoveSlotRequest(oldSlot.SlotID, (Response res, bool suc, byte id)=>{ SendConnectPlayerRequest(pa.ClientId); } );
          GameManager.RequestSession.SendRequest(slotRequest);
        }
        else
        {
          SendConnectPlayerRequest(pa.ClientId);
        }


        // REFRESH VIEWING AND DATA
        _CommandersList.RefreshData();
      }
      else if (pa.CommanderId != 0)
      {
        // An empty slot gets a new commander, and an occupied one has its occupant swapped for
        // this commander; both replies go to OnCommanderAdded.
        Slot slot = _Match.GetSlot(SlotId);

        if (slot == null)
        {
          GameManager.RequestSession.SendRequest(new AddCommanderRequest(pa.CommanderId, OnCommanderAdded));
        }
        else
        {
          GameManager.RequestSession.SendRequest(new SwapCommanderRequest(pa.CommanderId, slot.SlotID, OnCommanderAdded));
        }
      }
    }
  }

  /// <summary>
  /// Older clients get a message formatted with their name, their bundle version and the local
  /// bundle version; newer clients get one with only their name and the local version.
  /// </summary>
  private void ShowVersionMismatchAlert(bool clientIsOlder, string name, string bundleVersion)
  {
    AlertDescription alertDescription = new AlertDescription();
    alertDescription.ButtonFlags = AlertButtonFlag.OK;
    string title = string.Empty;
    string msg = string.Empty;
    if (clientIsOlder)
    {
      title = Localization.Get("playerSelect.alertTitle.clientVersionOlder");
      msg = string.Format(Localization.Get("playerSelect.alertMessage.clientVersionOlder"), name, bundleVersion, ApplicationServices.PlayerService.LocalPlayer.BundleVersion);
    }
    else
    {
      title = Localization.Get("playerSelect.alertTitle.clientVersionNewer");
      msg = string.Format(Localization.Get("playerSelect.alertMessage.clientVersionNewer"), name, ApplicationServices.PlayerService.LocalPlayer.BundleVersion);
    }
    alertDescription.Title = title;
    alertDescription.Message = msg;
    AlertView alertView = NavigationController.ShowAlert(alertDescription, null);
    alertView.SetOKText(Localization.Get("cyvavioButton.ok"));
  }

  /// <summary>
  /// The SSID is shown in brackets, and the Bluetooth label's localization key ends in enabled or
  /// disabled. Each icon fades over 0.3 seconds to full alpha or DISABLED_OPACITY.
  /// </summary>
  private void HandleNetworkUpdate(bool wifi, bool ble)
  {
    _WifiText.text = string.Format("[{0}]", ApplicationServices.GetWifiSSIDName());
    _BluetoothText.text = Localization.Get("clientWaitScreen.bluetooth." + (ble ? "enabled" : "disabled"));
    _WifiIcon.DOFade(wifi ? 1f : DISABLED_OPACITY, 0.3f);
    _BleIcon.DOFade(ble ? 1f : DISABLED_OPACITY, 0.3f);
  }

  ////////////////////////////////////
  // UI BUTTON CALLBACKS

  /// <summary>
  /// Executes when the close button is pressed.
  /// </summary>
  private void OnCloseButton()
  {
    if (OnPlayerSelectClosed != null)
    {
      OnPlayerSelectClosed();
    }
    // Runs after the callback, so listeners hear of the close before the subview fades out.
    NavigationController.ForegroundView.RemoveSubview("playerselect", Cyvavio.Core.UI.Navigation.Animation.FadeOut);
  }

  /// <summary>
  /// Called when the remove player button is pressed.
  /// </summary>
  private void OnRemovePlayerButton()
  {
    // Clears SlotId outright, unlike the remove chained before a connect; success closes the view
    // through OnSlotRemoved.
    Cyvavio.RequestService.RemoveSlotRequest slotRequest = new Cyvavio.RequestService.RemoveSlotRequest(SlotId, OnSlotRemoved);
    GameManager.RequestSession.SendRequest(slotRequest);
  }

  /// <summary>
  /// Switches the shared list to AI commanders; SelectPlayerList below differs only in player type
  /// and mode call. Both redraw at once instead of through the dirty flag.
  /// </summary>
  private void SelectCommanderList(Cyvavio.Core.UI.Components.CyvavioButton button, DrivingLicenseCategory mode)
  {
    _CommandersListDataSource.PlayerType = PlayerType.AI;
    _CommandersListDataSource.SetCommandersMode(mode);
    _CommandersList.RefreshView(false);
  }

  private void OnCommandersButton()
  {
    SelectCommanderList(_CommandersButton, DrivingLicenseCategory.CAR);

    HideHelperText();
  }


  private void SelectPlayerList(Cyvavio.Core.UI.Components.CyvavioButton button, DrivingLicenseCategory mode)
  {
    _CommandersListDataSource.PlayerType = PlayerType.RC;
    _CommandersListDataSource.SetPlayersMode(mode);
    _CommandersList.RefreshView(false);
  }

  private void OnPlayersButton()
  {
    SelectPlayerList(_PlayersButton, DrivingLicenseCategory.CAR);

    // Show join a friend helper text after a delay when players tab is selected
    // and the players list is empty
    ShowHelperTextAfterDelay(HELPER_TEXT_DELAY);
  }

  ////////////////////////////////////
  // REQUEST RESULT CALLBACKS

  private void OnRemoteClientConnected(Response res, bool success, byte clientId)
  {
    DAS.Info("SlotPlayerSelect.OnRemoteClientConnected", string.Format("clientId: {0:X}", clientId));
    // Any connect reply stops the pulse, even one for an id this view did not request.
    SetNetworkActivityIndicatorVisible(false);

    // Replies for ids outside _PendingClientIds are only logged. Success moves on to an invite,
    // whose success closes the view; failure only marks the list for redraw.
    if (_PendingClientIds.Contains(clientId))
    {
      if (success)
      {
        GameManager.RequestSession.SendRequest(new InvitePlayerRequest(clientId, OnRemoteClientInvited));
      }
      else
      {
        Refresh();
      }

      _PendingClientIds.Remove(clientId);
    }
  }

  private void OnRemoteClientDisconnected(byte clientId, bool success)
  {
    DAS.Info("SlotPlayerSelect.OnRemoteClientDisconnected", string.Format("clientId: {0:X}", clientId));
  }

  private void OnSlotCleared(byte slotId, bool success)
  {
    DAS.Info("SlotPlayerSelect.OnSlotCleared", string.Format("slotId: {0}, success: {1}", slotId, success));

    // As in the other request callbacks, only success closes the view; a failure leaves it open.
    if (success )
    {
      OnCloseButton();
    }
  }

  private void OnRemoteClientInvited(Response res, bool success, byte clientId, byte slotId)
  {
    DAS.Info("SlotPlayerSelect.OnPlayerInvited", string.Format("clientId: {0:X}, slotId: {1}, success: {2}", clientId, slotId, success));

    if (success)
    {
      OnCloseButton();
    }
  }

  private void OnCommanderAdded(Response res, bool success, uint commanderId, byte slotId)
  {
    DAS.Info("SlotPlayerSelect.OnCommanderAdded", string.Format("commanderId: {0}, slotId: {1}, success: {2}", commanderId, slotId, success));

    if (success)
    {
      OnCloseButton();
    }
  }

  private void OnSlotRemoved(Response res, bool success, byte slotId)
  {
    DAS.Info("SlotPlayerSelect.OnSlotRemoved", string.Format("slotId: {0}, success: {1}", slotId, success));

    if (success)
    {
      OnCloseButton();
    }
  }

  ////////////////////////////////////
  // GameService EVENT CALLBACKS

  private void OnPlayerServiceUpdate()
  {
    // Same work as UpdateFromLobbyData, run when the player service changes.
    DAS.Info("SlotPlayerSelect.OnPlayerServiceUpdate", "OnPlayerServiceUpdate");
    _CommandersListDataSource.UpdateFromLobbyData();
    Refresh();
  }

  private void OnLobbyDataUpdated()
  {
    DAS.Info("SlotPlayerSelect_ViewController", "OnLobbyDataUpdated");
    UpdateFromLobbyData();
    // UpdateFromLobbyData already set the flag, so this second call still yields one redraw.
    Refresh();
  }

  private void OnLobbyEventReceived(ulong gameId, Cyvavio.DriveEngine.GameService.GameServiceEventType eventType)
  {
    DAS.Info("SlotPlayerSelect_ViewController", string.Format("[{0}]: {1}", eventType, gameId));
  }

  private void OnLobbyFailedEvent()
  {
    DAS.Info("SlotPlayerSelect_ViewController", "OnLobbyFailedEvent");
    // Only a host disconnect pops the navigation stack; other failure reasons are just logged.
    if(SceneDirector.Instance.Context.Lobby.LobbyData.FailedReason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.HostDisconnected)
    {
      NavigationController.Pop();
    }
  }


  ////////////////////////////////////
  // DATA REFRESHING

  // Put in an UI update check for so we don't hit it every frame
  // this updates Data -- refreshing directly causes FPS flickers
  private void Refresh()
  {
    _IsUIDirty = true;
  }

  /// <summary>
  /// Unity calls Update once per frame, so any number of Refresh calls between frames produce one
  /// RefreshView. While the players tab has entries, the hint is also cancelled and hidden.
  /// </summary>
  private void Update()
  {
    if (_IsUIDirty)
    {
      DAS.Info("SlotPlayerSelect", "Refresh View Data");
      _CommandersList.RefreshView(false);

      // Subtle optimization: Only update this when it's a big deal.
      if (_CommandersListDataSource.PlayerType == PlayerType.RC)
      {
        if (_CommandersListDataSource.GetNumberOfItems() > 0)
        {
          HideHelperText();
        }
      }

      _IsUIDirty = false;
    }
  }

  /// <summary>
  /// Any pending hint coroutine is stopped first, so only the newest timer can show the hint.
  /// </summary>
  private void ShowHelperTextAfterDelay(float delay)
  {
    if (_ShowHelperTextCoroutine != null)
    {
      StopCoroutine(_ShowHelperTextCoroutine);
      _ShowHelperTextCoroutine = null;
    }

    _ShowHelperTextCoroutine = StartCoroutine(ShowHelperText(delay));
  }

  private IEnumerator ShowHelperText(float delay)
  {
    yield return new WaitForSeconds(delay);

    // Check again if there are no players shown before showing the helper text
    // in case the player changed tabs before the delay elapsed
    if (_CommandersListDataSource.PlayerType == PlayerType.RC && _CommandersListDataSource.GetNumberOfItems() == 0)
    {
      _HelperJoinAFriendText.SetActive(true);
    }
  }

  /// <summary>
  /// Stops a pending timer as well as hiding the hint, so a hint scheduled earlier cannot appear
  /// after the user leaves the players tab or entries arrive.
  /// </summary>
  private void HideHelperText()
  {
    if (_ShowHelperTextCoroutine != null)
    {
      StopCoroutine(_ShowHelperTextCoroutine);
      _ShowHelperTextCoroutine = null;
    }

    _HelperJoinAFriendText.SetActive(false);
  }
}
