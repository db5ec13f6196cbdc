namespace Cyvavio {
  /// <summary>
  /// The names of the screens (their prefab names, which their objects are named after) that the
  /// lobby's navigation switches on.
  /// </summary>
  public static class EVCName {
    public const string ChapterMissionSelect_VC_OD = "ChapterMissionSelect_VC_OD";
    public const string ChapterSelect_VC_OD = "ChapterSelect_VC_OD";
    public const string ClientWait_VC_OD = "ClientWait_VC_OD";
    public const string GameMode_VC_OD = "GameMode_VC_OD";
    public const string Home_VC_OD = "Home_VC_OD";
    public const string MatchSetup = "MatchSetup";
    public const string MissionSelect_VC_OD = "MissionSelect_VC_OD";
    public const string OpenPlayGuestHostSelect_VC_OD = "OpenPlayGuestHostSelect_VC_OD";
    public const string PlacePlusPush_VC_OD = "PlacePlusPush_VC_OD";
    public const string PlayMode_VC_OD = "PlayMode_VC_OD";
    public const string PlayerSelect_VC_OD = "PlayerSelect_VC_OD";
    public const string TrackScan_VC_OD = "TrackScan_VC_OD";
    public const string VehicleSelect_VC_OD = "VehicleSelect_VC_OD";
  }
}
