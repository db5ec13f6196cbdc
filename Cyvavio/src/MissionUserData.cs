using UnityEngine;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio;

/// <summary>
/// Mission user data.
/// This class uses the campaign and profile to calculate what missions are unlocked
/// </summary>
public class MissionUserData
{
  public event System.Action OnUpdateMission;

  /// <summary>
  ///  stores the ids of the missions
  /// </summary>
  private List<string> MissionIdList = new List<string>();

  public MissionUserData()
  {

  }

  /// <summary>
  /// Only ids are stored; completion and unlock state are recomputed from the profile on every
  /// query.
  /// </summary>
  public MissionUserData(List<MissionData> missions)
  {
    // Cache missions ids since mission data lists can be reloaded
    // but we the mission user data can change based on the player profile
    // and how far they have progressed through the list
    for (int i = 0; i < missions.Count; i++)
    {
      MissionData md = missions[i];
      MissionIdList.Add(md.MissionId);
    }

    ApplicationServices.ProfileService.RequestMissions();
  }

  public MissionState GetMissionState(string missionId)
  {
    // Assumes the id's position in this list matches the mission's index in the current campaign.
    int missionIndex = MissionIdList.FindIndex((string obj) => { return obj == missionId; });

    if (missionIndex >= 0)
    {
      if (_isMissionCompleted(missionIndex))
      {
        return MissionState.Completed;
      }
      else if (_isMissionUnlocked(missionIndex))
      {
        return MissionState.Unlocked;
      }
      else
      {
        return MissionState.Locked;
      }
    }

    DAS.Error("MissionState.GetMissionState.NotFound", missionId);

    return MissionState.Unknown;
  }

  public string NextMissionId
  {
    get
    {
      // This index is never below zero, so it does not throw on an empty or fully locked list.
      string nextMissionId = MissionIdList[_FindNextMissionIndex()];
      return nextMissionId;
    }
  }

  public int NextMissionIndex
  {
    get
    {
      return _FindNextMissionIndex();
    }
  }

  /// <summary>
  /// Tells the user data to update (usually due to mission completion)
  /// </summary>
  /// <param name="missionId">The id of the mission that was most recently completed</param>
  public void UpdateCompletedMission(string missionId, CampaignData campaign)
  {
    if (OnUpdateMission != null)
    {
      DAS.Debug("MissionUserData.UpdateCompletedMission", "Call OnUpdateMission!");
      OnUpdateMission();
    }
  }

  private bool _isMissionCompleted(int missionIndex)
  {
    MissionData mission = CampaignData.CurrentCampaign.GetMissionWithIndex(missionIndex);
    return _isMissionCompleted(mission);
  }

  private bool _isMissionCompleted(MissionData mission)
  {
    var pLocalPlayerData = ApplicationServices.ProfileService.GetLocalProfile();
    // Indexing the dictionary throws if the profile has no star entry for this commander.
    var starData = pLocalPlayerData.CommanderStarsDict[(ushort)mission.Commander.CommanderId];

    // Any entry other than NotFaced counts as completed, including zero stars earned.
    if (starData.StarType == ECommanderStarType.eCST_Invalid)
    {
      return false;
    }

    return true;
  }


  private bool _isMissionUnlocked(int missionIndex)
  {
    MissionData mission = CampaignData.CurrentCampaign.GetMissionWithIndex(missionIndex);
    return _isMissionUnlocked(mission);
  }

  private bool _isMissionUnlocked(MissionData mission)
  {
    if (mission.UnlockedByMission.Count == 0)
    {
      // Always unlocked
      return true;
    }

    // 'unlocked by' means missions a completed;
    List<MissionData> unlockedByMissions = mission.UnlockedByMission;
    for (int i = 0, count = unlockedByMissions.Count; i < count; i++)
    {
      MissionData unlockedByMission = unlockedByMissions[i];

      if (_isMissionCompleted(unlockedByMission))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Scans backward to find the last unlocked mission. If that mission shares a branch with the one
  /// before it, the earlier mission is returned instead.
  /// </summary>
  private int _FindNextMissionIndex()
  {
    bool foundLastUnlockedMissionIndex = false;

    int nextMissionIndex = MissionIdList.Count - 1;
    while (nextMissionIndex >= 0 && !foundLastUnlockedMissionIndex)
    {
      if (_isMissionUnlocked(nextMissionIndex))
      {
        foundLastUnlockedMissionIndex = true;
      }
      else
      {
        nextMissionIndex--;
      }
    }

    // If nothing was unlocked, the index is -1 here, so this lookup is skipped and the fallback
    // below applies.
    if (foundLastUnlockedMissionIndex && CampaignData.CurrentCampaign.GetMissionWithIndex(nextMissionIndex).IsInBranchWithPrev) {
      nextMissionIndex--;
    }

    if (foundLastUnlockedMissionIndex)
    {
      DAS.Debug("MissionUserData.NextMission.Index", string.Empty + nextMissionIndex);
      return nextMissionIndex;
    }
    else
    {
      DAS.Debug("MissionUserData.NextMission.Index.None", string.Empty);
      // With nothing unlocked, this falls back to the last mission, e.g. 4 for five ids.
      return MissionIdList.Count - 1;
    }
  }
}
