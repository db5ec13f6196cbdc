using UnityEngine;
using System.Collections.Generic;
using System;
using Cyvavio.Core.UI;
using Cyvavio.MatchService;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;
using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.Core;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;

public class SlotPlayerCellDataSource : DataSource {
	public enum PlayerState {
		Unavailable,
		Available,
		Connecting
	}

	public enum SourceMode {
		Drive,
		OverDrive,
		Trucks,
		ModeCount
	}

	/// <summary>
	/// The value handed to each cell and to the selection event; ClientId matters only for humans
	/// and CommanderId only for computer opponents.
	/// </summary>
	public struct PlayerAssignment {
		public byte ClientId;
		public uint CommanderId;
		public PlayerType PlayerType;
		public PlayerConnectionState State;
		public bool Locked;
		public bool Connecting;
		public PlayerAssignment( byte clientId, uint commanderId, PlayerType playerType, PlayerConnectionState state, bool locked, bool connecting ) {
			ClientId = clientId;
			CommanderId = commanderId;
			PlayerType = playerType;
			State = state;
			Locked = locked;
			Connecting = connecting;
		}
	}

	public List<PlayerData> RemotePlayers = new List<PlayerData>();
	public int UnlockedCommandersCount;
	public DrivingLicenseCategory Mode = DrivingLicenseCategory.CAR;
	public PlayerType PlayerType;
	Match _Match;

	List<uint> _CommanderIds = new List<uint>();

	protected override void OnLoad() {
		base.OnLoad();

		_Match = new Match();
	}

	public void SetCommandersMode( DrivingLicenseCategory dl ) {
		// Set required stuff so we deal with correct settings info
		Mode = dl;
		// The mode is stored either way, but the list rebuilds only when this source shows
		// computer opponents.
		if ( PlayerType != PlayerType.AI ) {
			return;
		}
		UpdateFromLobbyData();
	}

	public void SetPlayersMode( DrivingLicenseCategory dl ) {
		// Set required stuff so we deal with correct settings info
		Mode = dl;
		if ( PlayerType != PlayerType.RC ) {
			return;
		}
		UpdateFromLobbyData();
	}

	/// <summary>
	/// Any player type other than AI or Human yields an empty list.
	/// </summary>
	public override int GetNumberOfItems() {
		if (PlayerType == PlayerType.AI){
			return _CommanderIds.Count;
		} 
		else if (PlayerType == PlayerType.RC){
			return RemotePlayers.Count;
		}
		return 0;
	}

	public override object GetItemAtIndex( int index ) {
		if (PlayerType == PlayerType.AI){
			return ObjectAtIndexForCommander( index );
		} 
		else if (PlayerType == PlayerType.RC){
			return ObjectAtIndexForPlayer( index );
		}
		return null;
	}

	public object ObjectAtIndexPath( IndexPath indexPath ) {
		if ( PlayerType == PlayerType.AI ) {
			return ObjectAtIndexPathForCommander( indexPath );
		}
		else if ( PlayerType == PlayerType.RC ) {
			return ObjectAtIndexPathForPlayer( indexPath );
		}
		return null;
	}

	object ObjectAtIndexPathForPlayer( IndexPath indexPath ) {
		return ObjectAtIndexForPlayer( (int)indexPath.Item );
	}

	object ObjectAtIndexForPlayer( int index ) {
		if ( index >= RemotePlayers.Count ) {
			return null;
		}

		// Convert the index into the values from our Remote Players info.
		var remotePlayer = RemotePlayers[index];
		var connecting = false;
		var state = PlayerConnectionState.Unavailable;
		// Any state other than Connecting or Available maps to Unavailable.
		if ( remotePlayer.ConnectionState == PlayerConnectionState.Connecting ) {
			state = PlayerConnectionState.Connecting;
			connecting = true;
		}
		else if ( remotePlayer.ConnectionState == PlayerConnectionState.Available ) {
			state = PlayerConnectionState.Available;
		}
		PlayerAssignment assignment = new PlayerAssignment( remotePlayer.GamePlayerId, 0, PlayerType, state, false, connecting );
		return assignment;
	}

	object ObjectAtIndexPathForCommander( IndexPath indexPath ) {
		return ObjectAtIndexForCommander( (int)indexPath.Item );
	}

	object ObjectAtIndexForCommander( int index ) {
		if ( index >= _CommanderIds.Count ) {
			return null;
		}

