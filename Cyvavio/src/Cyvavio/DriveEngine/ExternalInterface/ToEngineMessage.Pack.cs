/*
 * Serializes one outgoing message to the engine as a single tag byte followed by the bytes of
 * exactly one payload member. Pack reads the current tag from GetTag(), writes it as a byte, then
 * switches on the same tag to pick the member that holds the payload, and hands the same
 * BinaryWriter to that member's own Pack. Each of the 206 cases has the same shape: throw
 * InvalidOperationException if the selected member is null, otherwise delegate and break. Only the
 * member named by the tag is examined. Every other member is neither checked nor written, and a
 * tag with no case produces a one-byte message.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
  public partial class ToEngineMessage {
    /// <summary>
    /// Writes this message at the writer's current position and leaves the writer just past the
    /// payload. The total size is one byte plus whatever the selected member's Pack writes, so a
    /// payload of 12 bytes gives a 13-byte message. Nothing here writes a length or an end marker,
    /// so a reader must take the tag byte first and then decode the member type that the same tag
    /// names. The writer is only borrowed: Pack neither flushes nor disposes it. A null writer
    /// fails with NullReferenceException on the first Write, before any byte is produced.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      // The tag is widened to int and then narrowed to byte, which keeps only the low eight bits.
      // A tag value of 7 writes 0x07 and 255 writes 0xFF, but 256 would write 0x00 and 300 would
      // write 0x2C. Tag values must therefore stay within 0 to 255 to be told apart on the wire.
      // This byte goes out before any null check below. If a check throws, the byte has already
      // been handed to the writer, and the stream holds a partial message that the caller has to
      // discard or rewind.
      writer.Write((byte)(int)GetTag());
      // GetTag() is called again here rather than reusing the value just written, so the tag must
      // not change between the two calls; otherwise the byte and the payload would belong to
      // different tags. The switch has no default. A tag value with no case below writes no
      // payload and raises no error, leaving a one-byte message, so any new tag needs its own case
      // here. Case order has no effect on the output, since only the matching case runs and each
      // case ends in break.
      switch (GetTag()) {
        // Every case repeats the same three steps for its own member, shown here for Ping: check
        // the member for null, call its Pack with the same writer, then break. If Ping.Pack wrote
        // four bytes, the stream would receive the tag byte for Ping and then those four bytes,
        // five in all.
        case ToEngineMessage.Tag.Ping: {
            // Without this check, calling Pack on a null member would raise NullReferenceException
            // from inside the call. The check turns that into InvalidOperationException before any
            // payload byte is written. The message text is identical in every case and does not
            // name the tag, so the missing member has to be identified from the stack trace or
            // from GetTag() on the message.
            if (this.Ping == null) {
              // The throw leaves Pack at once, so no other case runs and nothing more is written
              // for this call. The exception reaches whoever called Pack, with exactly one byte
              // already written for this message.
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            // The member writes straight after the tag byte into the same writer, and no length
            // prefix is added here. The member's Pack alone decides how many bytes follow and how
            // a reader must split them.
            this.Ping.Pack(writer);
            break;
          }
        // Members written with the this. prefix, here and in the next three cases and later for
        // CheckForDeepLinkMessage, are looked up exactly as the unqualified ones are. The prefix
        // changes nothing about which member is checked or written.
        case ToEngineMessage.Tag.GetAllDebugConsoleVarMessage: {
            if (this.GetAllDebugConsoleVarMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.GetAllDebugConsoleVarMessage.Pack(writer);
            break;
          }
        // Each case pairs a Tag entry with the member of the same name, and that pairing exists
        // only in this switch. A case that named a different member would write that member's
        // bytes after this tag, and a reader going by the tag would decode them as the wrong type.
        case ToEngineMessage.Tag.SetDebugConsoleVarMessage: {
            if (this.SetDebugConsoleVarMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.SetDebugConsoleVarMessage.Pack(writer);
            break;
          }
        // The null check always runs before the member's Pack. A missing member therefore never
        // leaves a half-written payload behind, only the lone tag byte from the top of the method.
        case ToEngineMessage.Tag.RunDebugConsoleFuncMessage: {
            if (this.RunDebugConsoleFuncMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.RunDebugConsoleFuncMessage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.GetDebugConsoleVarMessage: {
            if (this.GetDebugConsoleVarMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.GetDebugConsoleVarMessage.Pack(writer);
            break;
          }
        // From here on the members are named in lower camel case and without this., matching their
        // Tag entries. The shape of each case is unchanged.
        case ToEngineMessage.Tag.requestNotificationPrompt: {
            if (requestNotificationPrompt == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestNotificationPrompt.Pack(writer);
            break;
          }
        // Only the member selected by the tag is tested. If other members, such as
        // createLocalGame, also hold objects, they are ignored and never reach the stream. Setting
        // a member does not by itself choose what is written; GetTag() does.
        case ToEngineMessage.Tag.bsMessage: {
            if (bsMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            bsMessage.Pack(writer);
            break;
          }
        // createLocalGame, createHostGame and createClientGame are three separate tags with three
        // separate members. This method adds nothing but the tag byte to tell them apart, so a
        // reader that mixed up their byte values would decode one payload as another.
        case ToEngineMessage.Tag.createLocalGame: {
            if (createLocalGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            createLocalGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.createHostGame: {
            if (createHostGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            createHostGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.createClientGame: {
            if (createClientGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            createClientGame.Pack(writer);
            break;
          }
        // If a member's Pack writes no bytes at all, the message for its tag is a single byte, the
        // tag itself. The null check still applies, so the member must exist even when it carries
        // nothing.
        case ToEngineMessage.Tag.clearAllLobbies: {
            if (clearAllLobbies == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            clearAllLobbies.Pack(writer);
            break;
          }
        // If this payload writes strings through the writer, they are encoded with the Encoding
        // the BinaryWriter was built with, which is UTF-8 when none is given. BinaryWriter also
        // puts a variable-length byte count before each string. The reading side must use a
        // matching reader and encoding for the bytes to line up.
        case ToEngineMessage.Tag.setRoadMapFileName: {
            if (setRoadMapFileName == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setRoadMapFileName.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.selectGameType: {
            if (selectGameType == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            selectGameType.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setPrototypeVehicleLineupEnabled: {
            if (setPrototypeVehicleLineupEnabled == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setPrototypeVehicleLineupEnabled.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setIsTutorial: {
            if (setIsTutorial == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setIsTutorial.Pack(writer);
            break;
          }
        // An exception thrown inside the member's own Pack, such as an IOException from the
        // underlying stream, passes out of this method unchanged. By then the tag byte, and any
        // bytes the member wrote before failing, are already in the writer.
        case ToEngineMessage.Tag.setPowerZonesActive: {
            if (setPowerZonesActive == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setPowerZonesActive.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setSupportItemsEnabled: {
            if (setSupportItemsEnabled == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setSupportItemsEnabled.Pack(writer);
            break;
          }
        // Pack assigns no field of this message itself. Calling it twice writes the tag byte twice
        // and calls the member's Pack twice, and the two results are identical only if the
        // member's Pack produces the same bytes each time.
        case ToEngineMessage.Tag.vehicleSelectRequest: {
            if (vehicleSelectRequest == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            vehicleSelectRequest.Pack(writer);
            break;
          }
        // The three connect tags here and the three disconnect tags below are six distinct byte
        // values. Each writes only its own member, so a message tagged connectVehicleForSlot
        // ignores connectVehicleForPlayer even when that member is set.
        case ToEngineMessage.Tag.connectVehicleForLocalPlayer: {
            if (connectVehicleForLocalPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            connectVehicleForLocalPlayer.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.connectVehicleForPlayer: {
            if (connectVehicleForPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            connectVehicleForPlayer.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.connectVehicleForSlot: {
            if (connectVehicleForSlot == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            connectVehicleForSlot.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.disconnectVehicleForLocalPlayer: {
            if (disconnectVehicleForLocalPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            disconnectVehicleForLocalPlayer.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.disconnectVehicleForPlayer: {
            if (disconnectVehicleForPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            disconnectVehicleForPlayer.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.disconnectVehicleForSlot: {
            if (disconnectVehicleForSlot == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            disconnectVehicleForSlot.Pack(writer);
            break;
          }
        // Pack keeps no record of earlier messages. This tag, like enableTeams and disableTeams
        // after it, is encoded the same way no matter what was packed before, and any state it
        // acts on is outside this method.
        case ToEngineMessage.Tag.toggleTeamSelectionEnabled: {
            if (toggleTeamSelectionEnabled == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            toggleTeamSelectionEnabled.Pack(writer);
            break;
          }
        // enableTeams and disableTeams are separate tags, so the choice between them is carried
        // entirely by the tag byte. Each still needs its own non-null member before anything after
        // the tag is written.
        case ToEngineMessage.Tag.enableTeams: {
            if (enableTeams == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            enableTeams.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.disableTeams: {
            if (disableTeams == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            disableTeams.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.changePlayerTeamAssignment: {
            if (changePlayerTeamAssignment == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            changePlayerTeamAssignment.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.movePlayerToNextTeam: {
            if (movePlayerToNextTeam == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            movePlayerToNextTeam.Pack(writer);
            break;
          }
        // The AI cases from here to removeAllAI follow the same rule as the rest. A caller
        // building an addAI message must make sure addAI is non-null as well as having GetTag()
        // return addAI, or Pack throws after the tag byte is out.
        case ToEngineMessage.Tag.addAI: {
            if (addAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setAI: {
            if (setAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setSlotAI: {
            if (setSlotAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setSlotAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeAI: {
            if (removeAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeSlotAI: {
            if (removeSlotAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeSlotAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeAllAI: {
            if (removeAllAI == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeAllAI.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setHostState: {
            if (setHostState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setHostState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setClientState: {
            if (setClientState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setClientState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setLootInsteadOfCoins: {
            if (setLootInsteadOfCoins == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setLootInsteadOfCoins.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setGameLobbyType: {
            if (setGameLobbyType == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setGameLobbyType.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setMutatorState: {
            if (setMutatorState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setMutatorState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.paradeConfig: {
            if (paradeConfig == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            paradeConfig.Pack(writer);
            break;
          }
        // The byte written at the top is the numeric value of the Tag entry. Changing the numeric
        // value of any entry changes the byte sent for that tag, and with implicit enum values
        // that includes inserting an entry ahead of others. Sender and reader must be built from
        // the same Tag numbering.
        case ToEngineMessage.Tag.requestLobbyUpdate: {
            if (requestLobbyUpdate == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestLobbyUpdate.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.backToLobby: {
            if (backToLobby == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            backToLobby.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.readyForGameStart: {
            if (readyForGameStart == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            readyForGameStart.Pack(writer);
            break;
          }
        // BinaryWriter does no locking. Two threads packing messages such as startGame and
        // stopGame into the same writer at once could interleave their bytes, so calls that share
        // one writer must run one at a time.
        case ToEngineMessage.Tag.startGame: {
            if (startGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            startGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.stopGame: {
            if (stopGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            stopGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.rematch: {
            if (rematch == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            rematch.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.resetGame: {
            if (resetGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            resetGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.skipScanRequest: {
            if (skipScanRequest == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            skipScanRequest.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.invalidatePreviousTrack: {
            if (invalidatePreviousTrack == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            invalidatePreviousTrack.Pack(writer);
            break;
          }
        // requestScenarioList, loadScenario, saveScenario and deleteScenario each map to their own
        // byte and member. Which one the engine receives depends only on GetTag(), not on which of
        // these members happen to be non-null.
        case ToEngineMessage.Tag.requestScenarioList: {
            if (requestScenarioList == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestScenarioList.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.loadScenario: {
            if (loadScenario == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            loadScenario.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.saveScenario: {
            if (saveScenario == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            saveScenario.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.deleteScenario: {
            if (deleteScenario == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            deleteScenario.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.startPlaybackGame: {
            if (startPlaybackGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            startPlaybackGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.startScanningForGuests: {
            if (startScanningForGuests == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            startScanningForGuests.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.stopScanningForGuests: {
            if (stopScanningForGuests == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            stopScanningForGuests.Pack(writer);
            break;
          }
        // The connection request tags are handled like every other case. The member's bytes follow
        // the tag directly, and this method neither inspects nor validates their content beyond
        // the null check.
        case ToEngineMessage.Tag.requestConnectToPlayer: {
            if (requestConnectToPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestConnectToPlayer.Pack(writer);
            break;
          }
        // The tag name requestDistconnectFromPlayer is used as spelled, and the member it checks
        // has the same spelling. Code that builds this message has to refer to both that way.
        case ToEngineMessage.Tag.requestDistconnectFromPlayer: {
            if (requestDistconnectFromPlayer == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestDistconnectFromPlayer.Pack(writer);
            break;
          }
        // The cases from checkName through verifyUsernamePassword write whatever their members
        // hold, exactly as each member's own Pack produces it. This method adds no transformation
        // between the member and the stream.
        case ToEngineMessage.Tag.checkName: {
            if (checkName == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            checkName.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.createAccount: {
            if (createAccount == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            createAccount.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.updateAccount: {
            if (updateAccount == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            updateAccount.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setDateOfBirth: {
            if (setDateOfBirth == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setDateOfBirth.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.forgotPassword: {
            if (forgotPassword == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            forgotPassword.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.getSavedDrivers: {
            if (getSavedDrivers == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            getSavedDrivers.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.loginWithUserId: {
            if (loginWithUserId == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            loginWithUserId.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.loginWithUsernamePassword: {
            if (loginWithUsernamePassword == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            loginWithUsernamePassword.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.logout: {
            if (logout == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            logout.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.syncProfileData: {
            if (syncProfileData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            syncProfileData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAccountData: {
            if (requestAccountData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAccountData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.resendActivationEmail: {
            if (resendActivationEmail == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            resendActivationEmail.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.verifyUsernamePassword: {
            if (verifyUsernamePassword == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            verifyUsernamePassword.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestStore: {
            if (requestStore == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestStore.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestCart: {
            if (requestCart == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestCart.Pack(writer);
            break;
          }
        // Suppose the addCartItem member wrote an int and a bool through this writer. BinaryWriter
        // emits four bytes for the int and one for the bool, so the whole message would be six
        // bytes: the tag byte, then five payload bytes.
        case ToEngineMessage.Tag.addCartItem: {
            if (addCartItem == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addCartItem.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addMultipleCartItems: {
            if (addMultipleCartItems == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addMultipleCartItems.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setCartItemQuantity: {
            if (setCartItemQuantity == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setCartItemQuantity.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.emailCart: {
            if (emailCart == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            emailCart.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.clearCart: {
            if (clearCart == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            clearCart.Pack(writer);
            break;
          }
        // This member is again reached through this., which behaves exactly like the unqualified
        // lookups around it.
        case ToEngineMessage.Tag.CheckForDeepLinkMessage: {
            if (this.CheckForDeepLinkMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.CheckForDeepLinkMessage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.fetchCartUrl: {
            if (fetchCartUrl == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            fetchCartUrl.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestFunnelId: {
            if (requestFunnelId == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestFunnelId.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestPaymentCapabilities: {
            if (requestPaymentCapabilities == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestPaymentCapabilities.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.startApplePay: {
            if (startApplePay == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            startApplePay.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.oneClickApplePayCheckout: {
            if (oneClickApplePayCheckout == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            oneClickApplePayCheckout.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.restoreStoreSession: {
            if (restoreStoreSession == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            restoreStoreSession.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestVirtualRewardsForSku: {
            if (requestVirtualRewardsForSku == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestVirtualRewardsForSku.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.wasPurchaseMade: {
            if (wasPurchaseMade == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            wasPurchaseMade.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestPollVRS: {
            if (requestPollVRS == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestPollVRS.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.fakeBuySku: {
            if (fakeBuySku == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            fakeBuySku.Pack(writer);
            break;
          }
        // The ten UpdateAll tags from requestCommanderUpdateAll to requestMapFileUpdateAll each
        // write only their own member. A message carries a single request, so asking for several
        // of these needs several calls to Pack, each producing its own tag byte and payload.
        case ToEngineMessage.Tag.requestCommanderUpdateAll: {
            if (requestCommanderUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestCommanderUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAchievementUpdateAll: {
            if (requestAchievementUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAchievementUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestGameItemUpdateAll: {
            if (requestGameItemUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestGameItemUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestGameUpgradeUpdateAll: {
            if (requestGameUpgradeUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestGameUpgradeUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestGameLootDropsUpdateAll: {
            if (requestGameLootDropsUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestGameLootDropsUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestMedalUpdateAll: {
            if (requestMedalUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestMedalUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestGameAvatarMetaDataUpdateAll: {
            if (requestGameAvatarMetaDataUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestGameAvatarMetaDataUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestGameTypeUpdateAll: {
            if (requestGameTypeUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestGameTypeUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestVehicleTypeUpdateAll: {
            if (requestVehicleTypeUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestVehicleTypeUpdateAll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestMapFileUpdateAll: {
            if (requestMapFileUpdateAll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestMapFileUpdateAll.Pack(writer);
            break;
          }
        // A caller that catches the InvalidOperationException from one of these checks and keeps
        // writing to the same stream leaves an orphan tag byte ahead of the next message. A reader
        // would then take the next message's tag byte as the start of this one's payload.
        case ToEngineMessage.Tag.commanderEmotion: {
            if (commanderEmotion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            commanderEmotion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.vehicleEmotion: {
            if (vehicleEmotion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            vehicleEmotion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.publicAddressEmotion: {
            if (publicAddressEmotion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            publicAddressEmotion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.casterEmotion: {
            if (casterEmotion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            casterEmotion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.silenceCharacter: {
            if (silenceCharacter == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            silenceCharacter.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.silenceEverything: {
            if (silenceEverything == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            silenceEverything.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.gamePadReadyForStart: {
            if (gamePadReadyForStart == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            gamePadReadyForStart.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.bayActionMessage: {
            if (bayActionMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            bayActionMessage.Pack(writer);
            break;
          }
        // If a payload writes numbers through the writer, BinaryWriter stores multi-byte integers
        // and floating-point values in little-endian order, so the reader must decode them the
        // same way. The tag byte is a single byte and has no byte order.
        case ToEngineMessage.Tag.steeringChange: {
            if (steeringChange == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            steeringChange.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.throttleChange: {
            if (throttleChange == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            throttleChange.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.truckThrottleChange: {
            if (truckThrottleChange == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            truckThrottleChange.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestDevTakeover: {
            if (requestDevTakeover == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestDevTakeover.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.pauseGame: {
            if (pauseGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            pauseGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.resumeGame: {
            if (resumeGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            resumeGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.exitGame: {
            if (exitGame == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            exitGame.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.rageModeActivated: {
            if (rageModeActivated == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            rageModeActivated.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.userResponded: {
            if (userResponded == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            userResponded.Pack(writer);
            break;
          }
        // If the writer has been disposed, the first Write at the top of Pack fails with
        // ObjectDisposedException. No case, including these end-of-game tags, is reached, and
        // nothing is written.
        case ToEngineMessage.Tag.endGameNormal: {
            if (endGameNormal == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            endGameNormal.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.endGameOneStar: {
            if (endGameOneStar == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            endGameOneStar.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.endGameThreeStars: {
            if (endGameThreeStars == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            endGameThreeStars.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.endGameFakeData: {
            if (endGameFakeData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            endGameFakeData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.lobbySyncPlayerReady: {
            if (lobbySyncPlayerReady == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            lobbySyncPlayerReady.Pack(writer);
            break;
          }
        // The audio tags from postAudioVoiceEvent to postMusicTransition sit together here, but
        // their position in the switch has no bearing on the bytes. Only each tag's numeric value
        // and its member's Pack decide what is sent.
        case ToEngineMessage.Tag.postAudioVoiceEvent: {
            if (postAudioVoiceEvent == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postAudioVoiceEvent.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.postAudioSourceEvent: {
            if (postAudioSourceEvent == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postAudioSourceEvent.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setAudioState: {
            if (setAudioState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setAudioState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.postAudioRtpcValue: {
            if (postAudioRtpcValue == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postAudioRtpcValue.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setAudioSwitchState: {
            if (setAudioSwitchState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setAudioSwitchState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.silenceAudioVoiceObject: {
            if (silenceAudioVoiceObject == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            silenceAudioVoiceObject.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.silenceAudioSourceObject: {
            if (silenceAudioSourceObject == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            silenceAudioSourceObject.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.postUIAudioEvent: {
            if (postUIAudioEvent == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postUIAudioEvent.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.postAudioChannelVolume: {
            if (postAudioChannelVolume == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postAudioChannelVolume.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.postMusicTransition: {
            if (postMusicTransition == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            postMusicTransition.Pack(writer);
            break;
          }
        // This member is packed like any other, directly after the outer tag byte. Whatever layout
        // its own Pack uses is nested inside this message, so a reader must finish decoding the
        // outer tag and then hand off to this member's decoding.
        case ToEngineMessage.Tag.audioMessageUnion: {
            if (audioMessageUnion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            audioMessageUnion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.loadDebugSoundbank: {
            if (loadDebugSoundbank == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            loadDebugSoundbank.Pack(writer);
            break;
          }
        // The same nesting holds here: the outer tag byte comes first, and every byte after it
        // belongs to this one member.
        case ToEngineMessage.Tag.soundboardMessageUnion: {
            if (soundboardMessageUnion == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            soundboardMessageUnion.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setKeyboardState: {
            if (setKeyboardState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setKeyboardState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.consumeQuestNotice: {
            if (consumeQuestNotice == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            consumeQuestNotice.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.fireEvent: {
            if (fireEvent == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            fireEvent.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestQuestNotices: {
            if (requestQuestNotices == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestQuestNotices.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestQuestRules: {
            if (requestQuestRules == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestQuestRules.Pack(writer);
            break;
          }
        // requestAssetUpdate and requestAssetDelete are two tags whose members are written
        // independently. Their only shared output is the single tag byte that starts every
        // message.
        case ToEngineMessage.Tag.requestAssetUpdate: {
            if (requestAssetUpdate == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAssetUpdate.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAssetDelete: {
            if (requestAssetDelete == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAssetDelete.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestRamsProjectStatus: {
            if (requestRamsProjectStatus == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestRamsProjectStatus.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAppMemoryUsage: {
            if (requestAppMemoryUsage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAppMemoryUsage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setMissionState: {
            if (setMissionState == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setMissionState.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setName: {
            if (setName == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setName.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addPoints: {
            if (addPoints == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addPoints.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setTimesSelected: {
            if (setTimesSelected == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setTimesSelected.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.setAvatarPaperDoll: {
            if (setAvatarPaperDoll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setAvatarPaperDoll.Pack(writer);
            break;
          }
        // The twelve inventory cases, from addItemsToInventory to
        // unequipUpgradesFromVehicleInventory, are separate tags in pairs of items and upgrades.
        // Mixing up a pair's members would send item data under an upgrade tag, or the reverse.
        case ToEngineMessage.Tag.addItemsToInventory: {
            if (addItemsToInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addItemsToInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addUpgradesToInventory: {
            if (addUpgradesToInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addUpgradesToInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeItemsFromInventory: {
            if (removeItemsFromInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeItemsFromInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeUpgradesFromInventory: {
            if (removeUpgradesFromInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeUpgradesFromInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addItemsToVehicleInventory: {
            if (addItemsToVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addItemsToVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addUpgradesToVehicleInventory: {
            if (addUpgradesToVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addUpgradesToVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.equipItemsToVehicleInventory: {
            if (equipItemsToVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            equipItemsToVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.equipUpgradesToVehicleInventory: {
            if (equipUpgradesToVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            equipUpgradesToVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeItemsFromVehicleInventory: {
            if (removeItemsFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeItemsFromVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.removeUpgradesFromVehicleInventory: {
            if (removeUpgradesFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            removeUpgradesFromVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.unequipItemsFromVehicleInventory: {
            if (unequipItemsFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            unequipItemsFromVehicleInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.unequipUpgradesFromVehicleInventory: {
            if (unequipUpgradesFromVehicleInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            unequipUpgradesFromVehicleInventory.Pack(writer);
            break;
          }
        // The request cases from requestProfileData on each write the same two parts: their tag
        // byte and their member's bytes. A member with nothing to carry still has to be non-null.
        case ToEngineMessage.Tag.requestProfileData: {
            if (requestProfileData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestProfileData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAvatarPaperDoll: {
            if (requestAvatarPaperDoll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAvatarPaperDoll.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestMissions: {
            if (requestMissions == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestMissions.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestItemInventory: {
            if (requestItemInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestItemInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestUpgradeInventory: {
            if (requestUpgradeInventory == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestUpgradeInventory.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestVehicleItems: {
            if (requestVehicleItems == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestVehicleItems.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestVehicleUpgrades: {
            if (requestVehicleUpgrades == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestVehicleUpgrades.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAllVehicleProfileData: {
            if (requestAllVehicleProfileData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAllVehicleProfileData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAllCommanderRewardData: {
            if (requestAllCommanderRewardData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAllCommanderRewardData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestOneCommanderRewardData: {
            if (requestOneCommanderRewardData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestOneCommanderRewardData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestLocalPlayerCommanderStars: {
            if (requestLocalPlayerCommanderStars == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestLocalPlayerCommanderStars.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestOpenLootDrop: {
            if (requestOpenLootDrop == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestOpenLootDrop.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestAllLooseLootData: {
            if (requestAllLooseLootData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestAllLooseLootData.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestOpenLooseLootDrop: {
            if (requestOpenLooseLootDrop == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestOpenLooseLootDrop.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.itemNoLongerNew: {
            if (itemNoLongerNew == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            itemNoLongerNew.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.upgradeNoLongerNew: {
            if (upgradeNoLongerNew == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            upgradeNoLongerNew.Pack(writer);
            break;
          }
        // setAutosaveEnabled is dispatched purely by its tag. Pack does not look at any earlier
        // setting and does not change anything on this message while writing.
        case ToEngineMessage.Tag.setAutosaveEnabled: {
            if (setAutosaveEnabled == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            setAutosaveEnabled.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestSaveProfile: {
            if (requestSaveProfile == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestSaveProfile.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestPlayerStats: {
            if (requestPlayerStats == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestPlayerStats.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.sendPlayerSettings: {
            if (sendPlayerSettings == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            sendPlayerSettings.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.updateHasSeenTraining: {
            if (updateHasSeenTraining == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            updateHasSeenTraining.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.addTrainingModuleAsCompleted: {
            if (addTrainingModuleAsCompleted == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            addTrainingModuleAsCompleted.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.saveCampaignProfileDataMessage: {
            if (saveCampaignProfileDataMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            saveCampaignProfileDataMessage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestCampaignProfileDataMessage: {
            if (requestCampaignProfileDataMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestCampaignProfileDataMessage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestProfileDataMessage: {
            if (requestProfileDataMessage == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestProfileDataMessage.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.cutsceneEventFinished: {
            if (cutsceneEventFinished == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            cutsceneEventFinished.Pack(writer);
            break;
          }
        // requestPlaybackList and deletePlayback are independent tags. A single Pack call can send
        // only one of them, because the switch runs exactly one matching case.
        case ToEngineMessage.Tag.requestPlaybackList: {
            if (requestPlaybackList == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestPlaybackList.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.deletePlayback: {
            if (deletePlayback == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            deletePlayback.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestFeatureToggles: {
            if (requestFeatureToggles == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestFeatureToggles.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestCyvavioLabExperiments: {
            if (requestCyvavioLabExperiments == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestCyvavioLabExperiments.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestPlatformData: {
            if (requestPlatformData == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestPlatformData.Pack(writer);
            break;
          }
        // The shop cases from requestCurrentShopItems to reRoll have the same failure order as
        // everywhere else in the switch. The tag byte is written, then the null check, then the
        // member's bytes.
        case ToEngineMessage.Tag.requestCurrentShopItems: {
            if (requestCurrentShopItems == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestCurrentShopItems.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.buyItem: {
            if (buyItem == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            buyItem.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.buyCommanderItem: {
            if (buyCommanderItem == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            buyCommanderItem.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.seenCoinShop: {
            if (seenCoinShop == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            seenCoinShop.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.checkCoinShop: {
            if (checkCoinShop == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            checkCoinShop.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.reRoll: {
            if (reRoll == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            reRoll.Pack(writer);
            break;
          }
        // The directed task cases run to the end of the switch. raiseDirectedTaskEvent and
        // raiseDirectedTaskEventId are distinct tags with their own members, told apart only by
        // the tag byte.
        case ToEngineMessage.Tag.raiseDirectedTaskEvent: {
            if (raiseDirectedTaskEvent == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            raiseDirectedTaskEvent.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.raiseDirectedTaskEventId: {
            if (raiseDirectedTaskEventId == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            raiseDirectedTaskEventId.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.claimDirectedTask: {
            if (claimDirectedTask == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            claimDirectedTask.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.skipDirectedTask: {
            if (skipDirectedTask == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            skipDirectedTask.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.requestDirectedTaskDataSync: {
            if (requestDirectedTaskDataSync == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            requestDirectedTaskDataSync.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.activateDirectedTask: {
            if (activateDirectedTask == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            activateDirectedTask.Pack(writer);
            break;
          }
        case ToEngineMessage.Tag.deactivateDirectedTask: {
            if (deactivateDirectedTask == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            deactivateDirectedTask.Pack(writer);
            break;
          }
        // getDirectedTaskMeta is the last case. A tag added to the enum without a matching case
        // here would be sent as just its tag byte, with no payload and no exception.
        case ToEngineMessage.Tag.getDirectedTaskMeta: {
            if (getDirectedTaskMeta == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            getDirectedTaskMeta.Pack(writer);
            break;
          }
      }
    }
  }
}
