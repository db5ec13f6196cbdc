/*
 * Holds a fixed table from short prefab names to slash-separated path strings under UIPrefabs, and
 * answers lookups against it. The constructor creates the dictionary and then fills it in one pass
 * through a private setup method, so every entry exists before any lookup can run. After that, the
 * class only reads the table through TryGetPath, which reports a hit or a miss instead of throwing
 * on an unknown name. Names are matched exactly, with case, spaces and punctuation as written.
 * Each instance builds and keeps its own copy of the table.
 */
using System.Collections.Generic;

namespace Cyvavio.AppResources {
  /// <summary>
  /// Callers pass in a short name and get back a path string; the class loads nothing at that path,
  /// it only stores and returns strings. The table is private, and no method adds or removes
  /// entries after construction, so the assignments in Configure alone decide which names an
  /// instance knows. A new prefab therefore needs a line in that method before TryGetPath will
  /// report it.
  /// </summary>
  public class PrefabCache {
    /// <summary>
    /// Maps each short name to its path. It is created with the default string comparer, which is
    /// ordinal and case sensitive, so "basics" and "Basics" are different keys. The field is not
    /// readonly, but within this class only the constructor assigns it and only Configure writes
    /// entries into it, so it is never null once construction has finished.
    /// </summary>
    private Dictionary<string, string> _PrefabPathsByName;

    /// <summary>
    /// Order matters here: the dictionary has to exist before Configure runs, because Configure
    /// writes through the indexer on this field. Calling Configure first would dereference a null
    /// field and throw NullReferenceException before any entry was stored. Every new PrefabCache
    /// repeats this fixed set of inserts, so reusing one instance avoids rebuilding the table.
    /// </summary>
    public PrefabCache() {
      _PrefabPathsByName = new Dictionary<string, string>();
      Configure();
    }

