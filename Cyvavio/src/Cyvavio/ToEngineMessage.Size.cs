/*
 * Computes how many bytes a ToEngineMessage takes when serialized: one tag byte plus the Size of
 * the one member that GetTag() selects. The getter reads the tag once, jumps to the matching case,
 * confirms that member is non-null and adds the member's own Size, so the answer depends on each
 * member type measuring itself. Nothing is cached, so every read repeats the lookup and the
 * member's own Size work. Before Size is read, the tag must be set and the member that tag names
 * must hold a value, or the read throws instead of returning a number.
 */
using System;
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      
    public partial class ToEngineMessage {
    /// <summary>
    /// Serialized length in bytes of this message: one byte for the tag plus the size of the single
    /// member the tag selects. For example, if the selected member reports a Size of 4, this
    /// returns 5. Only the member matching GetTag() is counted, so a value left in any other member
    /// adds nothing.
    /// </summary>
    public System.Int32 Size {
      // The getter is the whole property: there is no setter and no backing field, so the value
      // changes only when the tag or the selected member changes. Two reads with a change to the
      // selected member between them can return different totals, for example 9 and then 13 if
      // that member grows from 8 to 12 bytes.
      get {
        // Starts at 1 to cover the tag byte, which is always written ahead of the member, even for
        // a member that adds no bytes of its own.
        System.Int32 i = 1;
        // No default branch: a tag that matches none of these cases skips every member and leaves
        // the total at 1, the tag byte alone. A new tag value therefore needs its own case here,
        // or its payload will not be counted.
        switch (GetTag()) {
          // Every case follows the same pattern: check the selected member for null, then add its
          // Size. Keep that order, because reading Size on a null member would throw
          // NullReferenceException instead of the clearer error below.
          case ToEngineMessage.Tag.Ping: {
            // The member chosen by the tag must be set. A null here means the message cannot be
            // measured, so it throws rather than report a size that leaves out the payload.
            if (this.Ping == null) {
              // Every case throws the same InvalidOperationException text. The message does not
              // name the tag, so a caller has to check GetTag() to find which member was missing.
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Adds the member's own Size, so each command type decides how many bytes it takes.
            // Nested values add their bytes the same way.
            i += this.Ping.Size;
            // The break ends the case after one member is counted. This keeps the total at the tag
            // byte plus exactly one payload.
            break;
          }
          // Worked case: with the tag set to GetAllDebugConsoleVarMessage and that member
          // reporting Size 0, the getter returns 1. An unmatched tag also gives 1, so a result of
          // 1 alone does not show which path was taken.
          case ToEngineMessage.Tag.GetAllDebugConsoleVarMessage: {
            // Only the reference is compared with null. A member object that exists but carries no
            // data passes this check and adds whatever its own Size reports, even zero.
            if (this.GetAllDebugConsoleVarMessage == null) {
              // The throw comes before the addition, so i is never handed back half-built; the
              // caller gets the exception and no size at all.
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // This is plain Int32 addition. In C#'s default unchecked context, a member Size of
            // Int32.MaxValue would turn 1 + 2147483647 into -2147483648 rather than raise an
            // error, unless the build turns on overflow checking.
            i += this.GetAllDebugConsoleVarMessage.Size;
            // C# does not let one case section run on into the next, so each section must end in
            // this break or in the throw. Removing the break would not make the switch count two
            // members; the code would no longer compile.
            break;
          }
          // Where a case sits in the switch does not affect the result. SetDebugConsoleVarMessage
          // is counted only when GetTag() equals its label, wherever that label is placed.
          case ToEngineMessage.Tag.SetDebugConsoleVarMessage: {
            if (this.SetDebugConsoleVarMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: a SetDebugConsoleVarMessage whose Size is 20 makes the getter return 21.
            i += this.SetDebugConsoleVarMessage.Size;
            break;
          }
          // The number of bytes RunDebugConsoleFuncMessage takes comes entirely from that member's
          // Size, so a change to its contents changes this total without any edit to the switch.
          case ToEngineMessage.Tag.RunDebugConsoleFuncMessage: {
            if (this.RunDebugConsoleFuncMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.RunDebugConsoleFuncMessage.Size;
            break;
          }
          // Case labels must be distinct constants. The compiler rejects two labels with the same
          // value, so no tag can reach more than one case.
          case ToEngineMessage.Tag.GetDebugConsoleVarMessage: {
            if (this.GetDebugConsoleVarMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: GetDebugConsoleVarMessage with Size 3 gives a total of 4.
            i += this.GetDebugConsoleVarMessage.Size;
            break;
          }
          // From this label on, tag names start with a lower-case letter. In each case the label,
          // the null check and the Size read must name the same member; pairing a label with a
          // different field would measure the wrong payload.
          case ToEngineMessage.Tag.requestNotificationPrompt: {
            if (this.requestNotificationPrompt == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // If requestNotificationPrompt measures 0 bytes, the message is a lone tag byte, 1 in
            // total.
            i += this.requestNotificationPrompt.Size;
            break;
          }
          // The member name is used as it stands. It follows the same null check and size rule as
          // every other case.
          case ToEngineMessage.Tag.bsMessage: {
            // An empty bsMessage that is still non-null passes; only a null reference stops the
            // count.
            if (this.bsMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.bsMessage.Size;
            break;
          }
          // createLocalGame, createHostGame and createClientGame each have their own tag and
          // member. Setting createLocalGame does not satisfy a message tagged createHostGame,
          // because that case checks only createHostGame and throws when it is null.
          case ToEngineMessage.Tag.createLocalGame: {
            if (this.createLocalGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: a createLocalGame of 6 bytes gives 7.
            i += this.createLocalGame.Size;
            break;
          }
          case ToEngineMessage.Tag.createHostGame: {
            if (this.createHostGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.createHostGame.Size;
            break;
          }
          // On this path the other members are neither measured nor null-checked, so they may stay
          // null while the tag is createClientGame.
          case ToEngineMessage.Tag.createClientGame: {
            if (this.createClientGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.createClientGame.Size;
            break;
          }
          // A message tagged clearAllLobbies throws here until clearAllLobbies is assigned, even
          // if that member would add no bytes, because the check looks at the reference and not at
          // its size.
          case ToEngineMessage.Tag.clearAllLobbies: {
            if (this.clearAllLobbies == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.clearAllLobbies.Size;
            break;
          }
          // For setRoadMapFileName the member's Size is added as it stands: a member reporting 15
          // gives 16.
          case ToEngineMessage.Tag.setRoadMapFileName: {
            if (this.setRoadMapFileName == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setRoadMapFileName.Size;
            break;
          }
          case ToEngineMessage.Tag.selectGameType: {
            if (this.selectGameType == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.selectGameType.Size;
            break;
          }
          // setPrototypeVehicleLineupEnabled, setIsTutorial, setPowerZonesActive and
          // setSupportItemsEnabled each keep separate members, and the tag alone decides which one
          // is checked and measured.
          case ToEngineMessage.Tag.setPrototypeVehicleLineupEnabled: {
            if (this.setPrototypeVehicleLineupEnabled == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setPrototypeVehicleLineupEnabled.Size;
            break;
          }
          // Example: a setIsTutorial member of 1 byte makes the message 2 bytes long.
          case ToEngineMessage.Tag.setIsTutorial: {
            if (this.setIsTutorial == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setIsTutorial.Size;
            break;
          }
          case ToEngineMessage.Tag.setPowerZonesActive: {
            if (this.setPowerZonesActive == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setPowerZonesActive.Size;
            break;
          }
          case ToEngineMessage.Tag.setSupportItemsEnabled: {
            if (this.setSupportItemsEnabled == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setSupportItemsEnabled.Size;
            break;
          }
          // When vehicleSelectRequest reports Size 10, i goes from 1 to 11 here, and 11 is
          // returned after the break.
          case ToEngineMessage.Tag.vehicleSelectRequest: {
            if (this.vehicleSelectRequest == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.vehicleSelectRequest.Size;
            break;
          }
          // The three connectVehicleFor tags are separate cases. A message tagged
          // connectVehicleForSlot with only connectVehicleForPlayer set throws in the
          // connectVehicleForSlot case.
          case ToEngineMessage.Tag.connectVehicleForLocalPlayer: {
            if (this.connectVehicleForLocalPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.connectVehicleForLocalPlayer.Size;
            break;
          }
          case ToEngineMessage.Tag.connectVehicleForPlayer: {
            if (this.connectVehicleForPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.connectVehicleForPlayer.Size;
            break;
          }
          case ToEngineMessage.Tag.connectVehicleForSlot: {
            if (this.connectVehicleForSlot == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.connectVehicleForSlot.Size;
            break;
          }
          // The disconnect tags mirror the connect tags with members of their own, and each needs
          // its member set before Size can be read.
          case ToEngineMessage.Tag.disconnectVehicleForLocalPlayer: {
            if (this.disconnectVehicleForLocalPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.disconnectVehicleForLocalPlayer.Size;
            break;
          }
          case ToEngineMessage.Tag.disconnectVehicleForPlayer: {
            if (this.disconnectVehicleForPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.disconnectVehicleForPlayer.Size;
            break;
          }
          case ToEngineMessage.Tag.disconnectVehicleForSlot: {
            if (this.disconnectVehicleForSlot == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.disconnectVehicleForSlot.Size;
            break;
          }
          // toggleTeamSelectionEnabled, enableTeams and disableTeams are three tags with three
          // members, and each member is measured only while its tag is the current one.
          case ToEngineMessage.Tag.toggleTeamSelectionEnabled: {
            if (this.toggleTeamSelectionEnabled == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.toggleTeamSelectionEnabled.Size;
            break;
          }
          // Setting enableTeams on a message tagged disableTeams does not help: the disableTeams
          // case checks only disableTeams and throws if it is null.
          case ToEngineMessage.Tag.enableTeams: {
            if (this.enableTeams == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.enableTeams.Size;
            break;
          }
          case ToEngineMessage.Tag.disableTeams: {
            if (this.disableTeams == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.disableTeams.Size;
            break;
          }
          // Example: changePlayerTeamAssignment with Size 5 returns 6.
          case ToEngineMessage.Tag.changePlayerTeamAssignment: {
            if (this.changePlayerTeamAssignment == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.changePlayerTeamAssignment.Size;
            break;
          }
          case ToEngineMessage.Tag.movePlayerToNextTeam: {
            if (this.movePlayerToNextTeam == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.movePlayerToNextTeam.Size;
            break;
          }
          // The AI tags addAI, setAI, setSlotAI, removeAI, removeSlotAI and removeAllAI each
          // select their own member, and that member must be set while its tag is current.
          case ToEngineMessage.Tag.addAI: {
            if (this.addAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addAI.Size;
            break;
          }
          case ToEngineMessage.Tag.setAI: {
            if (this.setAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setAI.Size;
            break;
          }
          case ToEngineMessage.Tag.setSlotAI: {
            if (this.setSlotAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setSlotAI.Size;
            break;
          }
          // Example: removeAI of 4 bytes gives a total of 5.
          case ToEngineMessage.Tag.removeAI: {
            if (this.removeAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeAI.Size;
            break;
          }
          case ToEngineMessage.Tag.removeSlotAI: {
            if (this.removeSlotAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeSlotAI.Size;
            break;
          }
          // removeAllAI is measured by its own Size even when that Size is 0; the result is then
          // 1.
          case ToEngineMessage.Tag.removeAllAI: {
            if (this.removeAllAI == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeAllAI.Size;
            break;
          }
          // setHostState and setClientState are separate cases, and only the one named by the tag
          // is read.
          case ToEngineMessage.Tag.setHostState: {
            if (this.setHostState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setHostState.Size;
            break;
          }
          case ToEngineMessage.Tag.setClientState: {
            if (this.setClientState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setClientState.Size;
            break;
          }
          case ToEngineMessage.Tag.setLootInsteadOfCoins: {
            if (this.setLootInsteadOfCoins == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setLootInsteadOfCoins.Size;
            break;
          }
          case ToEngineMessage.Tag.setGameLobbyType: {
            if (this.setGameLobbyType == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setGameLobbyType.Size;
            break;
          }
          case ToEngineMessage.Tag.setMutatorState: {
            if (this.setMutatorState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setMutatorState.Size;
            break;
          }
          // paradeConfig counts as a single member: if its Size is 30, the total is 31.
          case ToEngineMessage.Tag.paradeConfig: {
            if (this.paradeConfig == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.paradeConfig.Size;
            break;
          }
          case ToEngineMessage.Tag.requestLobbyUpdate: {
            if (this.requestLobbyUpdate == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestLobbyUpdate.Size;
            break;
          }
          case ToEngineMessage.Tag.backToLobby: {
            if (this.backToLobby == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.backToLobby.Size;
            break;
          }
          case ToEngineMessage.Tag.readyForGameStart: {
            if (this.readyForGameStart == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.readyForGameStart.Size;
            break;
          }
          // Example: a startGame of 2 bytes gives a total of 3, whatever backToLobby,
          // readyForGameStart or stopGame hold.
          case ToEngineMessage.Tag.startGame: {
            if (this.startGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.startGame.Size;
            break;
          }
          case ToEngineMessage.Tag.stopGame: {
            if (this.stopGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.stopGame.Size;
            break;
          }
          case ToEngineMessage.Tag.rematch: {
            if (this.rematch == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.rematch.Size;
            break;
          }
          // Example: resetGame with Size 0 returns 1, the same as a tag that matches no case.
          case ToEngineMessage.Tag.resetGame: {
            if (this.resetGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.resetGame.Size;
            break;
          }
          case ToEngineMessage.Tag.skipScanRequest: {
            if (this.skipScanRequest == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.skipScanRequest.Size;
            break;
          }
          case ToEngineMessage.Tag.invalidatePreviousTrack: {
            if (this.invalidatePreviousTrack == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.invalidatePreviousTrack.Size;
            break;
          }
          case ToEngineMessage.Tag.requestScenarioList: {
            if (this.requestScenarioList == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestScenarioList.Size;
            break;
          }
          // loadScenario, saveScenario and deleteScenario each have their own member; a message
          // tagged saveScenario never reads loadScenario.
          case ToEngineMessage.Tag.loadScenario: {
            if (this.loadScenario == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.loadScenario.Size;
            break;
          }
          case ToEngineMessage.Tag.saveScenario: {
            if (this.saveScenario == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.saveScenario.Size;
            break;
          }
          case ToEngineMessage.Tag.deleteScenario: {
            if (this.deleteScenario == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.deleteScenario.Size;
            break;
          }
          case ToEngineMessage.Tag.startPlaybackGame: {
            if (this.startPlaybackGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.startPlaybackGame.Size;
            break;
          }
          // startScanningForGuests and stopScanningForGuests are measured separately: a
          // stopScanningForGuests of 3 bytes gives 4.
          case ToEngineMessage.Tag.startScanningForGuests: {
            if (this.startScanningForGuests == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.startScanningForGuests.Size;
            break;
          }
          case ToEngineMessage.Tag.stopScanningForGuests: {
            if (this.stopScanningForGuests == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.stopScanningForGuests.Size;
            break;
          }
          // Example: requestConnectToPlayer reporting 12 bytes gives 13.
          case ToEngineMessage.Tag.requestConnectToPlayer: {
            if (this.requestConnectToPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestConnectToPlayer.Size;
            break;
          }
          // The member name is spelled as declared, and the case must use that same name to reach
          // the field.
          case ToEngineMessage.Tag.requestDistconnectFromPlayer: {
            if (this.requestDistconnectFromPlayer == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: a Size of 7 here gives a total of 8.
            i += this.requestDistconnectFromPlayer.Size;
            break;
          }
          // From checkName on, each case still adds exactly one member; the account tags follow
          // the same path through the getter as every earlier case.
          case ToEngineMessage.Tag.checkName: {
            if (this.checkName == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.checkName.Size;
            break;
          }
          // Example: createAccount with Size 40 returns 41; the getter takes whatever
          // createAccount reports as it is.
          case ToEngineMessage.Tag.createAccount: {
            if (this.createAccount == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.createAccount.Size;
            break;
          }
          case ToEngineMessage.Tag.updateAccount: {
            if (this.updateAccount == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.updateAccount.Size;
            break;
          }
          case ToEngineMessage.Tag.setDateOfBirth: {
            if (this.setDateOfBirth == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setDateOfBirth.Size;
            break;
          }
          case ToEngineMessage.Tag.forgotPassword: {
            if (this.forgotPassword == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.forgotPassword.Size;
            break;
          }
          case ToEngineMessage.Tag.getSavedDrivers: {
            if (this.getSavedDrivers == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.getSavedDrivers.Size;
            break;
          }
          case ToEngineMessage.Tag.loginWithUserId: {
            if (this.loginWithUserId == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.loginWithUserId.Size;
            break;
          }
          // loginWithUsernamePassword is measured, not inspected: the getter reads only its Size
          // and never looks at what it holds.
          case ToEngineMessage.Tag.loginWithUsernamePassword: {
            if (this.loginWithUsernamePassword == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.loginWithUsernamePassword.Size;
            break;
          }
          case ToEngineMessage.Tag.logout: {
            if (this.logout == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.logout.Size;
            break;
          }
          // Example: syncProfileData of 100 bytes returns 101.
          case ToEngineMessage.Tag.syncProfileData: {
            if (this.syncProfileData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.syncProfileData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAccountData: {
            if (this.requestAccountData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAccountData.Size;
            break;
          }
          case ToEngineMessage.Tag.resendActivationEmail: {
            if (this.resendActivationEmail == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.resendActivationEmail.Size;
            break;
          }
          case ToEngineMessage.Tag.verifyUsernamePassword: {
            if (this.verifyUsernamePassword == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.verifyUsernamePassword.Size;
            break;
          }
          // requestStore and requestCart are separate tags, so a message tagged requestCart checks
          // only requestCart for null.
          case ToEngineMessage.Tag.requestStore: {
            if (this.requestStore == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestStore.Size;
            break;
          }
          case ToEngineMessage.Tag.requestCart: {
            if (this.requestCart == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestCart.Size;
            break;
          }
          // addCartItem and addMultipleCartItems each have their own case. With
          // addMultipleCartItems reporting 25 bytes the total is 26, whatever addCartItem holds.
          case ToEngineMessage.Tag.addCartItem: {
            if (this.addCartItem == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addCartItem.Size;
            break;
          }
          case ToEngineMessage.Tag.addMultipleCartItems: {
            if (this.addMultipleCartItems == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addMultipleCartItems.Size;
            break;
          }
          case ToEngineMessage.Tag.setCartItemQuantity: {
            if (this.setCartItemQuantity == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setCartItemQuantity.Size;
            break;
          }
          case ToEngineMessage.Tag.emailCart: {
            if (this.emailCart == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.emailCart.Size;
            break;
          }
          // Example: clearCart with Size 0 gives 1.
          case ToEngineMessage.Tag.clearCart: {
            if (this.clearCart == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.clearCart.Size;
            break;
          }
          case ToEngineMessage.Tag.CheckForDeepLinkMessage: {
            if (this.CheckForDeepLinkMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.CheckForDeepLinkMessage.Size;
            break;
          }
          case ToEngineMessage.Tag.fetchCartUrl: {
            if (this.fetchCartUrl == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.fetchCartUrl.Size;
            break;
          }
          // Example: requestFunnelId with Size 2 returns 3.
          case ToEngineMessage.Tag.requestFunnelId: {
            if (this.requestFunnelId == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestFunnelId.Size;
            break;
          }
          case ToEngineMessage.Tag.requestPaymentCapabilities: {
            if (this.requestPaymentCapabilities == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestPaymentCapabilities.Size;
            break;
          }
          case ToEngineMessage.Tag.startApplePay: {
            if (this.startApplePay == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.startApplePay.Size;
            break;
          }
          case ToEngineMessage.Tag.oneClickApplePayCheckout: {
            if (this.oneClickApplePayCheckout == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.oneClickApplePayCheckout.Size;
            break;
          }
          case ToEngineMessage.Tag.restoreStoreSession: {
            if (this.restoreStoreSession == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.restoreStoreSession.Size;
            break;
          }
          // The member's Size is added unchanged: for requestVirtualRewardsForSku reporting 18,
          // the getter returns 19.
          case ToEngineMessage.Tag.requestVirtualRewardsForSku: {
            if (this.requestVirtualRewardsForSku == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestVirtualRewardsForSku.Size;
            break;
          }
          case ToEngineMessage.Tag.wasPurchaseMade: {
            if (this.wasPurchaseMade == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.wasPurchaseMade.Size;
            break;
          }
          case ToEngineMessage.Tag.requestPollVRS: {
            if (this.requestPollVRS == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestPollVRS.Size;
            break;
          }
          // fakeBuySku is measured like every other tag; the getter handles each case the same
          // way, whatever its name.
          case ToEngineMessage.Tag.fakeBuySku: {
            if (this.fakeBuySku == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.fakeBuySku.Size;
            break;
          }
          // The UpdateAll request tags, from requestCommanderUpdateAll through
          // requestMapFileUpdateAll, are ten separate cases, each with its own member and null
          // check.
          case ToEngineMessage.Tag.requestCommanderUpdateAll: {
            if (this.requestCommanderUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestCommanderUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAchievementUpdateAll: {
            if (this.requestAchievementUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAchievementUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestGameItemUpdateAll: {
            if (this.requestGameItemUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestGameItemUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestGameUpgradeUpdateAll: {
            if (this.requestGameUpgradeUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestGameUpgradeUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestGameLootDropsUpdateAll: {
            if (this.requestGameLootDropsUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestGameLootDropsUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestMedalUpdateAll: {
            if (this.requestMedalUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestMedalUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestGameAvatarMetaDataUpdateAll: {
            if (this.requestGameAvatarMetaDataUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestGameAvatarMetaDataUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestGameTypeUpdateAll: {
            if (this.requestGameTypeUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestGameTypeUpdateAll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestVehicleTypeUpdateAll: {
            if (this.requestVehicleTypeUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestVehicleTypeUpdateAll.Size;
            break;
          }
          // Example: requestMapFileUpdateAll with Size 1 gives 2.
          case ToEngineMessage.Tag.requestMapFileUpdateAll: {
            if (this.requestMapFileUpdateAll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestMapFileUpdateAll.Size;
            break;
          }
          // commanderEmotion, vehicleEmotion, publicAddressEmotion and casterEmotion are four tags
          // with four members. A message tagged casterEmotion throws only if casterEmotion is
          // null, not if the others are.
          case ToEngineMessage.Tag.commanderEmotion: {
            if (this.commanderEmotion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.commanderEmotion.Size;
            break;
          }
          case ToEngineMessage.Tag.vehicleEmotion: {
            if (this.vehicleEmotion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.vehicleEmotion.Size;
            break;
          }
          case ToEngineMessage.Tag.publicAddressEmotion: {
            if (this.publicAddressEmotion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.publicAddressEmotion.Size;
            break;
          }
          case ToEngineMessage.Tag.casterEmotion: {
            if (this.casterEmotion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.casterEmotion.Size;
            break;
          }
          case ToEngineMessage.Tag.silenceCharacter: {
            if (this.silenceCharacter == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.silenceCharacter.Size;
            break;
          }
          // Example: silenceEverything with Size 0 yields 1.
          case ToEngineMessage.Tag.silenceEverything: {
            if (this.silenceEverything == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.silenceEverything.Size;
            break;
          }
          case ToEngineMessage.Tag.gamePadReadyForStart: {
            if (this.gamePadReadyForStart == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.gamePadReadyForStart.Size;
            break;
          }
          case ToEngineMessage.Tag.bayActionMessage: {
            if (this.bayActionMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.bayActionMessage.Size;
            break;
          }
          // steeringChange, throttleChange and truckThrottleChange each add their own member's
          // Size: a throttleChange of 4 bytes gives a total of 5.
          case ToEngineMessage.Tag.steeringChange: {
            if (this.steeringChange == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.steeringChange.Size;
            break;
          }
          case ToEngineMessage.Tag.throttleChange: {
            if (this.throttleChange == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.throttleChange.Size;
            break;
          }
          case ToEngineMessage.Tag.truckThrottleChange: {
            if (this.truckThrottleChange == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.truckThrottleChange.Size;
            break;
          }
          case ToEngineMessage.Tag.requestDevTakeover: {
            if (this.requestDevTakeover == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestDevTakeover.Size;
            break;
          }
          // pauseGame and resumeGame are separate cases. If the tag is switched from pauseGame to
          // resumeGame, resumeGame must be set before the next read of Size.
          case ToEngineMessage.Tag.pauseGame: {
            if (this.pauseGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.pauseGame.Size;
            break;
          }
          case ToEngineMessage.Tag.resumeGame: {
            if (this.resumeGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.resumeGame.Size;
            break;
          }
          // Example: exitGame with Size 0 returns 1.
          case ToEngineMessage.Tag.exitGame: {
            if (this.exitGame == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.exitGame.Size;
            break;
          }
          case ToEngineMessage.Tag.rageModeActivated: {
            if (this.rageModeActivated == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.rageModeActivated.Size;
            break;
          }
          case ToEngineMessage.Tag.userResponded: {
            if (this.userResponded == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.userResponded.Size;
            break;
          }
          // The four endGame tags, endGameNormal, endGameOneStar, endGameThreeStars and
          // endGameFakeData, each read only their own member.
          case ToEngineMessage.Tag.endGameNormal: {
            if (this.endGameNormal == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.endGameNormal.Size;
            break;
          }
          case ToEngineMessage.Tag.endGameOneStar: {
            if (this.endGameOneStar == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.endGameOneStar.Size;
            break;
          }
          case ToEngineMessage.Tag.endGameThreeStars: {
            if (this.endGameThreeStars == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.endGameThreeStars.Size;
            break;
          }
          // Example: endGameFakeData with Size 16 returns 17.
          case ToEngineMessage.Tag.endGameFakeData: {
            if (this.endGameFakeData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.endGameFakeData.Size;
            break;
          }
          case ToEngineMessage.Tag.lobbySyncPlayerReady: {
            if (this.lobbySyncPlayerReady == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.lobbySyncPlayerReady.Size;
            break;
          }
          // The audio tags that follow each add one member, like every other case: a
          // postAudioVoiceEvent reporting 9 bytes gives a total of 10.
          case ToEngineMessage.Tag.postAudioVoiceEvent: {
            if (this.postAudioVoiceEvent == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postAudioVoiceEvent.Size;
            break;
          }
          case ToEngineMessage.Tag.postAudioSourceEvent: {
            if (this.postAudioSourceEvent == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postAudioSourceEvent.Size;
            break;
          }
          // setAudioState and setAudioSwitchState are separate tags with separate members, and
          // each is checked only while it is the current tag.
          case ToEngineMessage.Tag.setAudioState: {
            if (this.setAudioState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setAudioState.Size;
            break;
          }
          case ToEngineMessage.Tag.postAudioRtpcValue: {
            if (this.postAudioRtpcValue == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postAudioRtpcValue.Size;
            break;
          }
          case ToEngineMessage.Tag.setAudioSwitchState: {
            if (this.setAudioSwitchState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setAudioSwitchState.Size;
            break;
          }
          case ToEngineMessage.Tag.silenceAudioVoiceObject: {
            if (this.silenceAudioVoiceObject == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.silenceAudioVoiceObject.Size;
            break;
          }
          case ToEngineMessage.Tag.silenceAudioSourceObject: {
            if (this.silenceAudioSourceObject == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.silenceAudioSourceObject.Size;
            break;
          }
          // Example: postUIAudioEvent with Size 6 returns 7.
          case ToEngineMessage.Tag.postUIAudioEvent: {
            if (this.postUIAudioEvent == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postUIAudioEvent.Size;
            break;
          }
          case ToEngineMessage.Tag.postAudioChannelVolume: {
            if (this.postAudioChannelVolume == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postAudioChannelVolume.Size;
            break;
          }
          case ToEngineMessage.Tag.postMusicTransition: {
            if (this.postMusicTransition == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.postMusicTransition.Size;
            break;
          }
          // This member is counted like any other: its own Size is added, whatever it holds
          // inside.
          case ToEngineMessage.Tag.audioMessageUnion: {
            // The null check covers audioMessageUnion itself; anything it contains is left to its
            // own Size.
            if (this.audioMessageUnion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: an audioMessageUnion reporting 11 bytes gives 12.
            i += this.audioMessageUnion.Size;
            break;
          }
          case ToEngineMessage.Tag.loadDebugSoundbank: {
            if (this.loadDebugSoundbank == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.loadDebugSoundbank.Size;
            break;
          }
          // Counted like any other member: its own Size is added on top of the tag byte.
          case ToEngineMessage.Tag.soundboardMessageUnion: {
            if (this.soundboardMessageUnion == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: a soundboardMessageUnion of 5 bytes gives 6.
            i += this.soundboardMessageUnion.Size;
            break;
          }
          // setKeyboardState is checked and measured like the rest: with Size 2 the total is 3.
          case ToEngineMessage.Tag.setKeyboardState: {
            if (this.setKeyboardState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setKeyboardState.Size;
            break;
          }
          case ToEngineMessage.Tag.consumeQuestNotice: {
            if (this.consumeQuestNotice == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.consumeQuestNotice.Size;
            break;
          }
          // fireEvent adds its own Size: for Size 14 the total is 15.
          case ToEngineMessage.Tag.fireEvent: {
            if (this.fireEvent == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.fireEvent.Size;
            break;
          }
          case ToEngineMessage.Tag.requestQuestNotices: {
            if (this.requestQuestNotices == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestQuestNotices.Size;
            break;
          }
          case ToEngineMessage.Tag.requestQuestRules: {
            if (this.requestQuestRules == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestQuestRules.Size;
            break;
          }
          // requestAssetUpdate and requestAssetDelete are separate cases, so a message tagged
          // requestAssetDelete never reads requestAssetUpdate.
          case ToEngineMessage.Tag.requestAssetUpdate: {
            if (this.requestAssetUpdate == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAssetUpdate.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAssetDelete: {
            if (this.requestAssetDelete == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAssetDelete.Size;
            break;
          }
          case ToEngineMessage.Tag.requestRamsProjectStatus: {
            if (this.requestRamsProjectStatus == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestRamsProjectStatus.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAppMemoryUsage: {
            if (this.requestAppMemoryUsage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAppMemoryUsage.Size;
            break;
          }
          // Example: setMissionState with Size 8 gives 9.
          case ToEngineMessage.Tag.setMissionState: {
            if (this.setMissionState == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setMissionState.Size;
            break;
          }
          case ToEngineMessage.Tag.setName: {
            if (this.setName == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setName.Size;
            break;
          }
          // addPoints is measured, not interpreted: whatever it carries matters here only through
          // its Size.
          case ToEngineMessage.Tag.addPoints: {
            if (this.addPoints == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addPoints.Size;
            break;
          }
          case ToEngineMessage.Tag.setTimesSelected: {
            if (this.setTimesSelected == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setTimesSelected.Size;
            break;
          }
          case ToEngineMessage.Tag.setAvatarPaperDoll: {
            if (this.setAvatarPaperDoll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setAvatarPaperDoll.Size;
            break;
          }
          // The inventory tags come in add, remove, equip and unequip forms for items and
          // upgrades. Each has its own case and member, and only the one named by GetTag() is
          // checked.
          case ToEngineMessage.Tag.addItemsToInventory: {
            if (this.addItemsToInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addItemsToInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.addUpgradesToInventory: {
            if (this.addUpgradesToInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addUpgradesToInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.removeItemsFromInventory: {
            if (this.removeItemsFromInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeItemsFromInventory.Size;
            break;
          }
          // Example: removeUpgradesFromInventory reporting 22 bytes returns 23.
          case ToEngineMessage.Tag.removeUpgradesFromInventory: {
            if (this.removeUpgradesFromInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeUpgradesFromInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.addItemsToVehicleInventory: {
            if (this.addItemsToVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addItemsToVehicleInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.addUpgradesToVehicleInventory: {
            if (this.addUpgradesToVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addUpgradesToVehicleInventory.Size;
            break;
          }
          // equipItemsToVehicleInventory and equipUpgradesToVehicleInventory are separate. If one
          // is set while the tag names the other, the read throws in the other's case.
          case ToEngineMessage.Tag.equipItemsToVehicleInventory: {
            if (this.equipItemsToVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.equipItemsToVehicleInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.equipUpgradesToVehicleInventory: {
            if (this.equipUpgradesToVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.equipUpgradesToVehicleInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.removeItemsFromVehicleInventory: {
            if (this.removeItemsFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeItemsFromVehicleInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.removeUpgradesFromVehicleInventory: {
            if (this.removeUpgradesFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.removeUpgradesFromVehicleInventory.Size;
            break;
          }
          // Example: unequipItemsFromVehicleInventory with Size 3 gives 4.
          case ToEngineMessage.Tag.unequipItemsFromVehicleInventory: {
            if (this.unequipItemsFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.unequipItemsFromVehicleInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.unequipUpgradesFromVehicleInventory: {
            if (this.unequipUpgradesFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.unequipUpgradesFromVehicleInventory.Size;
            break;
          }
          // requestProfileData and requestProfileDataMessage are different tags with different
          // members, and each case checks only its own field.
          case ToEngineMessage.Tag.requestProfileData: {
            if (this.requestProfileData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestProfileData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAvatarPaperDoll: {
            if (this.requestAvatarPaperDoll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAvatarPaperDoll.Size;
            break;
          }
          case ToEngineMessage.Tag.requestMissions: {
            if (this.requestMissions == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestMissions.Size;
            break;
          }
          case ToEngineMessage.Tag.requestItemInventory: {
            if (this.requestItemInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestItemInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.requestUpgradeInventory: {
            if (this.requestUpgradeInventory == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestUpgradeInventory.Size;
            break;
          }
          case ToEngineMessage.Tag.requestVehicleItems: {
            if (this.requestVehicleItems == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestVehicleItems.Size;
            break;
          }
          case ToEngineMessage.Tag.requestVehicleUpgrades: {
            if (this.requestVehicleUpgrades == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestVehicleUpgrades.Size;
            break;
          }
          // Example: requestAllVehicleProfileData with Size 0 returns 1.
          case ToEngineMessage.Tag.requestAllVehicleProfileData: {
            if (this.requestAllVehicleProfileData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAllVehicleProfileData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAllCommanderRewardData: {
            if (this.requestAllCommanderRewardData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAllCommanderRewardData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestOneCommanderRewardData: {
            if (this.requestOneCommanderRewardData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestOneCommanderRewardData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestLocalPlayerCommanderStars: {
            if (this.requestLocalPlayerCommanderStars == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestLocalPlayerCommanderStars.Size;
            break;
          }
          // requestOpenLootDrop and requestOpenLooseLootDrop are separate cases with separate
          // members, and neither one stands in for the other.
          case ToEngineMessage.Tag.requestOpenLootDrop: {
            if (this.requestOpenLootDrop == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestOpenLootDrop.Size;
            break;
          }
          case ToEngineMessage.Tag.requestAllLooseLootData: {
            if (this.requestAllLooseLootData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestAllLooseLootData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestOpenLooseLootDrop: {
            if (this.requestOpenLooseLootDrop == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestOpenLooseLootDrop.Size;
            break;
          }
          case ToEngineMessage.Tag.itemNoLongerNew: {
            if (this.itemNoLongerNew == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.itemNoLongerNew.Size;
            break;
          }
          case ToEngineMessage.Tag.upgradeNoLongerNew: {
            if (this.upgradeNoLongerNew == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.upgradeNoLongerNew.Size;
            break;
          }
          // Example: setAutosaveEnabled with Size 1 returns 2.
          case ToEngineMessage.Tag.setAutosaveEnabled: {
            if (this.setAutosaveEnabled == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.setAutosaveEnabled.Size;
            break;
          }
          case ToEngineMessage.Tag.requestSaveProfile: {
            if (this.requestSaveProfile == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestSaveProfile.Size;
            break;
          }
          case ToEngineMessage.Tag.requestPlayerStats: {
            if (this.requestPlayerStats == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestPlayerStats.Size;
            break;
          }
          // sendPlayerSettings adds its own Size: with 50 bytes the total is 51.
          case ToEngineMessage.Tag.sendPlayerSettings: {
            if (this.sendPlayerSettings == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.sendPlayerSettings.Size;
            break;
          }
          case ToEngineMessage.Tag.updateHasSeenTraining: {
            if (this.updateHasSeenTraining == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.updateHasSeenTraining.Size;
            break;
          }
          case ToEngineMessage.Tag.addTrainingModuleAsCompleted: {
            if (this.addTrainingModuleAsCompleted == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.addTrainingModuleAsCompleted.Size;
            break;
          }
          // saveCampaignProfileDataMessage and requestCampaignProfileDataMessage each need their
          // own member set while they are the current tag.
          case ToEngineMessage.Tag.saveCampaignProfileDataMessage: {
            if (this.saveCampaignProfileDataMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.saveCampaignProfileDataMessage.Size;
            break;
          }
          case ToEngineMessage.Tag.requestCampaignProfileDataMessage: {
            if (this.requestCampaignProfileDataMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestCampaignProfileDataMessage.Size;
            break;
          }
          case ToEngineMessage.Tag.requestProfileDataMessage: {
            if (this.requestProfileDataMessage == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestProfileDataMessage.Size;
            break;
          }
          // Example: cutsceneEventFinished with Size 4 returns 5.
          case ToEngineMessage.Tag.cutsceneEventFinished: {
            if (this.cutsceneEventFinished == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.cutsceneEventFinished.Size;
            break;
          }
          case ToEngineMessage.Tag.requestPlaybackList: {
            if (this.requestPlaybackList == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestPlaybackList.Size;
            break;
          }
          // deletePlayback and requestPlaybackList are separate cases, and only the tagged one is
          // read.
          case ToEngineMessage.Tag.deletePlayback: {
            if (this.deletePlayback == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.deletePlayback.Size;
            break;
          }
          case ToEngineMessage.Tag.requestFeatureToggles: {
            if (this.requestFeatureToggles == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestFeatureToggles.Size;
            break;
          }
          case ToEngineMessage.Tag.requestCyvavioLabExperiments: {
            if (this.requestCyvavioLabExperiments == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestCyvavioLabExperiments.Size;
            break;
          }
          case ToEngineMessage.Tag.requestPlatformData: {
            if (this.requestPlatformData == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestPlatformData.Size;
            break;
          }
          case ToEngineMessage.Tag.requestCurrentShopItems: {
            if (this.requestCurrentShopItems == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestCurrentShopItems.Size;
            break;
          }
          // buyItem and buyCommanderItem each have their own case: for buyCommanderItem reporting
          // 9 bytes the total is 10.
          case ToEngineMessage.Tag.buyItem: {
            if (this.buyItem == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.buyItem.Size;
            break;
          }
          case ToEngineMessage.Tag.buyCommanderItem: {
            if (this.buyCommanderItem == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.buyCommanderItem.Size;
            break;
          }
          case ToEngineMessage.Tag.seenCoinShop: {
            if (this.seenCoinShop == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.seenCoinShop.Size;
            break;
          }
          case ToEngineMessage.Tag.checkCoinShop: {
            if (this.checkCoinShop == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.checkCoinShop.Size;
            break;
          }
          // Example: reRoll with Size 0 gives 1.
          case ToEngineMessage.Tag.reRoll: {
            if (this.reRoll == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.reRoll.Size;
            break;
          }
          // raiseDirectedTaskEvent and raiseDirectedTaskEventId are two tags with two members; a
          // message tagged raiseDirectedTaskEventId reads only raiseDirectedTaskEventId.
          case ToEngineMessage.Tag.raiseDirectedTaskEvent: {
            if (this.raiseDirectedTaskEvent == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.raiseDirectedTaskEvent.Size;
            break;
          }
          case ToEngineMessage.Tag.raiseDirectedTaskEventId: {
            if (this.raiseDirectedTaskEventId == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.raiseDirectedTaskEventId.Size;
            break;
          }
          // The directed task tags from claimDirectedTask to getDirectedTaskMeta follow the same
          // check-then-add rule: a claimDirectedTask of 6 bytes gives a total of 7.
          case ToEngineMessage.Tag.claimDirectedTask: {
            if (this.claimDirectedTask == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.claimDirectedTask.Size;
            break;
          }
          case ToEngineMessage.Tag.skipDirectedTask: {
            if (this.skipDirectedTask == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.skipDirectedTask.Size;
            break;
          }
          case ToEngineMessage.Tag.requestDirectedTaskDataSync: {
            if (this.requestDirectedTaskDataSync == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.requestDirectedTaskDataSync.Size;
            break;
          }
          case ToEngineMessage.Tag.activateDirectedTask: {
            if (this.activateDirectedTask == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.activateDirectedTask.Size;
            break;
          }
          case ToEngineMessage.Tag.deactivateDirectedTask: {
            if (this.deactivateDirectedTask == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            i += this.deactivateDirectedTask.Size;
            break;
          }
          // After this case the switch ends, and control reaches the return with i holding either
          // 1 or 1 plus the size of the member that was counted.
          case ToEngineMessage.Tag.getDirectedTaskMeta: {
            if (this.getDirectedTaskMeta == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            // Example: getDirectedTaskMeta with Size 13 gives 14.
            i += this.getDirectedTaskMeta.Size;
            break;
          }
        }
        // This is the tag byte plus at most one member's size. It is 1 when the tag matched no
        // case.
        return i;
      }
    }
  }
    }
  }
}
