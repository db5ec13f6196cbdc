/*
 * A chapter holds its missions, the star threshold for opening it, and its position. Unlocking
 * reads the missions of earlier chapters, so Index and Campaign must match the chapter's slot in
 * Campaign.Chapters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CampaignChapter {
  public CampaignMission CurrentMission {
    get;
    set;
  }

  public CampaignMission[] Missions {
    get;
    set;
  }

  public uint UnlockStars {
    get;
    set;
  }

  public string ChapterId {
    get;
    set;
  }

  public string ChapterName {
    get;
    set;
  }

  public int Index {
    get;
    set;
  }

  public Campaign Campaign {
    get;
    set;
  }

  public bool IsUnlocked {
    get {
      // get total stars, see if it's at least Unlock stars
      if (Index == 0) {
        return true;
      }
      // For Index 2, chapters 0 and 1 are taken and their mission stars are summed as long. The
      // total must reach UnlockStars, and the last mission of chapter 1 must also have a star.
      List<CampaignChapter> availableChapters = Campaign.Chapters.ToList().GetRange(0, Index);
      bool totalStarRequired = availableChapters.Sum(c => (long)c.Missions.Sum(m => m.StarsEarned)) >= UnlockStars;
      bool lastMissionCompleted = Campaign.Chapters[Index - 1].Missions.Last().StarsEarned != 0;
      return lastMissionCompleted && totalStarRequired;
    }
  }
}
