/*
 * Holds one campaign mission's setup: commander, game type, points target, track, cutscene,
 * chapter and branch flags. It answers progress questions using the local profile and
 * CampaignData.CurrentCampaign. In tournament games, a mission is available once any mission in
 * UnlockedByMission has stars. In other games, it needs stars against its own commander or a
 * reached open-play unlock rank. NextOpenPlayToUnlock finds the locked mission with the lowest
 * unlock rank. The getters read shared static services, so the campaign, profile and scene context
 * must exist first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio;

[System.Serializable]
public class MissionData {

  /// <summary>
  /// A static slot shared by all code, starting as null.
  /// </summary>
  static public MissionData CurrentMission = null;

  public string MissionId;
  public List<MissionData> UnlockedByMission = new List<MissionData>();

  public CommanderType Commander;
  public GameType GameType;

  public uint GamePoints;

  /// <summary>
  /// e.g. track_01
  /// </summary>
  public string PreferredTrackName;

  public string cutsceneId;

  public float missionSelectScrollPos;

  public int Chapter;
  //----Branching Data--------
  public bool IsInBranchWithNext;
  public bool IsInBranchWithPrev;

  public MissionData()
  {

  }

  public override string ToString()
  {
    // With no unlocking missions, the trailing ", unlocked by N" clause is omitted; a null
    // Commander gives an empty name.
    return string.Format("Mission: [vs. \"{0}\", game {1} to {2}{3}]",
        Commander == null ? string.Empty : Commander.Name,
        GameType.Name,
        GamePoints,
        UnlockedByMission.Count == 0 ? string.Empty : string.Format(", unlocked by {0}", UnlockedByMission.Count));
  }

  public int StarsEarned { get { return (int)ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(Commander.CommanderId); } }

  public bool IsAvailable { get { return _IsAvailable(this); } }
  /// <summary>
  /// Defeated means three or more stars against this mission's commander.
  /// </summary>
  public bool IsDefeated { get { return ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(Commander.CommanderId) >= 3; } }

  public bool IsFirstInChapter
  {
    get
    {
      // Chapter is used as an index into the campaign's chapter list, so it must be a valid index
      // there.
      ChapterData chapter = CampaignData.CurrentCampaign.GetAllChapters()[Chapter];
      return chapter.Missions[0] == this;
    }
  }

  public bool IsLastInChapter
  {
    get
    {
      ChapterData chapter = CampaignData.CurrentCampaign.GetAllChapters()[Chapter];
      return chapter.Missions[chapter.Missions.Count - 1] == this;
    }
  }

  /// <summary>
  /// The first matching mission wins, and null is returned when none match.
  /// </summary>
  public static MissionData GetMissionDataForCommanderID(uint id)
  {
    return CampaignData.CurrentCampaign.GetAllMissions().FirstOrDefault(m => m.Commander.CommanderId == id);
  }

  private static bool _IsAvailable(MissionData mData)
  {
    bool available = false;

    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    bool isTournament = SceneDirector.Instance.Context.Lobby.IsTournamentGame;

    if (isTournament)
    {
      // A mission with nothing unlocking it is available immediately in tournaments.
      if (mData.UnlockedByMission.Count == 0)
      {
        return true;
      }

      foreach (var unlockedByMission in mData.UnlockedByMission)
      {
        // OR-ing means stars against any one unlocking mission is enough.
        available |= profile.GetStarsEarned(unlockedByMission.Commander.CommanderId) > 0;
      }
    }
    else
    {
      CommanderType commander = mData.Commander;

      if (profile.GetStarsEarned((ushort)commander.CommanderId) > 0)
      {
        DAS.Debug("MissionData.IsAvailable.CommanderAvailableForOpenPlayBecauseStars", commander.Name);
        available = true;
      }
      else if (commander.OpenPlayUnlockRank != -1
          && commander.OpenPlayUnlockRank <= profile.GetRank())
      {
        DAS.Debug("MissionData.IsAvailable.CommanderAvailableForOpenPlayBecauseRank", commander.Name);
        available = true;
      }
      else
      {
        DAS.Debug("MissionData.IsAvailable.CommanderLockedForOpenPlay", commander.Name);
        available = false;
      }
    }

    return available;
  }

  public static CommanderType NextOpenPlayToUnlock
  {
    get
    {
      int nextRank = int.MaxValue;
      CommanderType nextCommanderUnlock = null;

      foreach (var mission in CampaignData.CurrentCampaign.GetAllMissions())
      {
        var commander = mission.Commander;

        DAS.Debug("DiscoverPlayersAndCommandersDataSource.LoadCommanders.CommanderLockedForOpenPlay", commander.Name);

        // The strict less-than keeps the first mission found on ties. The result is null when
        // every mission is available or has no unlock rank.
        if (!mission.IsAvailable && commander.OpenPlayUnlockRank != -1 && commander.OpenPlayUnlockRank < nextRank)
        {
          nextRank = commander.OpenPlayUnlockRank;
          nextCommanderUnlock = commander;
        }
      }

      return nextCommanderUnlock;
    }
  }

  public string DisplayNameForPreferredTrack()
  {
    string displayTrackName = string.Empty;
    string trackname = this.PreferredTrackName;

    // Any name not listed, including null, maps to "Custom".
    switch (trackname)
    {
      case "track_01":
        displayTrackName = "The Wedge";
        break;
      case "track_02":
        displayTrackName = "Capsule";
        break;
      case "track_03":
        displayTrackName = "The Point";
        break;
      case "track_04":
        displayTrackName = "Hook";
        break;
      case "track_05":
        displayTrackName = "Loopback";
        break;
      case "track_06":
        displayTrackName = "Overpass";
        break;
      case "track_07":
        displayTrackName = "MicroLoop";
        break;
      case "track_08":
        displayTrackName = "Quadra";
        break;
      default:
        displayTrackName = "Custom";
        break;

    }

    return displayTrackName;
  }

}
