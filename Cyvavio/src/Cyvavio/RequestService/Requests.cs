/*
 * Defines lobby, vehicle and store requests. Each is a Request subclass that pairs one outgoing
 * call with the event that answers it. ServerRequest sends the command through ApplicationServices
 * or the scene lobby. RegisterServerEvent and UnregisterServerEvent attach and detach a handler on
 * a service event, and SuccessCondition reads the current lobby data or a stored flag to decide
 * whether the goal state has been reached. Most handlers defined here first drop events for
 * another slot, client or command, then complete the request and detach. Where ExecuteCallback is
 * overridden it sets _Executed before invoking the callback, so the callback fires at most once
 * per request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.NetworkService;
using Cyvavio.MatchService;

public static class RomanNumeralConverter
{
   public static string GetRoman(uint number)
   {
      string s = string.Empty;
      while(number-- > 0)
      {
         s += "i";
      }
      return s;
   }
}

namespace Cyvavio.RequestService
{   
  /// <summary>
  /// Asks the server to put a drone in the first free slot, and reports through the callback the
  /// slot it ended up in.
  /// </summary>
  public class AddDroneRequest : Request
  {  
    private uint _CommanderID;
    private byte _SlotID;
    /// <summary>
    /// _RequestedSlotID is chosen in ServerRequest and is the only slot that SuccessCondition and
    /// HandleServerEvent accept; _SlotID is the value the callback reports.
    /// </summary>
    private byte _RequestedSlotID;
    
    protected Action<Response, byte, bool> Callback;

    /// <summary>
    /// A commanderId of zero is replaced with the autopilot commander, so the request never sends
    /// zero as its commander.
    /// </summary>
    public AddDroneRequest(uint commanderId, Action<Response, byte, bool> callback = null) : base(null)
    {
      _CommanderID = commanderId;
      if (_CommanderID == 0)
      {
        _CommanderID = CommanderType.COMMANDER_ID_AUTOPILOT;
      }
     
      Callback = callback;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), _SlotID, success);
      }
    }

    /// <summary>
    /// True only when some commander entry sits in the requested slot and its player is a drone; as
    /// a side effect it copies that slot into _SlotID for the callback. Returns false while there
    /// is no lobby data.
    /// </summary>
    protected override bool SuccessCondition {
      get { 
        if (ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }
        bool success = false;
        foreach (var kv in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers)
        {
          var data = kv.Value;
          if (!data.IsCommander())
          {
            continue;
          }
          if (data.SlotId != _RequestedSlotID)
          {
            continue;
          }     
          var player = ApplicationServices.PlayerService.GetPlayer(data.GamePlayerId);
          if (player != null && player.PlayerType == GamePlayerType.Drone)
          {
            success = true;
            _SlotID = data.SlotId;
            break;
          }
        }
        return success;
      }
    }

    /// <summary>
    /// Returns the lowest key from 0 to 3 that is missing from SlotPlayers, or 4 when all four are
    /// taken; for example, with slots 0 and 1 occupied it returns 2. CurrentLobbyData must be
    /// non-null here, or the lookup throws NullReferenceException.
    /// </summary>
    private byte GrabOpenSlot()
    {
      GamePlayerData data;
      for (byte i = 0; i < 4; ++i)
      {
        if (!ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.TryGetValue(i, out data))
        {
          return i;
        }
      }
      return 4;
    }
    
    protected override void ServerRequest()
    {
      // The chosen slot is stored before sending, so that later events can be matched against it.
      _RequestedSlotID = GrabOpenSlot();
      ApplicationServices.GameService.SendSetSlotAI(_CommanderID, _RequestedSlotID, GamePlayerType.Drone);
    }

    /// <summary>
    /// Events for other slots are ignored. A matching event notifies listeners and reports success
    /// only if the server succeeded and the request has not expired. It then detaches, so later
    /// lobby updates cannot reach this request again.
    /// </summary>
    protected void HandleServerEvent(byte slotId, bool success)
    {
      if (slotId != _RequestedSlotID)
      {
        return;
      }
      _SlotID = slotId;
      if (OnNotify != null)
      {
        OnNotify();
      }

      ExecuteCallback(success && !IsExpired);

      UnregisterServerEvent();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }

  /// <summary>
  /// Asks the server to place a given commander as an AI player in a given slot.
  /// </summary>
  public class SwapCommanderRequest : Request
  {
    private uint _CommanderID;
    private byte _SlotID;

    protected Action<Response, bool, uint, byte> Callback;

    public SwapCommanderRequest(uint commanderid, byte slotid, Action<Response, bool, uint, byte> callback = null) : base(null)
    {
      Callback = callback;
      _CommanderID = commanderid;
      _SlotID = slotid;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _CommanderID, _SlotID);
      }
    }
    protected override bool SuccessCondition {
      get { 
        if (ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }
        bool exists = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => g.Value).Any(data => data.IsCommander() && data.GetCommander().CommanderId == _CommanderID);
        if (exists)
        {
          // Runs only after Any found a match, so First has an element to return; the commander
          // counts as placed only if its first matching entry sits in _SlotID.
          exists &= ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => g.Value).First(data => data.IsCommander() && data.GetCommander().CommanderId == _CommanderID).SlotId == _SlotID;
        }
        return exists; 
      }
    }

    protected override void ServerRequest()
    {
      ApplicationServices.GameService.SendSetSlotAI(_CommanderID, _SlotID, GamePlayerType.Ai);
    }

    protected void HandleServerEvent(uint commanderid, byte slotid, bool success)
    {
      // Both the commander and the slot must match. Here the callback runs before OnNotify, so
      // OnNotify listeners already see _Executed set.
      if (commanderid != _CommanderID || slotid != _SlotID)
      {
        return;
      }
      
      ExecuteCallback(success && !IsExpired);
      if (OnNotify != null)
      {
        OnNotify();
      }

      UnregisterServerEvent();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }
  
  /// <summary>
  /// Empties a slot: a remote-controlled player is asked to disconnect, and an AI is removed from
  /// its slot.
  /// </summary>
  public class RemoveSlotRequest : Request
  {
    private byte _SlotID;
    /// <summary>
    /// Filled in by ServerRequest from the slot's occupant; until then it keeps its default of
    /// zero.
    /// </summary>
    private byte _ClientId;

    protected Action<Response, bool, byte> Callback;

    public RemoveSlotRequest(byte slotid, Action<Response, bool, byte> callback = null) : base(null)
    {
      Callback = callback;
      _SlotID = slotid;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _SlotID);
      }
    }

    protected override bool SuccessCondition {
      get {
        if (ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }
        // Succeeds once no slot holds the player that occupied the target slot when the request
        // was sent, wherever that player had moved.
        return !ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => g.Value).Any(
          data => data.GamePlayerId == _ClientId);
      }
    }

    protected override void ServerRequest()
    {
      // Only an occupied slot leads to a message being sent; an empty slot is reported as a
      // failure straight away in the else branch.
      if (ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.ContainsKey(_SlotID))
      {
        var player = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers[_SlotID];
        _ClientId = player.GamePlayerId;
        var playerdata = ApplicationServices.PlayerService.GetPlayer(player.GamePlayerId);
        // A player that is neither RC nor AI matches neither branch, and no message is sent.
        if (playerdata.IsRC())
        {
          ApplicationServices.PlayerService.SendRequestDisconnect(_ClientId);
        }
        else if (playerdata.IsAI())
        {
          ApplicationServices.GameService.SendRemoveSlotAI(_SlotID);
        }
      }
      else
      {
        // Calling the handler directly runs OnNotify, the failure callback and the detach without
        // waiting for a server event.
        HandleServerEvent(_SlotID, false);
      }
    }

    protected void HandleServerEvent(byte slotid, bool success)
    {
      if (slotid != _SlotID)
      {
        return;
      }
      if (OnNotify != null)
      {
        OnNotify();
      }

      ExecuteCallback(success && !IsExpired);

      UnregisterServerEvent();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }
  
  /// <summary>
  /// Asks the player service to connect a client with a preferred connection type; it is done once
  /// the client occupies any lobby slot.
  /// </summary>
  public class ConnectPlayerRequest : Request
  {
    private byte _ClientID;
    private ConnectionType _PreferredConnectionType;
    
    protected Action<Response, bool, byte> Callback;

    public ConnectPlayerRequest(byte clientid, ConnectionType preferredConnectionType, Action<Response, bool, byte> callback = null) : base(null)
    {
      Callback = callback;
      _ClientID = clientid;
      _PreferredConnectionType = preferredConnectionType;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _ClientID);
      }
    }

    protected override bool SuccessCondition {
      get {
        if (ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }
        bool success = false;
        foreach (var kv in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers)
        {
          var data = kv.Value;
          if (data.GamePlayerId == _ClientID)
          {
            success = true;
            break;
          }
        }
        return success;
      }
    }

    protected override void ServerRequest()
    {
      ApplicationServices.PlayerService.SendRequestConnect(_ClientID, _PreferredConnectionType);
    }

    protected void HandleServerEvent(byte clientid, bool success)
    {
      if (_ClientID != clientid)
      {
        return;
      }
      if (OnNotify != null)
      {
        OnNotify();
      }

      ExecuteCallback(success && !IsExpired);

      UnregisterServerEvent();
    }

    /// <summary>
    /// Listens to both player-service and lobby updates, and UnregisterServerEvent detaches from
    /// both, so whichever source reports the client first completes the request.
    /// </summary>
    protected override void RegisterServerEvent()
    {
      ApplicationServices.PlayerService.OnPlayerServiceUpdated += HandleServerEvent;
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.PlayerService.OnPlayerServiceUpdated -= HandleServerEvent;
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }
  /// <summary>
  /// Invites a client by sending a connect request with no connection type, and reports the slot
  /// the client lands in.
  /// </summary>
  public class InvitePlayerRequest : Request
  {
    private byte _ClientID;
    private byte _SlotID;
    protected Action<Response, bool, byte, byte> Callback;
    
    public InvitePlayerRequest(byte clientid, Action<Response, bool, byte, byte> callback = null) : base(null)
    {
      Callback = callback;
      _ClientID = clientid;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _ClientID, _SlotID);
      }
    }

    protected override bool SuccessCondition {
      get { 
        if (ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }
        // Counts human players with the client's ID. When there is at least one, the slot is read
        // from the first SlotPlayers entry with that ID and stored for the callback.
        bool success = ApplicationServices.GameService.CurrentLobbyData.GetHumanPlayers().Count(data => data.GamePlayerId == _ClientID) > 0;
        if (success)
        {
          _SlotID = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Where(g => g.Value.GamePlayerId == _ClientID).First().Value.SlotId;
        }
        return success; 
      }
    }

    protected override void ServerRequest()
    {
      ApplicationServices.PlayerService.SendRequestConnect(_ClientID, ConnectionType.NoConnection);
    }

    protected void HandleServerEvent(byte clientid, byte slotid, bool success)
    {
      if (_ClientID != clientid)
      {
        return;
      }
      // The slot carried by the event overwrites any slot found earlier by SuccessCondition.
      _SlotID = slotid;
      if (OnNotify != null)
      {
        OnNotify();
      }

      ExecuteCallback(success && !IsExpired);

      UnregisterServerEvent();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }

  
  /// <summary>
  /// Groups one RemoveSlotRequest, each without a callback, for every slot of a fresh Match whose
  /// IsPlayer is false; the group's own callback is handed to the base.
  /// </summary>
  public class RemoveCommandersRequest : GroupRequest
  {
    public RemoveCommandersRequest(Action<Response, bool> callback = null) : base(null, callback)
    {
      Match match = new Match();
      match.Slots.ToList().ForEach(delegate(Slot slot) {  
        if(!slot.IsPlayer)
        {   
          _Requests.Add(new RemoveSlotRequest(slot.SlotID));
        }
      });
    }
  }

  /// <summary>
  /// Puts a given commander into a given slot as AI; success is read from the scene's lobby rather
  /// than from an event payload.
  /// </summary>
  public class SwitchCommanderRequest : Request
  {
    private uint _CommanderId;
    protected Action<Response, bool, uint, byte> Callback;
    
    private byte _SlotId = 255;

    public SwitchCommanderRequest(byte slotId, uint commanderId, Action<Response, bool, uint, byte> callback = null) : base(null)
    {
      Callback = callback;
      _SlotId = slotId;
      _CommanderId = commanderId;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _CommanderId, _SlotId);
      }
    }
    
    protected override bool SuccessCondition 
    { 
      get 
      {
        GamePlayerData player = null;
        bool hasOccupant = SceneDirector.Instance.Context.Lobby.TryGetPlayerForSlot(_SlotId, out player);
        // The && short-circuits, so an empty slot returns false without touching the null player.
        return hasOccupant && player.GetCommander().CommanderId == _CommanderId; 
      } 
    }  
    
    protected override void ServerRequest() 
    {
      ApplicationServices.GameService.SendSetSlotAI(_CommanderId, _SlotId, GamePlayerType.Ai);
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }
  
  /// <summary>
  /// Connects or clears one vehicle for a slot, and succeeds according to the server's answer
  /// rather than the lobby state.
  /// </summary>
  public class VehicleSelectRequest : Request
  {
    private ulong _VehicleUUID;
    private bool _Success = false;
    private VehicleSelectCommand _RequestCommand;
 
    private byte _SlotId = 255;

    public VehicleSelectRequest(VehicleSelectCommand command, byte slotId, ulong vehicleUUID, Action<Response, bool> callback = null) : base(null)
    {
      Callback = callback;
      _SlotId = slotId;
      _VehicleUUID = vehicleUUID;
      _RequestCommand = command;
      // Gives this request its own lifespan of 6000 milliseconds instead of the base value.
      _LifeSpanMilliseconds = 6000;
    }
    
    /// <summary>
    /// Only events for this slot and this command are taken. The success flag is stored first
    /// because SuccessCondition returns it, then HandleCallback completes the request.
    /// </summary>
    protected void HandleServerEvent(byte slotId, byte gamePlayerId, ulong vehicleId, VehicleSelectCommand requestCommand, VehicleAssignmentState assignmentState, VehicleConnectionState connectionState, bool success)
    {
      if (slotId != _SlotId)
      {
        return;
      }
      if (requestCommand != _RequestCommand)
      {
        return;
      }
      _Success = success;
      HandleCallback();
    }
    
    protected override bool SuccessCondition {
      get { 
        // Stays false until a matching event arrives, so this condition cannot pass from lobby
        // state alone.
        return _Success; 
      }
    }

    protected override void ServerRequest()
    {
      // The service takes a list, so the single UUID is wrapped in a one-element list.
      List<ulong> vehicles = new List<ulong>();
      vehicles.Add(_VehicleUUID);
      ApplicationServices.GameService.SendSelectVehicleForSlot(_SlotId, vehicles, _RequestCommand);
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnVehicleSelectedEvent += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnVehicleSelectedEvent -= HandleServerEvent;
    }
  }
    
  
  public class SelectVehicleRequest : VehicleSelectRequest
  {
    /// <summary>
    /// Fixes the command to Connect.
    /// </summary>
    public SelectVehicleRequest(byte slotId, ulong vehicleUUID, Action<Response, bool> callback = null) : base(VehicleSelectCommand.Connect, slotId, vehicleUUID, callback)
    {
    }
  }

  public class RemoveVehicleRequest : VehicleSelectRequest
  {
    /// <summary>
    /// Fixes the command to Clear.
    /// </summary>
    public RemoveVehicleRequest(byte slotId, ulong vehicleUUID, Action<Response, bool> callback = null) : base(VehicleSelectCommand.Clear, slotId, vehicleUUID, callback)
    {
    }
  }

  /// <summary>
  /// Disconnects whatever vehicle a slot has, and succeeds once the lobby shows that vehicle
  /// disconnected.
  /// </summary>
  public class RemoveVehicleRequestDeprecated : Request
  {
    private byte _SlotId = 255;

    public RemoveVehicleRequestDeprecated(byte slotId, Action<Response, bool> callback = null) : base(callback)
    {
      Callback = callback;
      _SlotId = slotId;
    }
    
    protected override bool SuccessCondition {
      get { 
        GamePlayerData player;
        bool hasOccupant = SceneDirector.Instance.Context.Lobby.TryGetPlayerForSlot(_SlotId, out player);         
        // A connection UUID of zero counts as done and short-circuits before player.Vehicle is
        // read; otherwise any connection state other than Connected counts.
        return hasOccupant && (player.VehicleConnectionUUID == 0 || player.Vehicle.ConnectionState != ConnectionState.Connected); 
      }
    }

    protected override void ServerRequest()
    {
      ApplicationServices.GameService.SendDisconnectVehicleForSlot(_SlotId);
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }

  }

  /// <summary>
  /// Resets the game, and succeeds once the lobby state is CollectingData or any state that
  /// compares below it.
  /// </summary>
  public class CancelScanRequest : Request
  {
    protected Action<Response, bool> Callback;
    public CancelScanRequest(Action<Response, bool> callback = null) : base(null)
    {
      Callback = callback;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success);
      }
    }  
    
    protected override bool SuccessCondition 
    { 
      get 
      {
        return ApplicationServices.GameService.CurrentLobbyData != null && ApplicationServices.GameService.CurrentLobbyData.State <= GameLobbyState.CollectingData; 
      } 
    }

    protected override void ServerRequest()
    {
      ApplicationServices.GameService.SendResetGame();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }

  /// <summary>
  /// Turns team selection on or off; success means the lobby's team flag equals the requested
  /// value.
  /// </summary>
  public class SetTeamModeRequest : Request
  {
    private bool _TeamsEnabled = false;

    public SetTeamModeRequest(bool teamsEnabled, Action<Response, bool> callback = null) : base(null)
    {
      Callback = callback;      
      _TeamsEnabled = teamsEnabled;
    }
    
    protected override bool SuccessCondition {      
      get { 
        return ApplicationServices.GameService.CurrentLobbyData != null && ApplicationServices.GameService.CurrentLobbyData.IsTeamSelectionEnabled == _TeamsEnabled;
      }
    }

    protected override void ServerRequest()
    {
      if (_TeamsEnabled) {
        var teamList = new List<PlayerTeam>();
        List<Slot> slots = (new Match()).Slots;
        for (int i = 0; i < slots.Count; ++i) {
          // Slots are split in order into two teams, with the first half (rounded up) going to
          // team 0. With 4 slots, (4+1)/2 = 2 puts slots 0 and 1 on team 0 and slots 2 and 3 on
          // team 1. With 3 slots, slots 0 and 1 get team 0 and slot 2 gets team 1.
          teamList.Add(new PlayerTeam(
                         slots[i].ClientID,
                         (byte) ((i < (slots.Count + 1) / 2) ? 0 : 1)));
        }
	ApplicationServices.GameService.SendEnableTeams(teamList);
      } else {
	// Disabling sends no team list.
	ApplicationServices.GameService.SendDisableTeams();
      }
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }

  }

  public class RematchRequest : Request
  {
    private ulong _GameID;

    public RematchRequest(Action<Response, bool> callback = null) : base(null)
    {
      Callback = callback;
      // The current game ID is captured at construction, so the lobby that existed then must be
      // replaced by one with a different ID. With no lobby, _GameID keeps its default of zero.
      if (ApplicationServices.GameService.CurrentLobbyData != null)
      {
        _GameID = ApplicationServices.GameService.CurrentLobbyData.GameId;
      }
    }
    
    protected override bool SuccessCondition {      
      get {
        // Requires a changed game ID and the CollectingData state together, so remaining in the
        // old lobby never counts.
        return ApplicationServices.GameService.CurrentLobbyData != null && ApplicationServices.GameService.CurrentLobbyData.GameId != _GameID &&
          ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.CollectingData;
      }
    }

    protected override void ServerRequest()
    {
      SceneDirector.Instance.Context.Lobby.Rematch();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }

  }

  /// <summary>
  /// Creates an open-play or tournament lobby after destroying the current game.
  /// </summary>
  public class CreateLobbyRequest : Request
  {
    private bool _IsOpenPlay;

    public CreateLobbyRequest(bool isOpenPlay, Action<Response, bool> callback = null) : base(null)
    {
      Callback = callback;
      _IsOpenPlay = isOpenPlay;
    }
    
    protected override bool SuccessCondition {      
      get { 
        // Any lobby data at all counts as success.
        return ApplicationServices.GameService.CurrentLobbyData != null;
      }
    }

    protected override void ServerRequest()
    {
      // The existing game is destroyed before the new one is created, and the prototype vehicle
      // lineup is enabled after either kind of game is created.
      SceneDirector.Instance.Context.Lobby.DestroyGame();
      if (_IsOpenPlay) {
        SceneDirector.Instance.Context.Lobby.CreateHostGame();
      }
      else {
	SceneDirector.Instance.Context.Lobby.CreateTournamentGame();
      }
      SceneDirector.Instance.Context.Lobby.SetPrototypeVehicleLineupEnabled(true);
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }

  /// <summary>
  /// Fetches store data; the server's own success flag and error message decide the outcome.
  /// </summary>
  public class StoreCatalogRequest : Request
  {
    private bool _Success = false;
    protected Action<Response, bool, string> Callback;
    
    private string _ErrorMessage;
    public StoreCatalogRequest(Action<Response, bool, string> callback = null) : base(null)
    {
      Callback = callback;
    }
    
    protected override bool SuccessCondition {
      get { 
        return _Success; 
      }
    }

    protected override void ServerRequest()
    {
        ApplicationServices.StoreService.RequestStoreData();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.StoreService.OnStoreDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.StoreService.OnStoreDataUpdated -= HandleServerEvent;
    }

    /// <summary>
    /// Any store update completes the request, with no filtering. The error message is stored
    /// before ExecuteCallback so the callback receives it, and the handler then detaches.
    /// </summary>
    protected void HandleServerEvent(bool success, string errorMessage)
    {
      _Success = success;
      _ErrorMessage = errorMessage;
      ExecuteCallback(success);
      UnregisterServerEvent();
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _ErrorMessage);
      }
    }  
  }

  /// <summary>
  /// Fetches the cart; it works like the catalog request, but its callback also receives an error
  /// code.
  /// </summary>
  public class GetCartRequest : Request
  {
    private bool _Success = false;
    protected Action<Response, bool, int, string> Callback;
    
    private int _ErrorCode;
		
    private string _ErrorMessage;
    public GetCartRequest(Action<Response, bool, int, string> callback = null) : base(null)
    {
      Callback = callback;
    }
    
    protected override bool SuccessCondition {
      get { 
        return _Success; 
      }
    }

    protected override void ServerRequest()
    {
		 ApplicationServices.StoreService.RequestCart();
    }

    protected override void RegisterServerEvent()
    {
      ApplicationServices.StoreService.OnCartDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      ApplicationServices.StoreService.OnCartDataUpdated -= HandleServerEvent;
    }

    /// <summary>
    /// Both error fields are stored before ExecuteCallback reads them, and any cart update
    /// completes the request.
    /// </summary>
    protected void HandleServerEvent(bool success, int errorCode, string errorMessage)
    {
      _Success = success;
      _ErrorCode = errorCode;
      _ErrorMessage = errorMessage;
      ExecuteCallback(success);
      UnregisterServerEvent();
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _ErrorCode, _ErrorMessage);
      }
    }  
  }
}
