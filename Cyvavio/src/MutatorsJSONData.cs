/*
 * Loads mutator definitions from mutators.json into MutatorUIData records. The constructor
 * resolves the resource path, and when one is found, ParseJson walks the "mutators" list of each
 * top-level array entry. It keeps only entries whose id names a MutatorType and stores them both
 * in MutatorDataDict, keyed by type, and in MutatorsDataList. Callers then filter the list by game
 * type or look up an icon key by its MutatorData.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cyvavio.DriveEngine;
using MG;

/// <summary>
/// One mutator's UI-facing fields; the name and description fields hold localization keys, not
/// display text.
/// </summary>
public class MutatorUIData {
  public string mutatorId;
  public string mutatorNameKey;
  public string mutatorDescriptionKey;
  public bool enabled;
  public string iconImage;
  public List<uint> ignoredGameModes;
  public List<string> incompatibleMutators;
  public MutatorData mutatorData;
  public ushort displayOrder;

  /// <summary>
  /// Builds a one-line debug string; each list entry is followed by ", ", so [ 3, 7 ] prints as "[
  /// 3, 7, ]".
  /// </summary>
  public override string ToString() {
   StringBuilder ignoredModes = new StringBuilder();
   StringBuilder incompatibleMutat = new StringBuilder();

   ignoredModes.Append(", Ignored Game Modes: [ ");
    foreach (uint ignored in ignoredGameModes) {
      ignoredModes.Append(ignored + ", ");
    }
   ignoredModes.Append("]");

    incompatibleMutat.Append(", Incompatible Mutators: [ ");
    foreach (string incomp in incompatibleMutators) {
      incompatibleMutat.Append(incomp + ", ");
    }
    incompatibleMutat.Append("]");

    return string.Format("MutatorUIData: , CellId:{0}, TitleText:{1}, DescriptionText:{2}, Enabled:{3}, ImageName:{4}{5}{6}", mutatorId, mutatorNameKey, mutatorDescriptionKey, enabled, iconImage, ignoredModes.ToString(), incompatibleMutat.ToString());
  }
}

public class MutatorsJSONData {
  public static MutatorsJSONData CurrentData;
  public Dictionary<MutatorType, MutatorUIData> MutatorDataDict;
  public List<MutatorUIData> MutatorsDataList = new List<MutatorUIData>();

  public MutatorsJSONData() {
    string path = Platform.GetPathForResource("basestation/config/gameData/mutators.json");
    // With no path found, nothing is parsed, MutatorDataDict stays null and MutatorsDataList stays
    // empty.
    if (!string.IsNullOrEmpty(path)) {
      string data = File.ReadAllText(path);
      JSONObject jsonObj = new JSONObject(data);

      ParseJson(jsonObj);
    }
  }

  private void ParseJson(JSONObject mutatorJson) {
    // Rebuilt on each parse; Add throws if two entries parse to the same MutatorType.
    MutatorDataDict = new Dictionary<MutatorType, MutatorUIData>();
    if (mutatorJson.IsArray) {
      foreach (JSONObject structObj in mutatorJson.list) {
        List<JSONObject> mutators = structObj.GetField("mutators").list;

        foreach (JSONObject mutator in mutators) {
          MutatorUIData newMutator = new MutatorUIData();
          newMutator.ignoredGameModes = new List<uint>();
          newMutator.incompatibleMutators = new List<string>();

          //parset the mutator ui stuff
          newMutator.mutatorId = mutator.GetField("id").str;
          newMutator.mutatorNameKey = mutator.GetField("name").str;
          newMutator.mutatorDescriptionKey = mutator.GetField("description").str;
          newMutator.enabled = mutator.GetField("enabled").b;
          newMutator.iconImage = mutator.GetField("icon").str;
          newMutator.displayOrder = (ushort)mutator.GetField("displayOrder").n;

          // ignoredModes is read as an array of numbers, and incompatibleMutators as an array of
          // strings.
          List<JSONObject> ignoredGameModes = mutator.GetField("ignoredModes").list;
          foreach (JSONObject gameMode in ignoredGameModes) {
            newMutator.ignoredGameModes.Add((uint)gameMode.n);
          }

          List<JSONObject> incompatibleMutators = mutator.GetField("incompatibleMutators").list;
          foreach (JSONObject mut in incompatibleMutators) {
            newMutator.incompatibleMutators.Add(mut.str);
          }

          //parse  mutator struct params for mutator data
          if (Enum.IsDefined(typeof(MutatorType), newMutator.mutatorId)) {
            MutatorType type = (MutatorType)Enum.Parse(typeof(MutatorType), newMutator.mutatorId);
            
            JSONObject configData = mutator.GetField("mutatorConfigData");
            MutatorConfigData[] mockConfig = null;
            if (configData) {
              List<JSONObject> data = configData.list;
              // Each config entry becomes a MutatorConfigData built from its vehicle type, balance
              // level, and weapon and support item counts.
              if (data.Count > 0) {
                mockConfig = new MutatorConfigData[data.Count];
                int index = 0;
                foreach (JSONObject mockConfigData in data) {
                  MutatorConfigData mutatorConfigData = new MutatorConfigData();
                  mutatorConfigData.vehicleType = (uint)mockConfigData.GetField("vehicle_type").n;
                  mutatorConfigData.balanceLevel = (uint)mockConfigData.GetField("balance_level").n;
                  mutatorConfigData.numWeaponItems = (uint)mockConfigData.GetField("numberOfWeaponItems").n;
                  mutatorConfigData.numSupportItems = (uint)mockConfigData.GetField("numberOfSupportItems").n;
                  mockConfig[index++] = mutatorConfigData;
                }
              }
            }
            // A missing or empty config list still yields a one-element array holding a default
            // MutatorConfigData, so MutatorData always gets at least one config.
            if (mockConfig == null) {
              mockConfig = new MutatorConfigData[1];
              MutatorConfigData def = new MutatorConfigData();
              mockConfig[0] = def;
            }

            MutatorData data2 = new MutatorData(type, mockConfig);
            newMutator.mutatorData = data2;

            MutatorDataDict.Add(type, newMutator);
          }
        }
      }
    }

    // The list follows the dictionary's enumeration order, which Dictionary does not guarantee to
    // match the order in the file.
    MutatorsDataList = MutatorDataDict.Values.ToList();

    DAS.Debug("MutatorsJSONData.ParseJson", ToString());
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder();
    sb.Append("Mutator UI Data Output: [ ");

    foreach (MutatorUIData mutator in MutatorsDataList) {
      sb.Append(mutator.ToString() + " ");
    }

    sb.Append("]");
    return sb.ToString();
  }

  /// <summary>
  /// Keeps enabled mutators whose ignoredGameModes lacks the type's id; a null gameType returns an
  /// empty list.
  /// </summary>
  public List<MutatorUIData> GetAvailableMutatorsForGameType(GameType gameType) {
    List<MutatorUIData> returnList = new List<MutatorUIData>();
    for (int i = 0; i < MutatorsDataList.Count; i++) {
      if (MutatorsDataList[i].enabled) {
        if (gameType != null) {
          if (!MutatorsDataList[i].ignoredGameModes.Contains(gameType.GameTypeId)) {
            returnList.Add(MutatorsDataList[i]);
          }
        }
      }
    }
    return returnList;
  }

  /// <summary>
  /// Linear search that matches with ==; the key is lower-cased, so icon "Boost" gives
  /// "icons/boost". No match returns an empty string.
  /// </summary>
  public string GetIconImageResourceKeyFromData(MutatorData data) {
    for (int i = 0; i < MutatorsDataList.Count; i++) {
      if (MutatorsDataList[i].mutatorData == data) {
        return ("icons/" + MutatorsDataList[i].iconImage).ToLower();
      }
    }
    return string.Empty;
  }
}
