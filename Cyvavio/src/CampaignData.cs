/*
 * Builds a campaign from two JSON arrays: missions first, stored in order in both an id-keyed
 * dictionary and a list, then branch flags worked out from that list order, then chapters that
 * look up missions by id. Missions are fetched by id, which throws for an unknown id, or by
 * position, which returns null when out of range. Two static fields hold the current campaign and
 * a list of cutscene ids that is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CampaignData {

  /// <summary>
  /// Static, so it is shared by the whole program; it can be null, and readers such as
  /// MissionList_DataSource check for that before use.
  /// </summary>
  public static CampaignData CurrentCampaign;

  /// <summary>
  /// Static and shared by every campaign; nothing in this class reads it or writes to it.
  /// </summary>
  public static List<string> CutscenesDisplayed = new List<string>();

  /// <summary>
  /// AddMission keeps this dictionary and the list in step; the list keeps JSON order, which the
  /// branch pass and GetMissionWithIndex rely on.
  /// </summary>
  private Dictionary<string, MissionData> _MissionDict = new Dictionary<string, MissionData>();

  private List<MissionData> _MissionList = new List<MissionData>();

  private List<ChapterData> _ChapterList = new List<ChapterData>();

  public void AddMission(string missionId, MissionData mission) {
    DAS.Debug("CampaignData.AddMission", missionId);
    // Dictionary.Add throws on a duplicate id before the list add runs, so a duplicate never
    // reaches the list.
    _MissionDict.Add(missionId, mission);
    _MissionList.Add(mission);
  }

  public MissionData GetMission(string missionId) {
    return _MissionDict[missionId];
  }

  /// <summary>
  /// The index is a position in JSON order; with 3 missions, index 3 or -1 logs an error and
  /// returns null instead of throwing.
  /// </summary>
  public MissionData GetMissionWithIndex(int missionIndex) {
    if (missionIndex < 0 || missionIndex >= _MissionList.Count) {
      DAS.Error("CampaignData.GetMission.InvalidIndex", "" + missionIndex);
      return null;
    }
    return _MissionList[missionIndex];
  }

  /// <summary>
  /// Returns the live list, so a caller that changes it changes the campaign;
  /// MissionList_DataSource copies it with AddRange.
  /// </summary>
  public List<MissionData> GetAllMissions() {
    return _MissionList;
  }

  public void AddChapter(ChapterData chapter) {
    DAS.Debug("CampaignData.AddChapter", "Adding Chapter: " + chapter.Name);
    _ChapterList.Add(chapter);
  }

  public List<ChapterData> GetAllChapters() {
    return _ChapterList;
  }


  /// <summary>
  /// Missions must appear in the JSON after every mission they list in require_for_unlock, since
  /// GetMission throws for ids not yet added.
  /// </summary>
  public static CampaignData ParseJson(JSONObject campaignJson, JSONObject chapterJson) {
    CampaignData campaign = new CampaignData();

    // A non-array mission JSON adds no missions, yet chapters are still loaded, and any chapter
    // that lists a mission id then throws in GetMission.
    if (campaignJson.IsArray) {
      foreach (JSONObject missionObject in campaignJson.list) {
        MissionData mission = new MissionData();
        mission.MissionId = missionObject.GetField("id").str;
        string commander = missionObject.GetField("opponent").str;
        mission.Commander = CommanderType.GetCommanderTypeFromCommanderString(commander);
        string gameType = missionObject.GetField("game_type").str;
        mission.cutsceneId = missionObject.GetField("cutscene").str;
        mission.missionSelectScrollPos = missionObject.GetField("mission_select_scroll_pos").f;
        switch (gameType) {
        case "race":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_RACE);
          break;
        case "battle":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_BATTLE);
          break;
        case "onboarding_battle_cam":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM);
          break;
        case "onboarding_battle_brick":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK);
          break;
        case "tag":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_KOTH);
          break;
        case "time_trial":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_TIME_TRIAL);
          break;
        case "tutorial":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_TUTORIAL);
          break;
        case "crashcourse":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_CRASHCOURSE);
          break;
        case "mainframe_koth_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE);
          break;
        case "apollo_battle_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE);
          break;
        case "breach_battle_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE);
          break;
        case "gaston_race_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE);
          break;
        case "sniper_koth_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE);
          break;
        case "vice_battle_cutscene":
          mission.GameType = GameType.GetGameType(GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE);
          break;
        // An unknown string leaves GameType at its default value and parsing goes on.
        default:
          DAS.Warn("CampaignData.ParseJson", "Unknown GameType " + gameType);
          break;
        }
        // The numeric field is cast to uint, so fractional values are truncated.
        mission.GamePoints = (uint)missionObject.GetField("game_limit").n;
        if (missionObject.GetField("require_for_unlock").IsArray) {
          foreach (JSONObject requiredMissionObject in missionObject.GetField("require_for_unlock").list) {
            // Ids are resolved only against missions added earlier in this loop.
            mission.UnlockedByMission.Add(campaign.GetMission(requiredMissionObject.str));
          }
        }

        var preferredTrackName = missionObject.GetField("preference_track");
        if (preferredTrackName != null)
        {
          mission.PreferredTrackName = preferredTrackName.str;
        }

        // Added last, so a mission that lists its own id in require_for_unlock throws, because it
        // is not yet in the dictionary.
        campaign.AddMission(mission.MissionId, mission);
      }
    }

    List<MissionData> Missions = campaign.GetAllMissions();
    // Two missions both unlocked by the same pair of consecutive predecessors mark that pair as a
    // branch; for example if mission 4 requires missions 2 and 3, then 2 is in branch with next
    // and 3 with previous.
    for (int missionIndex = 2; missionIndex < Missions.Count; missionIndex++) {
      bool parent = Missions[missionIndex].UnlockedByMission.Contains(Missions[missionIndex - 1]);
      bool grandparent = Missions[missionIndex].UnlockedByMission.Contains(Missions[missionIndex - 2]);
      bool isInBranch = parent && grandparent;
      // The chained assignment gives both flags the same value; each flag is written by exactly
      // one pass.
      Missions[missionIndex - 2].IsInBranchWithNext = Missions[missionIndex - 1].IsInBranchWithPrev = isInBranch;
    }

    // Chapters must be parsed after missions, because each chapter looks up its missions by id.
    LoadChapterData(campaign, chapterJson);

    DAS.Info("CampaignData_Prototype.ParseJson", campaign.ToString());

    return campaign;
  }

  /// <summary>
  /// Chapter index is its position in the array; every mission id listed must already exist, and a
  /// mission in several chapters keeps the last chapter's index.
  /// </summary>
  private static void LoadChapterData(CampaignData campaign, JSONObject json) {
    if (json.IsArray) {
      int index = 0;
      foreach (JSONObject jsonChapter in json.list) {
        ChapterData chapter = new ChapterData();
        // Names are stored in upper case, whatever their case in the JSON.
        chapter.Name = jsonChapter.GetField("id").str.ToUpper();
        chapter.ImageKey = jsonChapter.GetField("image_key").str;
        chapter.SetColor(jsonChapter.GetField("tint").str);
        // The index counts chapters only, starting at 0, and is also written into each listed
        // mission's Chapter field.
        chapter.Index = index;
        List<JSONObject> jsonMissionList = jsonChapter.GetField("missions").list;
        foreach (JSONObject jsonMission in jsonMissionList) {
          MissionData currentMission = campaign.GetMission(jsonMission.str);
          currentMission.Chapter = index;
          chapter.Missions.Add(currentMission);
        }

        campaign.AddChapter(chapter);
        index++;
      }
    }
    else {
      DAS.Error("CampaignData.LoadChapterData", "chapter json is not an array");
    }
  }

  public override string ToString() {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append("Campaign: [ ");
    // Gives "Campaign: [ m1 m2 ]", with a space after each mission's own ToString.
    foreach (MissionData mission in _MissionList) {
      stringBuilder.Append(mission.ToString() + " ");
    }
    stringBuilder.Append("]");
    return stringBuilder.ToString();
  }
}
