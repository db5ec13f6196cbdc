/*
 * Builds one flat list for a UI data source: first the players from the player service that are
 * non-remote and disconnected, or connecting. Then come the commanders unlocked for the local
 * profile that are not already in a lobby slot, sorted by DisplayOrder, with the next commander to
 * unlock appended last and marked locked. Start does the first load; player-service and lobby
 * events are merged through a 0.2 second coroutine that reloads and then calls DataDidUpdate.
 * OnLoad must run before Start, because loading reads the lobby it captures.
 */
using static Cyvavio.ApplicationServices;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using PlayerConnectionState = Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState;

public class DiscoverPlayersAndCommandersDataSource : DataSource
{
  /// <summary>
  /// Item handed to the views; a Player entry carries a null Commander and a Commander entry
  /// carries a null Player.
  /// </summary>
  public struct PlayerCommanderDataSourceObject
  {
    public enum DataSourceType
    {
      None = 0,
      Player = 1,
      Commander = 2,
    }

    public DataSourceType Type;
    public PlayerData Player;
    public CommanderType Commander;
    /// <summary>
    /// True only for the commander that matches nextCommanderTypeToUnlock.
    /// </summary>
    public bool IsLocked;

    public PlayerCommanderDataSourceObject(DataSourceType type, PlayerData player, CommanderType commmander, bool isLocked)
    {
      Type = type;
      Player = player;
      Commander = commmander;
      IsLocked = isLocked;
    }
  }

	public bool DiscoverPlayers = true;
	public bool DiscoverCommanders = true;
	
	private List<PlayerData> _SortedPlayerList = new List<PlayerData>();
	private List<CommanderType> _SortedCommanderTypes = new List<CommanderType>();
	
	private List<CommanderType> _AllCommanderTypes;
	private List<CommanderType> _UnlockedCommanderTypes;
	/// <summary>
	/// Set by LoadCommanders to the locked commander with the lowest OpenPlayUnlockRank other than
	/// -1; on a tie the earlier mission's commander wins because the comparison is strict.
	/// </summary>
	public CommanderType nextCommanderTypeToUnlock;
	/// <summary>
	/// Ids of commanders already seated in lobby slots, rebuilt on every ReloadCommanderData.
	/// </summary>
	private List<uint> _IgnoreCommanderTypes = new List<uint>();
	
  private Lobby _Lobby;

  /// <summary>
  /// Set while a coalesced update coroutine is pending, so further events do not start a second
  /// one.
  /// </summary>
  private bool _WaitingForUpdate;

  protected override void OnLoad()
  {
    base.OnLoad();
		// Later lobby events and LoadAllData dereference _Lobby, so it has to be captured here
		// first.
		_Lobby = Context.Lobby;
  }
	