		uint commanderID = _CommanderIds[index];
		// True for every row except the last, so only the final entry can come out locked.
		bool showLastAsLocked = index < GetNumberOfItems() - 1;

		// Commander should be remained unlocked in the quick match (show all the commanders)
		var locked = !( ApplicationServices.CampaignService.DefeatedCommanders.Contains( CommanderType.GetCommanderType( commanderID ) ) || showLastAsLocked );

		// Computer opponents are always reported as available, so a locked row can still be
		// selected.
		PlayerAssignment assignment = new PlayerAssignment( 0, commanderID, PlayerType, PlayerConnectionState.Available, locked, false );
		return assignment;
	}

	List<uint> GetCommandersForList() {
		// Provide as many players as we have
		// 2 player - 5 item list
		// 3 player - 7 item list
		// 4 player - 9 item list

		// Start player list with enough defeateds to populate the list
		var selectable = ApplicationServices.CampaignService.SelectableCommanders.ToList();
		selectable.Sort( new CommanderSorter() );
		var defeated = ApplicationServices.CampaignService.DefeatedCommanders.ToList();
		defeated.Sort( new CommanderSorter() );
		var highestRanked = ApplicationServices.CampaignService.OutrankedCommanders.ToList();
		highestRanked.Sort( new CommanderSorter() );

		// Grab all the users that are selectable and defeated. Highest rank is one extra greater for the lock
		var defeatedIndex = selectable.IndexOf( defeated.LastOrDefault() );
		var highestRankIndex = selectable.IndexOf( highestRanked.LastOrDefault() );
		// IndexOf returns -1 for a missing entry; with no defeated or outranked opponents the list
		// still covers index 0.
		var lastIndex = Mathf.Max( 0, Mathf.Max( defeatedIndex, highestRankIndex ) ); // If we don't have one of the two. Use 0
		var players = selectable.GetRange( 0, lastIndex + 1 );

		var already = new HashSet<string>();
		// Get a list of all the already existing AI players
		var names = from s in _Match.Slots where s.IsCommander select CommanderType.GetCommanderType( s.CommanderID ).FriendlyName;
		foreach ( var name in names ) {
			already.Add( name );
		}
		// Walk backwards so RemoveAt does not shift entries not yet visited; this also drops
		// duplicate names within the list itself.
		for ( int i = players.Count - 1; i >= 0; --i ) {
			if ( already.Contains( players[i].FriendlyName ) ) {
				players.RemoveAt( i );
			}
			else {
				already.Add( players[i].FriendlyName );
			}
		}
		// Set up our uncontacted locked commander if it exists
		if ( lastIndex < selectable.Count - 1 ) {
			players.Add( selectable[lastIndex + 1] );
		}

		// Make our list of commander ids
		return ( from commander in players
				 select commander.CommanderId ).ToList();
	}

	/// <summary>
	/// Rebuilds only the list for the current player type; the other list keeps its old contents.
	/// </summary>
	public void UpdateFromLobbyData() {
		// Set required stuff so we deal with correct settings info
		if ( PlayerType == PlayerType.AI ) {
			_CommanderIds = GetCommandersForList();
		}
		else if ( PlayerType == PlayerType.RC ) {
			List<byte> playerSlotIds = new List<byte>();
			foreach ( var slot in _Match.Slots ) {
				if ( slot.IsPlayer ) {
					playerSlotIds.Add( slot.ClientID );
				}
			}
			RemotePlayers.Clear();
			foreach ( var rp in ApplicationServices.PlayerService.GetPlayerDataDict().Values ) {
				bool connectionState_available = rp.ConnectionState == PlayerConnectionState.Available;
				bool connectionState_connecting = rp.ConnectionState == PlayerConnectionState.Connecting;
				// Players already holding a slot in the match are left out, as are those neither
				// available nor connecting.
				if ( !playerSlotIds.Contains( rp.GamePlayerId ) && rp.IsRC() ) {
					if ( connectionState_available || connectionState_connecting ) {
						RemotePlayers.Add( rp );
					}
				}
			}
		}
		DAS.Debug( "SlotPlayerCellDataSource", String.Format( "SetLobby -> {0}, players: {1}, commanders: {2}", PlayerType, RemotePlayers.Count, _CommanderIds.Count ) );
	}
}
