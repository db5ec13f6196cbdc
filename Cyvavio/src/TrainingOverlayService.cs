/*
 * Loads onboarding overlay entries from a JSON config into a dictionary keyed by commander id and
 * answers lookups against it. OverlayDataDict is only created in Initialize, so Initialize must
 * run before any query. Onboarding_View uses GetPrefabNameForMissionId to choose which overlay
 * subview to add, and falls back to onboarding_driving_sv on null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Cyvavio.MatchService;
using Cyvavio.DriveEngine;

public class TrainingOverlayService : Cyvavio.IService 
{
  public static TrainingOverlayService CurrentData;
  public Dictionary<uint, OnboardingOverlayData> OverlayDataDict;

  public void Initialize()
  {
    OverlayDataDict = new Dictionary<uint, OnboardingOverlayData>();

    LoadJsonData();
  }

  public bool ShouldShowOverlay()
  {
    // Reads IsTournament and the commander slot from a newly constructed Match; First throws if no
    // slot is a commander.
    Match match = new Match();

    if (match.IsTournament)
    {
      uint commanderId = match.Slots.First(s => s.IsCommander).CommanderID;
      if (OverlayDataDict.ContainsKey(commanderId))
      {
        return true;
      }
    }
    return false; 
  }

  /// <summary>
  /// On a miss, resourceKey keeps whatever value the caller passed in.
  /// </summary>
  public bool TryGetOnboardingResourceKeyForMission(CampaignMission mission, ref string resourceKey)
  {
    if (OverlayDataDict.ContainsKey(mission.CommanderId))
    {
      resourceKey = OverlayDataDict[mission.CommanderId].resourceKey;
      return true;
    }

    return false;
  }

  public bool ShouldShowIconForCommander(uint commanderId)
  {
    if (OverlayDataDict.ContainsKey(commanderId))
    {
      return true;
    }
    return false;
  }

  public string GetPrefabNameForMissionId(uint id)
  {
    OnboardingOverlayData data;
    if (OverlayDataDict.TryGetValue(id, out data))
    {
      return data.prefabName;
    }
    return null;
  }

  private void LoadJsonData()
  {
    string filePath = Platform.GetPathForResource("basestation/config/gameData/onboarding.json");
    string jsonData = File.ReadAllText(filePath);

    JSONObject jsonObject = new JSONObject(jsonData);

    // Reads id, prefab and resourceKey from each overlay entry. The id string becomes a commander
    // id through CommanderType, and a repeated id makes Dictionary.Add throw.
    List<JSONObject> list = jsonObject.GetField("overlays").list;
    for (int i = 0; i < list.Count; i++)
    {
      OnboardingOverlayData data = new OnboardingOverlayData();
      data.id = CommanderType.GetCommanderIdFromCommanderString(list[i].GetField("id").str);
      data.prefabName = list[i].GetField("prefab").str;
      data.resourceKey = list[i].GetField("resourceKey").str;

      OverlayDataDict.Add(data.id, data);
    }
  }

  public override string ToString()
  {
    StringBuilder strBuilder = new StringBuilder();
    strBuilder.Append("Onboarding Overlay Data Output: [ ");

    // OnboardingOverlayData does not override ToString, so each entry prints as its type name.
    foreach (OnboardingOverlayData obd in OverlayDataDict.Values)
    {
      strBuilder.Append(obd.ToString() + " ");
    }
    strBuilder.Append("]");

    return strBuilder.ToString();
  }
}
