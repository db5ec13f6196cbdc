/*
 * Works out how many bytes a FromEngineMessage takes up. It reads the message kind once from
 * GetTag(), starts from one byte for that kind, and adds the Size reported by the single payload
 * member that the kind selects. Each case pairs one Tag value with the member of the same name,
 * checks that member for null, and then uses that member's own Size, so the result depends on both
 * the current kind and the state of that payload. Nothing is stored between reads, so each access
 * runs the switch again against whatever the message holds at that moment.
 */
using System;

namespace Cyvavio {
namespace DriveEngine {

namespace ExternalInterface {
public partial class FromEngineMessage {
  /// <summary>
  /// This is the total number of bytes the message takes: the kind byte plus the size of the one
  /// payload selected by its kind. It is worked out again on every read, so it changes whenever the
  /// selected payload changes. Reading it throws if that payload is null.
  /// </summary>
  public int Size {
    // The getter writes no fields and keeps no running total. Two reads on an unchanged message
    // give the same number. Reading again after the message is switched to another kind runs a
    // different case and can return a different number.
    get {
      // The count starts at 1 to cover the single byte that holds the message kind. Every branch
      // below adds the payload's own Size on top of it. For example, a payload that reports a Size
      // of 12 gives a total of 13.
      int size = 1;
      // Only the member that matches GetTag() is looked at. Payload members of other kinds are not
      // checked and do not affect the count, even if they are set or null.
      switch(GetTag()) {
      // GetTag() is called once at the top of the switch, and its value picks exactly one label
      // here. For example, a message whose kind is Ping and whose Ping payload reports a Size of 8
      // returns 1 + 8 = 9.
      case FromEngineMessage.Tag.Ping:{
          // A missing payload throws InvalidOperationException instead of being counted as zero
          // bytes. That way a message that could not be written out whole is never given a size
          // that looks valid. Every case below follows the same rule.
          if (Ping == null) {
            // The text is the same in every case and names no member. A caller that catches this
            // exception can't tell from the message alone which payload was missing; it has to use
            // the kind that GetTag() returned.
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // The payload reports its own size, so this sum is only as correct as that payload's
          // Size. Nested payloads add up their sizes in the same way.
          size += Ping.Size;
          // Each case ends with break, so exactly one payload size is ever added.
          break;
        }

      // The Tag value and the member that each case reads share the exact same spelling, whether
      // PascalCase or camelCase. That match is the only link between a kind and its payload. If a
      // case read a differently named member, a set payload would be skipped and an unrelated one
      // would be checked and counted instead.
      case FromEngineMessage.Tag.DeviceConnectedAck:{
          if (DeviceConnectedAck == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // A payload that reports a Size of 0 gives a total of 1 here. That is the same number a
          // kind with no case returns, so a result of 1 alone doesn't show whether a payload was
          // counted.
          size += DeviceConnectedAck.Size;
          break;
        }

      // Labels are matched by value, not by position, so the order of these cases has no effect on
      // the result. C# rejects the same constant label twice in one switch, so each kind can have
      // only one case and can't be counted twice.
      case FromEngineMessage.Tag.AllDebugConsoleVarAckMessage:{
          if (AllDebugConsoleVarAckMessage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += AllDebugConsoleVarAckMessage.Size;
          break;
        }

      // The braces around each case body give it its own scope. A local variable added inside one
      // case can reuse a name from another case without a clash, and it goes out of scope before
      // the break leaves the switch.
      case FromEngineMessage.Tag.RunDebugConsoleFuncAckMessage:{
          if (RunDebugConsoleFuncAckMessage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += RunDebugConsoleFuncAckMessage.Size;
          break;
        }

      case FromEngineMessage.Tag.DebugConsoleVarAckMessage:{
          // The null test has to come before the Size read. Without it, reading Size on a missing
          // payload would fail with a NullReferenceException, and the caller would not get the
          // InvalidOperationException that every other case raises.
          if (DebugConsoleVarAckMessage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += DebugConsoleVarAckMessage.Size;
          break;
        }

      // Suppose the kind is nameAvailabilityCallback and that payload reports a Size of 5. The
      // getter then returns 6, and any other payload members the message still holds are not
      // looked at.
      case FromEngineMessage.Tag.nameAvailabilityCallback:{
          if (nameAvailabilityCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += nameAvailabilityCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.accountCreatedCallback:{
          if (accountCreatedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += accountCreatedCallback.Size;
          break;
        }

      // Each of the account cases around here counts only its own member. If accountLoginCallback
      // reports a Size of 20, the result is 21, even when another account payload on the same
      // message is also set.
      case FromEngineMessage.Tag.accountLoginCallback:{
          if (accountLoginCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += accountLoginCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.accountUpdatedCallback:{
          if (accountUpdatedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += accountUpdatedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.accountLogoutCallback:{
          if (accountLogoutCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += accountLogoutCallback.Size;
          break;
        }

      // Because nothing is cached, growing the savedDriversCallback payload changes the next
      // result. A payload that reports 30 bytes and later 50 bytes gives 31 on the first read and
      // 51 on the second.
      case FromEngineMessage.Tag.savedDriversCallback:{
          if (savedDriversCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += savedDriversCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.nameSuggestionsCallback:{
          if (nameSuggestionsCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += nameSuggestionsCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.accountPatchedCallback:{
          if (accountPatchedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += accountPatchedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.forgotPasswordCallback:{
          if (forgotPasswordCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += forgotPasswordCallback.Size;
          break;
        }

      // Being non-null is the only condition tested before the addition. The value that
      // storeUpdated.Size reports is added exactly as it comes, with no range check of its own in
      // this getter.
      case FromEngineMessage.Tag.storeUpdated:{
          if (storeUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += storeUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.cartUpdated:{
          if (cartUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cartUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.emailCartCallback:{
          if (emailCartCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += emailCartCallback.Size;
          break;
        }

      // A message of kind testDeepLinkReceived whose payload reports a Size of 14 is counted as
      // 15. That total is one kind byte plus the fourteen bytes the payload reports for itself.
      case FromEngineMessage.Tag.testDeepLinkReceived:{
          if (testDeepLinkReceived == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += testDeepLinkReceived.Size;
          break;
        }

      case FromEngineMessage.Tag.fetchCartUrlCallback:{
          if (fetchCartUrlCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += fetchCartUrlCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.funnelIdUpdated:{
          if (funnelIdUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += funnelIdUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.paymentCapabilitiesCallback:{
          if (paymentCapabilitiesCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += paymentCapabilitiesCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.applePayCompletedCallback:{
          if (applePayCompletedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += applePayCompletedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.virtualRewardsForSkuCallback:{
          if (virtualRewardsForSkuCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += virtualRewardsForSkuCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.didUserMakePurchaseCallback:{
          if (didUserMakePurchaseCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += didUserMakePurchaseCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.virtualRewardsAlreadyRedeemedCallback:{
          if (virtualRewardsAlreadyRedeemedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += virtualRewardsAlreadyRedeemedCallback.Size;
          break;
        }

      // The null test and the addition both name updateCommanderInfoCallback, so the member is
      // read twice. Between those two reads, the getter relies on that member still being the same
      // object.
      case FromEngineMessage.Tag.updateCommanderInfoCallback:{
          if (updateCommanderInfoCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateCommanderInfoCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.updateAchievementsCallback:{
          if (updateAchievementsCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateAchievementsCallback.Size;
          break;
        }

      // The update kinds from here through updateMapFileList are separate cases, even though their
      // bodies are identical. Merging them under one label would not compile as a single body,
      // because each body reads a different member.
      case FromEngineMessage.Tag.updateGameItems:{
          if (updateGameItems == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateGameItems.Size;
          break;
        }

      case FromEngineMessage.Tag.updateGameUpgrades:{
          if (updateGameUpgrades == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateGameUpgrades.Size;
          break;
        }

      case FromEngineMessage.Tag.updateLootDrops:{
          if (updateLootDrops == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateLootDrops.Size;
          break;
        }

      case FromEngineMessage.Tag.updateMedals:{
          if (updateMedals == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateMedals.Size;
          break;
        }

      case FromEngineMessage.Tag.updateAvatarMetaData:{
          if (updateAvatarMetaData == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateAvatarMetaData.Size;
          break;
        }

      case FromEngineMessage.Tag.updateGameTypes:{
          if (updateGameTypes == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateGameTypes.Size;
          break;
        }

      case FromEngineMessage.Tag.updateVehicleTypes:{
          if (updateVehicleTypes == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateVehicleTypes.Size;
          break;
        }

      // If updateMapFileList reports a Size of 40, the result is 41. A larger map list only
      // changes the total through that payload's own Size, never through this getter.
      case FromEngineMessage.Tag.updateMapFileList:{
          if (updateMapFileList == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateMapFileList.Size;
          break;
        }

      // When newPlayerData is the selected kind and its payload is null, the getter throws before
      // any Size is added. No partial total is ever returned to the caller.
      case FromEngineMessage.Tag.newPlayerData:{
          if (newPlayerData == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += newPlayerData.Size;
          break;
        }

      case FromEngineMessage.Tag.playerDataUpdated:{
          if (playerDataUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += playerDataUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.clientIdUpdated:{
          if (clientIdUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += clientIdUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.playerConnectionStateChanged:{
          if (playerConnectionStateChanged == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += playerConnectionStateChanged.Size;
          break;
        }

      case FromEngineMessage.Tag.playerAvatarChanged:{
          if (playerAvatarChanged == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += playerAvatarChanged.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleLoadout:{
          if (vehicleLoadout == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleLoadout.Size;
          break;
        }

      case FromEngineMessage.Tag.bsMessage:{
          if (bsMessage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += bsMessage.Size;
          break;
        }

      case FromEngineMessage.Tag.energyUpdated:{
          if (energyUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += energyUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.energySlicesValuesUpdate:{
          if (energySlicesValuesUpdate == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += energySlicesValuesUpdate.Size;
          break;
        }

      // A message of kind vehicleDisabled with a payload Size of 3 is counted as 4. As in every
      // case, the kind byte is included once no matter which case runs.
      case FromEngineMessage.Tag.vehicleDisabled:{
          if (vehicleDisabled == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDisabled.Size;
          break;
        }

      case FromEngineMessage.Tag.itemListUpdated:{
          if (itemListUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += itemListUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.itemUpdated:{
          if (itemUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += itemUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.switchItemBay:{
          if (switchItemBay == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += switchItemBay.Size;
          break;
        }

      case FromEngineMessage.Tag.bayUpdated:{
          if (bayUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += bayUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.gamepadUpdated:{
          if (gamepadUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gamepadUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.throttleEnabled:{
          if (throttleEnabled == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += throttleEnabled.Size;
          break;
        }

      // throttleEnabled and throttleUpdated are different kinds with different cases. A message of
      // kind throttleUpdated is never sized from its throttleEnabled member, even if that member
      // is set.
      case FromEngineMessage.Tag.throttleUpdated:{
          if (throttleUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += throttleUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.gameEndStateUpdated:{
          if (gameEndStateUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameEndStateUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleDelocalized:{
          if (vehicleDelocalized == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDelocalized.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleBatteryLow:{
          if (vehicleBatteryLow == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleBatteryLow.Size;
          break;
        }

      case FromEngineMessage.Tag.gamePaused:{
          if (gamePaused == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gamePaused.Size;
          break;
        }

      case FromEngineMessage.Tag.gameResumed:{
          if (gameResumed == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameResumed.Size;
          break;
        }

      case FromEngineMessage.Tag.gameExited:{
          if (gameExited == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameExited.Size;
          break;
        }

      case FromEngineMessage.Tag.promptUserStartGameTriggered:{
          if (promptUserStartGameTriggered == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += promptUserStartGameTriggered.Size;
          break;
        }

      // The four score kinds that start here each have their own case. A raceScoreUpdated payload
      // of Size 12 gives 13, while a battleScoreUpdated payload on the same message is ignored
      // unless GetTag() returns that kind.
      case FromEngineMessage.Tag.battleScoreUpdated:{
          if (battleScoreUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += battleScoreUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.raceScoreUpdated:{
          if (raceScoreUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += raceScoreUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.tagScoreUpdated:{
          if (tagScoreUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += tagScoreUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.timeTrialScoreUpdated:{
          if (timeTrialScoreUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeTrialScoreUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.rankUpdated:{
          if (rankUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rankUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.goalCompleted:{
          if (goalCompleted == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += goalCompleted.Size;
          break;
        }

      case FromEngineMessage.Tag.cutsceneEventStart:{
          if (cutsceneEventStart == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cutsceneEventStart.Size;
          break;
        }

      case FromEngineMessage.Tag.cutsceneEventEnd:{
          if (cutsceneEventEnd == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cutsceneEventEnd.Size;
          break;
        }

      case FromEngineMessage.Tag.crashCoursePhaseSuccess:{
          if (crashCoursePhaseSuccess == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += crashCoursePhaseSuccess.Size;
          break;
        }

      case FromEngineMessage.Tag.crashCourseReminder:{
          if (crashCourseReminder == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += crashCourseReminder.Size;
          break;
        }

      // With kind rumble and a rumble payload whose Size is 6, the getter returns 7.
      case FromEngineMessage.Tag.rumble:{
          if (rumble == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rumble.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleOnTrack:{
          if (vehicleOnTrack == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleOnTrack.Size;
          break;
        }

      case FromEngineMessage.Tag.trackDetectionComplete:{
          if (trackDetectionComplete == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += trackDetectionComplete.Size;
          break;
        }

      case FromEngineMessage.Tag.trackDiscoveryError:{
          if (trackDiscoveryError == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += trackDiscoveryError.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleLineupComplete:{
          if (vehicleLineupComplete == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleLineupComplete.Size;
          break;
        }

      case FromEngineMessage.Tag.proceedToGameCountdown:{
          if (proceedToGameCountdown == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += proceedToGameCountdown.Size;
          break;
        }

      // If the kind is gameCompleted but only some other payload member has been set, this case
      // still throws. A set payload of a different kind never stands in for the selected one.
      case FromEngineMessage.Tag.gameCompleted:{
          if (gameCompleted == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameCompleted.Size;
          break;
        }

      case FromEngineMessage.Tag.requestTimeTrialCountdown:{
          if (requestTimeTrialCountdown == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestTimeTrialCountdown.Size;
          break;
        }

      case FromEngineMessage.Tag.timeTrialIntermission:{
          if (timeTrialIntermission == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeTrialIntermission.Size;
          break;
        }

      case FromEngineMessage.Tag.updateGameScenarioListCallback:{
          if (updateGameScenarioListCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateGameScenarioListCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.updateGamePlaybackListCallback:{
          if (updateGamePlaybackListCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += updateGamePlaybackListCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.preGameStateUpdated:{
          if (preGameStateUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += preGameStateUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.timeLeftUpdated:{
          if (timeLeftUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeLeftUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.playerTakeover:{
          if (playerTakeover == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += playerTakeover.Size;
          break;
        }

      case FromEngineMessage.Tag.takeoverSlowMoDone:{
          if (takeoverSlowMoDone == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += takeoverSlowMoDone.Size;
          break;
        }

      // The three rageMode kinds each add their own payload. For example, a
      // rageModeKillCountUpdated payload that reports 2 bytes gives a total of 3.
      case FromEngineMessage.Tag.rageModeMeterUpdated:{
          if (rageModeMeterUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeMeterUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.rageModeItemControlUpdated:{
          if (rageModeItemControlUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeItemControlUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.rageModeKillCountUpdated:{
          if (rageModeKillCountUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeKillCountUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.lobbySyncAllPlayersReady:{
          if (lobbySyncAllPlayersReady == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += lobbySyncAllPlayersReady.Size;
          break;
        }

      case FromEngineMessage.Tag.lobbySyncCurrentPlayers:{
          if (lobbySyncCurrentPlayers == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += lobbySyncCurrentPlayers.Size;
          break;
        }

      case FromEngineMessage.Tag.underPowerZoneEffect:{
          if (underPowerZoneEffect == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += underPowerZoneEffect.Size;
          break;
        }

      case FromEngineMessage.Tag.setUIThrottle:{
          if (setUIThrottle == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += setUIThrottle.Size;
          break;
        }

      // If speedCurveGenerated reports a Size of 100, the result is 101. The cost of this getter
      // is one switch jump plus that payload's own Size read, however many cases the switch holds.
      case FromEngineMessage.Tag.speedCurveGenerated:{
          if (speedCurveGenerated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += speedCurveGenerated.Size;
          break;
        }

      case FromEngineMessage.Tag.keyboardTextUpdated:{
          if (keyboardTextUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += keyboardTextUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.keyboardSubmit:{
          if (keyboardSubmit == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += keyboardSubmit.Size;
          break;
        }

      case FromEngineMessage.Tag.questNoticesUpdated:{
          if (questNoticesUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += questNoticesUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.questRulesUpdated:{
          if (questRulesUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += questRulesUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.assetsUpdated:{
          if (assetsUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += assetsUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.downloadProgress:{
          if (downloadProgress == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += downloadProgress.Size;
          break;
        }

      // A message of kind ramsProjectCount whose payload reports 4 bytes is sized as 5.
      case FromEngineMessage.Tag.ramsProjectCount:{
          if (ramsProjectCount == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += ramsProjectCount.Size;
          break;
        }

      case FromEngineMessage.Tag.ramsProjectStatus:{
          if (ramsProjectStatus == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += ramsProjectStatus.Size;
          break;
        }

      case FromEngineMessage.Tag.sendAppMemoryUsage:{
          if (sendAppMemoryUsage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += sendAppMemoryUsage.Size;
          break;
        }

      case FromEngineMessage.Tag.missionsListUpdated:{
          if (missionsListUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += missionsListUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.profileUpdatedCallback:{
          if (profileUpdatedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += profileUpdatedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.avatarPaperDollUpdated:{
          if (avatarPaperDollUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += avatarPaperDollUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.itemsInventoryUpdated:{
          if (itemsInventoryUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += itemsInventoryUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.upgradesInventoryUpdated:{
          if (upgradesInventoryUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += upgradesInventoryUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleItemsUpdated:{
          if (vehicleItemsUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleItemsUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleUpgradesUpdated:{
          if (vehicleUpgradesUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleUpgradesUpdated.Size;
          break;
        }

      // Reading Size on a vehicleDataUpdated message whose payload is null raises the same
      // InvalidOperationException as every other case, so a caller can handle all kinds with one
      // catch.
      case FromEngineMessage.Tag.vehicleDataUpdated:{
          if (vehicleDataUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDataUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.commanderRewardsUpdatedCallback:{
          if (commanderRewardsUpdatedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += commanderRewardsUpdatedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.localPlayerCommanderStars:{
          if (localPlayerCommanderStars == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += localPlayerCommanderStars.Size;
          break;
        }

      case FromEngineMessage.Tag.looseLootUpdatedCallback:{
          if (looseLootUpdatedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += looseLootUpdatedCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.lootOpenedContentsCallback:{
          if (lootOpenedContentsCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += lootOpenedContentsCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.newItemsUpdated:{
          if (newItemsUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += newItemsUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.newUpgradesUpdated:{
          if (newUpgradesUpdated == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += newUpgradesUpdated.Size;
          break;
        }

      case FromEngineMessage.Tag.playerStats:{
          if (playerStats == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += playerStats.Size;
          break;
        }

      case FromEngineMessage.Tag.virtualRewardsReceivedCallback:{
          if (virtualRewardsReceivedCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += virtualRewardsReceivedCallback.Size;
          break;
        }

      // A requestProfileDataCompleted payload with a Size of 9 gives 10. A value that a nested
      // payload sums from its own members reaches this getter only as that one Size figure.
      case FromEngineMessage.Tag.requestProfileDataCompleted:{
          if (requestProfileDataCompleted == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestProfileDataCompleted.Size;
          break;
        }

      case FromEngineMessage.Tag.requestCampaignProfileDataCallback:{
          if (requestCampaignProfileDataCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestCampaignProfileDataCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.requestProfileCladCallback:{
          if (requestProfileCladCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestProfileCladCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.emotionServiceCompleteResponse:{
          if (emotionServiceCompleteResponse == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += emotionServiceCompleteResponse.Size;
          break;
        }

      case FromEngineMessage.Tag.gameLobbyUpdate:{
          if (gameLobbyUpdate == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameLobbyUpdate.Size;
          break;
        }

      case FromEngineMessage.Tag.gameServiceEvent:{
          if (gameServiceEvent == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameServiceEvent.Size;
          break;
        }

      case FromEngineMessage.Tag.skipScanAvailable:{
          if (skipScanAvailable == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += skipScanAvailable.Size;
          break;
        }

      case FromEngineMessage.Tag.vehicleSelectResponse:{
          if (vehicleSelectResponse == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleSelectResponse.Size;
          break;
        }

      // If featureToggles reports a Size of 16, the getter returns 17.
      case FromEngineMessage.Tag.featureToggles:{
          if (featureToggles == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += featureToggles.Size;
          break;
        }

      case FromEngineMessage.Tag.cyvavioLabDefinition:{
          if (cyvavioLabDefinition == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cyvavioLabDefinition.Size;
          break;
        }

      case FromEngineMessage.Tag.platformData:{
          if (platformData == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += platformData.Size;
          break;
        }

      case FromEngineMessage.Tag.currentShopItemsCallback:{
          if (currentShopItemsCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += currentShopItemsCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.buyItemCallback:{
          if (buyItemCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += buyItemCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.checkNewItemsCoinShopCallback:{
          if (checkNewItemsCoinShopCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += checkNewItemsCoinShopCallback.Size;
          break;
        }

      case FromEngineMessage.Tag.directedTaskDataSync:{
          if (directedTaskDataSync == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += directedTaskDataSync.Size;
          break;
        }

      case FromEngineMessage.Tag.onDirectedTaskComplete:{
          if (onDirectedTaskComplete == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onDirectedTaskComplete.Size;
          break;
        }

      case FromEngineMessage.Tag.onGetDirectedTaskMeta:{
          if (onGetDirectedTaskMeta == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onGetDirectedTaskMeta.Size;
          break;
        }

      case FromEngineMessage.Tag.onDirectedTaskGameEventsComplete:{
          if (onDirectedTaskGameEventsComplete == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onDirectedTaskGameEventsComplete.Size;
          break;
        }

      // A message of kind audioCallback with a payload Size of 7 returns 8.
      case FromEngineMessage.Tag.audioCallback:{
          if (audioCallback == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += audioCallback.Size;
          break;
        }

      // This is the last case. A kind added after it needs the same null check and addition.
      case FromEngineMessage.Tag.devThrottleUpdateMessage:{
          // This null test follows the same rule as every case above it, so the last kind can't be
          // sized while its payload is missing.
          if (devThrottleUpdateMessage == null) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // If devThrottleUpdateMessage reports a Size of 10, the result is 11. After this break,
          // control goes straight to the return, like every other case.
          size += devThrottleUpdateMessage.Size;
          break;
        }

      }
      // A kind with no case in the switch adds nothing, so the result stays at 1 and only the kind
      // byte is counted. Any new kind needs its own case here, or messages of that kind are sized
      // as if they carried no payload.
      return size;
    }
  }
}
}
}
}
