/*
 * Holds a campaign's ordered chapters and answers progress queries by scanning chapters, then
 * missions, in array order. Unlock state is not stored here: each chapter and mission works it out
 * from earned stars at the moment it is asked, so results follow the campaign service. Chapters
 * must be assigned before any query runs.
 */
using UnityEngine;
using Cyvavio;

public class Campaign {
  public readonly string Identifier;
  
  public CampaignChapter[] Chapters;

  public Campaign(string id) {
    Identifier = id;
  }

  public CampaignChapter CurrentChapter { get; set; }
  public CampaignMission CurrentMission { get; set; }

  public CampaignMission LastUnlockedMission {
    get {
      // Starting from the first mission means that mission is still returned when nothing after it
      // qualifies; an empty Chapters array throws here.
      CampaignMission result = Chapters[0].Missions[0];
      for (int i = 0; i < Chapters.Length; i++) {
        if (!Chapters[i].IsUnlocked) { continue; }
        for (int j = 0; j < Chapters[i].Missions.Length; j++) {
          if (Chapters[i].Missions[j].IsUnlocked) {
            result = Chapters[i].Missions[j];
          }
          else {
            // Only the unlocked run at the start of each chapter counts, and a later unlocked
            // chapter overwrites the result.
            break;
          }
        }
      }
      return result;
    }
  }

  public CampaignMission GetMissionForCommander(uint commander) {
    for (int i = 0; i < Chapters.Length; i++) {
      for (int j = 0; j < Chapters[i].Missions.Length; j++) {
        if (Chapters[i].Missions[j].CommanderId == commander) {
          return Chapters[i].Missions[j];
        }
      }
    }
    // The first match in chapter-then-mission order wins; null means no mission has that commander
    // id.
    return null;
  }

  public CampaignMission FirstLockedMission {
    get {
      CampaignMission result = null;
      for (int i = 0; i < Chapters.Length; i++) {
        for (int j = 0; j < Chapters[i].Missions.Length; j++) {
          if (!Chapters[i].Missions[j].IsUnlocked) {
            return Chapters[i].Missions[j];
          }
        }
      }
      return result;
    }
  }
}
