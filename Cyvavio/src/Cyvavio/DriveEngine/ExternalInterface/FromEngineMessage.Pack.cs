/*
 * Serializes a FromEngineMessage union as one byte for the active tag, followed by the bytes of
 * the single member that tag selects, written by that member's own Pack. Members other than the
 * selected one are never read. Each case refuses a null member by throwing
 * InvalidOperationException, but only after the tag byte is already on the writer. A tag with no
 * case produces the tag byte alone. No length field is written, so a reader must decode the body
 * from the tag alone.
 */
using System;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
public partial class FromEngineMessage {
  /// <summary>
  /// The caller supplies and owns the writer; this method neither flushes nor disposes it. Several
  /// messages can be packed back to back into one writer, and a reader separates them only by fully
  /// decoding each body.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    // The (byte) cast keeps the low eight bits of the tag's numeric value, so tags must lie in 0
    // to 255. For example, a tag numbered 7 is written as the single byte 0x07.
    writer.Write((byte)GetTag());
    // GetTag() is called again rather than cached, so the tag must not change between these two
    // lines. Otherwise the byte written and the body chosen could disagree.
    switch (GetTag()) {
      // Every case follows the same three steps: reject a null member, let that member write its
      // own bytes, then break. The order of cases does not affect the output, because the switch
      // jumps directly to the matching value.
      case Tag.Ping:
        // The check reads the property whose name matches the tag. If that member is null even
        // though the tag selects it, packing stops here with the tag byte already written.
        if(Ping == null) {
          // Every case throws the same exception type with the same text, so the error alone does
          // not say which tag failed; the caller's message object does.
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // Nothing precedes these bytes except the tag, so whatever Ping.Pack writes is the entire
        // body.
        Ping.Pack(writer);
        break;
      // Like each case, this one checks for null before calling Pack. A null member therefore
      // writes no partial body, only the tag byte that was already sent.
      case Tag.DeviceConnectedAck:
        if(DeviceConnectedAck == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        DeviceConnectedAck.Pack(writer);
        break;
      // The debug-console members that follow each have their own tag, so each carries its own
      // body layout even though their names are alike.
      case Tag.AllDebugConsoleVarAckMessage:
        if(AllDebugConsoleVarAckMessage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        AllDebugConsoleVarAckMessage.Pack(writer);
        break;
      case Tag.RunDebugConsoleFuncAckMessage:
        if(RunDebugConsoleFuncAckMessage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        RunDebugConsoleFuncAckMessage.Pack(writer);
        break;
      // The byte sent for a tag is its numeric value, not its position in this switch. Reordering
      // cases changes nothing on the wire, while renumbering Tag changes what every reader sees.
      case Tag.DebugConsoleVarAckMessage:
        if(DebugConsoleVarAckMessage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        DebugConsoleVarAckMessage.Pack(writer);
        break;
      // From here on, member names begin in lower case while the earlier ones do not. Each case
      // still reads the property named like its tag, so renaming one requires renaming both.
      case Tag.nameAvailabilityCallback:
        if(nameAvailabilityCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        nameAvailabilityCallback.Pack(writer);
        break;
      case Tag.accountCreatedCallback:
        if(accountCreatedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        accountCreatedCallback.Pack(writer);
        break;
      case Tag.accountLoginCallback:
        if(accountLoginCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        accountLoginCallback.Pack(writer);
        break;
      case Tag.accountUpdatedCallback:
        if(accountUpdatedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        accountUpdatedCallback.Pack(writer);
        break;
      case Tag.accountLogoutCallback:
        if(accountLogoutCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        accountLogoutCallback.Pack(writer);
        break;
      // Any exception thrown inside a member's own Pack propagates unchanged. Bytes the member
      // wrote before failing stay on the writer after the tag byte.
      case Tag.savedDriversCallback:
        if(savedDriversCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        savedDriversCallback.Pack(writer);
        break;
      case Tag.nameSuggestionsCallback:
        if(nameSuggestionsCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        nameSuggestionsCallback.Pack(writer);
        break;
      case Tag.accountPatchedCallback:
        if(accountPatchedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        accountPatchedCallback.Pack(writer);
        break;
      case Tag.forgotPasswordCallback:
        if(forgotPasswordCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        forgotPasswordCallback.Pack(writer);
        break;
      // Each Tag value a sender uses needs a case here. With no default branch, a missing case
      // emits the tag byte with no body and raises no error.
      case Tag.storeUpdated:
        if(storeUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        storeUpdated.Pack(writer);
        break;
      case Tag.cartUpdated:
        if(cartUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        cartUpdated.Pack(writer);
        break;
      case Tag.emailCartCallback:
        if(emailCartCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        emailCartCallback.Pack(writer);
        break;
      // Throwing instead of just breaking means a null member surfaces to the caller as an
      // exception, rather than producing a message that silently carries only its tag.
      case Tag.testDeepLinkReceived:
        if(testDeepLinkReceived == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        testDeepLinkReceived.Pack(writer);
        break;
      case Tag.fetchCartUrlCallback:
        if(fetchCartUrlCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        fetchCartUrlCallback.Pack(writer);
        break;
      case Tag.funnelIdUpdated:
        if(funnelIdUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        funnelIdUpdated.Pack(writer);
        break;
      case Tag.paymentCapabilitiesCallback:
        if(paymentCapabilitiesCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        paymentCapabilitiesCallback.Pack(writer);
        break;
      // The message length is one byte more than this member writes. For example, a 40-byte body
      // gives a 41-byte message.
      case Tag.applePayCompletedCallback:
        if(applePayCompletedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        applePayCompletedCallback.Pack(writer);
        break;
      case Tag.virtualRewardsForSkuCallback:
        if(virtualRewardsForSkuCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        virtualRewardsForSkuCallback.Pack(writer);
        break;
      case Tag.didUserMakePurchaseCallback:
        if(didUserMakePurchaseCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        didUserMakePurchaseCallback.Pack(writer);
        break;
      // The null rule applies only at this level. Any arrays or nested messages inside the member
      // are checked, if at all, by that member's own Pack.
      case Tag.virtualRewardsAlreadyRedeemedCallback:
        if(virtualRewardsAlreadyRedeemedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        virtualRewardsAlreadyRedeemedCallback.Pack(writer);
        break;
      case Tag.updateCommanderInfoCallback:
        if(updateCommanderInfoCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateCommanderInfoCallback.Pack(writer);
        break;
      case Tag.updateAchievementsCallback:
        if(updateAchievementsCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateAchievementsCallback.Pack(writer);
        break;
      // break ends the case right after Pack, so exactly one member body follows the tag in every
      // message.
      case Tag.updateGameItems:
        if(updateGameItems == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateGameItems.Pack(writer);
        break;
      case Tag.updateGameUpgrades:
        if(updateGameUpgrades == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateGameUpgrades.Pack(writer);
        break;
      case Tag.updateLootDrops:
        if(updateLootDrops == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateLootDrops.Pack(writer);
        break;
      case Tag.updateMedals:
        if(updateMedals == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateMedals.Pack(writer);
        break;
      case Tag.updateAvatarMetaData:
        if(updateAvatarMetaData == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateAvatarMetaData.Pack(writer);
        break;
      case Tag.updateGameTypes:
        if(updateGameTypes == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateGameTypes.Pack(writer);
        break;
      case Tag.updateVehicleTypes:
        if(updateVehicleTypes == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateVehicleTypes.Pack(writer);
        break;
      case Tag.updateMapFileList:
        if(updateMapFileList == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateMapFileList.Pack(writer);
        break;
      // This method changes no state of the message. Packing the same unchanged instance twice
      // calls the same member Pack twice.
      case Tag.newPlayerData:
        if(newPlayerData == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        newPlayerData.Pack(writer);
        break;
      case Tag.playerDataUpdated:
        if(playerDataUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        playerDataUpdated.Pack(writer);
        break;
      case Tag.clientIdUpdated:
        if(clientIdUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        clientIdUpdated.Pack(writer);
        break;
      case Tag.playerConnectionStateChanged:
        if(playerConnectionStateChanged == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        playerConnectionStateChanged.Pack(writer);
        break;
      case Tag.playerAvatarChanged:
        if(playerAvatarChanged == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        playerAvatarChanged.Pack(writer);
        break;
      case Tag.vehicleLoadout:
        if(vehicleLoadout == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleLoadout.Pack(writer);
        break;
      // The member's body follows the tag byte directly, with nothing separating it from whatever
      // the caller writes next on the same writer.
      case Tag.bsMessage:
        if(bsMessage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        bsMessage.Pack(writer);
        break;
      // The member's Pack receives the same writer, so its bytes land in the same stream
      // immediately after the tag byte.
      case Tag.energyUpdated:
        if(energyUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        energyUpdated.Pack(writer);
        break;
      case Tag.energySlicesValuesUpdate:
        if(energySlicesValuesUpdate == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        energySlicesValuesUpdate.Pack(writer);
        break;
      case Tag.vehicleDisabled:
        if(vehicleDisabled == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleDisabled.Pack(writer);
        break;
      case Tag.itemListUpdated:
        if(itemListUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        itemListUpdated.Pack(writer);
        break;
      case Tag.itemUpdated:
        if(itemUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        itemUpdated.Pack(writer);
        break;
      case Tag.switchItemBay:
        if(switchItemBay == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        switchItemBay.Pack(writer);
        break;
      case Tag.bayUpdated:
        if(bayUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        bayUpdated.Pack(writer);
        break;
      // As with every member, its bytes are whatever its own Pack emits. Changing that type's
      // fields changes this tag's body for every reader.
      case Tag.gamepadUpdated:
        if(gamepadUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gamepadUpdated.Pack(writer);
        break;
      case Tag.throttleEnabled:
        if(throttleEnabled == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        throttleEnabled.Pack(writer);
        break;
      case Tag.throttleUpdated:
        if(throttleUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        throttleUpdated.Pack(writer);
        break;
      case Tag.gameEndStateUpdated:
        if(gameEndStateUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameEndStateUpdated.Pack(writer);
        break;
      case Tag.vehicleDelocalized:
        if(vehicleDelocalized == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleDelocalized.Pack(writer);
        break;
      case Tag.vehicleBatteryLow:
        if(vehicleBatteryLow == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleBatteryLow.Pack(writer);
        break;
      // The null check runs whatever size the member has, so even a member whose Pack writes no
      // bytes must still be set.
      case Tag.gamePaused:
        if(gamePaused == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gamePaused.Pack(writer);
        break;
      case Tag.gameResumed:
        if(gameResumed == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameResumed.Pack(writer);
        break;
      case Tag.gameExited:
        if(gameExited == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameExited.Pack(writer);
        break;
      case Tag.promptUserStartGameTriggered:
        if(promptUserStartGameTriggered == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        promptUserStartGameTriggered.Pack(writer);
        break;
      // The score-update cases that follow each carry their own tag, so a reader chooses the body
      // layout by tag alone and never inspects the body to tell them apart.
      case Tag.battleScoreUpdated:
        if(battleScoreUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        battleScoreUpdated.Pack(writer);
        break;
      case Tag.raceScoreUpdated:
        if(raceScoreUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        raceScoreUpdated.Pack(writer);
        break;
      case Tag.tagScoreUpdated:
        if(tagScoreUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        tagScoreUpdated.Pack(writer);
        break;
      case Tag.timeTrialScoreUpdated:
        if(timeTrialScoreUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        timeTrialScoreUpdated.Pack(writer);
        break;
      // Only the member selected by GetTag() is consulted. Other members that happen to hold
      // values are left out of the output entirely.
      case Tag.rankUpdated:
        if(rankUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        rankUpdated.Pack(writer);
        break;
      case Tag.goalCompleted:
        if(goalCompleted == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        goalCompleted.Pack(writer);
        break;
      case Tag.cutsceneEventStart:
        if(cutsceneEventStart == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        cutsceneEventStart.Pack(writer);
        break;
      case Tag.cutsceneEventEnd:
        if(cutsceneEventEnd == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        cutsceneEventEnd.Pack(writer);
        break;
      case Tag.crashCoursePhaseSuccess:
        if(crashCoursePhaseSuccess == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        crashCoursePhaseSuccess.Pack(writer);
        break;
      case Tag.crashCourseReminder:
        if(crashCourseReminder == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        crashCourseReminder.Pack(writer);
        break;
      // If packing fails here, the writer already holds the tag byte. A caller that retries into
      // the same writer will therefore have that byte in front of the new message.
      case Tag.rumble:
        if(rumble == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        rumble.Pack(writer);
        break;
      // This case follows the same null check, Pack and break sequence as every other, so adding a
      // tag means copying this pattern with the new member's name.
      case Tag.vehicleOnTrack:
        if(vehicleOnTrack == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleOnTrack.Pack(writer);
        break;
      case Tag.trackDetectionComplete:
        if(trackDetectionComplete == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        trackDetectionComplete.Pack(writer);
        break;
      case Tag.trackDiscoveryError:
        if(trackDiscoveryError == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        trackDiscoveryError.Pack(writer);
        break;
      case Tag.vehicleLineupComplete:
        if(vehicleLineupComplete == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleLineupComplete.Pack(writer);
        break;
      // The body is written with no alignment or padding, so the next message starts immediately
      // after this member's last byte.
      case Tag.proceedToGameCountdown:
        if(proceedToGameCountdown == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        proceedToGameCountdown.Pack(writer);
        break;
      case Tag.gameCompleted:
        if(gameCompleted == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameCompleted.Pack(writer);
        break;
      case Tag.requestTimeTrialCountdown:
        if(requestTimeTrialCountdown == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        requestTimeTrialCountdown.Pack(writer);
        break;
      case Tag.timeTrialIntermission:
        if(timeTrialIntermission == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        timeTrialIntermission.Pack(writer);
        break;
      // Whatever the member's layout, this method adds only the single leading tag byte to it.
      case Tag.updateGameScenarioListCallback:
        if(updateGameScenarioListCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateGameScenarioListCallback.Pack(writer);
        break;
      case Tag.updateGamePlaybackListCallback:
        if(updateGamePlaybackListCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        updateGamePlaybackListCallback.Pack(writer);
        break;
      case Tag.preGameStateUpdated:
        if(preGameStateUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        preGameStateUpdated.Pack(writer);
        break;
      case Tag.timeLeftUpdated:
        if(timeLeftUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        timeLeftUpdated.Pack(writer);
        break;
      // A member that is set but belongs to a tag other than the active one is never checked, so
      // it cannot trigger this exception.
      case Tag.playerTakeover:
        if(playerTakeover == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        playerTakeover.Pack(writer);
        break;
      case Tag.takeoverSlowMoDone:
        if(takeoverSlowMoDone == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        takeoverSlowMoDone.Pack(writer);
        break;
      case Tag.rageModeMeterUpdated:
        if(rageModeMeterUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        rageModeMeterUpdated.Pack(writer);
        break;
      case Tag.rageModeItemControlUpdated:
        if(rageModeItemControlUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        rageModeItemControlUpdated.Pack(writer);
        break;
      case Tag.rageModeKillCountUpdated:
        if(rageModeKillCountUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        rageModeKillCountUpdated.Pack(writer);
        break;
      // The same null check guards each case, so an inconsistent message fails before any of its
      // body is written, whichever tag it carries.
      case Tag.lobbySyncAllPlayersReady:
        if(lobbySyncAllPlayersReady == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        lobbySyncAllPlayersReady.Pack(writer);
        break;
      case Tag.lobbySyncCurrentPlayers:
        if(lobbySyncCurrentPlayers == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        lobbySyncCurrentPlayers.Pack(writer);
        break;
      case Tag.underPowerZoneEffect:
        if(underPowerZoneEffect == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        underPowerZoneEffect.Pack(writer);
        break;
      case Tag.setUIThrottle:
        if(setUIThrottle == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        setUIThrottle.Pack(writer);
        break;
      case Tag.speedCurveGenerated:
        if(speedCurveGenerated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        speedCurveGenerated.Pack(writer);
        break;
      // The tag byte cannot be withdrawn once written, so a failure anywhere in this case leaves a
      // stream that begins a message it does not finish.
      case Tag.keyboardTextUpdated:
        if(keyboardTextUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        keyboardTextUpdated.Pack(writer);
        break;
      case Tag.keyboardSubmit:
        if(keyboardSubmit == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        keyboardSubmit.Pack(writer);
        break;
      case Tag.questNoticesUpdated:
        if(questNoticesUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        questNoticesUpdated.Pack(writer);
        break;
      case Tag.questRulesUpdated:
        if(questRulesUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        questRulesUpdated.Pack(writer);
        break;
      // As for every case, the full message is the tag byte followed by this member's output. For
      // example, a 3-byte body gives 4 bytes in total.
      case Tag.assetsUpdated:
        if(assetsUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        assetsUpdated.Pack(writer);
        break;
      case Tag.downloadProgress:
        if(downloadProgress == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        downloadProgress.Pack(writer);
        break;
      case Tag.ramsProjectCount:
        if(ramsProjectCount == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        ramsProjectCount.Pack(writer);
        break;
      case Tag.ramsProjectStatus:
        if(ramsProjectStatus == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        ramsProjectStatus.Pack(writer);
        break;
      case Tag.sendAppMemoryUsage:
        if(sendAppMemoryUsage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        sendAppMemoryUsage.Pack(writer);
        break;
      case Tag.missionsListUpdated:
        if(missionsListUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        missionsListUpdated.Pack(writer);
        break;
      case Tag.profileUpdatedCallback:
        if(profileUpdatedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        profileUpdatedCallback.Pack(writer);
        break;
      case Tag.avatarPaperDollUpdated:
        if(avatarPaperDollUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        avatarPaperDollUpdated.Pack(writer);
        break;
      // The inventory and vehicle members that follow each have their own tag, so their bodies may
      // differ in layout even where their contents overlap.
      case Tag.itemsInventoryUpdated:
        if(itemsInventoryUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        itemsInventoryUpdated.Pack(writer);
        break;
      case Tag.upgradesInventoryUpdated:
        if(upgradesInventoryUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        upgradesInventoryUpdated.Pack(writer);
        break;
      case Tag.vehicleItemsUpdated:
        if(vehicleItemsUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleItemsUpdated.Pack(writer);
        break;
      case Tag.vehicleUpgradesUpdated:
        if(vehicleUpgradesUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleUpgradesUpdated.Pack(writer);
        break;
      case Tag.vehicleDataUpdated:
        if(vehicleDataUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleDataUpdated.Pack(writer);
        break;
      case Tag.commanderRewardsUpdatedCallback:
        if(commanderRewardsUpdatedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        commanderRewardsUpdatedCallback.Pack(writer);
        break;
      // No count or length is added before this member, so any variable-length data inside it must
      // encode its own sizes.
      case Tag.localPlayerCommanderStars:
        if(localPlayerCommanderStars == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        localPlayerCommanderStars.Pack(writer);
        break;
      case Tag.looseLootUpdatedCallback:
        if(looseLootUpdatedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        looseLootUpdatedCallback.Pack(writer);
        break;
      case Tag.lootOpenedContentsCallback:
        if(lootOpenedContentsCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        lootOpenedContentsCallback.Pack(writer);
        break;
      case Tag.newItemsUpdated:
        if(newItemsUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        newItemsUpdated.Pack(writer);
        break;
      case Tag.newUpgradesUpdated:
        if(newUpgradesUpdated == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        newUpgradesUpdated.Pack(writer);
        break;
      case Tag.playerStats:
        if(playerStats == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        playerStats.Pack(writer);
        break;
      // Nothing is cached between calls; each Pack re-reads the tag and the current member, so
      // changes made between calls appear in the next output.
      case Tag.virtualRewardsReceivedCallback:
        if(virtualRewardsReceivedCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        virtualRewardsReceivedCallback.Pack(writer);
        break;
      case Tag.requestProfileDataCompleted:
        if(requestProfileDataCompleted == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        requestProfileDataCompleted.Pack(writer);
        break;
      case Tag.requestCampaignProfileDataCallback:
        if(requestCampaignProfileDataCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        requestCampaignProfileDataCallback.Pack(writer);
        break;
      case Tag.requestProfileCladCallback:
        if(requestProfileCladCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        requestProfileCladCallback.Pack(writer);
        break;
      // The sequence of null check, Pack and break is identical here, so a member left null by
      // mistake fails with the same exception as any other.
      case Tag.emotionServiceCompleteResponse:
        if(emotionServiceCompleteResponse == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        emotionServiceCompleteResponse.Pack(writer);
        break;
      case Tag.gameLobbyUpdate:
        if(gameLobbyUpdate == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameLobbyUpdate.Pack(writer);
        break;
      case Tag.gameServiceEvent:
        if(gameServiceEvent == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        gameServiceEvent.Pack(writer);
        break;
      case Tag.skipScanAvailable:
        if(skipScanAvailable == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        skipScanAvailable.Pack(writer);
        break;
      case Tag.vehicleSelectResponse:
        if(vehicleSelectResponse == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        vehicleSelectResponse.Pack(writer);
        break;
      case Tag.featureToggles:
        if(featureToggles == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        featureToggles.Pack(writer);
        break;
      // The output depends only on the tag and this member. Two messages with the same tag and
      // equal member bytes therefore pack identically.
      case Tag.cyvavioLabDefinition:
        if(cyvavioLabDefinition == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        cyvavioLabDefinition.Pack(writer);
        break;
      case Tag.platformData:
        if(platformData == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        platformData.Pack(writer);
        break;
      case Tag.currentShopItemsCallback:
        if(currentShopItemsCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        currentShopItemsCallback.Pack(writer);
        break;
      case Tag.buyItemCallback:
        if(buyItemCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        buyItemCallback.Pack(writer);
        break;
      case Tag.checkNewItemsCoinShopCallback:
        if(checkNewItemsCoinShopCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        checkNewItemsCoinShopCallback.Pack(writer);
        break;
      // The directed-task members that follow each have their own tag, so a reader handles each
      // body by tag and never by inspecting its content.
      case Tag.directedTaskDataSync:
        if(directedTaskDataSync == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        directedTaskDataSync.Pack(writer);
        break;
      case Tag.onDirectedTaskComplete:
        if(onDirectedTaskComplete == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        onDirectedTaskComplete.Pack(writer);
        break;
      case Tag.onGetDirectedTaskMeta:
        if(onGetDirectedTaskMeta == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        onGetDirectedTaskMeta.Pack(writer);
        break;
      case Tag.onDirectedTaskGameEventsComplete:
        if(onDirectedTaskGameEventsComplete == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        onDirectedTaskGameEventsComplete.Pack(writer);
        break;
      // The tag byte comes first and this member's bytes follow, so a reader receiving this tag
      // must read exactly what this member's Pack wrote.
      case Tag.audioCallback:
        if(audioCallback == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        audioCallback.Pack(writer);
        break;
      // This is the last case; any tag not listed above leaves the switch having written only its
      // tag byte.
      case Tag.devThrottleUpdateMessage:
        if(devThrottleUpdateMessage == null) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        devThrottleUpdateMessage.Pack(writer);
        // Control leaves the switch here. A tag that matched no case ends the message after its
        // single byte, without any exception.
        break;
    }
  }
}
}
