/*
 * Host lobby screen where players and AI commanders are added to the game's four seats. OnLoad
 * caches the lobby and the shared player-list controller and fills the network labels.
 * DidTransitionIn sets the host state, configures that controller, shows either the open-play or
 * the tournament container and subscribes to the matching list bindings' selection events.
 * Player-service and lobby-data updates reload the lists, and a host-disconnect failure pops the
 * screen. Each cell selection passes through a chain of checks before a connect request or an AI
 * slot request is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

public class PlayerSelect_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
    public const byte NO_PLAYER_ID = 254;

    [SerializeField]
    private Cyvavio.Core.UI.ListView _AvailablePlayerListView;
    [SerializeField]
    private Cyvavio.Core.UI.ListView _TournamentPlayerListView;
    [SerializeField]
    private Cyvavio.Core.UI.ListView _AvailableCommanderListView;
	[SerializeField]
	private Text wifiText;
	[SerializeField]
	private OverdriveButton _ContinueButton;
	[SerializeField]
	private GameObject _LockedCommanderModalViewPrefab;
	[SerializeField]
	private Cyvavio.UI.OverdriveText _bluetoothText;
	[SerializeField] private GameObject _OpenPlayContainer;
	[SerializeField] private GameObject _TournamentContainer;
	[SerializeField] private Text _NoClientsText;
	
	private Lobby _Lobby;
	private PlayerListController_ViewController _PlayerListForegroundVC;

	protected override void OnLoad()
	{
		base.OnLoad();
		_Lobby = Context.Lobby;
		_PlayerListForegroundVC = SceneDirector.Instance.PlayerListController;
		wifiText.text = string.Format("[{0}]", Cyvavio.ApplicationServices.GetWifiSSIDName());
		string bluetoothTextStr = Localization.Get("clientWaitScreen.bluetooth.disabled");
		if(Cyvavio.ApplicationServices.IsBluetoothEnabled())
		{
			bluetoothTextStr = Localization.Get("clientWaitScreen.bluetooth.enabled");
		}
		_bluetoothText.text = bluetoothTextStr;
		// Falls back to the first OverdriveButton in the children when none is assigned in the
		// inspector.
		if(_ContinueButton == null)
		{
			_ContinueButton = gameObject.GetComponentInChildren<OverdriveButton>();
		}
		// Runs after _Lobby is assigned above, because the button state is read from the lobby.
		UpdateContinueButtonState();
		// Wired in OnLoad, outside the RegisterCallbacks and UnregisterCallbacks pair, so this
		// listener stays attached across transitions.
		_ContinueButton.onClick.AddListener(() => {
			PerformSegueWithIdentifier("Push");
		});
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();
		Cyvavio.ApplicationServices.GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.PlayerSelection);
		_PlayerListForegroundVC.OnPlayerListEvent += ReceivedPlayerCellEvent;
		_PlayerListForegroundVC.SetInteractableProfileButtons(true);
		_PlayerListForegroundVC.SetCanRemovePlayers(true);
		_PlayerListForegroundVC.SetScaleCellsOnSelect(false);
		_PlayerListForegroundVC.isSplitListView = false;
		_PlayerListForegroundVC.showEmptySlots = true;
		// The two containers are mutually exclusive. This must happen before ReloadListViewData,
		// which picks its lists by whether the tournament list view is active.
		_OpenPlayContainer.SetActive(!_Lobby.IsTournamentGame);
		_TournamentContainer.SetActive(_Lobby.IsTournamentGame);
		// Tournament mode listens to one list and tracks whether it is empty; open play listens to
		// both the player list and the commander list. All three feed the same selection handler.
		if(_Lobby.IsTournamentGame)
		{
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_TournamentPlayerListView.CellBinding).DidSelectAvailablePlayerCell += ReceivedDidSelectAvailablePlayerCell;
			_TournamentPlayerListView.DataSource.OnDataDidUpdate += UpdateClientAvailableText;
			// Called once now so the no-clients text is correct before the first data update
			// arrives.
			UpdateClientAvailableText();
		}
		else
		{
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_AvailablePlayerListView.CellBinding).DidSelectAvailablePlayerCell += ReceivedDidSelectAvailablePlayerCell;
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_AvailableCommanderListView.CellBinding).DidSelectAvailablePlayerCell += ReceivedDidSelectAvailablePlayerCell;
		}

		ReloadListViewData();
	}
	
	protected override void RegisterCallbacks()
	{
		base.RegisterCallbacks();
		Cyvavio.ApplicationServices.PlayerService.OnPlayerServiceUpdated += PlayerServiceUpdate;
		Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += LobbyDataUpdated;
		Cyvavio.ApplicationServices.GameService.OnGameLobbyEventReceived += LobbyEventReceived;
		Cyvavio.ApplicationServices.GameService.OnLobbyFailedEvent += LobbyFailedEvent;
	}

	protected override void UnregisterCallbacks()
	{
		base.UnregisterCallbacks();
		Cyvavio.ApplicationServices.PlayerService.OnPlayerServiceUpdated -= PlayerServiceUpdate;
		Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= LobbyDataUpdated;
		Cyvavio.ApplicationServices.GameService.OnGameLobbyEventReceived -= LobbyEventReceived;
		Cyvavio.ApplicationServices.GameService.OnLobbyFailedEvent -= LobbyFailedEvent;

		// All three bindings are unsubscribed whatever the mode, since removing a handler that was
		// never added to a C# event does nothing.
		if(_TournamentPlayerListView.CellBinding != null)
		{
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_TournamentPlayerListView.CellBinding).DidSelectAvailablePlayerCell -= ReceivedDidSelectAvailablePlayerCell;
			_TournamentPlayerListView.DataSource.OnDataDidUpdate -= UpdateClientAvailableText;
		}
		if(_AvailablePlayerListView.CellBinding != null)
		{
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_AvailablePlayerListView.CellBinding).DidSelectAvailablePlayerCell -= ReceivedDidSelectAvailablePlayerCell;
		}
		if(_AvailableCommanderListView.CellBinding != null)
		{
			((PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay)_AvailableCommanderListView.CellBinding).DidSelectAvailablePlayerCell -= ReceivedDidSelectAvailablePlayerCell;
		}
		if(_PlayerListForegroundVC != null)
		{
			_PlayerListForegroundVC.OnPlayerListEvent -= ReceivedPlayerCellEvent;
		}
	}
	
	/// <summary>
	/// Three rules apply. With no game type, at least two seats must be filled. A tournament needs
	/// more than one human in the lobby data, so AI commanders don't count. Otherwise the filled
	/// seats must reach the game type's MinPlayers; for example, one human plus one commander
	/// satisfies a MinPlayers of 2.
	/// </summary>
	private void UpdateContinueButtonState()
	{
		if (_Lobby.GetGameType() != null)
		{
			if (_Lobby.IsTournamentGame)
			{
				_ContinueButton.interactable = _Lobby.LobbyData.GetHumanPlayers().Count > 1;
			}
			else
			{
				_ContinueButton.interactable = _Lobby.SlotPlayers.Count >= _Lobby.GetGameType().MinPlayers;
			}
		}
		else
		{
			_ContinueButton.interactable = _Lobby.SlotPlayers.Count > 1;
		}
	}

	private void UpdateClientAvailableText()
	{
		// Only section 0 of the tournament data source is counted.
		_NoClientsText.gameObject.SetActive(_TournamentPlayerListView.DataSource.NumberOfItems(0) == 0);
	}
	
	private void ReloadListViewData()
	{
		DAS.Info("PlayerSelect_ViewController","Data Updated");
		if(_PlayerListForegroundVC != null)
		{
			_PlayerListForegroundVC.ReloadPlayerList();
		}
		// Picks lists by the tournament list view's active state, which follows the container
		// toggled in DidTransitionIn.
		if(_TournamentPlayerListView.isActiveAndEnabled)
		{
			_TournamentPlayerListView.ReloadData();
		}
		else
		{
			_AvailablePlayerListView.ReloadData();
			_AvailableCommanderListView.ReloadData();
		}
	}
	
	/// <summary>
	/// The older-client message is formatted with the name, the client's bundle version and the
	/// local player's bundle version; the newer-client message uses the name and the local version
	/// only. The OK button gets an empty callback.
	/// </summary>
	private void ShowVersionMismatchAlert(bool clientIsOlder, string name, string bundleVersion)
	{
		AlertView alertView;
		if(clientIsOlder)
		{
			alertView = AlertView.CreateInstance("playerSelect.alertTitle.clientVersionOlder", string.Format(Localization.Get("playerSelect.alertMessage.clientVersionOlder"),name, bundleVersion, Cyvavio.ApplicationServices.PlayerService.LocalPlayer.BundleVersion));
		}
		else
		{
			alertView = AlertView.CreateInstance("playerSelect.alertTitle.clientVersionNewer", string.Format(Localization.Get("playerSelect.alertMessage.clientVersionNewer"), name, Cyvavio.ApplicationServices.PlayerService.LocalPlayer.BundleVersion));
		}
		alertView.SetButtonOne("cyvavioButton.ok", () => {
		});
		alertView.ShowAlertView(gameObject);
	}
	
	private void PlayerServiceUpdate()
	{
		DAS.Info("PlayerSelect_ViewController","PlayerServiceUpdate");
		ReloadListViewData();
	}
	
	private void LobbyDataUpdated()
	{
		DAS.Info("PlayerSelect_ViewController","LobbyDataUpdated");
		// The SSID label is refreshed on every lobby data update, not only at load.
		wifiText.text = string.Format("[{0}]", Cyvavio.ApplicationServices.GetWifiSSIDName());
		UpdateContinueButtonState();
		ReloadListViewData();
	}
	
	/// <summary>
	/// Only logs; no lobby event changes this screen.
	/// </summary>
	private void LobbyEventReceived(ulong gameId, Cyvavio.DriveEngine.GameService.GameServiceEventType eventType)
	{
		DAS.Info("PlayerSelect_ViewController.LobbyEventReceived",
			string.Format("[{0}]: {1}", eventType, gameId));
	}
	
	private void LobbyFailedEvent()
	{
		DAS.Info("PlayerSelect_ViewController","LobbyFailedEvent");
		// Only a host disconnect pops this screen; any other failure reason is just logged.
		if(_Lobby.LobbyData.FailedReason == Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.HostDisconnected)
		{
			PerformSegueWithIdentifier("Pop");
		}
	}
	
	/// <summary>
	/// Selection runs through ordered filters. A player already connecting or connected is ignored,
	/// a commander already in a seat is ignored, a locked commander opens a pop-up and an
	/// incompatible player shows a version alert. Otherwise the pick is sent, but only while seats
	/// plus connecting players stay under four.
	/// </summary>
	private void ReceivedDidSelectAvailablePlayerCell(DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject playerData, Cyvavio.UI.IndexPath indexPath)
	{
		DAS.Info("PlayerSelect_ViewController","DidSelectAvailablePlayer");
		PlayerData playerResource = playerData.Player;
		// Any state other than Disconnected counts as busy; when Player is null, this check is
		// skipped.
		if(playerResource != null && playerResource.ConnectionState != Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Disconnected)
		{
			DAS.Info("PlayerSelect_ViewController","Already Connecting player at index: " + indexPath.Item);
			return;
		}
		bool isCommander = playerData.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Commander;
		if (isCommander)
		{
			// Duplicates are found by comparing each seated commander's GetCommander() result with
			// the selected Commander.
			foreach(GamePlayerData player in _Lobby.SlotPlayers.Values)
			{
				if(player.IsCommander() && player.GetCommander() == playerData.Commander)
				{
					DAS.Info("PlayerSelect_ViewController.ReceivedDidSelectAvailablePlayerCell", "Not adding duplicate commander " + playerData.Commander.CommanderId);
					return;
				}
			}
		}
		if (isCommander && playerData.IsLocked)
		{
			DAS.Info("PlayerSelect_ViewController.PlayerSelectedLockedCommander", playerData.Commander.Name);
            List<string> args = new List<string>();
            // The arg is the pop-up's key with the commander id appended directly after it.
            args.Add(OpenPlayLockedCharacter_PopUp._kCommanderIDArgsKey + playerData.Commander.CommanderId.ToString());
            PopUp.sInstance.Create<OpenPlayLockedCharacter_PopUp>(true, args.ToArray());
		}
		else if(playerData.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Player && !Cyvavio.ApplicationServices.PlayerService.IsPlayerVersionCompatible(playerResource))
		{	
			DAS.Info("WTF", "VersionMismatch");
			// If the version is incompatible but neither older nor newer, only the log line above
			// is written.
			if(Cyvavio.ApplicationServices.PlayerService.IsPlayerVersionOlderThanLocalPlayer(playerResource))
			{
				DAS.Event("PlayerSelect_ViewController.ClientVersionOlderThanHost", string.Format("Client Version: {0} / {1} / {2}", playerResource.AppVersion, playerResource.ContentVersion, playerResource.BundleVersion), null);
				ShowVersionMismatchAlert(true, playerResource.PlayerName, playerResource.BundleVersion);
			}
			else if(Cyvavio.ApplicationServices.PlayerService.IsPlayerVersionNewerThanLocalPlayer(playerResource))
			{
				DAS.Event("PlayerSelect_ViewController.ClientVersionNewerThanHost", string.Format("Client Version: {0} / {1} / {2}", playerResource.AppVersion, playerResource.ContentVersion, playerResource.BundleVersion), null);
				ShowVersionMismatchAlert(false, playerResource.PlayerName, playerResource.BundleVersion);
			}
		}
		else if(_Lobby.SlotPlayers.Count + Cyvavio.ApplicationServices.PlayerService.getNumConnectingPlayers() < 4)
		{
			// Humans are requested by GamePlayerId through the player service, while commanders
			// below are placed straight into a seat through the game service.
			if(playerData.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Player)
			{
				DAS.Info("PlayerSelect_ViewController","Start Connecting " + playerData.Player.PlayerName);
				if(_Lobby.IsTournamentGame)
				{
					DAS.Event("lobby.tournament.player_added", string.Format("{0}", playerData.Player.GamePlayerId), null);
				}
				else
				{
					DAS.Event("lobby.open_play.player_added", string.Format("{0}", playerData.Player.GamePlayerId), null);
				}
				Cyvavio.ApplicationServices.PlayerService.SendRequestConnect(playerData.Player.GamePlayerId, Cyvavio.DriveEngine.NetworkService.ConnectionType.NoConnection);
			}
			else if(playerData.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Commander)
			{
				DAS.Info("PlayerSelect_ViewController","Start Connecting " + playerData.Commander.Name);
				if(_Lobby.IsTournamentGame)
				{
					DAS.Event("lobby.tournament.player_added", string.Format("{0}", playerData.Commander.Name), null);
				}
				else
				{
					DAS.Event("lobby.open_play.player_added", string.Format("{0}", playerData.Commander.Name), null);
				}
				Cyvavio.ApplicationServices.GameService.SendSetSlotAI(playerData.Commander.CommanderId, grabOpenSlot(), Cyvavio.DriveEngine.GamePlayerType.Ai);
			}
		}
	}

    /// <summary>
    /// Only Remove events act: a commander frees its seat by SlotId, and a human is disconnected by
    /// GamePlayerId.
    /// </summary>
    private void ReceivedPlayerCellEvent(GamePlayerData player, PlayerListController_ViewController.PlayerListEventType eventType)
    {
        if (eventType == PlayerListController_ViewController.PlayerListEventType.Remove)
        {
            if (player.IsCommander())
            {
                Cyvavio.ApplicationServices.GameService.SendRemoveSlotAI(player.SlotId);
            }
            else
            {
                Cyvavio.ApplicationServices.PlayerService.SendRequestDisconnect(player.GamePlayerId);
            }
        }
    }

    /// <summary>
    /// Returns the lowest seat index from 0 to 3 that is not a key in SlotPlayers; for example,
    /// seats 0 and 2 filled gives 1. If all four are taken it returns 4. The caller only asks after
    /// checking that seats plus connecting players are under four.
    /// </summary>
    private byte grabOpenSlot()
    {
        GamePlayerData player;
        for(byte i = 0; i < 4; i++)
        {
            if(!_Lobby.SlotPlayers.TryGetValue(i, out player))
            {
                return i;
            }
        }
        return (byte)4;
    }
}
