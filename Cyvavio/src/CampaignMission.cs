/*
 * A mission inside a chapter has a game type, a score, a commander and ordered task names, and
 * each task earns one star. Every star property asks ApplicationServices.CampaignService for this
 * mission's completed task names, so nothing is cached. Index must match the mission's slot in
 * Chapter.Missions, because unlocking and Next/Previous index through the chapter and its
 * campaign.
 */
using System;
using Cyvavio;
using System.Collections.Generic;

public class CampaignMission {
  public readonly uint CommanderId;
  public readonly GameType GameType;
  public readonly uint Score;
  public readonly CampaignChapter Chapter;
  public readonly string[] DirectedTaskNames;

  public class CampaignTask {
    public bool Completed = false;
    public string Name = string.Empty;
    public string ObjectiveText = string.Empty;
  }

  public CampaignMission(GameType gameMode, uint score, uint commanderId, string[] tasks, uint prevStarsToUnlock, CampaignChapter chapter) {
    GameType = gameMode;
    Score = score;
    CommanderId = commanderId;
    DirectedTaskNames = tasks;
    Chapter = chapter;
  }

  public int Index {
    get;
    set;
  }

  public bool IsUnlocked {
    get {
      if (Index == 0) {
        // A chapter's first mission opens with the chapter; each later mission opens once the
        // mission before it has a star.
        return Chapter.IsUnlocked;
      }
      // previous one must have at least 1 star earned
      return Chapter.Missions[Index - 1].StarsEarned >= 1;
    }
  }

  public CampaignMission Next {
    get {
      // At the end of a chapter this moves to the next chapter's first mission, and after the
      // campaign's last mission it returns null.
      if (Index < Chapter.Missions.Length - 1) {
        return Chapter.Missions[Index + 1];
      }
      else if (Chapter.Index < Chapter.Campaign.Chapters.Length - 1) {
        return Chapter.Campaign.Chapters[Chapter.Index + 1].Missions[0];
      }
      return null;
    }
  }

  public CampaignMission Previous {
    get {
      if (Index > 0) {
        return Chapter.Missions[Index - 1];
      }
      else if (Chapter.Index > 0) {
        // From a chapter's first mission, the previous mission is the last one of the chapter
        // before.
        return Chapter.Campaign.Chapters[Chapter.Index - 1].Missions[Chapter.Campaign.Chapters[Chapter.Index - 1].Missions.Length - 1];
      }
      return null;
    }
  }

  public uint StarsEarned {
    get {
      // The count comes from the service's list of completed names and is not checked against
      // DirectedTaskNames.
      return (uint)ApplicationServices.CampaignService.GetCompletedTasksForMission(this).Count;
    }
  }

  public int[] StarIndicesCompleted {
    get {
      var result = new List<int>();
      var completedTasks = ApplicationServices.CampaignService.GetCompletedTasksForMission(this);
      for (int i = 0; i < DirectedTaskNames.Length; i++) {
        // Indices follow DirectedTaskNames order: for tasks [a, b, c] with b and c completed, the
        // result is [1, 2].
        if (completedTasks.Contains(DirectedTaskNames[i])) {
          result.Add(i);
        }
      }
      return result.ToArray();
    }
  }

  public int FirstStarIndexUncompleted {
    get {
      var completedTasks = ApplicationServices.CampaignService.GetCompletedTasksForMission(this);
      for (int i = 0; i < DirectedTaskNames.Length; i++) {
        if (!completedTasks.Contains(DirectedTaskNames[i])) {
          return i;
        }
      }
      // When every task is done this returns the last index and never one past the end: with three
      // tasks done it returns 2. With no tasks it returns -1.
      return DirectedTaskNames.Length - 1;
    }
  }
    
  public string[] StarTasksCompleted {
    get {
      var completedTasks = ApplicationServices.CampaignService.GetCompletedTasksForMission(this);
      return completedTasks.ToArray();
    }
  }


  public bool IsCompleted {
    get {
      return StarsEarned != 0;
    }
  }

  public uint NumberOfAttempts {
    get;
  }

  public bool HasAttempted {
    get {
      return NumberOfAttempts != 0;
    }
  }
}
