/*
 * Runs the client-side waiting screen of a multiplayer lobby. Entering the view reads the lobby
 * from the scene context, shows the local avatar and name, sets the client state to PreLobby and
 * subscribes to game-service lobby events and the back button. Once the view has transitioned in,
 * it starts a delayed reset that recreates a client game if the lobby no longer exists, hooks
 * network-status updates and refreshes. Lobby data updates drive progress: when the host reaches
 * GameSelection or later the view segues to game config, and in PlayerSelection the client is
 * marked InLobby. UpdateUI switches between the wait-for-host and configure-game views, and the
 * back button uses that choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;
using System.Linq;
using Cyvavio.MatchService;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_Client_ViewController : ViewController {

  /// <summary>
  /// This segue key is used in two places: when the host advances, and when the exit alert is
  /// cancelled after the host has advanced.
  /// </summary>
  private const string GAME_CONFIG_KEY = "gameconfig_storyboard";
  private const float DISABLED_OPACITY = 0.392f;
  private const int MORE_INFO_DELAY_SECONDS = 10;

  [SerializeField]
  Text _PlayerNameText;
  [SerializeField]
  Text _wifiText;
  [SerializeField]
  OverdriveText _bluetoothText;

  /// <summary>
  /// The wait before the reset coroutine checks whether the lobby still exists.
  /// </summary>
  static float ADVERTISEMENT_RESET_DELAY_SEC = 1.0f;

  [SerializeField]
  Sprite _readyCheck;
  [SerializeField]
  Sprite _notReadyX;
  [SerializeField]
  OverdriveImage _bleIcon;
  [SerializeField]
  OverdriveImage _wifiIcon;

  [SerializeField]
  GameObject waitForHostView;
  [SerializeField]
  GameObject configureGameView;

  [SerializeField]
  AvatarPaperDollController _Avatar;

  [SerializeField]
  Text _HostName;
  [SerializeField]
  AvatarPaperDollController _HostAvatar;

  /// <summary>
  /// Set while a reset coroutine is pending. DidTransitionIn and ReceivedLobbyFailedEvent can both
  /// start one, and a second start returns at once while this is true.
  /// </summary>
  private bool _WaitingForReset = false;

  [SerializeField]
  private GameObject _ReadyState;
  [SerializeField]
  private GameObject _NotReadyState;

  [SerializeField]
  private GameObject _MessagePanel;
  [SerializeField]
  private OverdriveText _MessageLabel;

  [SerializeField]
  GameObject _BackgroundContainer;
  [SerializeField]
  Material _DesaturatedMaterial;

  /// <summary>
  /// The last readiness value pushed to the view. Together with _HasUpdatedView, it lets
  /// HandleNetworkUpdate redraw only on the first call or when readiness flips.
  /// </summary>
  private bool _ClientReady = false;
  private bool _HasUpdatedView = false;
  /// <summary>
  /// Becomes true at the end of WillTransitionIn. UpdateUI returns early until then because events
  /// and coroutines can reach it first.
  /// </summary>
  private bool _HasTransitionedIn = false;
  private Lobby _Lobby;

  private void RegisterCallbacks() {
    GameService.OnGameLobbyDataUpdated += ReceivedLobbyDataUpdate;
    GameService.OnGameLobbyEventReceived += ReceivedLobbyEvent;
    GameService.OnLobbyFailedEvent += ReceivedLobbyFailedEvent;

    NavigationBarBackPressed = OnNavigationControllerBackPressed;
  }

  private void UnregisterCallbacks() {
    GameService.OnGameLobbyDataUpdated -= ReceivedLobbyDataUpdate;
    GameService.OnGameLobbyEventReceived -= ReceivedLobbyEvent;
    GameService.OnLobbyFailedEvent -= ReceivedLobbyFailedEvent;

    NavigationBarBackPressed -= OnNavigationControllerBackPressed;
  }

  /// <summary>
  /// A new Match is built on every read, so the value reflects lobby state at the moment of the
  /// call. It is true only for a non-host who is in the lobby.
  /// </summary>
  private bool IsClientInLobby {
    get {
      var match = new Match();
      return match.IsInLobby && !match.IsHost;
    }
  }

  protected override void WillTransitionIn() {
    // _Lobby has to be set before RegisterCallbacks; otherwise ReceivedLobbyDataUpdate logs an
    // error and returns.
    _Lobby = SceneDirector.Instance.Context.Lobby;
    var match = new Match();
    if (IsClientInLobby) {
      Slot host = match.Host;
      _HostName.text = host.Name;
    }
    // This is only the initial choice of view; UpdateUI later overrides it based on whether a
    // connected host is found.
    configureGameView.SetActive(IsClientInLobby);
    waitForHostView.SetActive(!IsClientInLobby);
    _ReadyState.SetActive(false);
    _NotReadyState.SetActive(false);
    var player = PlayerService.LocalPlayer;

    _Avatar.ConfigureAvatar(player.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.FullBody);
    _Avatar.Flip();

    SceneDirector.Instance.OverlayDirector.KillCurrentScene();

    GameService.SetClientState(ClientLobbyState.PreLobby);

    _PlayerNameText.text = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetName();

    // Handlers are registered last, so any event they receive sees the fields above already set.
    RegisterCallbacks();

    _HasTransitionedIn = true;
  }

  private void HandleNetworkUpdate(bool wifi, bool ble) {
    _wifiText.text = string.Format("[{0}]", Cyvavio.ApplicationServices.GetWifiSSIDName());
    _bluetoothText.text = Localization.Get("clientWaitScreen.bluetooth." + (ble ? "enabled" : "disabled"));

    _wifiIcon.color = wifi ? Color.green : Color.white;
    _bleIcon.color = ble ? Color.green : Color.white;

    bool clientReady = wifi || ble;
    clientReady = wifi; // right now just care about wifi
    // For example, if wifi is true on two calls in a row, the first call draws (no view update
    // yet) and the second is skipped. This keeps DelayShowMoreInfo from being restarted on every
    // status report.
    if (clientReady != _ClientReady || !_HasUpdatedView) {
      SetNetworkState(clientReady);
      _ClientReady = clientReady;
      _HasUpdatedView = true;
    }
  }

  private void SetNetworkState(bool isReady) {
    if (isReady) {
      _MessagePanel.SetActive(false);
      _ReadyState.SetActive(true);
      _NotReadyState.SetActive(false);
      SetBackgroundContainerMaterial(false);

      // Ten seconds after becoming ready, the message panel reappears with the host hint text.
      StartCoroutine(DelayShowMoreInfo());
    }
    else {
      _ReadyState.SetActive(false);
      _NotReadyState.SetActive(true);

      _MessagePanel.SetActive(true);
      _MessageLabel.text = Localization.Get("clientWaitScreen.enableNetwork");

      SetBackgroundContainerMaterial(true);
    }
  }

  private void SetBackgroundContainerMaterial(bool desaturated) {
  }

  private IEnumerator DelayShowMoreInfo() {
    yield return new WaitForSeconds(10);  // Show the "More Info" after this time
    _MessagePanel.SetActive(true);
    _MessageLabel.text = Localization.Get("clientWaitScreen.hostText");
    yield return null;
  }

  protected override void DidTransitionIn() {
    // Set a small delay to fight against race conditions related to how we reset the advertisement and the driver hotspot
    StartCoroutine(ResetClientStateAfterDelay());

    var networkStatus = this.gameObject.GetComponent<Cyvavio.NetworkStatus>();
    // The NetworkStatus component must sit on the same GameObject, because its result is
    // dereferenced without a check.
    networkStatus.OnNetworkConnectionUpdate += HandleNetworkUpdate;

    UpdateUI();
    // Called directly so that lobby state that existed before subscribing is applied without
    // waiting for the next event.
    ReceivedLobbyDataUpdate();
  }

  protected override void WillTransitionOut() {
    UnregisterCallbacks();

    StopCoroutine("ResetClientStateAfterDelay");
  }

  private IEnumerator ResetClientStateAfterDelay() {
    // A second start while one is pending ends here, so only one reset runs at a time.
    if (_WaitingForReset == true) {
      yield break;
    }
    _WaitingForReset = true;

    yield return new WaitForSeconds(ADVERTISEMENT_RESET_DELAY_SEC);

    // If the advertising is empty, destroy the lobby
    if (!_Lobby.DoesLobbyExist) {
      DAS.Debug("ClientWait_ViewController", "ResetClientStateAfterDelay");
      // The old game is destroyed and a client game is created again, and the client state goes
      // back to PreLobby as on first entry.
      _Lobby.DestroyGame();

      // Join the lobby as a client
      _Lobby.CreateClientGame();

      GameService.SetClientState(ClientLobbyState.PreLobby);
    }

    UpdateUI();
    // The flag is cleared only after the UI refresh, so a later failure can schedule a new reset.
    _WaitingForReset = false;
    yield return null;
  }

  private void ReceivedLobbyFailedEvent() {
    DAS.Debug("ClientWait_ViewController", "ReceivedLobbyFailedEvent");

    // The lobby is destroyed at once, then the delayed reset runs; after its wait it recreates a
    // client game if the lobby does not exist by then.
    _Lobby.DestroyGame();
    StartCoroutine(ResetClientStateAfterDelay());
  }

  private void UpdateUI() {
    // since this gets run asynchronously, just check to make sure everything is ready before continuing
    if (!_HasTransitionedIn) {
      return;
    }
    // Wait for game service event. We'll update the UI once the host is connected
    PlayerData localPlayerData = PlayerService.LocalPlayer;

    bool bConnected = (localPlayerData != null && PlayerService.isConnected(localPlayerData.GamePlayerId));
    Dictionary<byte, PlayerData> playerDataDict = PlayerService.GetPlayerDataDict();
    PlayerData hostPlayerData = playerDataDict.FirstOrDefault(p => p.Value.IsHost()).Value;
    // The host view is shown only when a host entry exists, the local player is connected and the
    // local player is not the host. When the dictionary has no host, FirstOrDefault returns a
    // default pair whose Value is null, so the wait view is shown.
    if (hostPlayerData != null && bConnected != false && localPlayerData.IsHost() == false) {
      string hostPlayerName = PlayerService.GetPlayerName(hostPlayerData.GamePlayerId);

      // This produces the localized host label, a line break, and then the host's name on the
      // second line.
      _HostName.text = string.Format("{0}:\n{1}", Localization.Get("clientWaitScreen.host"), hostPlayerName);
      _HostAvatar.ConfigureAvatar(hostPlayerData.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.Torso);
      _HostAvatar.Flip();

      configureGameView.SetActive(true);
      waitForHostView.SetActive(false);
    }
    else {
      configureGameView.SetActive(false);
      waitForHostView.SetActive(true);
    }
    // The network labels are refreshed by querying the services directly, apart from what
    // HandleNetworkUpdate last received.
    _wifiText.text = string.Format("[{0}]", Cyvavio.ApplicationServices.GetWifiSSIDName());
    string bluetoothText = Localization.Get("clientWaitScreen.bluetooth.disabled");
    if (Cyvavio.ApplicationServices.IsBluetoothEnabled()) {
      bluetoothText = Localization.Get("clientWaitScreen.bluetooth.enabled");
    }
    _bluetoothText.text = bluetoothText;
  }

  private void ReceivedLobbyDataUpdate() {
    if (_Lobby == null) {
      DAS.Error("ClientWait_ViewController.NullLobby", "ReceivedLobbyDataUpdate with null Lobby.");
      return;
    }
    DAS.Debug("ClientWait_ViewController", "ReceivedLobbyDataUpdate: " + _Lobby.ToString());

    // If lobby has been destroyed, bail
    if (!_Lobby.DoesLobbyExist) {
      return;
    }
    // If there was an error, bail. An existing GameService event will trigger alert that will take us out of match.
    if (_Lobby.LobbyData.IsLocalGame) {
      DAS.Error("ClientWait_ViewController.NotClientLobby", "Clients only. This is a bug");
      return;
    }
    // Any failure reason other than NoReason stops processing of this update.
    if (_Lobby.GetFailedReason() != Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.NoReason) {
      return;
    }
    // The comparison depends on enum order: every host state at or after GameSelection leads to
    // game config. While an alert is showing, the segue is skipped; the Cancel branch of the exit
    // alert makes it instead.
    if (_Lobby.LobbyData.HostState >= Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameSelection) {
      if (!NavigationController.IsAlertBeingShown) {
        NavigationController.Segue(GAME_CONFIG_KEY);
      }
    }
    else if (_Lobby.LobbyData.HostState == Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.PlayerSelection && PlayerService.isConnected(_Lobby.LobbyData.LocalPlayer.GamePlayerId)
             && _Lobby.LobbyData.LocalPlayer.ClientLobbyState != ClientLobbyState.InLobby) {
      // The condition excludes a client already InLobby, so repeated updates do not set the state
      // again.
      GameService.SetClientState(ClientLobbyState.InLobby);
    }

    UpdateUI();
  }

  private void ReceivedLobbyEvent(ulong gameId, Cyvavio.DriveEngine.GameService.GameServiceEventType eventType) {
    // Lobby events are only logged here; the state changes come through lobby data updates.
    switch (eventType) {
    case Cyvavio.DriveEngine.GameService.GameServiceEventType.LobbyCreated:
      DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
      break;
    case Cyvavio.DriveEngine.GameService.GameServiceEventType.LobbyDestroyed:
      DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
      break;
    case Cyvavio.DriveEngine.GameService.GameServiceEventType.LobbyJoined:
      DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
      break;
    }
  }

  /* 
  Dialogs
  */

  void ShowClientExitAlert() {
    // The alert offers OK to leave the match and Cancel to stay. It is reached only from the back
    // button while the configure-game view is active.
    var description = new AlertDescription();
    description.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
    description.Title = Localization.Get("carSelect.clientExitMatchAlert.title");
    description.Message = Localization.Get("carSelect.clientExitMatchAlert.message");
    AlertView alertView = NavigationController.ShowAlert(description,
                                                         (AlertView view, AlertButtonFlag result) => {
      if (result == AlertButtonFlag.OK) {
        NavigationController.Pop();


      }
      else if (result == AlertButtonFlag.Cancel) {
        // If the host advanced while this alert blocked the segue in ReceivedLobbyDataUpdate,
        // cancelling performs that segue now.
        if (_Lobby.DoesLobbyExist && _Lobby.LobbyData.HostState >= Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameSelection) {
          NavigationController.Segue(GAME_CONFIG_KEY);
        }
      }
    });
    alertView.SetOKText(Localization.Get("cyvavioButton.confirm"));
    alertView.SetCancelText(Localization.Get("cyvavioButton.cancel"));
  }

  private bool IsConnected() {
    // Connection is inferred from which view UpdateUI last made visible, not from the player
    // service.
    return this.configureGameView.activeSelf;
  }

  /// <summary>
  /// This method is assigned to NavigationBarBackPressed in RegisterCallbacks.
  /// </summary>
  private void OnNavigationControllerBackPressed() {
    if (IsConnected()) {
      // If the client is already connected, ask if they are sure they want to exit the match.
      ShowClientExitAlert();
    }
    else {
      NavigationController.Pop();
    }
  }
}
