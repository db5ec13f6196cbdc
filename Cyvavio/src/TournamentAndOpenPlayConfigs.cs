/*
 * Game-mode configurations for a match lobby: each one decides which player types, vehicle ids and
 * vehicle classes a slot may use, and whether the current slots make a valid game. Each one also
 * brings an existing lobby into shape. ConfigureLobby builds request objects, batches them into a
 * GroupRequest sent through _Session, and reports the outcome through an optional bool callback.
 * Tournament configs take their game type, points, commander and mission id from MissionData,
 * while the open-play configs fix their game definition through an overridden property. Takeover
 * and truck practice run the base lobby setup first, and their callback reports the success of the
 * second group they send.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Cyvavio.MatchService;

/// <summary>
/// Tournament game config.
/// </summary>
public class TournamentConfig  : GameConfig
{
  /// <summary>
  /// Mission whose game type, points, commander and id drive ConfigureLobby and the onboarding
  /// checks.
  /// </summary>
  protected MissionData _Mission;

  /// <summary>
  /// Mission ids for which every non-host human slot is removed in ConfigureLobby and, in the
  /// onboarding subclass, the unoccupied slot is hidden.
  /// </summary>
  protected string[] ONBOARDING_MISSIONS = new string[3] { "mission_01", "mission_02", "mission_03" };

  protected override bool IsTournamentGame { get { return true; } }

  public TournamentConfig(MissionData mission) 
  { 
    // Tournament configs assign the game definition from the mission, whereas the open-play
    // configs below override it as a fixed property.
    _GameDefinitionID = mission.GameType.GameTypeId;
    _Mission = mission;
  }

  public override bool IsHumansOnly { get { return true; } }

  public override HashSet<Cyvavio.MatchService.VehicleType> GetAllowedClassesForSlot(Slot slot)
  {
    // Every slot is limited to the OverDrive class, whatever the slot.
    return new HashSet<Cyvavio.MatchService.VehicleType>() { Cyvavio.MatchService.VehicleType.OverDrive };
  }

  public override bool CanModifyPlayerForSlot(byte slotid)
  {
    // When the id does not resolve to a Slot, the method falls through and returns true.
    if(Match.GetSlot(slotid) is Slot)
    {
      Slot slot = Match.GetSlot(slotid);
      // Only the host may modify a slot, and only a player slot other than its own.
      return (Match.IsHost) && (slot.IsPlayer && slot.SlotID != Match.LocalSlot.SlotID);
    }
    return true;
  }

  public override List<SlotPlayerType> AllowedPlayerTypes
  {
    get { return new List<SlotPlayerType>() { SlotPlayerType.Human, SlotPlayerType.Commander }; }
  }

  public override bool CanEnableTeams { get { return false; } }

  public override bool ShouldShowVersusPanel { get { return true; } }

  /// <summary>
  /// The unoccupied slot is placed first.
  /// </summary>
  public override int UnoccupiedSlotIndex { get { return (0); } }

  public override void ConfigureLobby(System.Action<bool> callback = null)
  {
    // The game mode request carries the mission's points, so the tournament score target comes
    // from the mission.
    var gameReq = new Cyvavio.RequestService.GameModeRequest(GameType.GetGameType(_GameDefinitionID), (int)_Mission.GamePoints);
    var remReq = new Cyvavio.RequestService.RemoveCommandersRequest();
    // The caller's callback receives only this request's success, not the group's.
    var commanderRequest = new Cyvavio.RequestService.AddCommanderRequest(_Mission.Commander.CommanderId, (r, s, c, slot) => {
      if(callback != null) callback(s);
    });
    // The group's completion ignores its own success and always sends the commander request, so
    // commanders are removed before the mission commander is added.
    var group = new Cyvavio.RequestService.GroupRequest(new List<Cyvavio.RequestService.Request>(){ gameReq , remReq }, (r, s) => {
      _Session.SendRequest(commanderRequest);
    } );

    List<Slot> slots = Match.Slots;
    // Iterating backwards lets RemoveAt drop entries without shifting ones not yet visited. The
    // mission check does not depend on the slot, so for an onboarding mission every non-host human
    // is removed and otherwise none is.
    for(int i = slots.Count - 1; i >= 0; i--)
    {
      Slot s = slots[i];
      if(!s.IsHost && s.SlotPlayerType == SlotPlayerType.Human && ONBOARDING_MISSIONS.Contains(_Mission.MissionId))
      {
        var remReq2 = new Cyvavio.RequestService.RemoveSlotRequest(s.SlotID);
        group.AddRequest(remReq2);
        slots.RemoveAt(i);
      }
    }
    foreach(Slot s in slots)
    {
      // GetAllowedVehiclesForSlot is virtual, so the onboarding subclass narrows which vehicles
      // survive; slots with vehicle type id 0 are never touched.
      if(!GetAllowedVehiclesForSlot(s).Contains(s.VehicleTypeID) && s.VehicleTypeID != 0)
      {
        var remReq2 = new Cyvavio.RequestService.RemoveVehicleRequest(s.SlotID, s.VehicleUUID);
        group.AddRequest(remReq2);
      }
    }

    _Session.SendRequest(group);
  }
}

/// <summary>
/// Configures the tournament game to hide rammers and opponents if onboarding has not been completed.
/// </summary>
public class OnboardingTournamentConfig : TournamentConfig 
{
  bool _HasCompletedOnboarding;
  public OnboardingTournamentConfig(MissionData mission) : base(mission)
  { 
    // Onboarding completion is read once here, so a phase change after construction does not
    // affect this config.
    _HasCompletedOnboarding = SceneDirector.Instance.OnboardingDirector.CurrentPhase >= OnboardingDirector.OnboardingPhase.Complete;
  }
  public override Dictionary<byte, RestrictionTypes> RestrictedVehicles {
    get { 
      // Restrictions are left as the base gives them when onboarding is complete or the
      // Training_Module feature is enabled.
      if(_HasCompletedOnboarding || Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Training_Module))
        return base.RestrictedVehicles;
      Dictionary<byte, RestrictionTypes> retDict = base.RestrictedVehicles;
      // Keys are copied to a list so the loop can assign entries without enumerating the
      // dictionary it changes. Only keys already present are edited; the two model ids are not
      // added if missing.
      List<byte> keys = retDict.Keys.ToList();
      foreach(byte key in keys)
      {
        // The two allowed models become unrestricted, and anything the base would disable is
        // hidden instead; other restriction values stay as they are.
        if(key == Cyvavio.Models.VehiclePool.MODEL_ID_SKULL || key == Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK) retDict[key] = RestrictionTypes.None;
        else if (retDict[key] == RestrictionTypes.Disable) retDict[key] = RestrictionTypes.Hide;
      }

      return retDict; 
    } 
  }

  /// <summary>
  /// Depends only on the mission id, not on whether onboarding is complete.
  /// </summary>
  public override bool ShowUnoccupiedSlot { get { return !ONBOARDING_MISSIONS.Contains(_Mission.MissionId); } }

  public override HashSet<byte> GetAllowedVehiclesForSlot(Slot slot)
  {
    // Same gate as RestrictedVehicles; without it only the two onboarding models are offered.
    if(_HasCompletedOnboarding || Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Training_Module))
      return base.GetAllowedVehiclesForSlot(slot);
    return new HashSet<byte>() { Cyvavio.Models.VehiclePool.MODEL_ID_SKULL, Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK };
  }
}

/// <summary>
/// Time trial game config.
/// </summary>
public class TimeTrialConfig : OpenPlayConfig 
{
  /// <summary>
  /// Slot limit used for the unoccupied-slot display, validity and the configure check.
  /// </summary>
  const uint MAX_PLAYERS = 2;

  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_TIME_TRIAL; } }

  public override bool CanEnableTeams { get { return false; } }

  /// <summary>
  /// With one slot the unoccupied slot is shown; with two it is hidden.
  /// </summary>
  public override bool ShowUnoccupiedSlot { get { return Match.Slots.Count < MAX_PLAYERS; } }

  public override bool IsAIOnly { get { return true; } }

  public override bool IsValid 
  { 
    get 
    { 
      // Valid only with exactly two slots, one of them a commander: host plus commander passes,
      // host alone fails.
      bool MaxPlayerCountCorrect = Match.Slots.Count == MAX_PLAYERS;
      bool CommanderPresent = Match.Slots.Count((Slot s) => s.IsCommander) == 1;
      return MaxPlayerCountCorrect && CommanderPresent;
    } 
  }

  public override void ConfigureLobby(Action<bool> callback = null)
  {
    // Three slots, or any player other than the host, fails with TimeTrialTooBig and sends no
    // request.
    if(Match.Slots.Count > MAX_PLAYERS || Match.Slots.Any((Slot s) => s.IsPlayer && !s.IsHost))
    {
      FailureReason = GameConfigFailureReason.TimeTrialTooBig;
      if(callback != null) callback(false);
    }
    else
      base.ConfigureLobby(callback);
  }
}

/// <summary>
/// King of the hill game config.
/// </summary>
public class KingOfTheHillConfig : OpenPlayConfig
{
  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_KOTH; } }

  public override bool IsValid 
  { 
    get 
    { 
      // Counts every slot, whatever its type, so three slots of any kind are enough.
      bool enoughCommanders = Match.Slots.Count >= 3;
      return enoughCommanders;
    } 
  }
}

/// <summary>
/// Takeover game config.
/// </summary>
public class TakeoverConfig : OpenPlayConfig
{
  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_TAKEOVER; } }

  public override bool CanEnableTeams { get { return false; } }

  public override bool ShouldShowVersusPanel { get { return true; } }

  public override bool ShouldShowVersusVS { get { return false; } }

  /// <summary>
  /// The unoccupied slot is shown at the divide, just before the first drone.
  /// </summary>
  public override int UnoccupiedSlotIndex { get { return VersusDivideIndex; } }

  public override int VersusDivideIndex 
  {
    get 
    {
      List<Slot> slots = Match.Slots;
      // IndexOf of the FirstOrDefault result gives -1 when no drone exists.
      return ( slots.IndexOf(slots.FirstOrDefault((Slot s) => s.IsDrone)) );
    }
  }

  public override List<SlotPlayerType> AllowedPlayerTypes
  {
    get { return new List<SlotPlayerType>() { SlotPlayerType.Human, SlotPlayerType.TruckCommander, SlotPlayerType.Drone }; }
  }

  /// <summary>
  /// Drone slots get every truck id; other slots get every Drive and OverDrive id.
  /// </summary>
  public override HashSet<byte> GetAllowedVehiclesForSlot(Slot slot)
  {
    HashSet<byte> vehicles = new HashSet<byte>();
    if(slot.IsDrone)
    {
      foreach(byte type in Vehicle.TruckTypeIds)
        vehicles.Add(type);
    }
    else
    {
      foreach(byte type in Vehicle.DriveTypeIds)
        vehicles.Add(type);
      foreach(byte type in Vehicle.OverDriveTypeIds)
        vehicles.Add(type);
    }
    return vehicles;
  }
  public override HashSet<Cyvavio.MatchService.VehicleType> GetAllowedClassesForSlot(Slot slot)
  {
    if(slot.IsDrone)
      return new HashSet<Cyvavio.MatchService.VehicleType>() { Cyvavio.MatchService.VehicleType.Truck };
    return new HashSet<Cyvavio.MatchService.VehicleType>() { Cyvavio.MatchService.VehicleType.Drive, Cyvavio.MatchService.VehicleType.OverDrive };
  }

  public override Slot GetNextSlotToAutoConnect()
  {
    // The first drone slot without a vehicle whose client is not blacklisted is connected first;
    // otherwise the base picks.
    Slot nextSlot = Match.Slots.Where((Slot s) => !_SlotBlackList.Contains(s.ClientID)).FirstOrDefault((Slot s) => s.IsDrone && !s.HasVehicle);
    if(nextSlot != null) return nextSlot;
    return base.GetNextSlotToAutoConnect();
  }

  public override bool IsValid 
  { 
    get 
    { 
      // Needs a truck on a drone slot, exactly one truck overall and at least two non-drone slots.
      // A drone truck with two drive players passes, and a second truck fails it.
      bool foundDrone = Match.Slots.Any((Slot s) => s.IsDrone && s.HasVehicle && s.Vehicle.IsTruck);
      bool foundSingleTruck = Match.Slots.Count((Slot s) => s.HasVehicle && s.Vehicle.IsTruck) == 1;
      bool otherPlayerPresent = Match.Slots.Count((Slot s) => !s.IsDrone) >= 2;
      return (foundDrone && foundSingleTruck && otherPlayerPresent);
    } 
  }

  public override void ConfigureLobby(Action<bool> callback = null)
  {
    // Exactly four slots with no drone fails, since the step below would add a drone; five or more
    // without a drone are not stopped here.
    if(!Match.Slots.Any((Slot s) => s.IsDrone) && Match.Slots.Count == 4)
    {
      FailureReason = GameConfigFailureReason.TakeOverLobbyTooBig;
      if(callback != null) callback(false);
    }
    else
    {
      // Takeover settings are applied only after the base setup succeeds. On failure the caller's
      // callback gets false.
      base.ConfigureLobby((success) => {
        if(success)
        {
          var gameReq = new Cyvavio.RequestService.GameModeRequest(GameType.GetGameType(_GameDefinitionID));
          var teamReq = new Cyvavio.RequestService.SetTeamModeRequest(false);
          // The autopilot drone is added only when no drone slot exists, so repeated configuring
          // does not stack drones.
          var rammerReq = new Cyvavio.RequestService.AddDroneRequest(CommanderType.COMMANDER_ID_AUTOPILOT);
          var group = new Cyvavio.RequestService.GroupRequest(new List<Cyvavio.RequestService.Request>(){ gameReq, teamReq }, (res, s) => {
            if(callback != null) callback(s);
          } );
          if(!Match.Slots.Any((Slot s) => s.IsDrone))
          {
            group.AddRequest(rammerReq);
          }
          _Session.SendRequest(group);
        }
        else if(callback != null) callback(false);
      });
    }
  } 
}

/// <summary>
/// Truck practice TDI game config.
/// </summary>
public class TruckPracticeConfig : OpenPlayConfig
{
  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE; } }

  public override bool CanEnableTeams { get { return false; } }

  public override bool ShouldShowVersusPanel { get { return true; } }

  public override bool ShowUnoccupiedSlot { get { return false; } }

  public override int VersusDivideIndex 
  {
    get 
    {
      List<Slot> slots = Match.Slots;
      // Index of the first commander slot, or -1 when there is none.
      return ( slots.IndexOf(slots.FirstOrDefault((Slot s) => s.IsCommander)) );
    }
  }

  public override List<SlotPlayerType> AllowedPlayerTypes
  {
    get { return new List<SlotPlayerType>() { SlotPlayerType.Human, SlotPlayerType.TruckCommander }; }
  }

  public override HashSet<byte> GetAllowedVehiclesForSlot(Slot slot)
  {
    HashSet<byte> vehicles = new HashSet<byte>();
    // The host drives a truck; every other slot gets Drive and OverDrive ids.
    if(slot.IsHost)
    {
      foreach(byte type in Vehicle.TruckTypeIds)
        vehicles.Add(type);
    }
    else
    {
      foreach(byte type in Vehicle.DriveTypeIds)
        vehicles.Add(type);
      foreach(byte type in Vehicle.OverDriveTypeIds)
        vehicles.Add(type);
    }
    return vehicles;
  }
  public override HashSet<Cyvavio.MatchService.VehicleType> GetAllowedClassesForSlot(Slot slot)
  {
    if(slot.IsHost)
      return new HashSet<Cyvavio.MatchService.VehicleType>() { Cyvavio.MatchService.VehicleType.Truck };
    return new HashSet<Cyvavio.MatchService.VehicleType>() { Cyvavio.MatchService.VehicleType.Drive, Cyvavio.MatchService.VehicleType.OverDrive };
  }

  public override Slot GetNextSlotToAutoConnect()
  {
    // The host's slot is connected first when it has no vehicle and its client is not blacklisted.
    Slot nextSlot = Match.Slots.Where((Slot s) => !_SlotBlackList.Contains(s.ClientID)).FirstOrDefault((Slot s) => s.IsHost && !s.HasVehicle);
    if(nextSlot != null) return nextSlot;
    return base.GetNextSlotToAutoConnect();
  }

  public override bool IsValid 
  { 
    get 
    { 
          bool foundHostTruck = Match.Slots.Any((Slot s) => s.IsHost && s.HasVehicle && s.Vehicle.IsTruck);
          // Needs the host in a truck and the default truck-practice commander holding a vehicle.
          bool foundCommanderVehicle = Match.Slots.Any((Slot s) => s.IsCommander && s.CommanderID == CommanderType.COMMANDER_TRUCK_PRACTICE_DEFAULT && s.HasVehicle);
      return (foundHostTruck && foundCommanderVehicle);
    } 
  }

  public override bool CanModifyPlayerForSlot(byte slotid)
  {
    // No slot can be modified in this mode.
    return false;
  }

  public override void ConfigureLobby(Action<bool> callback = null)
  {
    // As in Takeover, nothing is sent and the callback gets false when the base configure
    // fails.
    base.ConfigureLobby((suc) => 
    {
      if(suc)
      {
        var gameReq = new Cyvavio.RequestService.GameModeRequest(GameType.GetGameType(_GameDefinitionID));
        var teamReq = new Cyvavio.RequestService.SetTeamModeRequest(false);
        var commanderReq = new Cyvavio.RequestService.AddCommanderRequest(CommanderType.COMMANDER_TRUCK_PRACTICE_DEFAULT);
        var grp = new Cyvavio.RequestService.GroupRequest(new List<Cyvavio.RequestService.Request>(){ gameReq, teamReq }, (res, success) => {
          if (callback != null) callback(success);
        } );
        // The default commander is added only when missing, so configuring twice keeps a single
        // one.
        if(!Match.Slots.Any((Slot s) => s.IsCommander && s.CommanderID == CommanderType.COMMANDER_TRUCK_PRACTICE_DEFAULT))
        {
          grp.AddRequest(commanderReq);
        }
        // Every non-host player and every other commander is removed, leaving the host and the
        // default commander. ToList snapshots the slots before requests are queued.
        Match.Slots.Where((Slot s) => s.IsPlayer && !s.IsHost).ToList().ForEach((Slot s) => 
        { 
          var remReq = new Cyvavio.RequestService.RemoveSlotRequest(s.SlotID);
          grp.AddRequest(remReq);
        });
        Match.Slots.Where((Slot s) => s.IsCommander && s.CommanderID != CommanderType.COMMANDER_TRUCK_PRACTICE_DEFAULT).ToList().ForEach((Slot s) => 
        { 
          var remReq = new Cyvavio.RequestService.RemoveSlotRequest(s.SlotID);
          grp.AddRequest(remReq);
        });
        _Session.SendRequest(grp);
      }
      else if(callback != null) callback(false);
    }); 
  } 
}
