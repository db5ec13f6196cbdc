/*
 * Reads the training list from a bundled JSON resource when constructed and keeps only the enabled
 * entries in TrainingList, in file order. The constructor resolves the resource path, reads the
 * whole file into a JSONObject and hands it to ParseJson. ParseJson walks the "trainings" list of
 * each top-level array element and maps each entry onto a TrainingData. ToString renders the
 * resulting list, and it is logged at the end of parsing.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using Cyvavio.DriveEngine;


public class TrainingJSONData {
  public static TrainingJSONData CurrentData;
  public List<TrainingData> TrainingList = new List<TrainingData>();

  public TrainingJSONData() {
    // Look for config file
    string trainingJSONPath = Platform.GetPathForResource("basestation/config/gameData/training.json");
    // When the resource path is null or empty, nothing is read and TrainingList stays empty.
    if (!string.IsNullOrEmpty(trainingJSONPath)) {
      string configGameDataFileContents = File.ReadAllText(trainingJSONPath);
      JSONObject trainingJsonObj = new JSONObject(configGameDataFileContents);
      ParseJson(trainingJsonObj);
    }
  }

  private void ParseJson(JSONObject jsonData) {
    // A root that is not an array adds nothing, but the debug log below still runs.
    if (jsonData.IsArray) {
      // Method is written to account for multiple training types
      foreach (var trainingType in jsonData.list) {
        List<JSONObject> trainings = trainingType.GetField("trainings").list;
        foreach (var training in trainings) {
          TrainingData data = new TrainingData();
          data.Name = training.GetField("id").str;
          data.Title = training.GetField("title").str;
          data.ImageKey = training.GetField("image").str;
          data.Opponent = CommanderType.GetCommanderIdFromCommanderString(training.GetField("opponent").str);
          data.GameDefId = (uint)training.GetField("game_type").n;
          data.GameLimit = (uint)training.GetField("game_limit").n;
          data.Enabled = training.GetField("enabled").b;
          string trainingType2 = training.GetField("training_type").str;
          // Any training_type string other than game, ui or link falls back to Game.
          switch (trainingType2) {
          case "game":
            data.Type = TrainingData.TrainingType.Game;
            break;
          case "ui":
            data.Type = TrainingData.TrainingType.UI;
            break;
          case "link":
            data.Type = TrainingData.TrainingType.Link;
            break;
          default:
            data.Type = TrainingData.TrainingType.Game;
            break;
          }

          // Disabled entries are fully parsed but dropped, so they never reach the list.
          if (data.Enabled) {
            TrainingList.Add(data);
          }
        }
      }
    }
    DAS.Debug("TrainingJSONData.ParseJson", ToString());
  }

  public override string ToString() {
    var sb = new StringBuilder();
    sb.Append("Training Data Output: [ ");
    foreach (var training in TrainingList) {
      sb.Append(training.ToString() + " ");
    }
    sb.Append("]");
    return sb.ToString();
  }
}
