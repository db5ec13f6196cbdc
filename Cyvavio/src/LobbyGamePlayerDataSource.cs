/*
 * Lists the players in the current lobby's slots for a UI view, either all of them or only those
 * on one team. Players the player service no longer knows are dropped, the rest are ordered by
 * slot, and empty-slot placeholders can pad the list up to MaxSlots. Lobby and player-service
 * events, enabling the component, and changes to IsTeamList or ShowEmptySlots each rebuild the
 * list.
 */
using System;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class LobbyGamePlayerDataSource : DataSource {
  
  private List<GamePlayerData> _SortedPlayerData = new List<GamePlayerData>();
  /// <summary>
  /// Used only while _teamList is true; otherwise every slot player is listed.
  /// </summary>
  [SerializeField] private int _teamID = 0;
  [SerializeField] private bool _teamList = false;
  public bool IsTeamList {
    get { return _teamList; }
    // A rebuild runs only when the value actually changes.
    set { if(_teamList!=value) { _teamList=value; _UpdateData(); } }
  }
  private bool _showEmptySlots = false;
  public bool ShowEmptySlots {
    get { return _showEmptySlots; }
    set { if(_showEmptySlots!=value) { _showEmptySlots=value; _UpdateData(); } }    
  }


  private int _maxSlots = 4;
  public int MaxSlots { 
    get { return _maxSlots; }
    // Changing MaxSlots does not rebuild; it takes effect on the next update.
    set { _maxSlots = value; }
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_SortedPlayerData.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    // An index out of range logs a warning and returns null.
    if (_SortedPlayerData.Count > (int)(indexPath.Item))
      return _SortedPlayerData[(int)(indexPath.Item)];
    else
      DAS.Warn("LobbyGamePlayerDataSource", "IndexPath is out of Range");
      return null;
  }

  public Lobby Lobby
  {
    get
    {
      return Context.Lobby;
    }
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    DAS.Debug("LobbyGamePlayerDataSource", "OnEnable");
    _UpdateData();
  }

  protected override void RegisterCallbacks()
  {
    GameService.OnGameLobbyDataUpdated += ReceivedOnGameLobbyDataUpdated;
    // Both events go to the same handler, so either one causes a full rebuild.
    PlayerService.OnPlayerServiceUpdated += ReceivedOnGameLobbyDataUpdated;
  }

  protected override void UnregisterCallbacks()
  {
    PlayerService.OnPlayerServiceUpdated -= ReceivedOnGameLobbyDataUpdated;
    GameService.OnGameLobbyDataUpdated -= ReceivedOnGameLobbyDataUpdated;
  }

  private void _UpdateData()
  {
    _SortedPlayerData.Clear();
    foreach (GamePlayerData data in Lobby.SlotPlayers.Values)
    {
      if (data.PlayerTeam.TeamId == _teamID || !_teamList)
        _SortedPlayerData.Add(data);
    }
    // Remove any players no longer in the player service
    _SortedPlayerData.RemoveAll(gp => PlayerService.GetPlayer(gp.GamePlayerId) == null);

    _SortedPlayerData.Sort(delegate(GamePlayerData a, GamePlayerData b)
    {
      return a.SlotId.CompareTo(b.SlotId);
    });
    // One placeholder object is added repeatedly, so every empty entry refers to the same
    // instance.
    GamePlayerData empty = new GamePlayerData();
    empty.EmptySlot = true;
    if (ShowEmptySlots)
    {
      // Pads up to _maxSlots: 4 slots with 1 player adds 3 placeholders; with the count at or
      // above the limit, none are added.
      for(int i=_maxSlots-_SortedPlayerData.Count; i>0; i--)
      {
        _SortedPlayerData.Add(empty);
      }
    }
    DataDidUpdate();
  }
  
  public void ReceivedOnGameLobbyDataUpdated()
  {
    DAS.Debug("LobbyGamePlayerDataSource", "ReceivedOnGameLobbyDataUpdated");
    _UpdateData();
  }
}
