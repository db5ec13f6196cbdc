/*
 * Decodes one tagged message from a binary stream into a single typed member, and gives packing a
 * stream-based entry point. Unpack reads one byte as the Tag and picks the payload type for that
 * tag. That type's reader-taking constructor consumes the bytes that follow, and the result is
 * stored in the member spelled exactly like the Tag member; the tag itself is then recorded in
 * _tag. One reader is shared and advanced by every step, so the tag byte must come first and each
 * payload constructor must consume exactly its own bytes. Pack(Stream) wraps the stream and hands
 * off to the BinaryWriter overload.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  using System;
  using System.IO;
  using UnityEngine;
  using BaseStation.Clad;
  using BaseStation;
  using Cyvavio.AudioEngine.Multiplexer;
  using Cyvavio.Util.CyvavioLab;
  public partial class FromEngineMessage {
    /// <summary>
    /// Fills this instance in place rather than returning a new message. On return the reader sits
    /// just past the payload for a recognized tag, or just past the single tag byte for an
    /// unrecognized one. Reusing an instance overwrites the member for the newly read tag and _tag.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      // ReadByte throws EndOfStreamException on an empty stream, so in that case nothing is
      // assigned and _tag keeps its old value. The cast does not check that the byte names a
      // defined Tag member; such values fall through to the default case.
      var tag = (Tag)reader.ReadByte();
      // Every case has the same shape: construct the payload from the shared reader, assign it,
      // break. A new message needs a Tag member plus a case whose constructor reads exactly what
      // the sending side wrote. If one constructor reads too few or too many bytes, the stream
      // position shifts and whatever is read next from the same stream is misparsed.
      switch (tag) {
      // The first five tags cover connectivity and debug-console acknowledgements. Their payload
      // types share the tag's name, including its capitalisation, unlike the lower-camel tags
      // further down.
      case Tag.Ping:
        {
          Ping = new Ping(reader);
          break;
        }
      case Tag.DeviceConnectedAck:
        {
          DeviceConnectedAck = new DeviceConnectedAck(reader);
          break;
        }
      case Tag.AllDebugConsoleVarAckMessage:
        {
          AllDebugConsoleVarAckMessage = new AllDebugConsoleVarAckMessage(reader);
          break;
        }
      case Tag.RunDebugConsoleFuncAckMessage:
        {
          RunDebugConsoleFuncAckMessage = new RunDebugConsoleFuncAckMessage(reader);
          break;
        }
      case Tag.DebugConsoleVarAckMessage:
        {
          DebugConsoleVarAckMessage = new DebugConsoleVarAckMessage(reader);
          break;
        }
      // Tags from nameAvailabilityCallback to forgotPasswordCallback carry account results. Each
      // payload type is the tag name with a leading capital, so a rename on one side has to be
      // matched on the other.
      case Tag.nameAvailabilityCallback:
        {
          nameAvailabilityCallback = new NameAvailabilityCallback(reader);
          break;
        }
      case Tag.accountCreatedCallback:
        {
          accountCreatedCallback = new AccountCreatedCallback(reader);
          break;
        }
      case Tag.accountLoginCallback:
        {
          accountLoginCallback = new AccountLoginCallback(reader);
          break;
        }
      case Tag.accountUpdatedCallback:
        {
          accountUpdatedCallback = new AccountUpdatedCallback(reader);
          break;
        }
      case Tag.accountLogoutCallback:
        {
          accountLogoutCallback = new AccountLogoutCallback(reader);
          break;
        }
      case Tag.savedDriversCallback:
        {
          savedDriversCallback = new SavedDriversCallback(reader);
          break;
        }
      case Tag.nameSuggestionsCallback:
        {
          nameSuggestionsCallback = new NameSuggestionsCallback(reader);
          break;
        }
      case Tag.accountPatchedCallback:
        {
          accountPatchedCallback = new AccountPatchedCallback(reader);
          break;
        }
      case Tag.forgotPasswordCallback:
        {
          forgotPasswordCallback = new ForgotPasswordCallback(reader);
          break;
        }
      // Store, cart, deep-link, funnel and payment tags follow. Each payload type is again the
      // capitalised tag name.
      case Tag.storeUpdated:
        {
          storeUpdated = new StoreUpdated(reader);
          break;
        }
      case Tag.cartUpdated:
        {
          cartUpdated = new CartUpdated(reader);
          break;
        }
      case Tag.emailCartCallback:
        {
          emailCartCallback = new EmailCartCallback(reader);
          break;
        }
      case Tag.testDeepLinkReceived:
        {
          testDeepLinkReceived = new TestDeepLinkReceived(reader);
          break;
        }
      case Tag.fetchCartUrlCallback:
        {
          fetchCartUrlCallback = new FetchCartUrlCallback(reader);
          break;
        }
      case Tag.funnelIdUpdated:
        {
          funnelIdUpdated = new FunnelIdUpdated(reader);
          break;
        }
      case Tag.paymentCapabilitiesCallback:
        {
          paymentCapabilitiesCallback = new PaymentCapabilitiesCallback(reader);
          break;
        }
      case Tag.applePayCompletedCallback:
        {
          applePayCompletedCallback = new ApplePayCompletedCallback(reader);
          break;
        }
      case Tag.virtualRewardsForSkuCallback:
        {
          virtualRewardsForSkuCallback = new VirtualRewardsForSkuCallback(reader);
          break;
        }
      case Tag.didUserMakePurchaseCallback:
        {
          didUserMakePurchaseCallback = new DidUserMakePurchaseCallback(reader);
          break;
        }
      // CLAD.Void is used where the tag alone carries the meaning. It is still built from the
      // reader, so the stream advances by whatever that type consumes, exactly as it would when
      // packed.
      case Tag.virtualRewardsAlreadyRedeemedCallback:
        {
          virtualRewardsAlreadyRedeemedCallback = new CLAD.Void(reader);
          break;
        }
      // This run of tags decodes types from the MetaGame namespace. The member names end in
      // Callback for the first two only, so the payload type cannot be read off the tag name.
      case Tag.updateCommanderInfoCallback:
        {
          updateCommanderInfoCallback = new MetaGame.UpdateCommanderInfo(reader);
          break;
        }
      case Tag.updateAchievementsCallback:
        {
          updateAchievementsCallback = new MetaGame.UpdateAchievements(reader);
          break;
        }
      case Tag.updateGameItems:
        {
          updateGameItems = new MetaGame.UpdateGameItems(reader);
          break;
        }
      case Tag.updateGameUpgrades:
        {
          updateGameUpgrades = new MetaGame.UpdateGameUpgrades(reader);
          break;
        }
      case Tag.updateLootDrops:
        {
          updateLootDrops = new MetaGame.UpdateLootDrops(reader);
          break;
        }
      case Tag.updateMedals:
        {
          updateMedals = new MetaGame.UpdateMedals(reader);
          break;
        }
      case Tag.updateAvatarMetaData:
        {
          updateAvatarMetaData = new MetaGame.UpdateAvatarMetaData(reader);
          break;
        }
      case Tag.updateGameTypes:
        {
          updateGameTypes = new MetaGame.UpdateGameTypes(reader);
          break;
        }
      case Tag.updateVehicleTypes:
        {
          updateVehicleTypes = new MetaGame.UpdateVehicleTypes(reader);
          break;
        }
      // This tag breaks the naming pattern: updateMapFileList decodes MetaGame.MapFileList rather
      // than a type called UpdateMapFileList.
      case Tag.updateMapFileList:
        {
          updateMapFileList = new MetaGame.MapFileList(reader);
          break;
        }
      // newPlayerData and playerDataUpdated decode the same PlayerService.PlayerData type. Only
      // the tag, and therefore the member set and the value stored in _tag, tells the two apart.
      case Tag.newPlayerData:
        {
          newPlayerData = new PlayerService.PlayerData(reader);
          break;
        }
      case Tag.playerDataUpdated:
        {
          playerDataUpdated = new PlayerService.PlayerData(reader);
          break;
        }
      // Player identity, connection state and avatar updates come from the PlayerService
      // namespace. Each has its own payload type.
      case Tag.clientIdUpdated:
        {
          clientIdUpdated = new PlayerService.PlayerId(reader);
          break;
        }
      case Tag.playerConnectionStateChanged:
        {
          playerConnectionStateChanged = new PlayerService.PlayerConnectionStateUpdate(reader);
          break;
        }
      case Tag.playerAvatarChanged:
        {
          playerAvatarChanged = new PlayerService.PlayerAvatarUpdate(reader);
          break;
        }
      // The loadout payload comes from the NetworkService namespace rather than this one.
      case Tag.vehicleLoadout:
        {
          vehicleLoadout = new NetworkService.VehicleLoadout(reader);
          break;
        }
      case Tag.bsMessage:
        {
          bsMessage = new BsMessage(reader);
          break;
        }
      // From here to the rage-mode tags, in-game state such as energy, items, bays, throttle and
      // game flow is read. Each payload type is the tag name capitalised, unless noted otherwise.
      case Tag.energyUpdated:
        {
          energyUpdated = new EnergyUpdated(reader);
          break;
        }
      case Tag.energySlicesValuesUpdate:
        {
          energySlicesValuesUpdate = new EnergySlicesValuesUpdate(reader);
          break;
        }
      case Tag.vehicleDisabled:
        {
          vehicleDisabled = new VehicleDisabled(reader);
          break;
        }
      case Tag.itemListUpdated:
        {
          itemListUpdated = new ItemListUpdated(reader);
          break;
        }
      case Tag.itemUpdated:
        {
          itemUpdated = new ItemUpdated(reader);
          break;
        }
      case Tag.switchItemBay:
        {
          switchItemBay = new SwitchItemBay(reader);
          break;
        }
      case Tag.bayUpdated:
        {
          bayUpdated = new BayUpdated(reader);
          break;
        }
      case Tag.gamepadUpdated:
        {
          gamepadUpdated = new GamepadUpdated(reader);
          break;
        }
      case Tag.throttleEnabled:
        {
          throttleEnabled = new ThrottleEnabled(reader);
          break;
        }
      // ThrottleUpdated here is a different type from the Audio.Soundboard.ThrottleUpdateMessage
      // read for devThrottleUpdateMessage near the end. The two must not be swapped.
      case Tag.throttleUpdated:
        {
          throttleUpdated = new ThrottleUpdated(reader);
          break;
        }
      case Tag.gameEndStateUpdated:
        {
          gameEndStateUpdated = new GameEndStateUpdated(reader);
          break;
        }
      case Tag.vehicleDelocalized:
        {
          vehicleDelocalized = new VehicleDelocalized(reader);
          break;
        }
      case Tag.vehicleBatteryLow:
        {
          vehicleBatteryLow = new VehicleBatteryLow(reader);
          break;
        }
      case Tag.gamePaused:
        {
          gamePaused = new GamePaused(reader);
          break;
        }
      case Tag.gameResumed:
        {
          gameResumed = new GameResumed(reader);
          break;
        }
      case Tag.gameExited:
        {
          gameExited = new GameExited(reader);
          break;
        }
      case Tag.promptUserStartGameTriggered:
        {
          promptUserStartGameTriggered = new PromptUserStartGameTriggered(reader);
          break;
        }
      // The four score tags each use a mode-specific payload type rather than one shared score
      // type.
      case Tag.battleScoreUpdated:
        {
          battleScoreUpdated = new BattleScoreUpdated(reader);
          break;
        }
      case Tag.raceScoreUpdated:
        {
          raceScoreUpdated = new RaceScoreUpdated(reader);
          break;
        }
      case Tag.tagScoreUpdated:
        {
          tagScoreUpdated = new TagScoreUpdated(reader);
          break;
        }
      case Tag.timeTrialScoreUpdated:
        {
          timeTrialScoreUpdated = new TimeTrialScoreUpdated(reader);
          break;
        }
      case Tag.rankUpdated:
        {
          rankUpdated = new RankUpdated(reader);
          break;
        }
      case Tag.goalCompleted:
        {
          goalCompleted = new GoalCompleted(reader);
          break;
        }
      // Another naming mismatch: the cutsceneEventStart tag decodes a CutsceneEventBegin. The End
      // tag, by contrast, matches its type name.
      case Tag.cutsceneEventStart:
        {
          cutsceneEventStart = new CutsceneEventBegin(reader);
          break;
        }
      case Tag.cutsceneEventEnd:
        {
          cutsceneEventEnd = new CutsceneEventEnd(reader);
          break;
        }
      case Tag.crashCoursePhaseSuccess:
        {
          crashCoursePhaseSuccess = new CrashCoursePhaseSuccess(reader);
          break;
        }
      // The reminder carries no payload type of its own and decodes as CLAD.Void.
      case Tag.crashCourseReminder:
        {
          crashCourseReminder = new CLAD.Void(reader);
          break;
        }
      case Tag.rumble:
        {
          rumble = new Rumble(reader);
          break;
        }
      case Tag.vehicleOnTrack:
        {
          vehicleOnTrack = new VehicleOnTrack(reader);
          break;
        }
      case Tag.trackDetectionComplete:
        {
          trackDetectionComplete = new TrackDetectionComplete(reader);
          break;
        }
      case Tag.trackDiscoveryError:
        {
          trackDiscoveryError = new TrackDiscoveryError(reader);
          break;
        }
      // Two consecutive signal-only tags both decode as CLAD.Void. Each still sets only its own
      // member.
      case Tag.vehicleLineupComplete:
        {
          vehicleLineupComplete = new CLAD.Void(reader);
          break;
        }
      case Tag.proceedToGameCountdown:
        {
          proceedToGameCountdown = new CLAD.Void(reader);
          break;
        }
      case Tag.gameCompleted:
        {
          gameCompleted = new GameCompleted(reader);
          break;
        }
      case Tag.requestTimeTrialCountdown:
        {
          requestTimeTrialCountdown = new RequestTimeTrialCountdown(reader);
          break;
        }
      case Tag.timeTrialIntermission:
        {
          timeTrialIntermission = new TimeTrialIntermission(reader);
          break;
        }
      // Both list callbacks decode types whose names differ from the tag: ScenarioList and
      // PlaybackList.
      case Tag.updateGameScenarioListCallback:
        {
          updateGameScenarioListCallback = new ScenarioList(reader);
          break;
        }
      case Tag.updateGamePlaybackListCallback:
        {
          updateGamePlaybackListCallback = new PlaybackList(reader);
          break;
        }
      case Tag.preGameStateUpdated:
        {
          preGameStateUpdated = new PreGameStateUpdated(reader);
          break;
        }
      case Tag.timeLeftUpdated:
        {
          timeLeftUpdated = new TimeLeftUpdated(reader);
          break;
        }
      case Tag.playerTakeover:
        {
          playerTakeover = new PlayerTakeover(reader);
          break;
        }
      // The end of slow motion is signalled by tag alone through CLAD.Void.
      case Tag.takeoverSlowMoDone:
        {
          takeoverSlowMoDone = new CLAD.Void(reader);
          break;
        }
      case Tag.rageModeMeterUpdated:
        {
          rageModeMeterUpdated = new RageModeMeterUpdated(reader);
          break;
        }
      case Tag.rageModeItemControlUpdated:
        {
          rageModeItemControlUpdated = new RageModeItemControlUpdated(reader);
          break;
        }
      case Tag.rageModeKillCountUpdated:
        {
          rageModeKillCountUpdated = new RageModeKillCountUpdated(reader);
          break;
        }
      case Tag.lobbySyncAllPlayersReady:
        {
          lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(reader);
          break;
        }
      case Tag.lobbySyncCurrentPlayers:
        {
          lobbySyncCurrentPlayers = new LobbySyncCurrentPlayers(reader);
          break;
        }
      case Tag.underPowerZoneEffect:
        {
          underPowerZoneEffect = new UnderPowerZoneEffect(reader);
          break;
        }
      case Tag.setUIThrottle:
        {
          setUIThrottle = new SetUIThrottle(reader);
          break;
        }
      case Tag.speedCurveGenerated:
        {
          speedCurveGenerated = new SpeedCurveGenerated(reader);
          break;
        }
      case Tag.keyboardTextUpdated:
        {
          keyboardTextUpdated = new KeyboardTextUpdated(reader);
          break;
        }
      // Submission carries no text of its own and decodes as CLAD.Void. The entered text arrives
      // separately through keyboardTextUpdated.
      case Tag.keyboardSubmit:
        {
          keyboardSubmit = new CLAD.Void(reader);
          break;
        }
      case Tag.questNoticesUpdated:
        {
          questNoticesUpdated = new QuestNoticesUpdated(reader);
          break;
        }
      case Tag.questRulesUpdated:
        {
          questRulesUpdated = new QuestRulesUpdated(reader);
          break;
        }
      case Tag.assetsUpdated:
        {
          assetsUpdated = new AssetsUpdated(reader);
          break;
        }
      case Tag.downloadProgress:
        {
          downloadProgress = new DownloadProgress(reader);
          break;
        }
      case Tag.ramsProjectCount:
        {
          ramsProjectCount = new RamsProjectCount(reader);
          break;
        }
      case Tag.ramsProjectStatus:
        {
          ramsProjectStatus = new RamsProjectStatus(reader);
          break;
        }
      case Tag.sendAppMemoryUsage:
        {
          sendAppMemoryUsage = new SendAppMemoryUsage(reader);
          break;
        }
      // Profile, inventory, vehicle, reward and loot updates follow, each decoded by its
      // capitalised-name type.
      case Tag.missionsListUpdated:
        {
          missionsListUpdated = new MissionsListUpdated(reader);
          break;
        }
      case Tag.profileUpdatedCallback:
        {
          profileUpdatedCallback = new ProfileUpdatedCallback(reader);
          break;
        }
      case Tag.avatarPaperDollUpdated:
        {
          avatarPaperDollUpdated = new AvatarPaperDollUpdated(reader);
          break;
        }
      case Tag.itemsInventoryUpdated:
        {
          itemsInventoryUpdated = new ItemsInventoryUpdated(reader);
          break;
        }
      case Tag.upgradesInventoryUpdated:
        {
          upgradesInventoryUpdated = new UpgradesInventoryUpdated(reader);
          break;
        }
      case Tag.vehicleItemsUpdated:
        {
          vehicleItemsUpdated = new VehicleItemsUpdated(reader);
          break;
        }
      case Tag.vehicleUpgradesUpdated:
        {
          vehicleUpgradesUpdated = new VehicleUpgradesUpdated(reader);
          break;
        }
      case Tag.vehicleDataUpdated:
        {
          vehicleDataUpdated = new VehicleDataUpdated(reader);
          break;
        }
      case Tag.commanderRewardsUpdatedCallback:
        {
          commanderRewardsUpdatedCallback = new CommanderRewardsUpdatedCallback(reader);
          break;
        }
      case Tag.localPlayerCommanderStars:
        {
          localPlayerCommanderStars = new LocalPlayerCommanderStars(reader);
          break;
        }
      case Tag.looseLootUpdatedCallback:
        {
          looseLootUpdatedCallback = new LooseLootUpdatedCallback(reader);
          break;
        }
      case Tag.lootOpenedContentsCallback:
        {
          lootOpenedContentsCallback = new LootOpenedContentsCallback(reader);
          break;
        }
      case Tag.newItemsUpdated:
        {
          newItemsUpdated = new NewItemsUpdated(reader);
          break;
        }
      case Tag.newUpgradesUpdated:
        {
          newUpgradesUpdated = new NewUpgradesUpdated(reader);
          break;
        }
      case Tag.playerStats:
        {
          playerStats = new PlayerStats(reader);
          break;
        }
      case Tag.virtualRewardsReceivedCallback:
        {
          virtualRewardsReceivedCallback = new VirtualRewardsReceivedCallback(reader);
          break;
        }
      case Tag.requestProfileDataCompleted:
        {
          requestProfileDataCompleted = new RequestProfileDataCompleted(reader);
          break;
        }
      // Profile data arrives under two tags with unrelated payload types:
      // CampaignProfileDataMessage, and ProfileDataMessages.ProfileDataCladMessage in the next
      // case.
      case Tag.requestCampaignProfileDataCallback:
        {
          requestCampaignProfileDataCallback = new CampaignProfileDataMessage(reader);
          break;
        }
      case Tag.requestProfileCladCallback:
        {
          requestProfileCladCallback = new ProfileDataMessages.ProfileDataCladMessage(reader);
          break;
        }
      // The payload type is nested under EmotionService, and its name matches the tag.
      case Tag.emotionServiceCompleteResponse:
        {
          emotionServiceCompleteResponse = new EmotionService.EmotionServiceCompleteResponse(reader);
          break;
        }
      case Tag.gameLobbyUpdate:
        {
          gameLobbyUpdate = new GameLobbyUpdate(reader);
          break;
        }
      case Tag.gameServiceEvent:
        {
          gameServiceEvent = new GameServiceEvent(reader);
          break;
        }
      case Tag.skipScanAvailable:
        {
          skipScanAvailable = new SkipScanAvailable(reader);
          break;
        }
      // The vehicle selection response decodes as PlayerVehicleResponse, not a type named after
      // the tag.
      case Tag.vehicleSelectResponse:
        {
          vehicleSelectResponse = new PlayerVehicleResponse(reader);
          break;
        }
      case Tag.featureToggles:
        {
          featureToggles = new FeatureToggles(reader);
          break;
        }
      // CyvavioLabDef comes from the Cyvavio.Util.CyvavioLab namespace imported above.
      case Tag.cyvavioLabDefinition:
        {
          cyvavioLabDefinition = new CyvavioLabDef(reader);
          break;
        }
      // Platform data decodes as PlatformBase.
      case Tag.platformData:
        {
          platformData = new PlatformBase(reader);
          break;
        }
      case Tag.currentShopItemsCallback:
        {
          currentShopItemsCallback = new CurrentShopItemsCallback(reader);
          break;
        }
      case Tag.buyItemCallback:
        {
          buyItemCallback = new BuyItemCallback(reader);
          break;
        }
      // The coin-shop check decodes as NewItemsCoinShop, which does not match the callback name.
      case Tag.checkNewItemsCoinShopCallback:
        {
          checkNewItemsCoinShopCallback = new NewItemsCoinShop(reader);
          break;
        }
      // The directed-task tags follow; the last of them signals completion through CLAD.Void only.
      case Tag.directedTaskDataSync:
        {
          directedTaskDataSync = new DirectedTaskDataSync(reader);
          break;
        }
      case Tag.onDirectedTaskComplete:
        {
          onDirectedTaskComplete = new OnDirectedTaskComplete(reader);
          break;
        }
      case Tag.onGetDirectedTaskMeta:
        {
          onGetDirectedTaskMeta = new OnGetDirectedTaskMeta(reader);
          break;
        }
      case Tag.onDirectedTaskGameEventsComplete:
        {
          onDirectedTaskGameEventsComplete = new CLAD.Void(reader);
          break;
        }
      case Tag.audioCallback:
        {
          audioCallback = new AudioCallback(reader);
          break;
        }
      // Decodes the nested soundboard type, distinct from the ThrottleUpdated read earlier.
      case Tag.devThrottleUpdateMessage:
        {
          devThrottleUpdateMessage = new Audio.Soundboard.ThrottleUpdateMessage(reader);
          break;
        }
      // An unrecognized tag reads no payload bytes and assigns no member. The reader is left just
      // after the tag byte, and any payload the sender wrote remains unread in the stream.
      default:
        {
          break;
        }
      }
      // _tag is set only after the switch finishes. If a payload constructor throws, for example
      // when the stream ends mid-payload, control leaves before this line and _tag keeps its
      // previous value. On the default path it still records the raw cast value, even when that
      // value names no defined Tag member.
      _tag = tag;
    }
    /// <summary>
    /// A convenience overload for callers holding a Stream. All the writing is done by the
    /// BinaryWriter overload.
    /// </summary>
    public void Pack(Stream stream) {
      // The writer is neither disposed nor closed here. Disposing a BinaryWriter closes its
      // underlying stream, so leaving it undisposed keeps the caller's stream open for further
      // use.
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
  }
}
