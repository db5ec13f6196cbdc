using System.Collections.Generic;
using System.Linq;

using Cyvavio.DriveEngine;
using Cyvavio.MatchService;
using Cyvavio.RequestService;

/// <summary>
/// Practice module-specific implementation of OpenPlayConfig
/// </summary>
public class PracticeModuleConfig : OpenPlayConfig {

  protected TrainingData _Training;

  // PUBLIC PROPERTIES

  /// <summary>
  /// Builds a PracticeModuleConfig object.
  /// </summary>
  /// <param name="training">TrainingData that corresponds to training the user wants to configure</param>
  public PracticeModuleConfig(TrainingData training) {
    _Training = training;
    _GameDefinitionID = training.GameDefId;
  }

  public override bool CanEnableTeams {
    get { return false; }
  }

  public override bool CanModifyPlayerForSlot(byte slotid) {
    // A null slot (unknown id) falls through to true.
    Slot slot = Match.GetSlot(slotid);
    if(slot != null) {
      // Cannot modify any team, including ones you are on
      return (base.CanModifyPlayerForSlot(slotid) && !slot.IsCommander);
    }

    // Default to base behavior if slot doesn't exist
    return true;
  }

  /// <summary>
  /// This always reports humans only, even though ConfigureLobby still adds the training opponent
  /// commander.
  /// </summary>
  public override bool IsHumansOnly {
    get { return true; }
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
        // When base setup fails, no request is sent and the callback receives false.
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
          // The opponent is added only if missing, so reconfiguring does not duplicate it.
          grp.AddRequest(new AddCommanderRequest(_Training.Opponent));
        }

        // If any human players or commanders other than the one provided are present, remove them.
        Match.Slots.Where(s => s.IsPlayer && !s.IsHost).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });
        Match.Slots.Where(s => s.IsCommander && s.CommanderID != _Training.Opponent).ToList().ForEach(s => {
          grp.AddRequest(new RemoveSlotRequest(s.SlotID));
        });

        _Session.SendRequest(grp);
      } else if (callback != null) {
        callback(false);
      }
    });
  }
}
