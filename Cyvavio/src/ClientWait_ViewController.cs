/*
 * Drives the client-side waiting screen of a multiplayer lobby. It follows GameService lobby
 * events, shows whether a host has been found, shows Wi-Fi and Bluetooth status, and moves on once
 * the host advances. The _Lobby taken from Context in OnLoad is shared state for all of this.
 * WillTransitionIn resets the view and reports PreLobby. DidTransitionIn starts a delayed reset
 * that recreates a client game if no lobby exists, and it subscribes to NetworkStatus. Lobby
 * updates promote the client to InLobby and later trigger the "Push" segue, guarded by
 * _IsTransitioning and _AlertView so that only one navigation starts.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.MatchService;
using DG.Tweening;
using Cyvavio.Core.Utilities;

// This class ties the ClientWait screen display to the GameService.
public class ClientWait_ViewController : ViewController, IPlayerListViewCell
{
	/// <summary>
	/// Seconds ResetClientStateAfterDelay waits before it checks whether a lobby exists.
	/// </summary>
	private static float ADVERTISEMENT_RESET_DELAY_SEC       = 1f;
	/// <summary>
	/// Fade target for a disabled network icon; an enabled icon fades to 1.
	/// </summary>
	private const float DISABLED_OPACITY = 0.392f;
	/// <summary>
	/// Seconds after the ready state appears before the message panel reopens with the host hint.
	/// </summary>
	private const int MORE_INFO_DELAY_SECONDS = 10;

	/// <summary>
	/// Set while a reset is pending, so a second start of ResetClientStateAfterDelay exits at once
	/// instead of queuing another reset.
	/// </summary>
	private bool _WaitingForReset = false;
	/// <summary>
	/// Every lobby handler reads this; ReceivedLobbyDataUpdate logs and returns when it is null.
	/// </summary>
	private Lobby _Lobby;
	/// <summary>
	/// Set before a "Push" segue or a back-pop so repeated lobby updates or back presses start no
	/// second navigation; cleared in WillTransitionIn.
	/// </summary>
	private bool _IsTransitioning = false;

	[SerializeField] private Text _wifiText;
	[SerializeField] private OverdriveText _bluetoothText;
	[SerializeField] private Sprite _readyCheck;
	[SerializeField] private Sprite _notReadyX;

	[SerializeField] private OverdriveImage _bleIcon;
	[SerializeField] private OverdriveImage _wifiIcon;

	[SerializeField] private GameObject waitForHostView;
	[SerializeField] private GameObject configureGameView;
	[SerializeField] private Text _HostName;
	[SerializeField] private AvatarPaperDollController _Avatar;

	[SerializeField] private GameObject _ReadyState;
	[SerializeField] private GameObject _NotReadyState;
	[SerializeField] private GameObject _MessagePanel;
	[SerializeField] private OverdriveText _MessageLabel;
	[SerializeField] private GameObject _BackgroundContainer;
	[SerializeField] private OverdriveImage _HostAvatarImage;
	[SerializeField] private Material _DesaturatedMaterial;

	/// <summary>
	/// Non-null while the exit confirmation is shown; the automatic push waits while it is set, and
	/// each alert button clears it.
	/// </summary>
	private AlertView _AlertView;

	/// <summary>
	/// Last readiness passed to SetNetworkState, kept so the view changes only when readiness
	/// flips.
	/// </summary>
	private bool _ClientReady;
	/// <summary>
	/// False until the first network update, so SetNetworkState still runs once when readiness
	/// equals the default false.
	/// </summary>
	private bool _HasUpdatedView = false;
	/// <summary>
	/// True between DidTransitionIn and WillTransitionOut; the automatic push happens only in that
	/// window.
	/// </summary>
	private bool _HasTransitionedIn = false;


	/// <summary>
	/// Cell that shows the host avatar; WillTransitionIn and UpdateUI assign it.
	/// </summary>
	public GamePlayerAvatarCell Avatar { get; set; }

	/// <summary>
	/// Subscribes three GameService lobby handlers; UnregisterCallbacks removes the same three.
	/// </summary>
	protected override void RegisterCallbacks()
	{
		base.RegisterCallbacks();

		ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceivedLobbyDataUpdate;
		ApplicationServices.GameService.OnGameLobbyEventReceived += ReceivedLobbyEvent;
		ApplicationServices.GameService.OnLobbyFailedEvent += ReceivedLobbyFailedEvent;
	}

	protected override void UnregisterCallbacks()
	{
		base.UnregisterCallbacks();

		ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceivedLobbyDataUpdate;
		ApplicationServices.GameService.OnGameLobbyEventReceived -= ReceivedLobbyEvent;
		ApplicationServices.GameService.OnLobbyFailedEvent -= ReceivedLobbyFailedEvent;
	}

	protected override void OnLoad()
	{
		base.OnLoad();
		_Lobby = Context.Lobby;
	}

	/// <summary>
	/// Resets the screen before it appears. It picks the host view or the waiting view from a new
	/// Match and hides both readiness states until the first network update. It then shows the
	/// local player's full-body avatar mirrored, clears the overlay scene and reports PreLobby.
	/// </summary>
	protected override void WillTransitionIn ()
	{
		base.WillTransitionIn ();
		var match = new Match();

		if (match.IsInLobby) {
			var host = match.Host;
			Avatar.Avatar = host.Avatar;
			_HostName.text = host.Name;
		}
		
		this.configureGameView.SetActive (match.IsInLobby);
		this.waitForHostView.SetActive (!match.IsInLobby);
		_ReadyState.SetActive(false);
		_NotReadyState.SetActive(false);
		_IsTransitioning = false;
		_Avatar.ConfigureAvatar(ApplicationServices.PlayerService.LocalPlayer.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.FullBody);
		_Avatar.Flip();
		SceneDirector.Instance.OverlayDirector.KillCurrentScene();
		ApplicationServices.GameService.SetClientState(ClientLobbyState.PreLobby);
	}

	/// <summary>
	/// NetworkStatus callback: refreshes the labels and fades both icons over 0.3 s. Readiness
	/// follows Wi-Fi only. Example: the first call with wifi false runs SetNetworkState(false)
	/// because _HasUpdatedView is false; a later false is skipped; a switch to true runs
	/// SetNetworkState(true).
	/// </summary>
	private void HandleNetworkUpdate(bool wifi, bool ble){
		_wifiText.text = string.Format("[{0}]", GetWifiSSIDName());

		_bluetoothText.text = Localization.Get("clientWaitScreen.bluetooth." + (!ble ? "disabled" : "enabled"));

		_wifiIcon.DOFade (wifi ? 1f : DISABLED_OPACITY, 0.3f);
		_bleIcon.DOFade (ble ? 1f : DISABLED_OPACITY, 0.3f);

		bool isReady = wifi || ble;
		isReady = wifi; // We'll always show the "Host:" bit, so no need for this message.. only show if we have no wifi.
		if(_ClientReady != isReady || !_HasUpdatedView) {
			SetNetworkState(isReady);
			_ClientReady = isReady;
			_HasUpdatedView = true;
		}
	}

	/// <summary>
	/// When ready, hides the message, shows the ready state, restores the background and schedules
	/// the host hint. Otherwise it shows the not-ready state with the enable-network message and
	/// desaturates the background.
	/// </summary>
	private void SetNetworkState(bool isReady){
		if(isReady) {
			_MessagePanel.SetActive(false);
			_ReadyState.SetActive(true);
			_NotReadyState.SetActive(false);
			SetBackgroundContainerMaterial(false);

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

	/// <summary>
	/// When desaturated, each OverdriveImage under the background container gets a new copy of
	/// _DesaturatedMaterial with _Opacity 0.4. Otherwise each material is set to null and _Opacity
	/// is set to 1.
	/// </summary>
	private void SetBackgroundContainerMaterial(bool desaturated){
		Material currentMaterial = desaturated ? new Material(_DesaturatedMaterial) : null;
		var children = _BackgroundContainer.GetComponentsInChildren<OverdriveImage>();
		for(int i = 0; i < children.Length; i++) {
			children[i].material = currentMaterial;
			children[i].material.SetFloat("_Opacity", desaturated ? 0.4f : 1.0f);
		}
	}

	/// <summary>
	/// Waits MORE_INFO_DELAY_SECONDS, then reopens the message panel with the host hint text.
	/// </summary>
	private IEnumerator DelayShowMoreInfo(){
		yield return new WaitForSeconds(MORE_INFO_DELAY_SECONDS);
		
		_MessagePanel.SetActive(true);
		_MessageLabel.text = Localization.Get("clientWaitScreen.hostText");

		yield return null;
	}

	/// <summary>
	/// Starts the reset coroutine by name so that WillTransitionOut can stop it. It also listens to
	/// NetworkStatus on the same GameObject and refreshes the UI.
	/// </summary>
	protected override void DidTransitionIn ()
	{
		base.DidTransitionIn ();
		StartCoroutine("ResetClientStateAfterDelay");

		var networkStatus = base.gameObject.GetComponent<NetworkStatus> ();
		networkStatus.OnNetworkConnectionUpdate += HandleNetworkUpdate;
		
		UpdateUI();
		_HasTransitionedIn = true;
		// Runs after _HasTransitionedIn is set, so a host already at GameSelection or later causes
		// the push now instead of at the next event.
		ReceivedLobbyDataUpdate(); // Give one last update..
	}

	protected override void WillTransitionOut(){
		// Stopping by name reaches only coroutines started by name; the reset coroutine is started
		// by name.
		StopCoroutine("ResetClientStateAfterDelay");
		base.WillTransitionOut();
		_HasTransitionedIn = false;
	}
	
	/// <summary>
	/// After the delay, if no lobby exists, destroys and recreates the client game and returns to
	/// PreLobby. It then refreshes the UI and clears the pending flag.
	/// </summary>
	private IEnumerator ResetClientStateAfterDelay()
	{
		if (_WaitingForReset) {
			yield break;
		}
		_WaitingForReset = true;

		yield return new WaitForSeconds (ADVERTISEMENT_RESET_DELAY_SEC);


		if (!_Lobby.DoesLobbyExist) {
			DAS.Debug("ClientWait_ViewController","ResetClientStateAfterDelay");
			_Lobby.DestroyGame ();
			_Lobby.CreateClientGame ();
			ApplicationServices.GameService.SetClientState(ClientLobbyState.PreLobby);
		}

		UpdateUI ();

		_WaitingForReset = false;
		yield return null;
	}

	/// <summary>
	/// On lobby failure, dismisses any open exit alert, destroys the game and schedules the delayed
	/// reset, which recreates a client game if the lobby no longer exists.
	/// </summary>
	private void ReceivedLobbyFailedEvent() {
		DAS.Debug("ClientWait_ViewController","ReceivedLobbyFailedEvent");
		if(_AlertView != null) {
			_AlertView.DismissAlertView();
			_AlertView = null;
		}
		
		_Lobby.DestroyGame();
		StartCoroutine("ResetClientStateAfterDelay");
	}
	
	/// <summary>
	/// Shows the host view only when player data contains a host, the local player is connected and
	/// the local player is not that host; otherwise it shows the waiting view. The host label is
	/// the localized host word, a colon, a newline and the name.
	/// </summary>
	private void UpdateUI() {
		var localPlayer = ApplicationServices.PlayerService.LocalPlayer;
		var localPlayerIsConnected = localPlayer != null && ApplicationServices.PlayerService.isConnected(localPlayer.GamePlayerId);
		Dictionary<byte, PlayerData> dict = ApplicationServices.PlayerService.GetPlayerDataDict ();
		// With no host entry, FirstOrDefault yields a default pair whose Value is null, which
		// selects the waiting view below.
		PlayerData hostPlayerData = dict.FirstOrDefault(p => p.Value.IsHost()).Value;

		if (hostPlayerData != null && localPlayerIsConnected != false && !localPlayer.IsHost()) {
			string hostName = ApplicationServices.PlayerService.GetPlayerName(hostPlayerData.GamePlayerId);
			_HostName.text = string.Format("{0}:\n{1}", Localization.Get("clientWaitScreen.host"), hostName);
			Avatar.Avatar = hostPlayerData.avatarPaperDoll;
			this.configureGameView.SetActive (true);
			this.waitForHostView.SetActive (false);
		} else {
			this.configureGameView.SetActive (false);
			this.waitForHostView.SetActive (true);
		}

		_wifiText.text = string.Format("[{0}]", GetWifiSSIDName());

		string bluetoothMessage = Localization.Get("clientWaitScreen.bluetooth.disabled");
		if(IsBluetoothEnabled()) {
			bluetoothMessage = Localization.Get("clientWaitScreen.bluetooth.enabled");
		}
		
		_bluetoothText.text = bluetoothMessage;
	}

	/// <summary>
	/// Returns unchanged when the lobby is null, absent or failed. HostState at GameSelection or
	/// later pushes once, and only when this screen is visible, no alert is open, no transition is
	/// running and the transition in has finished. PlayerSelection with a connected local player
	/// not yet InLobby sets InLobby instead.
	/// </summary>
	private void ReceivedLobbyDataUpdate()
	{
		if(_Lobby == null) {
			DAS.Error("ClientWait_ViewController.NullLobby", "ReceivedLobbyDataUpdate with null Lobby.");
			return;
		}

		DAS.Debug ("ClientWait_ViewController", "ReceivedLobbyDataUpdate: " + _Lobby.ToString ());

		if(!_Lobby.DoesLobbyExist) 
			return;
		// Only logs; processing continues.
		if(_Lobby.LobbyData.IsLocalGame)
			DAS.Error("ClientWait_ViewController.NotClientLobby", "Clients only. This is a bug");
		// A lobby with any failure reason leaves the screen untouched, UpdateUI included.
		if(_Lobby.GetFailedReason() != GameLobbyFailedReason.NoReason)
			return;
		// Moving onto next step...
		if(_Lobby.LobbyData.HostState >= HostPreGameLobbyState.GameSelection)
		{
			if(NavigationController.VisibleViewController() == this && _AlertView == null && !_IsTransitioning && _HasTransitionedIn)
			{
				_IsTransitioning = true;
				PerformSegueWithIdentifier("Push");
			}
		}
		else if(_Lobby.LobbyData.HostState == HostPreGameLobbyState.PlayerSelection 
			&& ApplicationServices.PlayerService.isConnected(_Lobby.LobbyData.LocalPlayer.GamePlayerId) 
			&& _Lobby.LobbyData.LocalPlayer.ClientLobbyState != ClientLobbyState.InLobby)
		{ 
			// Don't allow us to move to "Ready" state until the host is ready to receive that state.
			ApplicationServices.GameService.SetClientState(ClientLobbyState.InLobby);
		}
		UpdateUI();
	}

	/// <summary>
	/// Only logs these three event types; any other type is ignored.
	/// </summary>
	private void ReceivedLobbyEvent(ulong gameId, GameServiceEventType eventType)
	{
		switch(eventType)
		{
		case GameServiceEventType.LobbyCreated:
			DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
			break;
		case GameServiceEventType.LobbyDestroyed:
			DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
			break;
		case GameServiceEventType.LobbyJoined:
			DAS.Info("ClientWait_ViewController.ReceivedLobbyUpdate", "event: " + eventType + " (" + gameId + ")");
			break;
		}
	}

	/// <summary>
	/// Confirm pops through the base back handler, bypassing this class's override. Cancel checks
	/// the host state again and pushes if the host reached GameSelection while the alert was open,
	/// because the automatic push was held back while the alert was open.
	/// </summary>
	private void ShowClientExitAlert(NavigationController navController)
	{
		_AlertView = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "carSelect.clientExitMatchAlert.message");
		_AlertView.SetButtonOne("cyvavioButton.confirm",
		                        () => { _AlertView = null;
			base.NavigationControllerBackPressed(navController); }
		);
		_AlertView.SetCancelButton("cyvavioButton.cancel",
		                           () => { _AlertView = null;
			if(_Lobby.DoesLobbyExist && _Lobby.LobbyData.HostState >= HostPreGameLobbyState.GameSelection 
				&& NavigationController.VisibleViewController() == this)
			{
				PerformSegueWithIdentifier("Push");
			} }
		);

		_AlertView.ShowAlertView(this.gameObject);
	}

	/// <summary>
	/// True when the host view is active, which WillTransitionIn and UpdateUI decide.
	/// </summary>
	private bool IsConnected()
	{
		return configureGameView.activeSelf;
	}
	
	/// <summary>
	/// With a host shown, asks for confirmation before leaving. Otherwise it pops once, and later
	/// presses are ignored while _IsTransitioning stays set.
	/// </summary>
	public override void NavigationControllerBackPressed(NavigationController navController)
	{	
		if(IsConnected()){
			ShowClientExitAlert(navController);
		}
		else if(!_IsTransitioning)
		{
			_IsTransitioning = true; // we need to lock down the popping if we are transitioning in..
			base.NavigationControllerBackPressed(navController);
		}
	}
}