	protected void Start()
	{
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "The START");
		LoadAllData();
		DataDidUpdate();
	}

  protected override void OnDisable()
  {
    base.OnDisable();

    // Stopping the coroutine cancels a pending update; the flag must also be reset, or
    // CoalescedUpdate would never schedule again.
    StopAllCoroutines();
    _WaitingForUpdate = false;
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();

    PlayerService.OnPlayerServiceUpdated += PlayerServiceUpdate;
    GameService.OnGameLobbyDataUpdated += GameLobbyDataUpdated;
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();

    PlayerService.OnPlayerServiceUpdated -= PlayerServiceUpdate;
    GameService.OnGameLobbyDataUpdated -= GameLobbyDataUpdated;
  }

  public override uint NumberOfItems(uint section)
  {
    DAS.Debug("DiscoverPlayersAndCommandersDataSource", "NumberOfItems = " + (uint)(_SortedPlayerList.Count + _SortedCommanderTypes.Count));
	  return (uint)(_SortedPlayerList.Count + _SortedCommanderTypes.Count);
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    DAS.Debug("DiscoverPlayersAndCommandersDataSource", "ObjectAtIndexPath: " + indexPath.ToString());
    // Players occupy the first indices and commanders follow; with 2 players, index 1 is the
    // second player and index 2 is commander 0.
    if (indexPath.Item < _SortedPlayerList.Count)
		{
      return new PlayerCommanderDataSourceObject(PlayerCommanderDataSourceObject.DataSourceType.Player, _SortedPlayerList[(int)indexPath.Item], null, false);
		}

    if ((int)indexPath.Item - _SortedPlayerList.Count < _SortedCommanderTypes.Count)
		{
      int commanderIndex = (int)indexPath.Item - _SortedPlayerList.Count;

      // The next-to-unlock commander is appended at the end of the commander list, so in practice
      // this flags the last entry.
      bool isLocked = nextCommanderTypeToUnlock != null && _SortedCommanderTypes[commanderIndex] == nextCommanderTypeToUnlock;
      return new PlayerCommanderDataSourceObject(PlayerCommanderDataSourceObject.DataSourceType.Commander, null, _SortedCommanderTypes[commanderIndex], isLocked);
		}

    DAS.Error("DiscoverPlayersAndCommandersDataSource.InvalidIndex", "Index=" + indexPath.Item + " Players=" + _SortedPlayerList.Count + ", Commanders=" + _SortedCommanderTypes.Count);
    // Indices past both lists log an error and fall back to a player entry for id 0 instead of
    // throwing.
    return new PlayerCommanderDataSourceObject(PlayerCommanderDataSourceObject.DataSourceType.Player, PlayerService.GetPlayer(0), null, false);
  }

  private void CoalescedUpdate()
  {
    // A call made while a coroutine is pending is dropped, so several events within 0.2 seconds
    // cause only one reload.
    if (!_WaitingForUpdate)
    {
      _WaitingForUpdate = true;
      StartCoroutine(_CoalescedUpdate());
    }
  }

  private IEnumerator _CoalescedUpdate()
  {
    // WaitForSeconds runs on scaled time, so a time scale of zero holds the update back.
    yield return new WaitForSeconds(0.2f);
	  
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "CoalescedUpdate");
		
		if (DiscoverPlayers)
		{
      LoadPlayerData();
    }
		
		if (DiscoverCommanders)
		{
			// This does nothing if LoadCommanders never ran, for example when the lobby was a
			// tournament game at Start.
			ReloadCommanderData();
		}
		
		DataDidUpdate();
		
    _WaitingForUpdate = false;
    yield return null;
  }

  private void PlayerServiceUpdate()
  {
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "PlayerServiceUpdate");
		
		CoalescedUpdate();
  }
  
	private void GameLobbyDataUpdated()
	{
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "GameLobbyDataUpdated");
		
		// Lobby changes in tournament games are ignored here, but player-service updates still
		// pass through CoalescedUpdate.
		if (!_Lobby.IsTournamentGame)
		{
			CoalescedUpdate();
		}
	}
	
	private void LoadAllData()
	{
		if (DiscoverPlayers)
		{
      LoadPlayerData();
		}
		
		// Commander lists are built once per instance and only outside tournament games; after
		// that only the filtering is redone.
		if (!_Lobby.IsTournamentGame && _AllCommanderTypes == null && DiscoverCommanders)
		{
			LoadCommanders();
			ReloadCommanderData();
		}
	}
	
	private void LoadPlayerData()
	{
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "LoadPlayerData");
		_SortedPlayerList.Clear();
		
		foreach (KeyValuePair<byte, PlayerData> iter in PlayerService.GetPlayerDataDict())
		{
			PlayerData playerData = iter.Value;
			// Any player that is Connecting is kept, whether remote or not; a Disconnected player
			// is kept only if it is not remote.
			if ((playerData.PlayerType != Cyvavio.DriveEngine.GamePlayerType.Remote && playerData.ConnectionState == PlayerConnectionState.Disconnected)
				|| playerData.ConnectionState == PlayerConnectionState.Connecting)
			{
				_SortedPlayerList.Add(playerData);
			}
		}
	}

	private void LoadCommanders()
	{
		if (_AllCommanderTypes != null)
		{
			return;
		}
		
		ProfileData localProfile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

		_AllCommanderTypes = new List<CommanderType>();
		_UnlockedCommanderTypes = new List<CommanderType>();
		nextCommanderTypeToUnlock = null;

    CommanderType commanderType = null;
    
    // Starting value above any expected rank, so the first eligible locked commander replaces it.
    int closestRankUnlock = 9999;
		
		foreach (MissionData missionData in CampaignData.CurrentCampaign.GetAllMissions())
		{
			commanderType = missionData.Commander;
			// Every mission adds its commander, so a commander used by several missions appears
			// several times.
			_AllCommanderTypes.Add(commanderType);
			
			// Earned stars unlock a commander whatever the profile's rank is.
			if (localProfile.GetStarsEarned((ushort)commanderType.CommanderId) > 0)
			{
				DAS.Debug("DiscoverPlayersAndCommandersDataSource.LoadCommanders.CommanderAvailableForOpenPlayBecauseStars", commanderType.Name);
				_UnlockedCommanderTypes.Add(commanderType);
			}
			else if ((commanderType.OpenPlayUnlockRank != -1) && (commanderType.OpenPlayUnlockRank <= localProfile.GetRank()))
			{
				DAS.Debug("DiscoverPlayersAndCommandersDataSource.LoadCommanders.CommanderAvailableForOpenPlayBecauseRank", commanderType.Name);
				_UnlockedCommanderTypes.Add(commanderType);
			}
			else
			{
				DAS.Debug("DiscoverPlayersAndCommandersDataSource.LoadCommanders.CommanderLockedForOpenPlay", commanderType.Name);
				// Locked commanders whose unlock rank is -1 can never become the next one to
				// unlock.
				if (commanderType.OpenPlayUnlockRank != -1 && commanderType.OpenPlayUnlockRank < closestRankUnlock)
				{
					closestRankUnlock = commanderType.OpenPlayUnlockRank;
					nextCommanderTypeToUnlock = commanderType;
				}
			}
		}
		
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "LoadCommanders: " + _AllCommanderTypes.Count);
		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "AvailableCommanders: " + _UnlockedCommanderTypes.Count);
		if (nextCommanderTypeToUnlock != null)
		{
			DAS.Debug("DiscoverPlayersAndCommandersDataSource", "NextCommanderToUnlock: " + nextCommanderTypeToUnlock.Name);
		}
	}

	private void ReloadCommanderData()
	{
		if (_AllCommanderTypes == null)
		{
			return;
		}

		DAS.Debug("DiscoverPlayersAndCommandersDataSource", "ReloadCommanderData");
		
		_IgnoreCommanderTypes.Clear();
		_SortedCommanderTypes.Clear();
		
		foreach (GamePlayerData slotPlayer in _Lobby.SlotPlayers.Values)
		{
			if(slotPlayer.IsCommander())
			{
				_IgnoreCommanderTypes.Add(slotPlayer.GetCommander().CommanderId);
			}
		}
		
		// Keeps the unlocked commanders that are not seated in a slot; each of them has already
		// passed the star or rank check.
		for(int i = 0; i < _UnlockedCommanderTypes.Count; i++)
		{
			CommanderType thisType = _UnlockedCommanderTypes[i];
			if(!_IgnoreCommanderTypes.Contains(thisType.CommanderId))
			{
				_SortedCommanderTypes.Add(thisType);
			}
		}

    // List.Sort is not stable, so commanders with equal DisplayOrder may come out in any order.
    _SortedCommanderTypes.Sort(delegate(CommanderType x, CommanderType y)
    {
      return x.DisplayOrder.CompareTo(y.DisplayOrder);
    });

    if (nextCommanderTypeToUnlock != null)
		{
			// Appended after sorting and never checked against the slot filter, so the locked
			// entry always sits at the end.
			_SortedCommanderTypes.Add(nextCommanderTypeToUnlock);
		}
	}
}
