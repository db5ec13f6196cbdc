/*
 * Holds the prefab names that storyboard nodes are built from: single screens first, then whole
 * storyboards. Each value must match its prefab's name exactly. These are const fields, so callers
 * compile the string into their own code. A renamed prefab needs its value changed here and the
 * callers rebuilt.
 */
namespace Cyvavio {
  /// <summary>
  /// The prefab names (PrefabCache keys) of the screens and storyboards that storyboard nodes are
  /// made from.
  /// </summary>
  public static class ViewName {
    public const string Home = "Home_VC_OD";
    public const string PlayMode = "PlayMode_VC_OD";
    public const string AppSettings = "AppSettings_VC_OD";
    public const string AppSettingsDev = "AppSettingsDev_VC_OD";
    public const string DevSettings = "DevSettings_VC_OD";
    /// <summary>
    /// The constant name and the prefab name differ here (DirectedTask gives DirectedPlay_VC_OD),
    /// and so do CoinShop and ItemShop_VC_OD. When tracing which prefab a screen loads, search by
    /// the value, not the constant's name.
    /// </summary>
    public const string DirectedTask = "DirectedPlay_VC_OD";
    public const string CoinShop = "ItemShop_VC_OD";
    public const string Guide = "Guide_VC_OD";
    public const string NotificationPrompt = "NotificationPrompt_VC_OD";
    public const string Acknowledgements = "Acknowledgements_VC_OD";
    public const string GameModeSelect = "GameModeSelect_VC_OD";
    public const string GameModeDetail = "GameModeDetail_VC_OD";
    /// <summary>
    /// MatchSetup has no suffix and GamePad uses GamepadVC_OD, so these keys can't be built by
    /// adding _VC_OD to a screen's name.
    /// </summary>
    public const string MatchSetup = "MatchSetup";
    public const string TrackScan = "TrackScan_VC_OD";
    public const string GamePad = "GamepadVC_OD";
    public const string SdkGamePad = "GamepadSDKVC_OD";

    public const string TrainingStoryboard = "Training_Storyboard_OD";
    public const string ClientV2Storyboard = "Client_Storyboard_OD";
    public const string TournamentStoryboard = "Tournament_Storyboard_OD";
    public const string OpenPlayV2Storyboard = "OpenPlayV2_Storyboard_OD";
    public const string ProfileStoryboard = "Profile_Storyboard_OD";
    public const string GarageStoryboard = "Garage_Storyboard_OD";
    public const string TracksStoryboard = "Tracks_Storyboard_OD";
    public const string StoreStoryboard = "Store_Storyboard_OD";
    public const string AccountStoryboard = "Account_Storyboard_OD";
    public const string FTUEStoryboard = "FTUE_Storyboard_OD";
    public const string OnboardingProfileCreatingStoryboard = "OnboardingProfileCreation_Storyboard_OD";
  }
}
