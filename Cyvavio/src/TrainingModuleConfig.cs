using System.Collections.Generic;
using System.Linq;

using Cyvavio.DriveEngine;
using Cyvavio.MatchService;
using Cyvavio.RequestService;

/// <summary>
/// Training module-specific implementation of OpenPlayConfig
/// </summary>
public class TrainingModuleConfig : OpenPlayConfig {

  protected TrainingData _Training;

  // PUBLIC PROPERTIES

  /// <summary>
  /// Builds a TrainingModuleConfig opject.
  /// </summary>
  /// <param name="training">TrainingData that corresponds to training the user wants to configure</param>
  public TrainingModuleConfig(TrainingData training) {
    _Training = training;
    // The game definition comes from the training data, unlike CrashCourseConfig, which fixes it.
    _GameDefinitionID = training.GameDefId;
  }

  public override bool CanEnableTeams {
    get { return false; }
  }

  public override bool ShouldShowVersusPanel {
    get { return true; }
  }

  public override bool ShowUnoccupiedSlot {
    get { return false; }
  }

  /// <summary>
  /// Find where opponent team partitions from other player team
  /// </summary>
  public override int VersusDivideIndex {
    get {
      var slots = Match.Slots;
      // With no commander slot, the lookup hands null to IndexOf.
      return slots.IndexOf(slots.FirstOrDefault(s => s.IsCommander));
    }
  }

  /// <summary>
  /// TrainingModule only allows Human and the charactar type defined in _Training
  /// </summary>
  public override List<SlotPlayerType> AllowedPlayerTypes {
    get {
      // A new list is built on every call. _Training is not consulted, so the allowed types are
      // always Human and Commander.
      var allowed = new List<SlotPlayerType>();

      allowed.Add(SlotPlayerType.Human);
      allowed.Add(SlotPlayerType.Commander);

      return allowed;
    }
  }

  /// <summary>
  /// All commanders can choose OverDrive
  /// </summary>
  public override HashSet<byte> GetAllowedVehiclesForSlot(Slot slot) {
    // The slot is ignored. Ids 8 and 9 are the same ones RestrictedVehicles leaves unrestricted.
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

  /// <summary>
  /// Are the host and opponent both valid?
  /// </summary>
  public override bool IsValid {
    get {
      // Unlike crash course, the host may have any vehicle class. Only the opponent commander is
      // checked against the training data.
      var hostSelected = Match.Slots.Any(s => s.IsHost && s.HasVehicle);
      var commanderSelected = Match.Slots.Any(s => s.IsCommander && s.HasVehicle && s.CommanderID == _Training.Opponent);
      return hostSelected && commanderSelected;
    }
  }

  /// <summary>
  /// Every slot is locked, including the host's own.
  /// </summary>
  public override bool CanModifyPlayerForSlot(byte slotid) {
    // Cannot modify any team, including ones you are on
    return false;
  }

  /// <summary>
  /// Modify these restrictions as desired
  /// </summary>
  public override Dictionary<byte, GameConfig.RestrictionTypes> RestrictedVehicles {
    get {
      var restricted = base.RestrictedVehicles;
      // The keys are copied first because writing through the indexer while enumerating Keys
      // throws in .NET.
      var keys = restricted.Keys.ToList();

      // Get rid of all other vehicle types
      foreach(var key in keys) {
        // Ids 8 and 9 are forced to None. Disable on any other id becomes Hide, and other values
        // are kept.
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
  /// Configures the Lobby to use this config
  /// </summary>
  /// <param name="callback">Callback.  Passes true if config succeeded, false otherwise</param>
  public override void ConfigureLobby(System.Action<bool> callback = null) {
    // Chain additional calls after the base method
    base.ConfigureLobby((bool suc) => {
      // On Success
      if (suc) {
        // On success the callback fires from this group's response. If base setup fails, no request
        // is sent and the callback is passed false.
        GroupRequest grp = new GroupRequest(new List<Request>{
            new GameModeRequest(GameType.GetGameType(_GameDefinitionID)),
            new SetTeamModeRequest(false) // false == no teams
          }, 
          (res, success) => {
            if (callback != null) {
              callback(success);
            }
          });

        // Add the correct commander only if one isn't already present.
        if (!Match.Slots.Any(s => s.IsCommander && s.CommanderID == _Training.Opponent)) {
          // The opponent is added only when no commander with its id exists, so repeated
          // configuration does not stack opponents.
          grp.AddRequest(new AddCommanderRequest(_Training.Opponent));
        }

        // If any human players or commanders other than the one provided are present, remove them.
        Match.Slots.Where(s => s.IsPlayer && !s.IsHost).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });
        Match.Slots.Where(s => s.IsCommander && s.CommanderID != _Training.Opponent).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });

        // All requests are sent as one group, and the callback receives its single success flag.
        _Session.SendRequest(grp);
      } else if (callback != null) {
        callback(false);
      }
    });
  }
}
