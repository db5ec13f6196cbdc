using System.Collections.Generic;
using System.Linq;

using Cyvavio.MatchService;
using Cyvavio.RequestService;

/// <summary>
/// CrashCourse-specific implementation of OpenPlayConfig
/// </summary>
public class CrashCourseConfig : OpenPlayConfig {

  public CrashCourseConfig() {}

  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_CRASHCOURSE; } }
  
  public override bool CanEnableTeams {
    get { return false; }
  }

  public override bool ShouldShowVersusPanel {
    get { return true; }
  }

  public override bool ShowUnoccupiedSlot {
    get { return false; }
  }

  public override int VersusDivideIndex {
    get {
      var slots = Match.Slots;
      // Gives the index of the first commander slot, where the versus panel splits the two sides.
      // With no commander, the lookup hands null to IndexOf.
      return slots.IndexOf(slots.FirstOrDefault(s => s.IsCommander));
    }
  }

  /// <summary>
  /// Modify these restrictions as desired
  /// </summary>
  public override Dictionary<byte, GameConfig.RestrictionTypes> RestrictedVehicles {
    get {
      var restricted = base.RestrictedVehicles;
      // The keys are copied first because setting a value through the indexer while enumerating
      // Keys throws InvalidOperationException in .NET.
      var keys = restricted.Keys.ToList();

      // Get rid of all other vehicle types
      foreach(var key in keys) {
        // Ids 8 and 9 always end up unrestricted, matching GetAllowedVehiclesForSlot. Other ids
        // that were Disable become Hide, and any other restriction is left as the base set it.
        if (key == Cyvavio.Models.VehiclePool.MODEL_ID_SKULL || key == Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK) {
          restricted[key] = GameConfig.RestrictionTypes.None;
        } else if (restricted[key] == GameConfig.RestrictionTypes.Disable) {
          restricted[key] = GameConfig.RestrictionTypes.Hide;
        }
      }
      return restricted;
    }
  }

  /// <summary>
  /// CrashCourse allows:
  /// Human
  /// Commander
  /// </summary>
  public override List<SlotPlayerType> AllowedPlayerTypes {
    get {
      // A new list is built on every call, so callers may change it without affecting the config.
      var allowed = new List<SlotPlayerType>();

      allowed.Add(SlotPlayerType.Human);
      allowed.Add(SlotPlayerType.Commander);

      return allowed;
    }
  }

  /// <summary>
  /// Crasher can use OverDrive
  /// </summary>
  public override HashSet<byte> GetAllowedVehiclesForSlot(Slot slot) {
    // The slot is ignored, so every slot gets the same two ids.
    var list = new HashSet<byte>();
    list.Add(Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK);
    list.Add(Cyvavio.Models.VehiclePool.MODEL_ID_SKULL);
    return list;
  }


  public override HashSet<Cyvavio.MatchService.VehicleType> GetAllowedClassesForSlot(Slot slot) {
    var list = new HashSet<Cyvavio.MatchService.VehicleType>();
    list.Add(Cyvavio.MatchService.VehicleType.OverDrive);
    return list;
  }

  public override bool IsValid {
    get {
      // Both are required: the host must have an OverDrive vehicle, and the default crash-course
      // commander must have any vehicle.
      bool hostSelected = Match.Slots.Any(s => s.IsHost && s.HasVehicle && s.Vehicle.IsOverDrive);
      bool commanderSelected = Match.Slots.Any(s => s.IsCommander && s.CommanderID == CommanderType.COMMANDER_CRASHCOURSE_DEFAULT && s.HasVehicle);
      return hostSelected && commanderSelected;
    }
  }

  public override bool CanModifyPlayerForSlot(byte slotid) {
    // Cannot modify any team, including ones you are on
    return  false;
  }

  /// <summary>
  /// Configures the Lobby to use this config
  /// </summary>
  /// <param name="callback">Callback.  Passes true if config succeeded, false otherwise</param>
  public override void ConfigureLobby(System.Action<bool> callback = null) {
    // Chain additional calls after the base method
    base.ConfigureLobby((bool suc) => {
      // On Success
      if (suc) {
        var mutatorData = new MutatorsJSONData();
        var mutatorUIData = new MutatorUIData();
        // The indexer throws KeyNotFoundException if AICrashing is not in the dictionary. The
        // mutator is sent on its own, before the group and whatever its outcome.
        mutatorUIData = mutatorData.MutatorDataDict[MG.MutatorType.AICrashing];
        Cyvavio.ApplicationServices.GameService.SendSetMutatorState(mutatorUIData.mutatorData, true);

        // On success the callback fires from this group's response. If the base configuration fails,
        // nothing is sent and the callback is passed false.
        GroupRequest grp = new GroupRequest(new List<Request>{
            new GameModeRequest(GameType.GetGameType(_GameDefinitionID)),
            new SetTeamModeRequest(false) // false == no teams
          }, 
          (res, success) => {
            if (callback != null) {
              callback(success);
            }
          });

        // Add a commander only if one isn't already present.
        if (!Match.Slots.Any(s => s.IsCommander && s.CommanderID == CommanderType.COMMANDER_CRASHCOURSE_DEFAULT)) {
          // Skipping this when the commander is present avoids adding a duplicate.
          grp.AddRequest(new AddCommanderRequest(CommanderType.COMMANDER_CRASHCOURSE_DEFAULT));
        }

        // If any human players or commanders other than the one provided are present, remove them.
        Match.Slots.Where(s => s.IsPlayer && !s.IsHost).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });
        Match.Slots.Where(s => s.IsCommander && s.CommanderID != CommanderType.COMMANDER_CRASHCOURSE_DEFAULT).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });

        // Mode, team setting, commander add and removals all go as one group with one success
        // result.
        _Session.SendRequest(grp);
      } else if (callback != null) {
        callback(false);
      }
    });
  }
}
