/*
 * Tags a FromEngineMessage with the kind of payload it carries, and passes stream input to a
 * reader-based unpacker. Initialize stores a payload and picks a Tag value by comparing the
 * generic type argument against a fixed chain of payload types. When nothing matches, it falls
 * back to Tag.INVALID with no payload. It returns the same instance, so a message can be built and
 * tagged in one expression, and a second call overwrites both the stored payload and the tag.
 * Unpack(Stream) only wraps the stream in a BinaryReader and hands it to the Unpack overload that
 * takes a reader.
 */
using System;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
public partial class FromEngineMessage {

  /// <summary>
  /// Matching uses typeof(T), the type fixed at the call site, with exact equality, so inheritance
  /// is ignored and the runtime type of state plays no part. For example, Initialize(new Ping())
  /// infers T as Ping and yields Tag.Ping, while Initialize&lt;object&gt;(ping) matches nothing and
  /// yields Tag.INVALID. The branches are tested top to bottom and stop at the first match, so a
  /// type that appears in more than one branch always takes the tag of its earliest branch.
  /// </summary>
  public FromEngineMessage Initialize<T>(T state) {
    // The payload is stored before any type check, so each matching branch only has to set the
    // tag; the final else branch undoes this store.
    _state = state;
    // The first five tags are PascalCase and the rest are camelCase, with INVALID in capitals. A
    // new branch must use the exact Tag member name and cannot derive it from the type name.
    if (typeof(T) == typeof(Ping)) {
      _tag = Tag.Ping;
    } else if (typeof(T) == typeof(DeviceConnectedAck)) {
      _tag = Tag.DeviceConnectedAck;
    } else if (typeof(T) == typeof(AllDebugConsoleVarAckMessage)) {
      _tag = Tag.AllDebugConsoleVarAckMessage;
    } else if (typeof(T) == typeof(RunDebugConsoleFuncAckMessage)) {
      _tag = Tag.RunDebugConsoleFuncAckMessage;
    } else if (typeof(T) == typeof(DebugConsoleVarAckMessage)) {
      _tag = Tag.DebugConsoleVarAckMessage;
    } else if (typeof(T) == typeof(NameAvailabilityCallback)) {
      _tag = Tag.nameAvailabilityCallback;
    } else if (typeof(T) == typeof(AccountCreatedCallback)) {
      _tag = Tag.accountCreatedCallback;
    } else if (typeof(T) == typeof(AccountLoginCallback)) {
      _tag = Tag.accountLoginCallback;
    } else if (typeof(T) == typeof(AccountUpdatedCallback)) {
      _tag = Tag.accountUpdatedCallback;
    } else if (typeof(T) == typeof(AccountLogoutCallback)) {
      _tag = Tag.accountLogoutCallback;
    } else if (typeof(T) == typeof(SavedDriversCallback)) {
      _tag = Tag.savedDriversCallback;
    } else if (typeof(T) == typeof(NameSuggestionsCallback)) {
      _tag = Tag.nameSuggestionsCallback;
    } else if (typeof(T) == typeof(AccountPatchedCallback)) {
      _tag = Tag.accountPatchedCallback;
    } else if (typeof(T) == typeof(ForgotPasswordCallback)) {
      _tag = Tag.forgotPasswordCallback;
    } else if (typeof(T) == typeof(StoreUpdated)) {
      _tag = Tag.storeUpdated;
    } else if (typeof(T) == typeof(CartUpdated)) {
      _tag = Tag.cartUpdated;
    } else if (typeof(T) == typeof(EmailCartCallback)) {
      _tag = Tag.emailCartCallback;
    } else if (typeof(T) == typeof(TestDeepLinkReceived)) {
      _tag = Tag.testDeepLinkReceived;
    } else if (typeof(T) == typeof(FetchCartUrlCallback)) {
      _tag = Tag.fetchCartUrlCallback;
    } else if (typeof(T) == typeof(FunnelIdUpdated)) {
      _tag = Tag.funnelIdUpdated;
    } else if (typeof(T) == typeof(PaymentCapabilitiesCallback)) {
      _tag = Tag.paymentCapabilitiesCallback;
    } else if (typeof(T) == typeof(ApplePayCompletedCallback)) {
      _tag = Tag.applePayCompletedCallback;
    } else if (typeof(T) == typeof(VirtualRewardsForSkuCallback)) {
      _tag = Tag.virtualRewardsForSkuCallback;
    } else if (typeof(T) == typeof(DidUserMakePurchaseCallback)) {
      _tag = Tag.didUserMakePurchaseCallback;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.virtualRewardsAlreadyRedeemedCallback;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateCommanderInfo)) {
      _tag = Tag.updateCommanderInfoCallback;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAchievements)) {
      _tag = Tag.updateAchievementsCallback;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems)) {
      _tag = Tag.updateGameItems;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameUpgrades)) {
      _tag = Tag.updateGameUpgrades;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateLootDrops)) {
      _tag = Tag.updateLootDrops;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateMedals)) {
      _tag = Tag.updateMedals;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAvatarMetaData)) {
      _tag = Tag.updateAvatarMetaData;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameTypes)) {
      _tag = Tag.updateGameTypes;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateVehicleTypes)) {
      _tag = Tag.updateVehicleTypes;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.MetaGame.MapFileList)) {
      _tag = Tag.updateMapFileList;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData)) {
      _tag = Tag.newPlayerData;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData)) {
      _tag = Tag.playerDataUpdated;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId)) {
      _tag = Tag.clientIdUpdated;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate)) {
      _tag = Tag.playerConnectionStateChanged;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerAvatarUpdate)) {
      _tag = Tag.playerAvatarChanged;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.NetworkService.VehicleLoadout)) {
      _tag = Tag.vehicleLoadout;
    } else if (typeof(T) == typeof(BaseStation.Clad.BsMessage)) {
      _tag = Tag.bsMessage;
    } else if (typeof(T) == typeof(EnergyUpdated)) {
      _tag = Tag.energyUpdated;
    } else if (typeof(T) == typeof(BaseStation.EnergySlicesValuesUpdate)) {
      _tag = Tag.energySlicesValuesUpdate;
    } else if (typeof(T) == typeof(VehicleDisabled)) {
      _tag = Tag.vehicleDisabled;
    } else if (typeof(T) == typeof(ItemListUpdated)) {
      _tag = Tag.itemListUpdated;
    } else if (typeof(T) == typeof(ItemUpdated)) {
      _tag = Tag.itemUpdated;
    } else if (typeof(T) == typeof(SwitchItemBay)) {
      _tag = Tag.switchItemBay;
    } else if (typeof(T) == typeof(BayUpdated)) {
      _tag = Tag.bayUpdated;
    } else if (typeof(T) == typeof(GamepadUpdated)) {
      _tag = Tag.gamepadUpdated;
    } else if (typeof(T) == typeof(ThrottleEnabled)) {
      _tag = Tag.throttleEnabled;
    } else if (typeof(T) == typeof(ThrottleUpdated)) {
      _tag = Tag.throttleUpdated;
    } else if (typeof(T) == typeof(GameEndStateUpdated)) {
      _tag = Tag.gameEndStateUpdated;
    } else if (typeof(T) == typeof(VehicleDelocalized)) {
      _tag = Tag.vehicleDelocalized;
    } else if (typeof(T) == typeof(VehicleBatteryLow)) {
      _tag = Tag.vehicleBatteryLow;
    } else if (typeof(T) == typeof(GamePaused)) {
      _tag = Tag.gamePaused;
    } else if (typeof(T) == typeof(GameResumed)) {
      _tag = Tag.gameResumed;
    } else if (typeof(T) == typeof(GameExited)) {
      _tag = Tag.gameExited;
    } else if (typeof(T) == typeof(PromptUserStartGameTriggered)) {
      _tag = Tag.promptUserStartGameTriggered;
    } else if (typeof(T) == typeof(BattleScoreUpdated)) {
      _tag = Tag.battleScoreUpdated;
    } else if (typeof(T) == typeof(RaceScoreUpdated)) {
      _tag = Tag.raceScoreUpdated;
    } else if (typeof(T) == typeof(TagScoreUpdated)) {
      _tag = Tag.tagScoreUpdated;
    } else if (typeof(T) == typeof(TimeTrialScoreUpdated)) {
      _tag = Tag.timeTrialScoreUpdated;
    } else if (typeof(T) == typeof(RankUpdated)) {
      _tag = Tag.rankUpdated;
    } else if (typeof(T) == typeof(GoalCompleted)) {
      _tag = Tag.goalCompleted;
    } else if (typeof(T) == typeof(CutsceneEventBegin)) {
      _tag = Tag.cutsceneEventStart;
    } else if (typeof(T) == typeof(CutsceneEventEnd)) {
      _tag = Tag.cutsceneEventEnd;
    } else if (typeof(T) == typeof(CrashCoursePhaseSuccess)) {
      _tag = Tag.crashCoursePhaseSuccess;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.crashCourseReminder;
    } else if (typeof(T) == typeof(Rumble)) {
      _tag = Tag.rumble;
    } else if (typeof(T) == typeof(VehicleOnTrack)) {
      _tag = Tag.vehicleOnTrack;
    } else if (typeof(T) == typeof(TrackDetectionComplete)) {
      _tag = Tag.trackDetectionComplete;
    } else if (typeof(T) == typeof(TrackDiscoveryError)) {
      _tag = Tag.trackDiscoveryError;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.vehicleLineupComplete;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.proceedToGameCountdown;
    } else if (typeof(T) == typeof(GameCompleted)) {
      _tag = Tag.gameCompleted;
    } else if (typeof(T) == typeof(RequestTimeTrialCountdown)) {
      _tag = Tag.requestTimeTrialCountdown;
    } else if (typeof(T) == typeof(TimeTrialIntermission)) {
      _tag = Tag.timeTrialIntermission;
    } else if (typeof(T) == typeof(ScenarioList)) {
      _tag = Tag.updateGameScenarioListCallback;
    } else if (typeof(T) == typeof(PlaybackList)) {
      _tag = Tag.updateGamePlaybackListCallback;
    } else if (typeof(T) == typeof(PreGameStateUpdated)) {
      _tag = Tag.preGameStateUpdated;
    } else if (typeof(T) == typeof(TimeLeftUpdated)) {
      _tag = Tag.timeLeftUpdated;
    } else if (typeof(T) == typeof(PlayerTakeover)) {
      _tag = Tag.playerTakeover;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.takeoverSlowMoDone;
    } else if (typeof(T) == typeof(RageModeMeterUpdated)) {
      _tag = Tag.rageModeMeterUpdated;
    } else if (typeof(T) == typeof(RageModeItemControlUpdated)) {
      _tag = Tag.rageModeItemControlUpdated;
    } else if (typeof(T) == typeof(RageModeKillCountUpdated)) {
      _tag = Tag.rageModeKillCountUpdated;
    } else if (typeof(T) == typeof(LobbySyncAllPlayersReady)) {
      _tag = Tag.lobbySyncAllPlayersReady;
    } else if (typeof(T) == typeof(LobbySyncCurrentPlayers)) {
      _tag = Tag.lobbySyncCurrentPlayers;
    } else if (typeof(T) == typeof(UnderPowerZoneEffect)) {
      _tag = Tag.underPowerZoneEffect;
    } else if (typeof(T) == typeof(SetUIThrottle)) {
      _tag = Tag.setUIThrottle;
    } else if (typeof(T) == typeof(SpeedCurveGenerated)) {
      _tag = Tag.speedCurveGenerated;
    } else if (typeof(T) == typeof(KeyboardTextUpdated)) {
      _tag = Tag.keyboardTextUpdated;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.keyboardSubmit;
    } else if (typeof(T) == typeof(QuestNoticesUpdated)) {
      _tag = Tag.questNoticesUpdated;
    } else if (typeof(T) == typeof(QuestRulesUpdated)) {
      _tag = Tag.questRulesUpdated;
    } else if (typeof(T) == typeof(AssetsUpdated)) {
      _tag = Tag.assetsUpdated;
    } else if (typeof(T) == typeof(DownloadProgress)) {
      _tag = Tag.downloadProgress;
    } else if (typeof(T) == typeof(RamsProjectCount)) {
      _tag = Tag.ramsProjectCount;
    } else if (typeof(T) == typeof(RamsProjectStatus)) {
      _tag = Tag.ramsProjectStatus;
    } else if (typeof(T) == typeof(SendAppMemoryUsage)) {
      _tag = Tag.sendAppMemoryUsage;
    } else if (typeof(T) == typeof(MissionsListUpdated)) {
      _tag = Tag.missionsListUpdated;
    } else if (typeof(T) == typeof(ProfileUpdatedCallback)) {
      _tag = Tag.profileUpdatedCallback;
    } else if (typeof(T) == typeof(AvatarPaperDollUpdated)) {
      _tag = Tag.avatarPaperDollUpdated;
    } else if (typeof(T) == typeof(ItemsInventoryUpdated)) {
      _tag = Tag.itemsInventoryUpdated;
    } else if (typeof(T) == typeof(UpgradesInventoryUpdated)) {
      _tag = Tag.upgradesInventoryUpdated;
    } else if (typeof(T) == typeof(VehicleItemsUpdated)) {
      _tag = Tag.vehicleItemsUpdated;
    } else if (typeof(T) == typeof(VehicleUpgradesUpdated)) {
      _tag = Tag.vehicleUpgradesUpdated;
    } else if (typeof(T) == typeof(VehicleDataUpdated)) {
      _tag = Tag.vehicleDataUpdated;
    } else if (typeof(T) == typeof(CommanderRewardsUpdatedCallback)) {
      _tag = Tag.commanderRewardsUpdatedCallback;
    } else if (typeof(T) == typeof(LocalPlayerCommanderStars)) {
      _tag = Tag.localPlayerCommanderStars;
    } else if (typeof(T) == typeof(LooseLootUpdatedCallback)) {
      _tag = Tag.looseLootUpdatedCallback;
    } else if (typeof(T) == typeof(LootOpenedContentsCallback)) {
      _tag = Tag.lootOpenedContentsCallback;
    } else if (typeof(T) == typeof(NewItemsUpdated)) {
      _tag = Tag.newItemsUpdated;
    } else if (typeof(T) == typeof(NewUpgradesUpdated)) {
      _tag = Tag.newUpgradesUpdated;
    } else if (typeof(T) == typeof(PlayerStats)) {
      _tag = Tag.playerStats;
    } else if (typeof(T) == typeof(VirtualRewardsReceivedCallback)) {
      _tag = Tag.virtualRewardsReceivedCallback;
    } else if (typeof(T) == typeof(RequestProfileDataCompleted)) {
      _tag = Tag.requestProfileDataCompleted;
    } else if (typeof(T) == typeof(CampaignProfileDataMessage)) {
      _tag = Tag.requestCampaignProfileDataCallback;
    } else if (typeof(T) == typeof(ProfileDataMessages.ProfileDataCladMessage)) {
      _tag = Tag.requestProfileCladCallback;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse)) {
      _tag = Tag.emotionServiceCompleteResponse;
    } else if (typeof(T) == typeof(GameLobbyUpdate)) {
      _tag = Tag.gameLobbyUpdate;
    } else if (typeof(T) == typeof(GameServiceEvent)) {
      _tag = Tag.gameServiceEvent;
    } else if (typeof(T) == typeof(SkipScanAvailable)) {
      _tag = Tag.skipScanAvailable;
    } else if (typeof(T) == typeof(PlayerVehicleResponse)) {
      _tag = Tag.vehicleSelectResponse;
    } else if (typeof(T) == typeof(FeatureToggles)) {
      _tag = Tag.featureToggles;
    } else if (typeof(T) == typeof(Cyvavio.Util.CyvavioLab.CyvavioLabDef)) {
      _tag = Tag.cyvavioLabDefinition;
    } else if (typeof(T) == typeof(BaseStation.PlatformBase)) {
      _tag = Tag.platformData;
    } else if (typeof(T) == typeof(CurrentShopItemsCallback)) {
      _tag = Tag.currentShopItemsCallback;
    } else if (typeof(T) == typeof(BuyItemCallback)) {
      _tag = Tag.buyItemCallback;
    } else if (typeof(T) == typeof(NewItemsCoinShop)) {
      _tag = Tag.checkNewItemsCoinShopCallback;
    } else if (typeof(T) == typeof(DirectedTaskDataSync)) {
      _tag = Tag.directedTaskDataSync;
    } else if (typeof(T) == typeof(OnDirectedTaskComplete)) {
      _tag = Tag.onDirectedTaskComplete;
    } else if (typeof(T) == typeof(OnGetDirectedTaskMeta)) {
      _tag = Tag.onGetDirectedTaskMeta;
    } else if (typeof(T) == typeof(CLAD.Void)) {
      _tag = Tag.onDirectedTaskGameEventsComplete;
    } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.AudioCallback)) {
      _tag = Tag.audioCallback;
    } else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.Soundboard.ThrottleUpdateMessage)) {
      _tag = Tag.devThrottleUpdateMessage;
    } else {
      // No branch matched. The payload stored at the top is dropped, so a message tagged INVALID
      // never carries data, and callers can check for Tag.INVALID to spot an unsupported T.
      _state = null;
      _tag = Tag.INVALID;
    }
    // Returning the instance lets the call be chained or used directly as the expression that
    // yields the tagged message.
    return this;
  }

  /// <summary>
  /// Convenience overload for callers that hold a Stream rather than a BinaryReader.
  /// </summary>
  public void Unpack(Stream stream) {
    // The reader is not disposed here. Disposing a BinaryReader would close the underlying stream,
    // so leaving it open keeps the stream under the caller's ownership. It uses BinaryReader's
    // default UTF-8 encoding for any strings read through it.
    BinaryReader reader = new BinaryReader(stream);
    // Whatever the reader-based overload consumes is read from the stream's current position
    // onward.
    Unpack(reader);
  }
}
}
