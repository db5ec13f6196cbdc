/*
 * Lets the user choose who fills one match slot (the one named by SlotId): a nearby remote human,
 * a car or truck commander, or, when the game config is humans-only, a tournament client.
 * ViewDidLoad wires the buttons and works out which commander kinds are allowed. RegisterCallbacks
 * subscribes to player, lobby and network events. WillTransitionIn starts guest scanning, chooses
 * the commander list mode and the containers to show, and refreshes; DidTransitionIn hooks cell
 * selection to DidSelectPlayer. Picking a remote client clears the slot, connects with a preferred
 * or fallback radio, invites on success and then dismisses the view, with _PendingClientIds
 * holding the clients whose chain is still running.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.MatchService;
using Cyvavio.RequestService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.GameService;
using NetworkService = Cyvavio.DriveEngine.NetworkService;
using Cyvavio.Core.Utilities;

/// <summary>
/// Uses the navigation ViewController lifecycle; the SerializeField references are assigned in the
/// Unity editor, and SlotId must be set before the view transitions in because every refresh and
/// slot request reads it.
/// </summary>
public class SlotPlayerSelect_ViewController : global::Cyvavio.Core.UI.Navigation.ViewController {

  // Constants
  private const float DISABLED_OPACITY = 0.392f;

  // Public
  public byte SlotId;

  // Editor
  [SerializeField]
  private OverdriveButton _CloseButton;
  [SerializeField]
  private OverdriveImage _AvatarEmptySlotImage, _AvatarImage;
  [SerializeField]
  private AvatarPaperDollController _AvatarRig;
  [SerializeField]
  private OverdriveButton _RemovePlayerButton;
  [SerializeField]
  private OverdriveButton _CommandersButton;
  [SerializeField]
  private OverdriveButton _SuperTruckersButton;
  [SerializeField]
  private OverdriveText _PlayerNameText;
  [SerializeField]
  private ListView _RemoteClientsList;
  [SerializeField]
  private ListView _CommandersList;
  [SerializeField]
  private ListView _TournamentClientsList;
  [SerializeField]
  private SlotPlayerCellDataSource _RemoteClientsListDataSource;
  [SerializeField]
  private SlotPlayerCellDataSource _CommandersListDataSource;
  [SerializeField]
  private SlotPlayerCellDataSource _TournamentClientsListDataSource;
  [SerializeField]
  private SlotPlayerCellBinding _RemoteClientsListCellBinding;
  [SerializeField]
  private SlotPlayerCellBinding _CommandersListCellBinding;
  [SerializeField]
  private SlotPlayerCellBinding _TournamentListCellBinding;
  [SerializeField]
  private OverdriveImage _HighlightFrame;
  [SerializeField]
  private GameObject _CategoryPanel;
  [SerializeField]
  private GameObject _TournamentContainer;
  [SerializeField]
  private GameObject _CommanderContainer;
  [SerializeField]
  private GameObject _PlayersContainer;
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
  private MatchSetup_TabController _TabController;
  //Locked Character Modal
  [SerializeField]
  private GameObject _LockedCommanderModalViewPrefab;

  // Private
  private Match _Match;
  /// <summary>
  /// Client ids with a remove/connect chain in flight. DidSelectPlayer adds an id and will not
  /// start a second chain for it, and OnRemoteClientConnected removes it whether or not the connect
  /// worked, so a later tap can try again.
  /// </summary>
  private List<byte> _PendingClientIds = new List<byte>();
  /// <summary>
  /// True only when the config allows TruckCommander and the local profile has finished the truck
  /// practice training module.
  /// </summary>
  private bool _TruckCommandersAllowed = false;
  private bool _CommandersAllowed = false;
  /// <summary>
  /// Holds the last version mismatch alert so WillTransitionOut can dismiss it if it is still open
  /// when the view leaves.
  /// </summary>
  private AlertView alertView;

  // Lifecycle Overrides
  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    // Queried by SlotId in WillTransitionIn, DidSelectPlayer and Refresh to find what the slot
    // holds now.
    _Match = new Match();

    _CloseButton.onClick.AddListener(OnCloseButton);
    _RemovePlayerButton.onClick.AddListener(OnRemovePlayerButton);
    _CommandersButton.onClick.AddListener(OnCommandersButton);
    _SuperTruckersButton.onClick.AddListener(OnSuperTruckersButton);
    _TruckCommandersAllowed = ApplicationServices.GameConfig.AllowedPlayerTypes.Contains(SlotPlayerType.TruckCommander) && ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    _CommandersAllowed = ApplicationServices.GameConfig.AllowedPlayerTypes.Contains(SlotPlayerType.Commander);
    // Starting interactable state; WillTransitionIn can turn the commanders button off again for a
    // slot that holds a truck.
    _SuperTruckersButton.interactable = _TruckCommandersAllowed;
    _CommandersButton.interactable = _CommandersAllowed;
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    // Each subscription here has a matching removal in UnregisterCallbacks; keep both lists in
    // step so no handler keeps running for a view that has gone.
    ApplicationServices.PlayerService.OnPlayerServiceUpdated += OnPlayerServiceUpdate;
    ApplicationServices.GameService.OnGameLobbyDataUpdated += OnLobbyDataUpdated;
    ApplicationServices.GameService.OnGameLobbyEventReceived += OnLobbyEventReceived;
    ApplicationServices.GameService.OnLobbyFailedEvent += OnLobbyFailedEvent;

    // NetworkStatus must sit on this same GameObject; GetComponent returns null otherwise and the
    // next line would throw.
    NetworkStatus networkStatus = gameObject.GetComponent<NetworkStatus>();
    networkStatus.OnNetworkConnectionUpdate += HandleNetworkUpdate;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    ApplicationServices.PlayerService.OnPlayerServiceUpdated -= OnPlayerServiceUpdate;
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnLobbyDataUpdated;
    ApplicationServices.GameService.OnGameLobbyEventReceived -= OnLobbyEventReceived;
    ApplicationServices.GameService.OnLobbyFailedEvent -= OnLobbyFailedEvent;

    NetworkStatus networkStatus = gameObject.GetComponent<NetworkStatus>();
    networkStatus.OnNetworkConnectionUpdate -= HandleNetworkUpdate;
  }

  // Public Methods
  public void UpdateFromLobbyData() {
    // Humans-only mode uses just the tournament data source; otherwise the remote client and
    // commander sources are both updated.
    if (!ApplicationServices.GameConfig.IsHumansOnly) {
      _RemoteClientsListDataSource.UpdateFromLobbyData();
      _CommandersListDataSource.UpdateFromLobbyData();
    }
    else {
      _TournamentClientsListDataSource.UpdateFromLobbyData();
    }

    // This needs to happen after the data source has updated
    Refresh();
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    // Guest scanning starts here and is stopped again in WillTransitionOut.
    ApplicationServices.PlayerService.SendStartScaningForGuests();
    Slot slot = _Match.GetSlot(SlotId);

    // Picks the commander list mode. If commanders are not allowed, the truck list is used. If the
    // slot already holds a truck vehicle, the truck list is used and the car commanders button is
    // turned off. Otherwise the car list is used. Example: slot with a truck and commanders
    // allowed gives TRUCK with the commanders button disabled.
    if (!_CommandersAllowed) {
      SelectCommanderList(_SuperTruckersButton, DrivingLicenseCategory.TRUCK);
    }
    else if (slot != null && slot.HasVehicle && slot.Vehicle.IsTruck) {
      SelectCommanderList(_SuperTruckersButton, DrivingLicenseCategory.TRUCK);
      _CommandersButton.interactable = false;
    }
    else {
      SelectCommanderList(_CommandersButton, DrivingLicenseCategory.CAR);
      _CommandersButton.interactable = _CommandersAllowed;
    }

    // Humans-only shows just the tournament container; in other modes the tournament container is
    // hidden and the commander, player and category panels are shown.
    bool humansOnly = ApplicationServices.GameConfig.IsHumansOnly;
    _TournamentContainer.SetActive(humansOnly);
    _CommanderContainer.SetActive(!humansOnly);
    _PlayersContainer.SetActive(!humansOnly);
    _CategoryPanel.SetActive(!humansOnly);

    // Runs last so the containers are already set when the lists and avatar refresh.
    UpdateFromLobbyData();
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    // Kills any looping activity fade started by SendConnectPlayerRequest.
    SetNetworkActivityIndicatorVisible(false);

    if (alertView != null) {
      alertView.DismissAlertView();
    }
    ApplicationServices.PlayerService.SendStopScaningForGuests();
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    if (!ApplicationServices.GameConfig.IsHumansOnly) {
      SlotPlayerCellBinding cellBinding = _RemoteClientsListCellBinding;
      // Removing before adding keeps exactly one DidSelectPlayer handler on each binding even when
      // DidTransitionIn runs again.
      cellBinding.DidSelectPlayer -= DidSelectPlayer;
      cellBinding.DidSelectPlayer += DidSelectPlayer;
      cellBinding = _CommandersListCellBinding;
      cellBinding.DidSelectPlayer -= DidSelectPlayer;
      cellBinding.DidSelectPlayer += DidSelectPlayer;
    }
    else {
      SlotPlayerCellBinding cellBinding = _TournamentListCellBinding;
      cellBinding.DidSelectPlayer -= DidSelectPlayer;
      cellBinding.DidSelectPlayer += DidSelectPlayer;
    }

    // Tab 0 when commanders are allowed, tab 1 otherwise.
    int tabNum = _CommandersAllowed ? 0 : 1;

    _TabController.Initialize(tabNum);
  }

  // Private Methods
  private Tween _NetworkActivityTween;

  private void SetNetworkActivityIndicatorVisible(bool isVisible, NetworkService.ConnectionType connType = NetworkService.ConnectionType.NoConnection) {
    // Without dev features this returns at once, so no activity tween is ever made.
    if (!DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
      return;
    }

    // Kill the tween if necessary
    if (!isVisible) {
      if (_NetworkActivityTween != null) {
        _NetworkActivityTween.Kill();
        _NetworkActivityTween = null;
      }
    }
    else {
      // Kill tween
      if (_NetworkActivityTween != null) {
        _NetworkActivityTween.Kill();
        _NetworkActivityTween = null;
      }
      // Restart it
      if (connType == NetworkService.ConnectionType.BLE) {
        // Fades the icon to alpha 0.25 over 0.5 s and, with loops set to -1 in Yoyo mode, back and
        // forth until killed. Any connection type other than BLE or Wifi leaves no tween running.
        _NetworkActivityTween = _BleIcon.DOFade(0.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);
      }
      else if (connType == NetworkService.ConnectionType.Wifi) {
        _NetworkActivityTween = _WifiIcon.DOFade(0.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);
      }
    }
  }

  private void SendConnectPlayerRequest(byte clientId) {
    // Tries the user's preferred radio and swaps to the other one if this player lacks it.
    // Example: preferred BLE on a player without BLE gives Wifi. The swapped type is not checked
    // again, and a type that is neither BLE nor Wifi is sent unchanged.
    NetworkService.ConnectionType preferred = ApplicationServices.PlayerService.GetPreferredConnectionType();
    PlayerData player = ApplicationServices.PlayerService.GetPlayer(clientId);

    NetworkService.ConnectionType connType = preferred;
    // If selected connection is not available try the other one.
    if (!player.IsNetworkConnectionTypeAvailable(preferred)) {
      if (connType == NetworkService.ConnectionType.BLE) {
        connType = NetworkService.ConnectionType.Wifi;
      }
      else if (connType == NetworkService.ConnectionType.Wifi) {
        connType = NetworkService.ConnectionType.BLE;
      }
    }

    // OnRemoteClientConnected carries on the flow once the connect request answers.
    GameManager.RequestSession.SendRequest(new ConnectPlayerRequest(clientId, connType, OnRemoteClientConnected));
    SetNetworkActivityIndicatorVisible(true, connType);
  }

  private void DidSelectPlayer(SlotPlayerCellDataSource.PlayerAssignment pa) {
    PlayerData player = ApplicationServices.PlayerService.GetPlayer(pa.ClientId);

    // A locked entry only opens the unlock popup, passing the commander id joined onto the popup's
    // argument key; no request is sent.
    if (pa.Locked) {
      List<string> modalArgs = new List<string>();
      modalArgs.Add(OpenPlayLockedCharacter_PopUp._kCommanderIDArgsKey + pa.CommanderId.ToString());
      // pop up the unlock modal

      // show it
      Cyvavio.UI.PopUp.sInstance.Create<OpenPlayLockedCharacter_PopUp>(true, modalArgs.ToArray());

    }
    else if (player.PlayerType == GamePlayerType.Remote && !ApplicationServices.PlayerService.IsPlayerVersionCompatible(player)) {
      // Given the player is incompatible AND the player is remote, show alert dialog
      DAS.Info("SlotPlayerSelect_ViewController", "VersionMismatch");
      // Logs the three client versions and shows the alert that fits the direction of the
      // mismatch; if neither older nor newer is reported, no alert shows.
      if (ApplicationServices.PlayerService.IsPlayerVersionOlderThanLocalPlayer(player)) {
        DAS.Event("SlotPlayerSelect_ViewController.ClientVersionOlderThanHost", string.Format("Client Version: {0} / {1} / {2}", player.AppVersion, player.ContentVersion, player.BundleVersion));
        ShowVersionMismatchAlert(clientIsOlder: true, name: player.PlayerName, bundleVersion: player.BundleVersion);
      }
      else if (ApplicationServices.PlayerService.IsPlayerVersionNewerThanLocalPlayer(player)) {
        DAS.Event("SlotPlayerSelect_ViewController.ClientVersionNewerThanHost", string.Format("Client Version: {0} / {1} / {2}", player.AppVersion, player.ContentVersion, player.BundleVersion));
        ShowVersionMismatchAlert(clientIsOlder: false, name: player.PlayerName, bundleVersion: player.BundleVersion);
      }
      // An incompatible remote player is never connected.
      return;
    }
    else {
      DAS.Info("SlotPlayerSelect.DidSelectPlayer", string.Format("clientId: {0} | {1} | {2}", pa.ClientId, pa.PlayerType, pa.State));
      // Client id 0 means the entry is not a client, so the commander branch below is tried
      // instead; an id already pending is ignored.
      if (pa.ClientId != 0 && !_PendingClientIds.Contains(pa.ClientId)) {
        // Add slot request needs to convert the remote player into a robot player with a vehicle.
        // But the remote player has to be invited first and this requires that the slot does not
        // already contain a vehicle because the robot vehicle health is retained so removing the vehicle
        // can cause vehicle damage. So before we invite we clean the slot to become empty if not empty.
        _PendingClientIds.Add(pa.ClientId);
        Slot slot = _Match.GetSlot(SlotId);
        if (slot != null) {
          // The callback connects the player whatever success value it is given.
          RemoveSlotRequest request = new RemoveSlotRequest(slot.SlotID,
            (Response res, bool suc, byte id) => {
              SendConnectPlayerRequest(pa.ClientId);
            });
          GameManager.RequestSession.SendRequest(request);
        }
        else {
          SendConnectPlayerRequest(pa.ClientId);
        }
        // Refreshes whichever client list is on screen right after the requests are queued.
        if (!ApplicationServices.GameConfig.IsHumansOnly) {
          _RemoteClientsList.RefreshData();
        }
        else {
          _TournamentClientsList.RefreshData();
        }
      }
      else if (pa.CommanderId != 0u) {
        Slot slot = _Match.GetSlot(SlotId);
        if (slot == null) {
          AddCommanderRequest request = new AddCommanderRequest(pa.CommanderId, OnCommanderAdded);
          GameManager.RequestSession.SendRequest(request);
        }
        else {
          // Swap the existing commander for the new commander
          SwapCommanderRequest request = new SwapCommanderRequest(pa.CommanderId, slot.SlotID, OnCommanderAdded);
          GameManager.RequestSession.SendRequest(request);
        }
      }
    }
  }

  // UI Listeners

  private void ShowVersionMismatchAlert(bool clientIsOlder, string name, string bundleVersion) {
    // The title is passed on as a localization key. The older-client message formats name, client
    // bundle version and local bundle version into the template; the newer-client message uses
    // only name and local bundle version.
    string message;
    string title;
    if (clientIsOlder) {
      title = "playerSelect.alertTitle.clientVersionOlder";
      message = string.Format(
          Localization.Get("playerSelect.alertMessage.clientVersionOlder"),
          name,
          bundleVersion,
          ApplicationServices.PlayerService.LocalPlayer.BundleVersion
      );
    }
    else {
      title = "playerSelect.alertTitle.clientVersionNewer";
      message = string.Format(
          Localization.Get("playerSelect.alertMessage.clientVersionNewer"),
          name,
          ApplicationServices.PlayerService.LocalPlayer.BundleVersion
      );
    }

    // Stored in the field so WillTransitionOut can dismiss it; its single OK button just closes
    // it.
    alertView = AlertView.CreateInstance(title, message);
    alertView.SetButtonOne(
        "cyvavioButton.ok",
        () => {
          // Does nothing, player select simply closes the alert.
        }
    );
    this.alertView.ShowAlertView(gameObject);
  }

  private void HandleNetworkUpdate(bool wifi, bool ble) {
    // The SSID is shown in square brackets, and the Bluetooth label key ends in enabled or
    // disabled. Both icons fade over 0.3 s to full or DISABLED_OPACITY alpha.
    _WifiText.text = string.Format("[{0}]", ApplicationServices.GetWifiSSIDName());
    _BluetoothText.text = Localization.Get("clientWaitScreen.bluetooth." + (ble == false ? "disabled" : "enabled"));
    _WifiIcon.DOFade(wifi == true ? 1f : DISABLED_OPACITY, 0.3f);
    _BleIcon.DOFade(ble == true ? 1f : DISABLED_OPACITY, 0.3f);
  }

  private void OnCloseButton() {
    this.DismissViewController();
  }

  private void OnRemovePlayerButton() {
    // Removes whatever fills SlotId; OnSlotRemoved dismisses the view on success.
    RemoveSlotRequest request = new RemoveSlotRequest(SlotId, OnSlotRemoved);
    GameManager.RequestSession.SendRequest(request);
  }

  private void SelectCommanderList(OverdriveButton button, DrivingLicenseCategory mode) {
    // Only the mode reaches the commanders data source.
    _CommandersListDataSource.SetCommandersMode(mode);
  }

  private void OnCommandersButton() {
    SelectCommanderList(_CommandersButton, DrivingLicenseCategory.CAR);
  }

  private void OnSuperTruckersButton() {
    SelectCommanderList(_SuperTruckersButton, DrivingLicenseCategory.TRUCK);
  }

  //
  // Request Callbacks
  // Note: only handle success because api call is not updating data stores
  //       instead it will trigger a service as required.
  //

  private void OnRemoteClientConnected(Response res, bool success, byte clientId) {
    // The activity indicator is hidden for every reply. Only ids still pending go on: success
    // sends the invite, failure calls TriggerRefresh(0.2f), and the id leaves the pending list
    // either way.
    DAS.Info("SlotPlayerSelect.OnRemoteClientConnected", string.Format("clientId: {0:X}", clientId));
    // Clean up indicators
    SetNetworkActivityIndicatorVisible(false);

    if (_PendingClientIds.Contains(clientId)) {
      if (success) {
        // invite remote player
        InvitePlayerRequest request = new InvitePlayerRequest(clientId, OnRemoteClientInvited);
        GameManager.RequestSession.SendRequest(request);
      }
      else {
        TriggerRefresh(0.2f);
      }
      _PendingClientIds.Remove(clientId);
    }
  }

  /// <summary>
  /// Logs the client id only.
  /// </summary>
  private void OnRemoteClientDisconnected(byte clientId, bool success) {
    DAS.Info("SlotPlayerSelect.OnRemoteClientDisconnected", string.Format("clientId: {0:X}", clientId));
  }

  private void OnSlotCleared(byte slotId, bool success) {
    DAS.Info("SlotPlayerSelect.OnSlotCleared", string.Format("slotId: {0}, success: {1}", slotId, success));
    // The view closes only on success; on failure it stays open.
    if (success) {
      DismissViewController();
    }
  }

  private void OnRemoteClientInvited(Response res, bool success, byte clientId, byte slotId) {
    DAS.Info("SlotPlayerSelect.OnPlayerInvited", string.Format("clientId: {0:X}, slotId: {1}, success: {2}", clientId, slotId, success));
    // The invite is the last step of the remote client chain; the view closes only when it worked.
    if (success) {
      DismissViewController();
    }
  }

  private void OnCommanderAdded(Response res, bool success, uint commanderId, byte slotId) {
    DAS.Info("SlotPlayerSelect.OnCommanderAdded", string.Format("commanderId: {0}, slotId: {1}, success: {2}", commanderId, slotId, success));
    // Shared by the add and swap commander requests; the view closes only on success.
    if (success) {
      DismissViewController();
    }
  }

  private void OnSlotRemoved(Response res, bool success, byte slotId) {
    DAS.Info("SlotPlayerSelect.OnSlotRemoved", string.Format("slotId: {0}, success: {1}", slotId, success));
    // Reply to the remove player button; the view closes only on success.
    if (success) {
      DismissViewController();
    }
  }

  private void OnPlayerServiceUpdate() {
    DAS.Info("SlotPlayerSelect.OnPlayerServiceUpdate", "OnPlayerServiceUpdate");
    // update data source before requesting list data from it
    if (!ApplicationServices.GameConfig.IsHumansOnly) {
      // RemotePlayers is replaced with a fresh list from the player service before
      // UpdateFromLobbyData reads it. The commander source is not touched here.
      SlotPlayerCellDataSource dataSource = _RemoteClientsListDataSource;
      dataSource.RemotePlayers = ApplicationServices.PlayerService.GetPlayerDataDict().Values.ToList();
      dataSource.UpdateFromLobbyData();
    }
    else {
      SlotPlayerCellDataSource dataSource = _TournamentClientsListDataSource;
      dataSource.RemotePlayers = ApplicationServices.PlayerService.GetPlayerDataDict().Values.ToList();
      dataSource.UpdateFromLobbyData();
    }

    TriggerRefresh(0.2f);
  }

  private void OnLobbyDataUpdated() {
    DAS.Info("SlotPlayerSelect_ViewController", "OnLobbyDataUpdated");
    // UpdateFromLobbyData already calls Refresh, and TriggerRefresh(0.2f) is then called as well.
    UpdateFromLobbyData();
    TriggerRefresh(0.2f);
  }

  private void OnLobbyEventReceived(ulong gameId, GameServiceEventType eventType) {
    // Logs the event type and game id only.
    DAS.Info("SlotPlayerSelect_ViewController", string.Format("[{0}]: {1}", eventType, gameId));
  }

  private void OnLobbyFailedEvent() {
    DAS.Info("SlotPlayerSelect_ViewController", "OnLobbyFailedEvent");

    // Only the HostDisconnected reason pops this view; other failure reasons leave it open.
    GameLobbyData lobbyData = Context.Lobby.LobbyData;

    if (lobbyData.FailedReason == GameLobbyFailedReason.HostDisconnected) {
      PerformSegueWithIdentifier("Pop");
    }
  }

  // View Logic

  protected override void Refresh() {
    DAS.Info("SlotPlayerSelect", "Refresh View Data");
    // Resets to the empty slot look first, then refreshes the lists, then shows the occupant if
    // the slot exists.
    Slot slot = _Match.GetSlot(SlotId);
    // Hide Avatar & Name
    _AvatarImage.gameObject.SetActive(false);
    _PlayerNameText.gameObject.SetActive(false);
    _AvatarEmptySlotImage.gameObject.SetActive(true);
    // Added this in here since ViewDidLoad() wasn't receiving the correct
    // data from the player service
    if (!ApplicationServices.GameConfig.IsHumansOnly) {
      _RemoteClientsList.RefreshData();
      _CommandersList.RefreshData();
    }
    else {
      _TournamentClientsList.RefreshData();
      // The join-a-friend helper shows only when the tournament list has zero items.
      _HelperJoinAFriendText.SetActive(_TournamentClientsListDataSource.GetNumberOfItems() == 0);
    }

    // Refresh Current Ally
    if (slot != null) {
      _AvatarEmptySlotImage.gameObject.SetActive(false);
      _AvatarImage.gameObject.SetActive(true);
      _PlayerNameText.gameObject.SetActive(true);

      // The frame takes the color of the slot's team.
      _HighlightFrame.color = ColorHelper.PlayerColor(slot.TeamID);

      if (slot.IsCommander) {
        // A commander shows a static torso image from its commander type, with the paper-doll rig
        // hidden.
        CommanderType commanderType = CommanderType.GetCommanderType(slot.CommanderID);
        _AvatarImage.gameObject.SetActive(true);
        _AvatarRig.gameObject.SetActive(false);
        _AvatarImage.SetSpriteFromKey(commanderType.TorsoLargeImageResourceKey, commanderType.TorsoLargePlaceholderResourceKey);
        _PlayerNameText.text = commanderType.Name;
      }
      else if (slot.IsPlayer) {
        // A player shows the paper-doll torso; x scale -1 flips it horizontally.
        _AvatarRig.ConfigureAvatar(slot.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
        _AvatarRig.transform.localScale = new Vector3(-1, 1, 1);
        _AvatarRig.gameObject.SetActive(true);
        _AvatarImage.gameObject.SetActive(false);
        _PlayerNameText.text = slot.Name;
      }
    }
    else {
      // No slot: white frame and no avatar, rig or name.
      _HighlightFrame.color = Color.white;
      _AvatarImage.gameObject.SetActive(false);
      _AvatarRig.gameObject.SetActive(false);
      _PlayerNameText.gameObject.SetActive(false);
    }
  }
}
