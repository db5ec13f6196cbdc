using System.IO;
using System.Collections.Generic;
using Cyvavio.DriveEngine;

namespace Cyvavio.Dev
{
  /// <summary>
  /// Reads audio game sync groups and their possible states from configuration.
  /// </summary>
  public class AudioGameSyncDataLoader
  {
    // Sync group name to possible states
    public Dictionary<string, List<string>> GameSyncGroupStates;

    /// <summary>
    /// Loads the json Data.
    /// </summary>
    /// <returns><c>true</c>, if json data was loaded, <c>false</c> otherwise.</returns>
    public bool LoadJsonData()
    {
      // reset
      GameSyncGroupStates = null;
      // The dictionary is replaced before parsing, so a failed load leaves only the groups read
      // before the failure.
      GameSyncGroupStates = new Dictionary<string, List<string>>();

      // load JSON data
      string dataFile = Platform.GetPathForResource ("basestation/config/audio/audioEngineGameSync.json");
      string valueString = File.ReadAllText (dataFile);  
      JSONObject dataJson = new JSONObject (valueString);
      // The file must be an object whose "game_sync_groups" field maps each group name to an array
      // of strings. A missing file makes ReadAllText throw.
      if (dataJson.isContainer) {
        JSONObject groupNames = dataJson.GetField("game_sync_groups");
        if (groupNames.isContainer) {
          foreach (var gameSyncName in groupNames.keys) {
            JSONObject groupState = groupNames.GetField(gameSyncName);
            if (groupState.IsArray) {
              List<string> states = new List<string>();
              foreach (var finalGroupStates in groupState.list) {
                if (finalGroupStates.IsString) {
                  states.Add(finalGroupStates.str);
                }
                else {
                  // Shouldn't be a non-string
                  return false;
                }
              }
              // Groups with no states are left out, so every stored group has at least one state.
              if (states.Count > 0) {
                GameSyncGroupStates.Add(gameSyncName, states);
              }
            }
            else {
              // Shouldn't be any non-array entries
              return false;
            }
          }
        }
        else {
          // game_sync_groups doesnt exist.
          return false;
        }
      }
      else {
        // Invalid JSON, fail parsing it
        return false;
      }
      return true;
    }
  }
}
