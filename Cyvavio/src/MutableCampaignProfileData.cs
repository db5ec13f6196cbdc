/*
 * Nested save-data containers for campaign progress: campaigns keyed by string hold chapters keyed
 * by string, which hold missions keyed by string, each with a list of completed task names. Every
 * collection is created empty along with its owner, so a new node never holds a null collection.
 */
using System.Collections.Generic;

public class MutableCampaignProfileData {
  public Dictionary<string, MutableCampaignSaveData> CampaignSaveData = new Dictionary<string, MutableCampaignSaveData>();
}

public class MutableCampaignSaveData {
  public Dictionary<string, MutableCampaignChapter> CampaignChapters = new Dictionary<string, MutableCampaignChapter>();
}

public class MutableCampaignChapter {
  public Dictionary<string, MutableCampaignMission> CampaignMissions = new Dictionary<string, MutableCampaignMission>();
}

public class MutableCampaignMission {
  public List<string> CompletedTasks = new List<string>();
}
