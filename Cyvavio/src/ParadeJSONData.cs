/*
 * Loads the parade configuration JSON into static shared storage: a dictionary of enabled entries
 * keyed by id, and a list built from it. Load reads the file and calls ParseJson, which rebuilds
 * both collections and sets Loaded. The data source checks Loaded so the file is parsed only once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;
using System.Text;
using Cyvavio.DriveEngine;

public class ParadeJSONData {
  public static ParadeJSONData CurrentData;

  public static bool Loaded = false;
  public static List<ParadeUIData> ParadeDataList = new List<ParadeUIData>();
  public static Dictionary<string, ParadeUIData> ParadeDataDict;

  public static void Load() {
    string persistentFile = Platform.GetInternalPathForResource("parade_config.json");
    string resourceFile = Platform.GetPathForResource("basestation/config/gameData/parade_config.json");

    // A copy at the internal path, when it exists, is read instead of the bundled resource; if the
    // resource path is empty, nothing is parsed and Loaded stays false.
    if (!string.IsNullOrEmpty(resourceFile)) {
      string content = !System.IO.File.Exists(persistentFile) ? File.ReadAllText(resourceFile) : File.ReadAllText(persistentFile);

      JSONObject paradeJson = new JSONObject(content);
      ParseJson(paradeJson);
    }
  }

  private static void ParseJson(JSONObject paradeJson) {
    ParadeDataDict = new Dictionary<string, ParadeUIData>();

    var jsonParadeList = paradeJson.GetField("settings").list;


    foreach (JSONObject parade in jsonParadeList) {
      ParadeUIData paradeData = new ParadeUIData();
      paradeData.paradeId = parade.GetField("id").str;
      paradeData.paradeNameKey = parade.GetField("name").str;
      paradeData.paradeDescriptionKey = parade.GetField("description").str;
      paradeData.enabled = parade.GetField("enabled").b;
      paradeData.iconImage = parade.GetField("icon").str;
      paradeData.inputText = parade.GetField("default").str;

      // Disabled entries are dropped; Add throws if two enabled entries share an id.
      if (paradeData.enabled) {
        ParadeDataDict.Add(paradeData.paradeId, paradeData);
      }
    }

    // The list is replaced by a new object, so code still holding the old list keeps the earlier
    // contents.
    ParadeDataList = Enumerable.ToList(ParadeDataDict.Values);

    Loaded = true;

    DAS.Debug("ParadeJSONData.ParseJson", ToString());
  }

  public static string ToString() {
    System.Text.StringBuilder output = new StringBuilder();
    output.Append("Parade UI Data Output: [ ");
    foreach (var paradeData in ParadeDataList) {
      output.Append(paradeData.ToString() + " ");
    }
    output.Append("]");
    return output.ToString();
  }
}