    /// <summary>
    /// Fills the table with one indexer assignment per prefab. The indexer adds a missing key and
    /// overwrites an existing one, whereas Add would throw on a repeat. If the same name were ever
    /// listed twice, the later line would silently win and no error would appear. Apart from that,
    /// the order of lines has no effect on lookups, because TryGetPath relies on no ordering. Each
    /// key equals the final segment of its path, and the folders in between are recorded only in
    /// this table.
    /// </summary>
    private void Configure() {
      // Worked case: TryGetPath("Tip-Throttle", out p) returns true with p =
      // "UIPrefabs/tips/Tip-Throttle". The caller supplies only the name and this entry adds the
      // tips subfolder. Moving the asset to another folder means changing the value here and
      // leaving callers untouched.
      _PrefabPathsByName["Tip-Throttle"] = "UIPrefabs/tips/Tip-Throttle";
      _PrefabPathsByName["Acknowledgements_VC_OD"] = "UIPrefabs/Acknowledgements_VC_OD";
      _PrefabPathsByName["DamageFlash"] = "UIPrefabs/DamageFlash";
      _PrefabPathsByName["Jump_Messaging_VC_OD"] = "UIPrefabs/Jump_Messaging_VC_OD";
      _PrefabPathsByName["MissionDetail_VC_OD"] = "UIPrefabs/MissionDetail_VC_OD";
      _PrefabPathsByName["TruckPracticeGamepadVC_OD"] = "UIPrefabs/TruckPracticeGamepadVC_OD";
      _PrefabPathsByName["Garage_VehicleSelect_Storyboard_OD"] = "UIPrefabs/Garage_VehicleSelect_Storyboard_OD";
      // Garage entries are split across folders: this one sits under GaragePrefabs, while
      // Garage_Storyboard_OD and Garage_VC_OD sit directly under UIPrefabs. A Garage prefix does
      // not tell you the folder, which is why every path is spelled out in full rather than built
      // from the name.
      _PrefabPathsByName["Garage_LearnAboutTrucks_VC_OD"] = "UIPrefabs/GaragePrefabs/Garage_LearnAboutTrucks_VC_OD";
      _PrefabPathsByName["Tip-AddPlayer"] = "UIPrefabs/tips/Tip-AddPlayer";
      _PrefabPathsByName["MatchSetupSlotView"] = "UIPrefabs/MatchSetupSlotView";
      // Onboarding overlays live several folders deep, here under OnboardingPrefabs/Overlays.
      // Lookup cost does not depend on that depth, because only the key is hashed and the full
      // path string is returned exactly as stored.
      _PrefabPathsByName["AnnouncerBottomOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/AnnouncerBottomOverlay_VC_OD";
      _PrefabPathsByName["FemaleRigFullBody"] = "UIPrefabs/FemaleRigFullBody";
      _PrefabPathsByName["OnboardingIntroVideo_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingIntroVideo_VC_OD";
      _PrefabPathsByName["AccountNewOrExisting_VC_OD"] = "UIPrefabs/AccountNewOrExisting_VC_OD";
      _PrefabPathsByName["GenericUIGameObject"] = "UIPrefabs/GenericUIGameObject";
      _PrefabPathsByName["GlobalNav_DropdownItem"] = "UIPrefabs/GlobalNav_DropdownItem";
      _PrefabPathsByName["ItemEquipPopup_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/ItemEquipPopup_Onboarding";
      _PrefabPathsByName["OnboardingProfileCreation_Storyboard_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingProfileCreation_Storyboard_OD";
      _PrefabPathsByName["GameModeSettingPanelCell_Prefab"] = "UIPrefabs/OpenPlayPrefabs/GameModeSettingPanelCell_Prefab";
      // Keys may contain spaces, as in "View 3_Design". Matching is exact, so "View3_Design" or
      // "View 3_design" return false. Nothing trims or normalizes the name before the lookup.
      _PrefabPathsByName["View 3_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 3_Design";
      _PrefabPathsByName["equipment"] = "UIPrefabs/tips/equipment";
      _PrefabPathsByName["ProfileAvatarDetail_VC_OD"] = "UIPrefabs/ProfileAvatarDetail_VC_OD";
      _PrefabPathsByName["MissionSelect_VC_OD"] = "UIPrefabs/MissionSelect_VC_OD";
      _PrefabPathsByName["ClaimedOverlay"] = "UIPrefabs/ClaimedOverlay";
      _PrefabPathsByName["Account_Storyboard_OD"] = "UIPrefabs/Account_Storyboard_OD";
      _PrefabPathsByName["OnboardingProfileCreationHome_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingProfileCreationHome_VC_OD";
      _PrefabPathsByName["Training_Storyboard_OD"] = "UIPrefabs/Training_Storyboard_OD";
      _PrefabPathsByName["Countdown_VC_OD"] = "UIPrefabs/Countdown_VC_OD";
      _PrefabPathsByName["AccountHome_VC_OD"] = "UIPrefabs/AccountHome_VC_OD";
      _PrefabPathsByName["OnboardingGroundshockPingContinue_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingGroundshockPingContinue_VC_OD";
      _PrefabPathsByName["GamePlayerAvatarCell"] = "UIPrefabs/PlayerSelectPrefabs/GamePlayerAvatarCell";
      _PrefabPathsByName["VehicleSelect_VC_OD"] = "UIPrefabs/VehicleSelect_VC_OD";
      // The '#' and the text after it are part of both the key and the stored path, so
      // TryGetPath("PlayMode_VC_OD#no-training") returns "UIPrefabs/PlayMode_VC_OD#no-training"
      // unchanged. Plain "PlayMode_VC_OD", set further down, is a separate key with its own path.
      // The suffix is never stripped to fall back on that entry.
      _PrefabPathsByName["PlayMode_VC_OD#no-training"] = "UIPrefabs/PlayMode_VC_OD#no-training";
      _PrefabPathsByName["View 1_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design";
      _PrefabPathsByName["CommanderSelectOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/CommanderSelect/CommanderSelectOverlay_VC_OD";
      _PrefabPathsByName["IntroAddPlayer_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/CarSelect/IntroAddPlayer_VC_OD";
      _PrefabPathsByName["Tip-Battle"] = "UIPrefabs/tips/Tip-Battle";
      _PrefabPathsByName["FullScreenOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/FullScreenOverlay_VC_OD";
      _PrefabPathsByName["Tracks_Storyboard_OD"] = "UIPrefabs/Tracks_Storyboard_OD";
      // Lobby2 is another subfolder: GameModeAltCell resolves to UIPrefabs/Lobby2/GameModeAltCell,
      // whereas GameModeCell, set later, resolves into OpenPlayPrefabs. Names that look alike can
      // point into different folders.
      _PrefabPathsByName["GameModeAltCell"] = "UIPrefabs/Lobby2/GameModeAltCell";
      _PrefabPathsByName["Tip-Rails"] = "UIPrefabs/tips/Tip-Rails";
      _PrefabPathsByName["Results_VC_OD"] = "UIPrefabs/Results_VC_OD";
      // Score modules are grouped under GamepadScoreDisplays, for example TimeTrialScoreModule
      // here and RaceScoreModule, BattleScoreModule and KOTHScoreModule further down. Their keys
      // carry no folder hint, so the grouping exists only in these values.
      _PrefabPathsByName["TimeTrialScoreModule"] = "UIPrefabs/GamepadScoreDisplays/TimeTrialScoreModule";
      _PrefabPathsByName["StaticBackground_VC_OD"] = "UIPrefabs/StaticBackground_VC_OD";
      _PrefabPathsByName["VehicleListVehicleViewCell_Prefab"] = "UIPrefabs/VehicleListVehicleViewCell_Prefab";
      _PrefabPathsByName["DirectedTaskItem"] = "UIPrefabs/DirectedTaskItem";
      _PrefabPathsByName["CarNuxGamepad-GS"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/CarNuxGamepad-GS";
      _PrefabPathsByName["Garage_LearnAboutEquipment_VC_OD"] = "UIPrefabs/GaragePrefabs/Garage_LearnAboutEquipment_VC_OD";
      _PrefabPathsByName["Tip-Tier3"] = "UIPrefabs/tips/Tip-Tier3";
      _PrefabPathsByName["Tip-Tier2"] = "UIPrefabs/tips/Tip-Tier2";
      _PrefabPathsByName["PlayerListController_VC_OD"] = "UIPrefabs/PlayerListController_VC_OD";
      // Some tip keys are lowercase and lack the Tip- prefix, like "basics". Because the comparer
      // is case sensitive, a lookup with "Basics" misses and leaves the out value null.
      _PrefabPathsByName["basics"] = "UIPrefabs/tips/basics";
      _PrefabPathsByName["TutorialGamepadVC_OD"] = "UIPrefabs/TutorialGamepadVC_OD";
      _PrefabPathsByName["ScoreboardPlayerCell"] = "UIPrefabs/ScoreboardPlayerCell";
      _PrefabPathsByName["Tip-ChargeCars"] = "UIPrefabs/tips/Tip-ChargeCars";
      _PrefabPathsByName["GamepadTopOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/GamepadTopOverlay_VC_OD";
      _PrefabPathsByName["Profile_Storyboard_OD"] = "UIPrefabs/Profile_Storyboard_OD";
      _PrefabPathsByName["Tip-BattleRace"] = "UIPrefabs/tips/Tip-BattleRace";
      _PrefabPathsByName["IntroAddPlayerLocked_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/CarSelect/IntroAddPlayerLocked_VC_OD";
      _PrefabPathsByName["OnboardingCars_Phase3Alt"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase3Alt";
      _PrefabPathsByName["StoreCheckoutSummary_VC_OD"] = "UIPrefabs/StoreCheckoutSummary_VC_OD";
      _PrefabPathsByName["SpecialFinalPrompt_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/SpecialFinalPrompt_Onboarding";
      _PrefabPathsByName["BattleGamepadVC_OD"] = "UIPrefabs/BattleGamepadVC_OD";
      _PrefabPathsByName["OnboardingCars_Phase2a"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase2a";
      _PrefabPathsByName["Versus_VC_OD"] = "UIPrefabs/Versus_VC_OD";
      _PrefabPathsByName["OnboardingGroundshockPing_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingGroundshockPing_VC_OD";
      _PrefabPathsByName["DevPrefsView_ListCell"] = "UIPrefabs/DevPrefsView_ListCell";
      _PrefabPathsByName["HomeNoticeTitleCaptionIconView"] = "UIPrefabs/HomeNoticeTitleCaptionIconView";
      _PrefabPathsByName["GamepadBottomOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/GamepadBottomOverlay_VC_OD";
      _PrefabPathsByName["GameV2_Storyboard_OD"] = "UIPrefabs/GameV2_Storyboard_OD";
      _PrefabPathsByName["SlotPlayerCell"] = "UIPrefabs/SlotPlayerCell";
      _PrefabPathsByName["ProfileHome_VC_OD"] = "UIPrefabs/ProfileHome_VC_OD";
      _PrefabPathsByName["GarageDailySpecials_VC_OD"] = "UIPrefabs/GarageDailySpecials_VC_OD";
      _PrefabPathsByName["GarageHomeOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/GarageHomeOverlay_VC_OD";
      // Truck onboarding has its own Trucks folder under OnboardingPrefabs, separate from
      // Onboarding_FTUE_Prefabs where the car phases live. OnboardingTrucks_VC_OD and
      // OnboardingCars_Phase1 therefore resolve into different directories.
      _PrefabPathsByName["OnboardingTrucks_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Trucks/OnboardingTrucks_VC_OD";
      _PrefabPathsByName["ProgressionOverlayView"] = "UIPrefabs/ProgressionOverlayView";
      _PrefabPathsByName["TruckNUXGamepad-FW"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-FW";
      _PrefabPathsByName["Tip-PowerZone"] = "UIPrefabs/tips/Tip-PowerZone";
      _PrefabPathsByName["ProfileAvatarSelect_VC_OD"] = "UIPrefabs/ProfileAvatarSelect_VC_OD";
      _PrefabPathsByName["MessagingSurface_VC"] = "UIPrefabs/MessagingSurface_VC";
      _PrefabPathsByName["OnboardingProfileCreationNewDriver_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingProfileCreationNewDriver_VC_OD";
      _PrefabPathsByName["Tournament_Storyboard_OD"] = "UIPrefabs/Tournament_Storyboard_OD";
      // SoundBoard_NavigationController resolves to
      // UIPrefabs/SoundBoard/SoundBoard_NavigationController. The subfolder is only the first part
      // of the key, another case where the path cannot be rebuilt from the key alone.
      _PrefabPathsByName["SoundBoard_NavigationController"] = "UIPrefabs/SoundBoard/SoundBoard_NavigationController";
      _PrefabPathsByName["GameModeDetail_VC_OD"] = "UIPrefabs/OpenPlayPrefabs/GameModeDetail_VC_OD";
      _PrefabPathsByName["TruckNUXGamepad-X52-RAGEREADY"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-X52-RAGEREADY";
      _PrefabPathsByName["AccountEmailConfirmation_VC_OD"] = "UIPrefabs/AccountEmailConfirmation_VC_OD";
      _PrefabPathsByName["LootDrop_VC_OD"] = "UIPrefabs/LootDrop_VC_OD";
      _PrefabPathsByName["Tip-Garage"] = "UIPrefabs/tips/Tip-Garage";
      _PrefabPathsByName["BatteryCheckTwo_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/BatteryCheck/BatteryCheckTwo_Onboarding";
      _PrefabPathsByName["PlayerListViewCell_Prefab"] = "UIPrefabs/PlayerListViewCell_Prefab";
      _PrefabPathsByName["GarageUpgrades_VC_OD"] = "UIPrefabs/GaragePrefabs/GarageUpgrades_VC_OD";
      _PrefabPathsByName["CamCarSelectOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/CarSelect/CamCarSelectOverlay_VC_OD";
      _PrefabPathsByName["MaleRigFullBody"] = "UIPrefabs/MaleRigFullBody";
      _PrefabPathsByName["DevPrefsView_Prefab"] = "UIPrefabs/DevPrefsView_Prefab";
      _PrefabPathsByName["GameResults_Storyboard_OD"] = "UIPrefabs/GameResults_Storyboard_OD";
      _PrefabPathsByName["TaskIconPrefab_Win"] = "UIPrefabs/TaskIconPrefab_Win";
      _PrefabPathsByName["OnboardingDiagnosticEnd_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingDiagnosticEnd_VC_OD";
      _PrefabPathsByName["PartialTopOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/PartialTopOverlay_VC_OD";
      _PrefabPathsByName["HomeNoticeTitleCaptionView"] = "UIPrefabs/HomeNoticeTitleCaptionView";
      _PrefabPathsByName["TruckDetect_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckDetect_VC_OD";
      _PrefabPathsByName["Tip-MultiPlayer"] = "UIPrefabs/tips/Tip-MultiPlayer";
      _PrefabPathsByName["ComingSoon_VC_OD"] = "UIPrefabs/ComingSoon_VC_OD";
      _PrefabPathsByName["NotificationPrompt_VC_OD"] = "UIPrefabs/NotificationPrompt_VC_OD";
      _PrefabPathsByName["ClientWait_VC_OD"] = "UIPrefabs/ClientWait_VC_OD";
      _PrefabPathsByName["GarageVehicleDetail_VC_OD"] = "UIPrefabs/GaragePrefabs/GarageVehicleDetail_VC_OD";
      _PrefabPathsByName["AccountDateOfBirth_VC_OD"] = "UIPrefabs/AccountDateOfBirth_VC_OD";
      // "clean-track" and "Tip-CleanTrack", set later, are two different keys with two different
      // paths in the same tips folder. A caller asking for one never receives the other.
      _PrefabPathsByName["clean-track"] = "UIPrefabs/tips/clean-track";
      _PrefabPathsByName["OnboardingSkullPing_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingSkullPing_VC_OD";
      _PrefabPathsByName["CarNuxGamepad-SK"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/CarNuxGamepad-SK";
      _PrefabPathsByName["AvatarImage"] = "UIPrefabs/AvatarImage";
      _PrefabPathsByName["ManageAccountEnterPassword_VC_OD"] = "UIPrefabs/ManageAccountEnterPassword_VC_OD";
      _PrefabPathsByName["Tip-TestTrack"] = "UIPrefabs/tips/Tip-TestTrack";
      _PrefabPathsByName["SlotVehicleCell"] = "UIPrefabs/SlotVehicleCell";
      _PrefabPathsByName["Sub-StoryboardNavCntr 1_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/Sub-StoryboardNavCntr 1_Design";
      _PrefabPathsByName["TournamentLobby_Storyboard_OD"] = "UIPrefabs/TournamentLobby_Storyboard_OD";
      // Gamepad covers sit five folders below UIPrefabs, in
      // OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/Covers. The returned string keeps
      // forward slashes as separators on every platform, since it is stored text and never
      // converted.
      _PrefabPathsByName["GamePadCover_WeaponThrottle"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/Covers/GamePadCover_WeaponThrottle";
      _PrefabPathsByName["KothGamepadVC_OD"] = "UIPrefabs/KothGamepadVC_OD";
      _PrefabPathsByName["Tip-Campaign"] = "UIPrefabs/tips/Tip-Campaign";
      _PrefabPathsByName["GarageDetailPrompt_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/GarageDetailPrompt_Onboarding";
      _PrefabPathsByName["Garage_Storyboard_OD"] = "UIPrefabs/Garage_Storyboard_OD";
      _PrefabPathsByName["OnboardingCars_Phase4a"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase4a";
      _PrefabPathsByName["Tip-TakeOver"] = "UIPrefabs/tips/Tip-TakeOver";
      _PrefabPathsByName["TaskIconPrefab_Vehicle"] = "UIPrefabs/TaskIconPrefab_Vehicle";
      _PrefabPathsByName["co-op"] = "UIPrefabs/tips/co-op";
      _PrefabPathsByName["Tip-Upgrade"] = "UIPrefabs/tips/Tip-Upgrade";
      _PrefabPathsByName["ManageAccountChangeEmail_VC_OD"] = "UIPrefabs/ManageAccountChangeEmail_VC_OD";
      _PrefabPathsByName["AccountsSavedAccounts_VC_OD"] = "UIPrefabs/AccountsSavedAccounts_VC_OD";
      _PrefabPathsByName["Tip-Lights"] = "UIPrefabs/tips/Tip-Lights";
      _PrefabPathsByName["Sub-StoryboardNavCntr 2_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/Sub-StoryboardNavCntr 2_Design";
      _PrefabPathsByName["ChapterSelect_VC_OD"] = "UIPrefabs/ChapterSelect_VC_OD";
      // Here the key also names the folder: "RamsDevUI" maps to "UIPrefabs/RamsDevUI/RamsDevUI".
      // The last segment still equals the key, even though the folder shares the same name.
      _PrefabPathsByName["RamsDevUI"] = "UIPrefabs/RamsDevUI/RamsDevUI";
      _PrefabPathsByName["GamepadA5H_TiltLeft_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/GamepadA5H_TiltLeft_VC_OD";
      _PrefabPathsByName["TaskIconPrefab_Track"] = "UIPrefabs/TaskIconPrefab_Track";
      _PrefabPathsByName["GameModeCell"] = "UIPrefabs/OpenPlayPrefabs/GameModeCell";
      _PrefabPathsByName["WelcomeCommander_VC_OD"] = "UIPrefabs/OnboardingPrefabs/WelcomeCommander_VC_OD";
      _PrefabPathsByName["items"] = "UIPrefabs/tips/items";
      _PrefabPathsByName["Tip-Goals"] = "UIPrefabs/tips/Tip-Goals";
      _PrefabPathsByName["TrackDetail_VC_OD"] = "UIPrefabs/TrackDetail_VC_OD";
      _PrefabPathsByName["OpenPlayV2_Storyboard_OD"] = "UIPrefabs/OpenPlayV2_Storyboard_OD";
      _PrefabPathsByName["OpenPlayLootDrop_VC_OD"] = "UIPrefabs/OpenPlayLootDrop_VC_OD";
      _PrefabPathsByName["TimeTrial_WaitForPlayer_VC_OD"] = "UIPrefabs/TimeTrial_WaitForPlayer_VC_OD";
      _PrefabPathsByName["FemaleRigHead"] = "UIPrefabs/FemaleRigHead";
      // Most keys ending in _Storyboard_OD map straight under UIPrefabs, but FTUE_Storyboard_OD
      // resolves into OnboardingPrefabs/Onboarding_FTUE_Prefabs, and
      // OpenPlayGameResults_Storyboard_OD into OpenPlayPrefabs. The suffix does not determine the
      // folder.
      _PrefabPathsByName["FTUE_Storyboard_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/FTUE_Storyboard_OD";
      _PrefabPathsByName["OnboardingTrucks_Phase3"] = "UIPrefabs/OnboardingPrefabs/Trucks/OnboardingTrucks_Phase3";
      _PrefabPathsByName["TruckPacticeCompleteVC"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckPacticeCompleteVC";
      _PrefabPathsByName["Client_Storyboard_OD"] = "UIPrefabs/Client_Storyboard_OD";
      _PrefabPathsByName["DevFixture"] = "UIPrefabs/DevFixture";
      _PrefabPathsByName["PracticeGamepadVC_OD"] = "UIPrefabs/PracticeGamepadVC_OD";
      _PrefabPathsByName["OnboardingFirstCommanderPrompt_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingFirstCommanderPrompt_VC_OD";
      _PrefabPathsByName["LoadingModalView"] = "UIPrefabs/LoadingModalView";
      _PrefabPathsByName["GarageEquipPrompt_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/GarageEquipPrompt_Onboarding";
      _PrefabPathsByName["TournamentCarSelectGen1Detected"] = "UIPrefabs/TournamentCarSelectGen1Detected";
      _PrefabPathsByName["ManageAccountHome_VC_OD"] = "UIPrefabs/ManageAccountHome_VC_OD";
      _PrefabPathsByName["GamepadInput_VC_OD"] = "UIPrefabs/GamepadInput_VC_OD";
      _PrefabPathsByName["OpenPlay_Storyboard_OD"] = "UIPrefabs/OpenPlay_Storyboard_OD";
      _PrefabPathsByName["ProfileAvatarSpecial_VC_OD"] = "UIPrefabs/ProfileAvatarSpecial_VC_OD";
      _PrefabPathsByName["ManageAccount_Storyboard_OD"] = "UIPrefabs/ManageAccount_Storyboard_OD";
      _PrefabPathsByName["GamepadA5H_TiltRight_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/GamepadA5H_TiltRight_VC_OD";
      _PrefabPathsByName["TrackScan_VC_OD"] = "UIPrefabs/TrackScan_VC_OD";
      _PrefabPathsByName["OverdriveInputFieldHighlight"] = "UIPrefabs/OverdriveInputFieldHighlight";
      _PrefabPathsByName["GamepadA5H_SpecialItemIntro_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/GamepadA5H_SpecialItemIntro_VC_OD";
      _PrefabPathsByName["Tip-CleanTrack"] = "UIPrefabs/tips/Tip-CleanTrack";
      // Design prefabs sit under _DesignPrefabs/Storyboard_Design_Prefabs. The leading underscore
      // is part of the folder name and appears verbatim in the returned path.
      _PrefabPathsByName["RootNavCntr_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/RootNavCntr_Design";
      _PrefabPathsByName["ChapterSelect_Storyboard_OD"] = "UIPrefabs/ChapterSelect_Storyboard_OD";
      _PrefabPathsByName["ParadeModal_VC_OD"] = "UIPrefabs/ParadeModal_VC_OD";
      _PrefabPathsByName["Tip-KOTH"] = "UIPrefabs/tips/Tip-KOTH";
      _PrefabPathsByName["Root_Storyboard_OD"] = "UIPrefabs/Root_Storyboard_OD";
      _PrefabPathsByName["Tip-Race"] = "UIPrefabs/tips/Tip-Race";
      _PrefabPathsByName["MissionStoryModalView_VC_OD"] = "UIPrefabs/MissionStoryModalView_VC_OD";
      _PrefabPathsByName["ProfileMedal_Panel"] = "UIPrefabs/ProfileMedal_Panel";
      _PrefabPathsByName["AvailablePlayerListViewCell"] = "UIPrefabs/AvailablePlayerListViewCell";
      _PrefabPathsByName["Garage_LearnAboutEquipment_Modal"] = "UIPrefabs/GaragePrefabs/Garage_LearnAboutEquipment_Modal";
      _PrefabPathsByName["AccountSignupPassword_VC_OD"] = "UIPrefabs/AccountSignupPassword_VC_OD";
      _PrefabPathsByName["MultiPlayerClientLobby_Storyboard_OD"] = "UIPrefabs/MultiPlayerClientLobby_Storyboard_OD";
      _PrefabPathsByName["TruckSelectUnlock"] = "UIPrefabs/TruckSelectUnlock";
      _PrefabPathsByName["DirectedTaskDev_VC_OD"] = "UIPrefabs/DirectedTaskDev_VC_OD";
      _PrefabPathsByName["AccountNameCheck_VC_OD"] = "UIPrefabs/AccountNameCheck_VC_OD";
      _PrefabPathsByName["OnboardingTrucks_Phase1"] = "UIPrefabs/OnboardingPrefabs/Trucks/OnboardingTrucks_Phase1";
      _PrefabPathsByName["TaskIconPrefab_WeaponType"] = "UIPrefabs/TaskIconPrefab_WeaponType";
      _PrefabPathsByName["ViewTestPrefab"] = "UIPrefabs/ViewTestPrefab";
      _PrefabPathsByName["GarageHome_VC_OD"] = "UIPrefabs/GaragePrefabs/GarageHome_VC_OD";
      _PrefabPathsByName["RaceGamepadVC_OD"] = "UIPrefabs/RaceGamepadVC_OD";
      _PrefabPathsByName["ProfileAvatarEquip_VC_OD"] = "UIPrefabs/ProfileAvatarEquip_VC_OD";
      _PrefabPathsByName["Tip-CardAnatomy"] = "UIPrefabs/tips/Tip-CardAnatomy";
      _PrefabPathsByName["MutatorModal_VC_OD"] = "UIPrefabs/MutatorModal_VC_OD";
      _PrefabPathsByName["PracticeScoreModule"] = "UIPrefabs/GamepadScoreDisplays/PracticeScoreModule";
      _PrefabPathsByName["TaskIconPrefab_Weapon"] = "UIPrefabs/TaskIconPrefab_Weapon";
      _PrefabPathsByName["GlobalNav_Cell"] = "UIPrefabs/GlobalNav_Cell";
      _PrefabPathsByName["GamePadCover_ThrottleOnly"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/Covers/GamePadCover_ThrottleOnly";
      _PrefabPathsByName["TruckGamepadView"] = "UIPrefabs/TruckGamepadView";
      _PrefabPathsByName["OnboardingCompleteOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/CommanderSelect/OnboardingCompleteOverlay_VC_OD";
      _PrefabPathsByName["ManageAccountChangePassword_VC_OD"] = "UIPrefabs/ManageAccountChangePassword_VC_OD";
      _PrefabPathsByName["GlobalNav_StoreBadge"] = "UIPrefabs/GlobalNav_StoreBadge";
      _PrefabPathsByName["battery"] = "UIPrefabs/tips/battery";
      _PrefabPathsByName["AccountSignupConfirmation_VC_OD"] = "UIPrefabs/AccountSignupConfirmation_VC_OD";
      _PrefabPathsByName["Home_VC_OD"] = "UIPrefabs/Home_VC_OD";
      _PrefabPathsByName["TakeoverScoreModule"] = "UIPrefabs/GamepadScoreDisplays/TakeoverScoreModule";
      _PrefabPathsByName["BatteryCheckOne_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/BatteryCheck/BatteryCheckOne_Onboarding";
      _PrefabPathsByName["Store_Storyboard_OD"] = "UIPrefabs/Store_Storyboard_OD";
      _PrefabPathsByName["MultiPlayerClient_Storyboard_OD"] = "UIPrefabs/MultiPlayerClient_Storyboard_OD";
      _PrefabPathsByName["AccountSignupEmail_VC_OD"] = "UIPrefabs/AccountSignupEmail_VC_OD";
      _PrefabPathsByName["TruckNUXGamepad-FW-RAGEREADY"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-FW-RAGEREADY";
      _PrefabPathsByName["ResultVersus_VC_OD"] = "UIPrefabs/ResultVersus_VC_OD";
      _PrefabPathsByName["GamepadA5H_TopOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/GamepadA5H_TopOverlay_VC_OD";
      _PrefabPathsByName["TaskIconPrefab_GameMode"] = "UIPrefabs/TaskIconPrefab_GameMode";
      _PrefabPathsByName["GamePadCover_FullDisabled"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/Covers/GamePadCover_FullDisabled";
      _PrefabPathsByName["Tip-Weapons"] = "UIPrefabs/tips/Tip-Weapons";
      _PrefabPathsByName["ChapterMissionSelect_VC_OD"] = "UIPrefabs/ChapterMissionSelect_VC_OD";
      _PrefabPathsByName["WeaponFinalPrompt_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/WeaponFinalPrompt_Onboarding";
      _PrefabPathsByName["AccountChangeName_VC_OD"] = "UIPrefabs/AccountChangeName_VC_OD";
      // This is the plain PlayMode_VC_OD key; compare the "#no-training" key set earlier. The two
      // entries hold different strings, and a caller gets one or the other only by the exact name
      // it passes.
      _PrefabPathsByName["PlayMode_VC_OD"] = "UIPrefabs/PlayMode_VC_OD";
      _PrefabPathsByName["ProfileMedalDetailView"] = "UIPrefabs/ProfileMedalDetailView";
      _PrefabPathsByName["AppSettingsDev_VC_OD"] = "UIPrefabs/AppSettingsDev_VC_OD";
      _PrefabPathsByName["KOTHScoreModule"] = "UIPrefabs/GamepadScoreDisplays/KOTHScoreModule";
      _PrefabPathsByName["CarPracticeCompleteVC"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/CarPracticeCompleteVC";
      _PrefabPathsByName["ProfileMedals_VC_OD"] = "UIPrefabs/ProfileMedals_VC_OD";
      _PrefabPathsByName["Tip-TimeTrial"] = "UIPrefabs/tips/Tip-TimeTrial";
      _PrefabPathsByName["GameModeSelect_VC_OD"] = "UIPrefabs/OpenPlayPrefabs/GameModeSelect_VC_OD";
      _PrefabPathsByName["TruckNUXGamepad-X52-RAGE"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-X52-RAGE";
      _PrefabPathsByName["OpenPlayGuestHostSelect_VC_OD"] = "UIPrefabs/OpenPlayPrefabs/OpenPlayGuestHostSelect_VC_OD";
      _PrefabPathsByName["BattleScoreModule"] = "UIPrefabs/GamepadScoreDisplays/BattleScoreModule";
      // "clean-tires" and "Tip-CleanTires", set a little later, mirror the clean-track pair:
      // distinct keys and distinct paths, with no aliasing between them.
      _PrefabPathsByName["clean-tires"] = "UIPrefabs/tips/clean-tires";
      _PrefabPathsByName["Tip-Specials"] = "UIPrefabs/tips/Tip-Specials";
      _PrefabPathsByName["OpenPlayOnboardingReprise_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OpenPlayOnboardingReprise_VC_OD";
      _PrefabPathsByName["DevSettings_VC_OD"] = "UIPrefabs/DevSettings_VC_OD";
      _PrefabPathsByName["MaleRigTorso"] = "UIPrefabs/MaleRigTorso";
      _PrefabPathsByName["MaleRigHead"] = "UIPrefabs/MaleRigHead";
      _PrefabPathsByName["TruckPracticeScoreModule"] = "UIPrefabs/GamepadScoreDisplays/TruckPracticeScoreModule";
      _PrefabPathsByName["StoreCheckoutOptions_VC_OD"] = "UIPrefabs/StoreCheckoutOptions_VC_OD";
      _PrefabPathsByName["TimeTrialGamepadVC_OD"] = "UIPrefabs/TimeTrialGamepadVC_OD";
      _PrefabPathsByName["View 2_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 2_Design";
      _PrefabPathsByName["GamePadCover_WeaponSpecialThrottle"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/Covers/GamePadCover_WeaponSpecialThrottle";
      _PrefabPathsByName["OnboardingStartScreen_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingStartScreen_VC_OD";
      _PrefabPathsByName["GamepadA5H_WeaponIntro_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Gamepad/GamepadA5H_WeaponIntro_VC_OD";
      _PrefabPathsByName["AppSettings_VC_OD"] = "UIPrefabs/AppSettings_VC_OD";
      _PrefabPathsByName["TimeTrialOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/GameMode/TimeTrialOverlay_VC_OD";
      _PrefabPathsByName["OnboardingWelcome_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingWelcome_VC_OD";
      _PrefabPathsByName["CrashCourseGamepadVC_OD"] = "UIPrefabs/CrashCourseGamepadVC_OD";
      _PrefabPathsByName["TimeTrial_LineUpCar_VC_OD"] = "UIPrefabs/TimeTrial_LineUpCar_VC_OD";
      _PrefabPathsByName["ResultsGaragePrompt_Onboarding"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/Garage/ResultsGaragePrompt_Onboarding";
      _PrefabPathsByName["PlayerSelect_VC_OD"] = "UIPrefabs/PlayerSelect_VC_OD";
      _PrefabPathsByName["TutorialScoreModule"] = "UIPrefabs/GamepadScoreDisplays/TutorialScoreModule";
      _PrefabPathsByName["OpenPlayLockedGameModeModalView"] = "UIPrefabs/OpenPlayPrefabs/OpenPlayLockedGameModeModalView";
      _PrefabPathsByName["SlotVehicleSelect"] = "UIPrefabs/SlotVehicleSelect";
      _PrefabPathsByName["TaskIconPrefab_UnderXSeconds"] = "UIPrefabs/TaskIconPrefab_UnderXSeconds";
      _PrefabPathsByName["OnboardingAccountLogin_Storyboard_OD"] = "UIPrefabs/OnboardingAccountLogin_Storyboard_OD";
      _PrefabPathsByName["OnboardingPeelFilm_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingPeelFilm_VC_OD";
      _PrefabPathsByName["MatchSetup"] = "UIPrefabs/MatchSetup";
      _PrefabPathsByName["Tip-CleanTires"] = "UIPrefabs/tips/Tip-CleanTires";
      // This key contains spaces and a hyphen: "View 4 - PushStoryboard_Design". A lookup must
      // reproduce both spaces around the hyphen exactly or it returns false.
      _PrefabPathsByName["View 4 - PushStoryboard_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 4 - PushStoryboard_Design";
      _PrefabPathsByName["OpenPlayHostLobby_Storyboard_OD"] = "UIPrefabs/OpenPlayHostLobby_Storyboard_OD";
      _PrefabPathsByName["OnboardingAccountCreation_Storyboard_OD"] = "UIPrefabs/OnboardingAccountCreation_Storyboard_OD";
      _PrefabPathsByName["TruckNUXGamepad-FW-RAGE"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-FW-RAGE";
      _PrefabPathsByName["RaceScoreModule"] = "UIPrefabs/GamepadScoreDisplays/RaceScoreModule";
      // The car onboarding phases are listed out of numeric order (3, 2, 1 here, with 2a, 3Alt, 4
      // and 4a elsewhere). Lookups go by key, so this order has no effect.
      _PrefabPathsByName["OnboardingCars_Phase3"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase3";
      _PrefabPathsByName["OnboardingCars_Phase2"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase2";
      _PrefabPathsByName["OnboardingCars_Phase1"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase1";
      _PrefabPathsByName["PartialBottomOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/PartialBottomOverlay_VC_OD";
      _PrefabPathsByName["Medals_VC_OD"] = "UIPrefabs/Medals_VC_OD";
      _PrefabPathsByName["View 5_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 5_Design";
      _PrefabPathsByName["ItemShop_VC_OD"] = "UIPrefabs/ItemShop_VC_OD";
      _PrefabPathsByName["OnboardingTrucks_Phase2"] = "UIPrefabs/OnboardingPrefabs/Trucks/OnboardingTrucks_Phase2";
      _PrefabPathsByName["OnboardingPromptCharge_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingPromptCharge_VC_OD";
      _PrefabPathsByName["FemaleRigTorso"] = "UIPrefabs/FemaleRigTorso";
      _PrefabPathsByName["TaskIconPrefab_Medal"] = "UIPrefabs/TaskIconPrefab_Medal";
      _PrefabPathsByName["ChapterCommander_Prefab"] = "UIPrefabs/ChapterCommander_Prefab";
      _PrefabPathsByName["KingOfTheHillOverlay_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Overlays/SpecificOverlays/GameMode/KingOfTheHillOverlay_VC_OD";
      _PrefabPathsByName["Upgrade_Prefab"] = "UIPrefabs/GaragePrefabs/Upgrade_Prefab";
      _PrefabPathsByName["HomeNoticeLogoView"] = "UIPrefabs/HomeNoticeLogoView";
      _PrefabPathsByName["ProfileAvatarColor_VC_OD"] = "UIPrefabs/ProfileAvatarColor_VC_OD";
      _PrefabPathsByName["OpenPlayOnboarding_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OpenPlayOnboarding_VC_OD";
      _PrefabPathsByName["TruckNUXGamepad"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad";
      _PrefabPathsByName["GamepadVC_OD"] = "UIPrefabs/GamepadVC_OD";
      _PrefabPathsByName["GameModeSelectCell"] = "UIPrefabs/Lobby2/GameModeSelectCell";
      _PrefabPathsByName["OnboardingTurnonSound_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingTurnonSound_VC_OD";
      _PrefabPathsByName["Tip-FiringPatterns"] = "UIPrefabs/tips/Tip-FiringPatterns";
      _PrefabPathsByName["Sub-Root_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/Sub-Root_Design";
      _PrefabPathsByName["DirectedPlay_VC_OD"] = "UIPrefabs/DirectedPlay_VC_OD";
      _PrefabPathsByName["TrainingModule_VC"] = "UIPrefabs/TrainingModule_VC";
      _PrefabPathsByName["DevFixtureCell"] = "UIPrefabs/DevFixtureCell";
      _PrefabPathsByName["HomeBLEPrompt"] = "UIPrefabs/HomeBLEPrompt";
      _PrefabPathsByName["OpenPlayGameResults_Storyboard_OD"] = "UIPrefabs/OpenPlayPrefabs/OpenPlayGameResults_Storyboard_OD";
      _PrefabPathsByName["GameModePanelPrefab"] = "UIPrefabs/GameModePanelPrefab";
      _PrefabPathsByName["OnboardingTakeover_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Trucks/OnboardingTakeover_VC_OD";
      _PrefabPathsByName["CarGamepadView"] = "UIPrefabs/CarGamepadView";
      _PrefabPathsByName["CyvavioBadgePrefab"] = "UIPrefabs/CyvavioBadgePrefab";
      _PrefabPathsByName["GarageItems_VC_OD"] = "UIPrefabs/GaragePrefabs/GarageItems_VC_OD";
      _PrefabPathsByName["TruckNUXGamepad-X52"] = "UIPrefabs/OnboardingPrefabs/Trucks/TruckNUXGamepad-X52";
      _PrefabPathsByName["Garage_VC_OD"] = "UIPrefabs/Garage_VC_OD";
      _PrefabPathsByName["Game_Storyboard_OD"] = "UIPrefabs/Game_Storyboard_OD";
      _PrefabPathsByName["ScoreboardList_VC_OD"] = "UIPrefabs/ScoreboardList_VC_OD";
      _PrefabPathsByName["Guide_VC_OD"] = "UIPrefabs/Guide_VC_OD";
      _PrefabPathsByName["TakeoverGamepadVC_OD"] = "UIPrefabs/TakeoverGamepadVC_OD";
      _PrefabPathsByName["Tip-Alignment"] = "UIPrefabs/tips/Tip-Alignment";
      _PrefabPathsByName["MissionSelectBranch"] = "UIPrefabs/MissionSelectBranch";
      _PrefabPathsByName["FemaleRig"] = "UIPrefabs/FemaleRig";
      _PrefabPathsByName["Tip-Energy"] = "UIPrefabs/tips/Tip-Energy";
      _PrefabPathsByName["GameMode_VC_OD"] = "UIPrefabs/Lobby2/GameMode_VC_OD";
      _PrefabPathsByName["TaskIconPrefab_Commander"] = "UIPrefabs/TaskIconPrefab_Commander";
      _PrefabPathsByName["Tip-CoinShop"] = "UIPrefabs/tips/Tip-CoinShop";
      _PrefabPathsByName["OnboardingSkullPingContinue_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingSkullPingContinue_VC_OD";
      _PrefabPathsByName["StoreHome_VC_OD"] = "UIPrefabs/StoreHome_VC_OD";
      _PrefabPathsByName["Root_Design"] = "UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/Root_Design";
      _PrefabPathsByName["TaskIconPrefab_Feature"] = "UIPrefabs/TaskIconPrefab_Feature";
      _PrefabPathsByName["AccountForgotPassword_VC_OD"] = "UIPrefabs/AccountForgotPassword_VC_OD";
      _PrefabPathsByName["TracksHome_VC_OD"] = "UIPrefabs/TracksHome_VC_OD";
      _PrefabPathsByName["AccountUserNamePasswordLogin_VC_OD"] = "UIPrefabs/AccountUserNamePasswordLogin_VC_OD";
      _PrefabPathsByName["StoreOnlineCheckoutConfirmation_VC_OD"] = "UIPrefabs/StoreOnlineCheckoutConfirmation_VC_OD";
      _PrefabPathsByName["OnboardingDiagnosticStart_VC_OD"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingDiagnosticStart_VC_OD";
      _PrefabPathsByName["HomeNoticeIconView"] = "UIPrefabs/HomeNoticeIconView";
      _PrefabPathsByName["Tip-Steering"] = "UIPrefabs/tips/Tip-Steering";
      _PrefabPathsByName["PlacePlusPush_VC_OD"] = "UIPrefabs/PlacePlusPush_VC_OD";
      _PrefabPathsByName["Garage_LearnAboutTrucks_Modal"] = "UIPrefabs/GaragePrefabs/Garage_LearnAboutTrucks_Modal";
      _PrefabPathsByName["OnboardingCars_Phase4"] = "UIPrefabs/OnboardingPrefabs/Onboarding_FTUE_Prefabs/OnboardingCars_Phase4";
      // After this last assignment the table is complete. No other method in the class adds to it,
      // so any name not listed here makes TryGetPath return false for the life of the instance.
      _PrefabPathsByName["GamepadSDKVC_OD"] = "UIPrefabs/GamepadSDKVC_OD";
    }

    /// <summary>
    /// Follows the Try pattern. It returns true and sets path when prefabName is a key; otherwise
    /// it returns false and sets path to null. A miss is a normal result, not an exception, so
    /// callers must check the return value before using path. A null prefabName is not treated as a
    /// miss: Dictionary.TryGetValue throws ArgumentNullException for a null key.
    /// </summary>
    public bool TryGetPath(string prefabName, out string path) {
      // The lookup hashes the name and then compares it ordinally, so its cost does not grow with
      // the number of entries. For example, "Tip-Race" returns true with
      // "UIPrefabs/tips/Tip-Race", while "tip-race" returns false.
      return _PrefabPathsByName.TryGetValue(prefabName, out path);
    }
  }
}
