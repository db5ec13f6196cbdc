/*
 * Reads the campaign configuration JSON files from platform resource paths and publishes the
 * parsed results. The campaign and its chapters go into CampaignData.CurrentCampaign, cutscenes
 * into CutsceneData_Prototype and overlays into Overlay_Data. Mission and chapter state are then
 * placed on the local profile. When the Training_Module feature is enabled, the campaign and
 * overlay files are swapped for their training variants.
 */
using UnityEngine;
using System.IO;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;

//encapsulate the loading of campaign data into a ScriptableObject
public class LoadCampaignData : ScriptableObject
{
    // Unity runs Awake when the object is made (Home: ScriptableObject.CreateInstance<LoadCampaignData>()).
    void Awake() { LoadData(); }

    /// <summary>
    /// LoadCampaign must run first, because the profile's mission and chapter data at the end are
    /// built from CampaignData.CurrentCampaign. File.ReadAllText throws if a file is missing, which
    /// leaves every later step undone.
    /// </summary>
    public static void LoadData()
    {
        LoadCampaign();

        string path = Platform.GetPathForResource("basestation/config/campaign/cutscenes.json");
        string rawJson = File.ReadAllText(path);
        JSONObject j = new JSONObject(rawJson);

        CutsceneData_Prototype.ParseJson(j);

        //load overlay_data
        path = Platform.GetPathForResource("basestation/config/campaign/overlay.json");

        if (FeatureGate.IsFeatureEnabled(FeatureType.Training_Module))
        {
            path = Platform.GetPathForResource("basestation/config/campaign/overlay-training.json");
        }

        string raw = File.ReadAllText(path);
        JSONObject j2 = new JSONObject(raw);
        Overlay_Data.ParseJson(j2);

        // Parse mission user data
        ApplicationServices.ProfileService.GetLocalProfile().MissionData = new MissionUserData(CampaignData.CurrentCampaign.GetAllMissions());

        // Parse chapter user data
        ApplicationServices.ProfileService.GetLocalProfile().Chapters = CampaignData.CurrentCampaign.GetAllChapters();
    }

    public static void LoadCampaign()
    {
        string path = Platform.GetPathForResource("basestation/config/campaign/campaign.json");
        if (FeatureGate.IsFeatureEnabled(FeatureType.Training_Module))
        {
            path = Platform.GetPathForResource("basestation/config/campaign/campaign-crashcourse.json");
        }

        string campaignRaw = File.ReadAllText(path);
        string chaptersPath = Platform.GetPathForResource("basestation/config/campaign/chapters.json");
        string chaptersRaw = File.ReadAllText(chaptersPath);
        JSONObject campaignJson = new JSONObject(campaignRaw);
        JSONObject chaptersJson = new JSONObject(chaptersRaw);

        // Campaign and chapter JSON are parsed together, and the chapters file has no training
        // variant.
        CampaignData.CurrentCampaign = CampaignData.ParseJson(campaignJson, chaptersJson);
    }
}
