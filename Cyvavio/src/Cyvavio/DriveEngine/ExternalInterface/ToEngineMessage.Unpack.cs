/*
 * Decodes one tagged message from a binary stream into one of this class's payload members, and
 * gives packing a Stream-based entry point. Unpack(Stream) wraps the stream in a BinaryReader and
 * passes it to Unpack(BinaryReader). That overload reads one leading byte, casts it to Tag and
 * switches on it. Each case builds the matching payload object by handing the same reader to its
 * constructor, so the payload bytes must directly follow the tag byte. After the switch the tag is
 * stored in _tag. Pack(Stream) mirrors the first overload by wrapping the stream in a BinaryWriter
 * and calling the writer-based Pack.
 */
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public partial class ToEngineMessage
  {

    /// <summary>
    /// Entry point for callers that hold a raw Stream. The stream must be positioned at the tag
    /// byte. It moves past the tag and past whatever the chosen payload constructor reads.
    /// </summary>
    public void Unpack (System.IO.Stream stream)
    {
      // The wrapper is not disposed or closed here, so the stream stays open and stays the
      // caller's to manage. A new BinaryReader is created on every call, with the default UTF-8
      // encoding for any string reads the payload constructors perform.
      BinaryReader wrapStream = new BinaryReader(stream);
      // All decoding happens in the reader overload, so both entry points give the same result for
      // the same bytes.
      Unpack (wrapStream);
    }
    
    /// <summary>
    /// Reads exactly one tag byte, then leaves the rest of the read to one payload constructor, so
    /// how many bytes are consumed depends on the tag. This method assigns one payload member per
    /// call and does not reset the others. A reused instance can therefore still hold members
    /// filled by earlier decodes.
    /// </summary>
    public void Unpack (System.IO.BinaryReader reader)
    { 
      // In C#, casting a byte to an enum never validates the value, so a byte that matches no Tag
      // member still yields a Tag value here instead of an error. If the stream is already at its
      // end, ReadByte throws EndOfStreamException before anything on this instance changes.
      Tag tag = (Tag)reader.ReadByte();
      // There is no default branch. For an undefined tag value no payload is read and the reader
      // stays just past the tag byte. No member is assigned, and execution goes on to the _tag
      // assignment with that undefined value.
      switch(tag) {
        // Every case follows the same pattern: construct the payload type from the shared reader,
        // store it in the member with the same name as the tag, and break. The constructor
        // consumes the payload bytes in its own order. Afterwards the reader sits right after this
        // message's payload, ready for any following message.
        case Tag.Ping:
          // The global:: prefix makes name lookup start at the root namespace. A type with the
          // same relative name nested inside the current namespace therefore cannot be picked up
          // instead.
          this.Ping = new global::Cyvavio.DriveEngine.ExternalInterface.Ping(reader);
          break;
        // In every case of this switch, the member assigned has the same name as the tag. That
        // pairing is the only thing linking each tag to its storage, so adding a tag means adding
        // both a case and a matching member.
        case Tag.GetAllDebugConsoleVarMessage:
          this.GetAllDebugConsoleVarMessage = new global::Cyvavio.DriveEngine.ExternalInterface.GetAllDebugConsoleVarMessage(reader);
          break;
        case Tag.SetDebugConsoleVarMessage:
          this.SetDebugConsoleVarMessage = new global::Cyvavio.DriveEngine.ExternalInterface.SetDebugConsoleVarMessage(reader);
          break;
        case Tag.RunDebugConsoleFuncMessage:
          this.RunDebugConsoleFuncMessage = new global::Cyvavio.DriveEngine.ExternalInterface.RunDebugConsoleFuncMessage(reader);
          break;
        case Tag.GetDebugConsoleVarMessage:
          this.GetDebugConsoleVarMessage = new global::Cyvavio.DriveEngine.ExternalInterface.GetDebugConsoleVarMessage(reader);
          break;
        // This is the first tag whose payload type is CLAD.Void, and many later tags share that
        // type. Because the type alone cannot tell them apart, only the tag byte decides which
        // member gets the object. Whatever bytes CLAD.Void's constructor reads are still consumed
        // from the reader.
        case Tag.requestNotificationPrompt:
          this.requestNotificationPrompt = new CLAD.Void(reader);
          break;
        // The payload type comes from the BaseStation.Clad namespace, outside Cyvavio.DriveEngine.
        // Decoding this tag works only if BsMessage reads the same layout the sender wrote for it.
        case Tag.bsMessage:
          this.bsMessage = new global::BaseStation.Clad.BsMessage(reader);
          break;
        // createLocalGame, createHostGame, createClientGame and clearAllLobbies all carry
        // CLAD.Void, so on the wire they differ only by their tag byte.
        case Tag.createLocalGame:
          this.createLocalGame = new CLAD.Void(reader);
          break;
        case Tag.createHostGame:
          this.createHostGame = new CLAD.Void(reader);
          break;
        case Tag.createClientGame:
          this.createClientGame = new CLAD.Void(reader);
          break;
        case Tag.clearAllLobbies:
          this.clearAllLobbies = new CLAD.Void(reader);
          break;
        // The lobby configuration tags from here through setSupportItemsEnabled each decode their
        // own payload type.
        case Tag.setRoadMapFileName:
          this.setRoadMapFileName = new global::Cyvavio.DriveEngine.ExternalInterface.SetRoadMapFileName(reader);
          break;
        case Tag.selectGameType:
          this.selectGameType = new global::Cyvavio.DriveEngine.ExternalInterface.SelectGameType(reader);
          break;
        case Tag.setPrototypeVehicleLineupEnabled:
          this.setPrototypeVehicleLineupEnabled = new global::Cyvavio.DriveEngine.ExternalInterface.SetPrototypeVehicleLineupEnabled(reader);
          break;
        case Tag.setIsTutorial:
          this.setIsTutorial = new global::Cyvavio.DriveEngine.ExternalInterface.SetIsTutorial(reader);
          break;
        case Tag.setPowerZonesActive:
          this.setPowerZonesActive = new global::Cyvavio.DriveEngine.ExternalInterface.SetPowerZonesActive(reader);
          break;
        case Tag.setSupportItemsEnabled:
          this.setSupportItemsEnabled = new global::Cyvavio.DriveEngine.ExternalInterface.SetSupportItemsEnabled(reader);
          break;
        // The member name and its payload type differ here: vehicleSelectRequest is filled with a
        // PlayerVehicleRequest. A search by type name will not show this tag's name.
        case Tag.vehicleSelectRequest:
          this.vehicleSelectRequest = new global::Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleRequest(reader);
          break;
        // The connect and disconnect tags come in local-player, player and slot forms, each with
        // its own payload type. The exception is disconnectVehicleForLocalPlayer, which carries
        // CLAD.Void.
        case Tag.connectVehicleForLocalPlayer:
          this.connectVehicleForLocalPlayer = new global::Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForLocalPlayer(reader);
          break;
        case Tag.connectVehicleForPlayer:
          this.connectVehicleForPlayer = new global::Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForPlayer(reader);
          break;
        case Tag.connectVehicleForSlot:
          this.connectVehicleForSlot = new global::Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForSlot(reader);
          break;
        case Tag.disconnectVehicleForLocalPlayer:
          this.disconnectVehicleForLocalPlayer = new CLAD.Void(reader);
          break;
        case Tag.disconnectVehicleForPlayer:
          this.disconnectVehicleForPlayer = new global::Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForPlayer(reader);
          break;
        case Tag.disconnectVehicleForSlot:
          this.disconnectVehicleForSlot = new global::Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForSlot(reader);
          break;
        case Tag.toggleTeamSelectionEnabled:
          this.toggleTeamSelectionEnabled = new CLAD.Void(reader);
          break;
        case Tag.enableTeams:
          this.enableTeams = new global::Cyvavio.DriveEngine.ExternalInterface.EnableTeams(reader);
          break;
        case Tag.disableTeams:
          this.disableTeams = new CLAD.Void(reader);
          break;
        case Tag.changePlayerTeamAssignment:
          this.changePlayerTeamAssignment = new global::Cyvavio.DriveEngine.ExternalInterface.ChangePlayerTeamAssignment(reader);
          break;
        case Tag.movePlayerToNextTeam:
          this.movePlayerToNextTeam = new global::Cyvavio.DriveEngine.ExternalInterface.MovePlayerToNextTeam(reader);
          break;
        // The AI tags follow the same pattern. addAI, setAI, setSlotAI, removeAI and removeSlotAI
        // each decode their own payload type, while removeAllAI carries CLAD.Void.
        case Tag.addAI:
          this.addAI = new global::Cyvavio.DriveEngine.ExternalInterface.AddAI(reader);
          break;
        case Tag.setAI:
          this.setAI = new global::Cyvavio.DriveEngine.ExternalInterface.SetAI(reader);
          break;
        case Tag.setSlotAI:
          this.setSlotAI = new global::Cyvavio.DriveEngine.ExternalInterface.SetSlotAI(reader);
          break;
        case Tag.removeAI:
          this.removeAI = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveAI(reader);
          break;
        case Tag.removeSlotAI:
          this.removeSlotAI = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveSlotAI(reader);
          break;
        case Tag.removeAllAI:
          this.removeAllAI = new CLAD.Void(reader);
          break;
        case Tag.setHostState:
          this.setHostState = new global::Cyvavio.DriveEngine.ExternalInterface.SetHostState(reader);
          break;
        case Tag.setClientState:
          this.setClientState = new global::Cyvavio.DriveEngine.ExternalInterface.SetClientState(reader);
          break;
        case Tag.setLootInsteadOfCoins:
          this.setLootInsteadOfCoins = new CLAD.Void(reader);
          break;
        case Tag.setGameLobbyType:
          this.setGameLobbyType = new global::Cyvavio.DriveEngine.ExternalInterface.SetGameLobbyType(reader);
          break;
        case Tag.setMutatorState:
          this.setMutatorState = new global::Cyvavio.DriveEngine.ExternalInterface.SetMutatorState(reader);
          break;
        case Tag.paradeConfig:
          this.paradeConfig = new global::Cyvavio.DriveEngine.ExternalInterface.ParadeConfig(reader);
          break;
        case Tag.requestLobbyUpdate:
          this.requestLobbyUpdate = new global::Cyvavio.DriveEngine.ExternalInterface.RequestLobbyUpdate(reader);
          break;
        // backToLobby, readyForGameStart, startGame, stopGame, rematch and resetGame all carry
        // CLAD.Void, so the tag byte is all that distinguishes them.
        case Tag.backToLobby:
          this.backToLobby = new CLAD.Void(reader);
          break;
        case Tag.readyForGameStart:
          this.readyForGameStart = new CLAD.Void(reader);
          break;
        case Tag.startGame:
          this.startGame = new CLAD.Void(reader);
          break;
        case Tag.stopGame:
          this.stopGame = new CLAD.Void(reader);
          break;
        case Tag.rematch:
          this.rematch = new CLAD.Void(reader);
          break;
        case Tag.resetGame:
          this.resetGame = new CLAD.Void(reader);
          break;
        // skipScanRequest decodes a payload, but invalidatePreviousTrack and requestScenarioList
        // after it carry CLAD.Void. loadScenario, saveScenario and deleteScenario each have their
        // own type.
        case Tag.skipScanRequest:
          this.skipScanRequest = new global::Cyvavio.DriveEngine.ExternalInterface.SkipScanRequest(reader);
          break;
        case Tag.invalidatePreviousTrack:
          this.invalidatePreviousTrack = new CLAD.Void(reader);
          break;
        case Tag.requestScenarioList:
          this.requestScenarioList = new CLAD.Void(reader);
          break;
        case Tag.loadScenario:
          this.loadScenario = new global::Cyvavio.DriveEngine.ExternalInterface.LoadScenario(reader);
          break;
        case Tag.saveScenario:
          this.saveScenario = new global::Cyvavio.DriveEngine.ExternalInterface.SaveScenario(reader);
          break;
        case Tag.deleteScenario:
          this.deleteScenario = new global::Cyvavio.DriveEngine.ExternalInterface.DeleteScenario(reader);
          break;
        // startPlaybackGame carries its own payload. The two guest-scanning tags after it carry
        // CLAD.Void.
        case Tag.startPlaybackGame:
          this.startPlaybackGame = new global::Cyvavio.DriveEngine.ExternalInterface.StartPlaybackGame(reader);
          break;
        case Tag.startScanningForGuests:
          this.startScanningForGuests = new CLAD.Void(reader);
          break;
        case Tag.stopScanningForGuests:
          this.stopScanningForGuests = new CLAD.Void(reader);
          break;
        // These two tags take their payload types from the nested PlayerService namespace. The
        // disconnect request reuses PlayerService.PlayerId rather than a dedicated request type,
        // so its wire layout is whatever PlayerId reads.
        case Tag.requestConnectToPlayer:
          this.requestConnectToPlayer = new global::Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectRequest(reader);
          break;
        case Tag.requestDistconnectFromPlayer:
          this.requestDistconnectFromPlayer = new global::Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId(reader);
          break;
        // The account tags from here through verifyUsernamePassword each decode a dedicated
        // payload type. The exception is getSavedDrivers, which carries CLAD.Void.
        case Tag.checkName:
          this.checkName = new global::Cyvavio.DriveEngine.ExternalInterface.CheckName(reader);
          break;
        case Tag.createAccount:
          this.createAccount = new global::Cyvavio.DriveEngine.ExternalInterface.CreateAccount(reader);
          break;
        case Tag.updateAccount:
          this.updateAccount = new global::Cyvavio.DriveEngine.ExternalInterface.UpdateAccount(reader);
          break;
        case Tag.setDateOfBirth:
          this.setDateOfBirth = new global::Cyvavio.DriveEngine.ExternalInterface.SetDateOfBirth(reader);
          break;
        case Tag.forgotPassword:
          this.forgotPassword = new global::Cyvavio.DriveEngine.ExternalInterface.ForgotPassword(reader);
          break;
        case Tag.getSavedDrivers:
          this.getSavedDrivers = new CLAD.Void(reader);
          break;
        case Tag.loginWithUserId:
          this.loginWithUserId = new global::Cyvavio.DriveEngine.ExternalInterface.LoginWithUserId(reader);
          break;
        case Tag.loginWithUsernamePassword:
          this.loginWithUsernamePassword = new global::Cyvavio.DriveEngine.ExternalInterface.LoginWithUsernamePassword(reader);
          break;
        case Tag.logout:
          this.logout = new global::Cyvavio.DriveEngine.ExternalInterface.Logout(reader);
          break;
        case Tag.syncProfileData:
          this.syncProfileData = new global::Cyvavio.DriveEngine.ExternalInterface.SyncProfileData(reader);
          break;
        case Tag.requestAccountData:
          this.requestAccountData = new global::Cyvavio.DriveEngine.ExternalInterface.RequestAccountData(reader);
          break;
        case Tag.resendActivationEmail:
          this.resendActivationEmail = new global::Cyvavio.DriveEngine.ExternalInterface.ResendActivationEmail(reader);
          break;
        case Tag.verifyUsernamePassword:
          this.verifyUsernamePassword = new global::Cyvavio.DriveEngine.ExternalInterface.VerifyUsernamePassword(reader);
          break;
        // The cart and store tags mix requests with no data, which carry CLAD.Void, and requests
        // with data such as addCartItem and setCartItemQuantity. Each constructor must read
        // exactly the bytes the sender wrote for its type. Otherwise every later read on this
        // reader is misaligned.
        case Tag.requestStore:
          this.requestStore = new CLAD.Void(reader);
          break;
        case Tag.requestCart:
          this.requestCart = new CLAD.Void(reader);
          break;
        case Tag.addCartItem:
          this.addCartItem = new global::Cyvavio.DriveEngine.ExternalInterface.AddCartItem(reader);
          break;
        case Tag.addMultipleCartItems:
          this.addMultipleCartItems = new global::Cyvavio.DriveEngine.ExternalInterface.AddMultipleCartItems(reader);
          break;
        case Tag.setCartItemQuantity:
          this.setCartItemQuantity = new global::Cyvavio.DriveEngine.ExternalInterface.SetCartItemQuantity(reader);
          break;
        case Tag.emailCart:
          this.emailCart = new global::Cyvavio.DriveEngine.ExternalInterface.EmailCart(reader);
          break;
        case Tag.clearCart:
          this.clearCart = new CLAD.Void(reader);
          break;
        case Tag.CheckForDeepLinkMessage:
          this.CheckForDeepLinkMessage = new CLAD.Void(reader);
          break;
        case Tag.fetchCartUrl:
          this.fetchCartUrl = new CLAD.Void(reader);
          break;
        case Tag.requestFunnelId:
          this.requestFunnelId = new CLAD.Void(reader);
          break;
        case Tag.requestPaymentCapabilities:
          this.requestPaymentCapabilities = new CLAD.Void(reader);
          break;
        case Tag.startApplePay:
          this.startApplePay = new CLAD.Void(reader);
          break;
        case Tag.oneClickApplePayCheckout:
          this.oneClickApplePayCheckout = new global::Cyvavio.DriveEngine.ExternalInterface.OneClickApplePayCheckout(reader);
          break;
        case Tag.restoreStoreSession:
          this.restoreStoreSession = new CLAD.Void(reader);
          break;
        case Tag.requestVirtualRewardsForSku:
          this.requestVirtualRewardsForSku = new global::Cyvavio.DriveEngine.ExternalInterface.RequestVirtualRewardsForSku(reader);
          break;
        case Tag.wasPurchaseMade:
          this.wasPurchaseMade = new CLAD.Void(reader);
          break;
        case Tag.requestPollVRS:
          this.requestPollVRS = new global::Cyvavio.DriveEngine.ExternalInterface.RequestPollVRS(reader);
          break;
        case Tag.fakeBuySku:
          this.fakeBuySku = new global::Cyvavio.DriveEngine.ExternalInterface.FakeBuySku(reader);
          break;
        // The ten tags ending in UpdateAll in this run all carry CLAD.Void, so on the wire they
        // differ only by their tag byte.
        case Tag.requestCommanderUpdateAll:
          this.requestCommanderUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestAchievementUpdateAll:
          this.requestAchievementUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestGameItemUpdateAll:
          this.requestGameItemUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestGameUpgradeUpdateAll:
          this.requestGameUpgradeUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestGameLootDropsUpdateAll:
          this.requestGameLootDropsUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestMedalUpdateAll:
          this.requestMedalUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestGameAvatarMetaDataUpdateAll:
          this.requestGameAvatarMetaDataUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestGameTypeUpdateAll:
          this.requestGameTypeUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestVehicleTypeUpdateAll:
          this.requestVehicleTypeUpdateAll = new CLAD.Void(reader);
          break;
        case Tag.requestMapFileUpdateAll:
          this.requestMapFileUpdateAll = new CLAD.Void(reader);
          break;
        // The payload types for these tags come from the EmotionService namespace rather than
        // ExternalInterface. silenceEverything, which ends the group, carries CLAD.Void.
        case Tag.commanderEmotion:
          this.commanderEmotion = new global::Cyvavio.DriveEngine.EmotionService.CommanderEmotion(reader);
          break;
        case Tag.vehicleEmotion:
          this.vehicleEmotion = new global::Cyvavio.DriveEngine.EmotionService.VehicleEmotion(reader);
          break;
        case Tag.publicAddressEmotion:
          this.publicAddressEmotion = new global::Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion(reader);
          break;
        case Tag.casterEmotion:
          this.casterEmotion = new global::Cyvavio.DriveEngine.EmotionService.CasterEmotion(reader);
          break;
        case Tag.silenceCharacter:
          this.silenceCharacter = new global::Cyvavio.DriveEngine.EmotionService.SilenceCharacter(reader);
          break;
        case Tag.silenceEverything:
          this.silenceEverything = new CLAD.Void(reader);
          break;
        // Input tags such as steeringChange and throttleChange each decode a dedicated payload
        // type. One call decodes one message, so a stream of inputs needs one Unpack call per
        // message.
        case Tag.gamePadReadyForStart:
          this.gamePadReadyForStart = new global::Cyvavio.DriveEngine.ExternalInterface.GamePadReadyForStart(reader);
          break;
        case Tag.bayActionMessage:
          this.bayActionMessage = new global::Cyvavio.DriveEngine.ExternalInterface.BayActionMessage(reader);
          break;
        case Tag.steeringChange:
          this.steeringChange = new global::Cyvavio.DriveEngine.ExternalInterface.SteeringChange(reader);
          break;
        case Tag.throttleChange:
          this.throttleChange = new global::Cyvavio.DriveEngine.ExternalInterface.ThrottleChange(reader);
          break;
        case Tag.truckThrottleChange:
          this.truckThrottleChange = new global::Cyvavio.DriveEngine.ExternalInterface.TruckThrottleChange(reader);
          break;
        case Tag.requestDevTakeover:
          this.requestDevTakeover = new global::Cyvavio.DriveEngine.ExternalInterface.RequestDevTakeover(reader);
          break;
        case Tag.pauseGame:
          this.pauseGame = new global::Cyvavio.DriveEngine.ExternalInterface.PauseGame(reader);
          break;
        case Tag.resumeGame:
          this.resumeGame = new global::Cyvavio.DriveEngine.ExternalInterface.ResumeGame(reader);
          break;
        case Tag.exitGame:
          this.exitGame = new global::Cyvavio.DriveEngine.ExternalInterface.ExitGame(reader);
          break;
        case Tag.rageModeActivated:
          this.rageModeActivated = new global::Cyvavio.DriveEngine.ExternalInterface.RageModeActivated(reader);
          break;
        case Tag.userResponded:
          this.userResponded = new CLAD.Void(reader);
          break;
        // The four endGame tags, like userResponded just before them, all carry CLAD.Void.
        case Tag.endGameNormal:
          this.endGameNormal = new CLAD.Void(reader);
          break;
        case Tag.endGameOneStar:
          this.endGameOneStar = new CLAD.Void(reader);
          break;
        case Tag.endGameThreeStars:
          this.endGameThreeStars = new CLAD.Void(reader);
          break;
        case Tag.endGameFakeData:
          this.endGameFakeData = new CLAD.Void(reader);
          break;
        case Tag.lobbySyncPlayerReady:
          this.lobbySyncPlayerReady = new global::Cyvavio.DriveEngine.ExternalInterface.LobbySyncPlayerReady(reader);
          break;
        // The audio tags decode types from the Audio namespace. The exception is
        // audioMessageUnion, whose type is in ExternalInterface.
        case Tag.postAudioVoiceEvent:
          this.postAudioVoiceEvent = new global::Cyvavio.DriveEngine.Audio.PostAudioVoiceEvent(reader);
          break;
        case Tag.postAudioSourceEvent:
          this.postAudioSourceEvent = new global::Cyvavio.DriveEngine.Audio.PostAudioSourceEvent(reader);
          break;
        case Tag.setAudioState:
          this.setAudioState = new global::Cyvavio.DriveEngine.Audio.SetAudioState(reader);
          break;
        case Tag.postAudioRtpcValue:
          this.postAudioRtpcValue = new global::Cyvavio.DriveEngine.Audio.PostAudioRtpcValue(reader);
          break;
        case Tag.setAudioSwitchState:
          this.setAudioSwitchState = new global::Cyvavio.DriveEngine.Audio.SetAudioSwitchState(reader);
          break;
        case Tag.silenceAudioVoiceObject:
          this.silenceAudioVoiceObject = new global::Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject(reader);
          break;
        case Tag.silenceAudioSourceObject:
          this.silenceAudioSourceObject = new global::Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject(reader);
          break;
        case Tag.postUIAudioEvent:
          this.postUIAudioEvent = new global::Cyvavio.DriveEngine.Audio.PostUIAudioEvent(reader);
          break;
        case Tag.postAudioChannelVolume:
          this.postAudioChannelVolume = new global::Cyvavio.DriveEngine.Audio.PostAudioChannelVolume(reader);
          break;
        case Tag.postMusicTransition:
          this.postMusicTransition = new global::Cyvavio.DriveEngine.Audio.PostMusicTransition(reader);
          break;
        case Tag.audioMessageUnion:
          this.audioMessageUnion = new global::Cyvavio.DriveEngine.ExternalInterface.AudioMessageUnion(reader);
          break;
        case Tag.loadDebugSoundbank:
          this.loadDebugSoundbank = new global::Cyvavio.DriveEngine.Audio.LoadDebugSoundbank(reader);
          break;
        case Tag.soundboardMessageUnion:
          this.soundboardMessageUnion = new global::Cyvavio.DriveEngine.Audio.SoundboardMessageUnion(reader);
          break;
        case Tag.setKeyboardState:
          this.setKeyboardState = new global::Cyvavio.DriveEngine.ExternalInterface.SetKeyboardState(reader);
          break;
        case Tag.consumeQuestNotice:
          this.consumeQuestNotice = new global::Cyvavio.DriveEngine.ExternalInterface.ConsumeQuestNotice(reader);
          break;
        case Tag.fireEvent:
          this.fireEvent = new global::Cyvavio.DriveEngine.ExternalInterface.FireEvent(reader);
          break;
        case Tag.requestQuestNotices:
          this.requestQuestNotices = new global::Cyvavio.DriveEngine.ExternalInterface.RequestQuestNotices(reader);
          break;
        case Tag.requestQuestRules:
          this.requestQuestRules = new global::Cyvavio.DriveEngine.ExternalInterface.RequestQuestRules(reader);
          break;
        case Tag.requestAssetUpdate:
          this.requestAssetUpdate = new global::Cyvavio.DriveEngine.ExternalInterface.RequestAssetUpdate(reader);
          break;
        case Tag.requestAssetDelete:
          this.requestAssetDelete = new global::Cyvavio.DriveEngine.ExternalInterface.RequestAssetDelete(reader);
          break;
        case Tag.requestRamsProjectStatus:
          this.requestRamsProjectStatus = new global::Cyvavio.DriveEngine.ExternalInterface.RequestRamsProjectStatus(reader);
          break;
        case Tag.requestAppMemoryUsage:
          this.requestAppMemoryUsage = new CLAD.Void(reader);
          break;
        case Tag.setMissionState:
          this.setMissionState = new global::Cyvavio.DriveEngine.ExternalInterface.SetMissionState(reader);
          break;
        case Tag.setName:
          this.setName = new global::Cyvavio.DriveEngine.ExternalInterface.SetName(reader);
          break;
        case Tag.addPoints:
          this.addPoints = new global::Cyvavio.DriveEngine.ExternalInterface.AddPoints(reader);
          break;
        case Tag.setTimesSelected:
          this.setTimesSelected = new global::Cyvavio.DriveEngine.ExternalInterface.SetTimesSelected(reader);
          break;
        case Tag.setAvatarPaperDoll:
          this.setAvatarPaperDoll = new global::Cyvavio.DriveEngine.ExternalInterface.SetAvatarPaperDoll(reader);
          break;
        // The inventory tags pair item and upgrade variants for both the player inventory and the
        // vehicle inventory, and each variant decodes its own payload type.
        case Tag.addItemsToInventory:
          this.addItemsToInventory = new global::Cyvavio.DriveEngine.ExternalInterface.AddItemsToInventory(reader);
          break;
        case Tag.addUpgradesToInventory:
          this.addUpgradesToInventory = new global::Cyvavio.DriveEngine.ExternalInterface.AddUpgradesToInventory(reader);
          break;
        case Tag.removeItemsFromInventory:
          this.removeItemsFromInventory = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveItemsFromInventory(reader);
          break;
        case Tag.removeUpgradesFromInventory:
          this.removeUpgradesFromInventory = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveUpgradesFromInventory(reader);
          break;
        case Tag.addItemsToVehicleInventory:
          this.addItemsToVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.AddItemsToVehicleInventory(reader);
          break;
        case Tag.addUpgradesToVehicleInventory:
          this.addUpgradesToVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.AddUpgradesToVehicleInventory(reader);
          break;
        case Tag.equipItemsToVehicleInventory:
          this.equipItemsToVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.EquipItemsToVehicleInventory(reader);
          break;
        case Tag.equipUpgradesToVehicleInventory:
          this.equipUpgradesToVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.EquipUpgradesToVehicleInventory(reader);
          break;
        case Tag.removeItemsFromVehicleInventory:
          this.removeItemsFromVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveItemsFromVehicleInventory(reader);
          break;
        case Tag.removeUpgradesFromVehicleInventory:
          this.removeUpgradesFromVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.RemoveUpgradesFromVehicleInventory(reader);
          break;
        case Tag.unequipItemsFromVehicleInventory:
          this.unequipItemsFromVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.UnequipItemsFromVehicleInventory(reader);
          break;
        case Tag.unequipUpgradesFromVehicleInventory:
          this.unequipUpgradesFromVehicleInventory = new global::Cyvavio.DriveEngine.ExternalInterface.UnequipUpgradesFromVehicleInventory(reader);
          break;
        // Profile requests that carry no data use CLAD.Void. requestVehicleItems,
        // requestVehicleUpgrades and requestOneCommanderRewardData decode their own payload types.
        case Tag.requestProfileData:
          this.requestProfileData = new CLAD.Void(reader);
          break;
        case Tag.requestAvatarPaperDoll:
          this.requestAvatarPaperDoll = new CLAD.Void(reader);
          break;
        case Tag.requestMissions:
          this.requestMissions = new CLAD.Void(reader);
          break;
        case Tag.requestItemInventory:
          this.requestItemInventory = new CLAD.Void(reader);
          break;
        case Tag.requestUpgradeInventory:
          this.requestUpgradeInventory = new CLAD.Void(reader);
          break;
        case Tag.requestVehicleItems:
          this.requestVehicleItems = new global::Cyvavio.DriveEngine.ExternalInterface.RequestVehicleItems(reader);
          break;
        case Tag.requestVehicleUpgrades:
          this.requestVehicleUpgrades = new global::Cyvavio.DriveEngine.ExternalInterface.RequestVehicleUpgrades(reader);
          break;
        case Tag.requestAllVehicleProfileData:
          this.requestAllVehicleProfileData = new CLAD.Void(reader);
          break;
        case Tag.requestAllCommanderRewardData:
          this.requestAllCommanderRewardData = new CLAD.Void(reader);
          break;
        case Tag.requestOneCommanderRewardData:
          this.requestOneCommanderRewardData = new global::Cyvavio.DriveEngine.ExternalInterface.RequestOneCommanderRewardData(reader);
          break;
        case Tag.requestLocalPlayerCommanderStars:
          this.requestLocalPlayerCommanderStars = new CLAD.Void(reader);
          break;
        case Tag.requestOpenLootDrop:
          this.requestOpenLootDrop = new global::Cyvavio.DriveEngine.ExternalInterface.RequestOpenLootDrop(reader);
          break;
        case Tag.requestAllLooseLootData:
          this.requestAllLooseLootData = new CLAD.Void(reader);
          break;
        case Tag.requestOpenLooseLootDrop:
          this.requestOpenLooseLootDrop = new global::Cyvavio.DriveEngine.ExternalInterface.RequestOpenLooseLootDrop(reader);
          break;
        case Tag.itemNoLongerNew:
          this.itemNoLongerNew = new global::Cyvavio.DriveEngine.ExternalInterface.ItemNoLongerNew(reader);
          break;
        case Tag.upgradeNoLongerNew:
          this.upgradeNoLongerNew = new global::Cyvavio.DriveEngine.ExternalInterface.UpgradeNoLongerNew(reader);
          break;
        case Tag.setAutosaveEnabled:
          this.setAutosaveEnabled = new global::Cyvavio.DriveEngine.ExternalInterface.SetAutosaveEnabled(reader);
          break;
        case Tag.requestSaveProfile:
          this.requestSaveProfile = new CLAD.Void(reader);
          break;
        case Tag.requestPlayerStats:
          this.requestPlayerStats = new CLAD.Void(reader);
          break;
        case Tag.sendPlayerSettings:
          this.sendPlayerSettings = new global::Cyvavio.DriveEngine.ExternalInterface.SendPlayerSettings(reader);
          break;
        case Tag.updateHasSeenTraining:
          this.updateHasSeenTraining = new global::Cyvavio.DriveEngine.ExternalInterface.UpdateHasSeenTraining(reader);
          break;
        case Tag.addTrainingModuleAsCompleted:
          this.addTrainingModuleAsCompleted = new global::Cyvavio.DriveEngine.ExternalInterface.AddTrainingModuleAsCompleted(reader);
          break;
        // The save tag decodes a CampaignProfileDataMessage, while the matching request tag below
        // carries CLAD.Void, so only the save direction carries a payload.
        case Tag.saveCampaignProfileDataMessage:
          this.saveCampaignProfileDataMessage = new global::Cyvavio.DriveEngine.ExternalInterface.CampaignProfileDataMessage(reader);
          break;
        case Tag.requestCampaignProfileDataMessage:
          this.requestCampaignProfileDataMessage = new CLAD.Void(reader);
          break;
        case Tag.requestProfileDataMessage:
          this.requestProfileDataMessage = new CLAD.Void(reader);
          break;
        case Tag.cutsceneEventFinished:
          this.cutsceneEventFinished = new global::Cyvavio.DriveEngine.ExternalInterface.CutsceneEventFinished(reader);
          break;
        case Tag.requestPlaybackList:
          this.requestPlaybackList = new CLAD.Void(reader);
          break;
        case Tag.deletePlayback:
          this.deletePlayback = new global::Cyvavio.DriveEngine.ExternalInterface.DeletePlayback(reader);
          break;
        case Tag.requestFeatureToggles:
          this.requestFeatureToggles = new CLAD.Void(reader);
          break;
        case Tag.requestCyvavioLabExperiments:
          this.requestCyvavioLabExperiments = new CLAD.Void(reader);
          break;
        case Tag.requestPlatformData:
          this.requestPlatformData = new CLAD.Void(reader);
          break;
        // requestCurrentShopItems is filled with a RequestCurrentItems object. The member name,
        // not the type name, tells which tag was decoded.
        case Tag.requestCurrentShopItems:
          this.requestCurrentShopItems = new global::Cyvavio.DriveEngine.ExternalInterface.RequestCurrentItems(reader);
          break;
        case Tag.buyItem:
          this.buyItem = new global::Cyvavio.DriveEngine.ExternalInterface.BuyItem(reader);
          break;
        case Tag.buyCommanderItem:
          this.buyCommanderItem = new global::Cyvavio.DriveEngine.ExternalInterface.BuyCommanderItem(reader);
          break;
        case Tag.seenCoinShop:
          this.seenCoinShop = new CLAD.Void(reader);
          break;
        case Tag.checkCoinShop:
          this.checkCoinShop = new CLAD.Void(reader);
          break;
        case Tag.reRoll:
          this.reRoll = new global::Cyvavio.DriveEngine.ExternalInterface.ReRoll(reader);
          break;
        // Among the directed-task tags, the event, claim, skip, activate and deactivate tags carry
        // payloads. requestDirectedTaskDataSync and getDirectedTaskMeta carry CLAD.Void.
        case Tag.raiseDirectedTaskEvent:
          this.raiseDirectedTaskEvent = new global::Cyvavio.DriveEngine.ExternalInterface.RaiseDirectedTaskEvent(reader);
          break;
        case Tag.raiseDirectedTaskEventId:
          this.raiseDirectedTaskEventId = new global::Cyvavio.DriveEngine.ExternalInterface.RaiseDirectedTaskEventId(reader);
          break;
        case Tag.claimDirectedTask:
          this.claimDirectedTask = new global::Cyvavio.DriveEngine.ExternalInterface.ClaimDirectedTask(reader);
          break;
        case Tag.skipDirectedTask:
          this.skipDirectedTask = new global::Cyvavio.DriveEngine.ExternalInterface.SkipDirectedTask(reader);
          break;
        case Tag.requestDirectedTaskDataSync:
          this.requestDirectedTaskDataSync = new CLAD.Void(reader);
          break;
        case Tag.activateDirectedTask:
          this.activateDirectedTask = new global::Cyvavio.DriveEngine.ExternalInterface.ActivateDirectedTask(reader);
          break;
        case Tag.deactivateDirectedTask:
          this.deactivateDirectedTask = new global::Cyvavio.DriveEngine.ExternalInterface.DeactivateDirectedTask(reader);
          break;
        case Tag.getDirectedTaskMeta:
          this.getDirectedTaskMeta = new CLAD.Void(reader);
          break;
        }
      
      // _tag is written only after the switch finishes. If a payload constructor throws, this line
      // is skipped and _tag keeps its previous value, and that case's member is not assigned
      // either because the exception interrupts the assignment. For an undefined tag byte, _tag
      // still gets the cast value even though no member was filled.
      _tag = tag;
    }
    
    /// <summary>
    /// Stream-based counterpart to Unpack(Stream) that writes this message through a BinaryWriter.
    /// The bytes produced are whatever the writer overload it calls emits.
    /// </summary>
    public void Pack (System.IO.Stream stream)
    {
      // As with the reader, the writer is not disposed here, so the stream stays the caller's to
      // manage. A new writer with the default UTF-8 encoding is created on each call.
      BinaryWriter wrapStream = new BinaryWriter(stream);
      Pack (wrapStream);
    }
  }
} // end namespace Cyvavio.DriveEngine.ExternalInterface
