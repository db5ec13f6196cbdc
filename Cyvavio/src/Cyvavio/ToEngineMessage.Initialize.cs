/**
 * Messages to the Engine from the Unity game
 */


using System;
using CLAD;
using Void = CLAD.Void;
using BaseStation.Clad;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.Audio;

namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      public partial class ToEngineMessage{
        /// <summary>
        /// Labels this message by the compile-time type argument T and stores the payload with it.
        /// It returns this, so creation and labelling can be chained in one expression.
        /// </summary>
        public ToEngineMessage Initialize<T>(T state)
        {
          // The payload is stored before the type checks so every matching branch only has to set
          // the tag. A value-type payload is boxed here. The final else is the one place that
          // undoes this assignment.
          _state = state;
          // Each test is exact type equality, so a subclass of a listed type does not match its
          // parent's branch. The chain stops at the first test that matches, so the order of the
          // tests decides the tag whenever two branches test the same type.
          if(typeof(T) == typeof(Ping)) 
          {
            // The test compares only the type argument, never the runtime type of state, so
            // Initialize<Ping>(null) still lands here and leaves _state null with the Ping tag. A
            // call such as new ToEngineMessage().Initialize(new Ping()) infers T as Ping, stores
            // that instance in _state, sets this tag and returns the same object.
            _tag = Tag.Ping;
          }
          else if(typeof(T) == typeof(GetAllDebugConsoleVarMessage)) 
          {
            // The four debug console messages that follow each have their own payload type, so
            // each reaches its own tag. Because matching is by exact type, passing one of them
            // under a broader static type such as object would skip all four branches.
            _tag = Tag.GetAllDebugConsoleVarMessage;
          }
          else if(typeof(T) == typeof(SetDebugConsoleVarMessage)) 
          {
            _tag = Tag.SetDebugConsoleVarMessage;
          }
          else if(typeof(T) == typeof(RunDebugConsoleFuncMessage)) 
          {
            _tag = Tag.RunDebugConsoleFuncMessage;
          }
          else if(typeof(T) == typeof(GetDebugConsoleVarMessage)) 
          {
            _tag = Tag.GetDebugConsoleVarMessage;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // Void here names CLAD.Void through the alias at the top of the file, not System.Void,
            // even though System is imported. This is the first branch in the chain that tests
            // Void, so every Initialize<Void> call stops here and takes this tag.
            _tag = Tag.requestNotificationPrompt;
          }
          else if(typeof(T) == typeof(BsMessage)) 
          {
            // BsMessage comes from the BaseStation.Clad namespace imported above. Tag names do not
            // always match the casing or wording of their type names (here bsMessage), so the tag
            // cannot be derived from the type name; this chain is the only mapping.
            _tag = Tag.bsMessage;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // Void was already tested further up, and the chain stops at the first match, so a
            // Void argument takes that earlier tag before reaching this test. The same holds for
            // every later branch that tests Void.
            _tag = Tag.createLocalGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.createHostGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.createClientGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.clearAllLobbies;
          }
          else if(typeof(T) == typeof(SetRoadMapFileName)) 
          {
            // From here the payload types carry their own fields. The stored object is the one the
            // caller passed, so any fields it holds are read from that object, not from a copy
            // made by this method.
            _tag = Tag.setRoadMapFileName;
          }
          else if(typeof(T) == typeof(SelectGameType)) 
          {
            _tag = Tag.selectGameType;
          }
          else if(typeof(T) == typeof(SetPrototypeVehicleLineupEnabled)) 
          {
            // As with the other setters in this group, the branch only records which kind of
            // message this is; reading the enabled flag inside the payload is left to whoever
            // consumes _state.
            _tag = Tag.setPrototypeVehicleLineupEnabled;
          }
          else if(typeof(T) == typeof(SetIsTutorial)) 
          {
            _tag = Tag.setIsTutorial;
          }
          else if(typeof(T) == typeof(SetPowerZonesActive)) 
          {
            _tag = Tag.setPowerZonesActive;
          }
          else if(typeof(T) == typeof(SetSupportItemsEnabled)) 
          {
            _tag = Tag.setSupportItemsEnabled;
          }
          else if(typeof(T) == typeof(PlayerVehicleRequest)) 
          {
            // The type is PlayerVehicleRequest but the tag is vehicleSelectRequest. Anyone looking
            // up the branch for a tag by type name will not find it, so search for the tag as well
            // when changing this mapping.
            _tag = Tag.vehicleSelectRequest;
          }
          else if(typeof(T) == typeof(ConnectVehicleForLocalPlayer)) 
          {
            // The three connect messages below are separate types, one for the local player, one
            // for a given player and one for a slot, so each keeps its own tag even though their
            // names are close.
            _tag = Tag.connectVehicleForLocalPlayer;
          }
          else if(typeof(T) == typeof(ConnectVehicleForPlayer)) 
          {
            _tag = Tag.connectVehicleForPlayer;
          }
          else if(typeof(T) == typeof(ConnectVehicleForSlot)) 
          {
            _tag = Tag.connectVehicleForSlot;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // This tag is keyed to Void, while its player and slot counterparts below have payload
            // types of their own. A Void argument never gets this far, because the earlier Void
            // branch matches first.
            _tag = Tag.disconnectVehicleForLocalPlayer;
          }
          else if(typeof(T) == typeof(DisconnectVehicleForPlayer)) 
          {
            _tag = Tag.disconnectVehicleForPlayer;
          }
          else if(typeof(T) == typeof(DisconnectVehicleForSlot)) 
          {
            _tag = Tag.disconnectVehicleForSlot;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.toggleTeamSelectionEnabled;
          }
          else if(typeof(T) == typeof(EnableTeams)) 
          {
            // Enabling teams has a payload type, while the matching disable below is keyed to
            // Void, so the two are not symmetric in what _state can hold.
            _tag = Tag.enableTeams;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.disableTeams;
          }
          else if(typeof(T) == typeof(ChangePlayerTeamAssignment)) 
          {
            _tag = Tag.changePlayerTeamAssignment;
          }
          else if(typeof(T) == typeof(MovePlayerToNextTeam)) 
          {
            _tag = Tag.movePlayerToNextTeam;
          }
          else if(typeof(T) == typeof(AddAI)) 
          {
            // The AI messages each use a distinct type: AddAI, SetAI, SetSlotAI, RemoveAI and
            // RemoveSlotAI. Because equality is exact, adding a new AI message type requires its
            // own branch; a type derived from one of these would not match.
            _tag = Tag.addAI;
          }
          else if(typeof(T) == typeof(SetAI)) 
          {
            _tag = Tag.setAI;
          }
          else if(typeof(T) == typeof(SetSlotAI)) 
          {
            _tag = Tag.setSlotAI;
          }
          else if(typeof(T) == typeof(RemoveAI)) 
          {
            _tag = Tag.removeAI;
          }
          else if(typeof(T) == typeof(RemoveSlotAI)) 
          {
            _tag = Tag.removeSlotAI;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.removeAllAI;
          }
          else if(typeof(T) == typeof(SetHostState)) 
          {
            // Host and client state use different payload types, so a message meant for one role
            // cannot be tagged as the other by this method.
            _tag = Tag.setHostState;
          }
          else if(typeof(T) == typeof(SetClientState)) 
          {
            _tag = Tag.setClientState;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.setLootInsteadOfCoins;
          }
          else if(typeof(T) == typeof(SetGameLobbyType)) 
          {
            _tag = Tag.setGameLobbyType;
          }
          else if(typeof(T) == typeof(SetMutatorState)) 
          {
            // Mutator, parade and lobby-update messages each carry their own payload type; the
            // branch stores it unchanged and only chooses the tag.
            _tag = Tag.setMutatorState;
          }
          else if(typeof(T) == typeof(ParadeConfig)) 
          {
            _tag = Tag.paradeConfig;
          }
          else if(typeof(T) == typeof(RequestLobbyUpdate)) 
          {
            _tag = Tag.requestLobbyUpdate;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.backToLobby;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.readyForGameStart;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.startGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.stopGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.rematch;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.resetGame;
          }
          else if(typeof(T) == typeof(SkipScanRequest)) 
          {
            // SkipScanRequest is the only payload-carrying message in this stretch; the
            // surrounding game-flow tags, from backToLobby to invalidatePreviousTrack, are all
            // keyed to Void.
            _tag = Tag.skipScanRequest;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.invalidatePreviousTrack;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestScenarioList;
          }
          else if(typeof(T) == typeof(LoadScenario)) 
          {
            // The scenario messages (load, save, delete and playback start) each have a distinct
            // type. Listing scenarios is keyed to Void just above.
            _tag = Tag.loadScenario;
          }
          else if(typeof(T) == typeof(SaveScenario)) 
          {
            _tag = Tag.saveScenario;
          }
          else if(typeof(T) == typeof(DeleteScenario)) 
          {
            _tag = Tag.deleteScenario;
          }
          else if(typeof(T) == typeof(StartPlaybackGame)) 
          {
            _tag = Tag.startPlaybackGame;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.startScanningForGuests;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.stopScanningForGuests;
          }
          else if(typeof(T) == typeof(PlayerConnectRequest)) 
          {
            // The payload type PlayerConnectRequest maps to requestConnectToPlayer, another case
            // where tag and type name differ.
            _tag = Tag.requestConnectToPlayer;
          }
          else if(typeof(T) == typeof(PlayerId)) 
          {
            // PlayerId comes from the PlayerService namespace imported above. Any call whose type
            // argument is PlayerId lands here, so this tag is the one a bare PlayerId payload
            // always gets, spelling of the tag included.
            _tag = Tag.requestDistconnectFromPlayer;
          }
          else if(typeof(T) == typeof(CheckName)) 
          {
            _tag = Tag.checkName;
          }
          else if(typeof(T) == typeof(CreateAccount)) 
          {
            // The account messages from CheckName through VerifyUsernamePassword each have their
            // own payload type. Whatever those payloads contain, it is held in _state as given;
            // this method does not read or change any of it.
            _tag = Tag.createAccount;
          }
          else if(typeof(T) == typeof(UpdateAccount)) 
          {
            _tag = Tag.updateAccount;
          }
          else if(typeof(T) == typeof(SetDateOfBirth)) 
          {
            _tag = Tag.setDateOfBirth;
          }
          else if(typeof(T) == typeof(ForgotPassword)) 
          {
            _tag = Tag.forgotPassword;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.getSavedDrivers;
          }
          else if(typeof(T) == typeof(LoginWithUserId)) 
          {
            _tag = Tag.loginWithUserId;
          }
          else if(typeof(T) == typeof(LoginWithUsernamePassword)) 
          {
            _tag = Tag.loginWithUsernamePassword;
          }
          else if(typeof(T) == typeof(Logout)) 
          {
            // Logout has its own payload type rather than Void, so Initialize<Logout> is needed to
            // get this tag.
            _tag = Tag.logout;
          }
          else if(typeof(T) == typeof(SyncProfileData)) 
          {
            _tag = Tag.syncProfileData;
          }
          else if(typeof(T) == typeof(RequestAccountData)) 
          {
            _tag = Tag.requestAccountData;
          }
          else if(typeof(T) == typeof(ResendActivationEmail)) 
          {
            _tag = Tag.resendActivationEmail;
          }
          else if(typeof(T) == typeof(VerifyUsernamePassword)) 
          {
            _tag = Tag.verifyUsernamePassword;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestStore;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestCart;
          }
          else if(typeof(T) == typeof(AddCartItem)) 
          {
            // The cart messages that carry data (add one item, add several, set a quantity, email
            // the cart) each get a branch of their own. requestCart just above and clearCart below
            // are keyed to Void.
            _tag = Tag.addCartItem;
          }
          else if(typeof(T) == typeof(AddMultipleCartItems)) 
          {
            _tag = Tag.addMultipleCartItems;
          }
          else if(typeof(T) == typeof(SetCartItemQuantity)) 
          {
            _tag = Tag.setCartItemQuantity;
          }
          else if(typeof(T) == typeof(EmailCart)) 
          {
            _tag = Tag.emailCart;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.clearCart;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.CheckForDeepLinkMessage;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.fetchCartUrl;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestFunnelId;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestPaymentCapabilities;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.startApplePay;
          }
          else if(typeof(T) == typeof(OneClickApplePayCheckout)) 
          {
            // Of the Apple Pay messages, only the one-click checkout has a payload type;
            // startApplePay just above is keyed to Void.
            _tag = Tag.oneClickApplePayCheckout;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.restoreStoreSession;
          }
          else if(typeof(T) == typeof(RequestVirtualRewardsForSku)) 
          {
            // RequestVirtualRewardsForSku and RequestPollVRS each have payload types and separate
            // tags. wasPurchaseMade between them is keyed to Void.
            _tag = Tag.requestVirtualRewardsForSku;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.wasPurchaseMade;
          }
          else if(typeof(T) == typeof(RequestPollVRS)) 
          {
            _tag = Tag.requestPollVRS;
          }
          else if(typeof(T) == typeof(FakeBuySku)) 
          {
            // FakeBuySku is matched like any other message type; nothing here limits which builds
            // or callers may create it.
            _tag = Tag.fakeBuySku;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // The ten UpdateAll requests from here to requestMapFileUpdateAll are all keyed to
            // Void.
            _tag = Tag.requestCommanderUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAchievementUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestGameItemUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestGameUpgradeUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestGameLootDropsUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestMedalUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestGameAvatarMetaDataUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestGameTypeUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestVehicleTypeUpdateAll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestMapFileUpdateAll;
          }
          else if(typeof(T) == typeof(CommanderEmotion)) 
          {
            // CommanderEmotion and the three emotion types after it come from the EmotionService
            // namespace imported above. Each maps to its own tag, and silencing one character uses
            // the SilenceCharacter type.
            _tag = Tag.commanderEmotion;
          }
          else if(typeof(T) == typeof(VehicleEmotion)) 
          {
            _tag = Tag.vehicleEmotion;
          }
          else if(typeof(T) == typeof(PublicAddressEmotion)) 
          {
            _tag = Tag.publicAddressEmotion;
          }
          else if(typeof(T) == typeof(CasterEmotion)) 
          {
            _tag = Tag.casterEmotion;
          }
          else if(typeof(T) == typeof(SilenceCharacter)) 
          {
            _tag = Tag.silenceCharacter;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.silenceEverything;
          }
          else if(typeof(T) == typeof(GamePadReadyForStart)) 
          {
            // The in-game input messages start here. If any of these payload types is a struct,
            // assigning it to _state at the top of the method stored a boxed copy, so later
            // changes to the caller's variable do not reach the message.
            _tag = Tag.gamePadReadyForStart;
          }
          else if(typeof(T) == typeof(BayActionMessage)) 
          {
            _tag = Tag.bayActionMessage;
          }
          else if(typeof(T) == typeof(SteeringChange)) 
          {
            // Steering, throttle and truck throttle changes are separate types, so a throttle
            // value cannot end up tagged as steering here. Which tag applies depends only on the
            // type argument at the call site.
            _tag = Tag.steeringChange;
          }
          else if(typeof(T) == typeof(ThrottleChange)) 
          {
            _tag = Tag.throttleChange;
          }
          else if(typeof(T) == typeof(TruckThrottleChange)) 
          {
            _tag = Tag.truckThrottleChange;
          }
          else if(typeof(T) == typeof(RequestDevTakeover)) 
          {
            _tag = Tag.requestDevTakeover;
          }
          else if(typeof(T) == typeof(PauseGame)) 
          {
            // Pause, resume and exit each have their own payload type rather than Void, so they
            // always reach their own tags.
            _tag = Tag.pauseGame;
          }
          else if(typeof(T) == typeof(ResumeGame)) 
          {
            _tag = Tag.resumeGame;
          }
          else if(typeof(T) == typeof(ExitGame)) 
          {
            _tag = Tag.exitGame;
          }
          else if(typeof(T) == typeof(RageModeActivated)) 
          {
            _tag = Tag.rageModeActivated;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.userResponded;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // The four end-game tags from here to endGameFakeData are keyed to Void.
            _tag = Tag.endGameNormal;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.endGameOneStar;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.endGameThreeStars;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.endGameFakeData;
          }
          else if(typeof(T) == typeof(LobbySyncPlayerReady)) 
          {
            _tag = Tag.lobbySyncPlayerReady;
          }
          else if(typeof(T) == typeof(PostAudioVoiceEvent)) 
          {
            // The audio messages from here to setKeyboardState come from the Audio namespace
            // imported above. Voice events and source events use different types, so they are told
            // apart by type alone.
            _tag = Tag.postAudioVoiceEvent;
          }
          else if(typeof(T) == typeof(PostAudioSourceEvent)) 
          {
            _tag = Tag.postAudioSourceEvent;
          }
          else if(typeof(T) == typeof(SetAudioState)) 
          {
            _tag = Tag.setAudioState;
          }
          else if(typeof(T) == typeof(PostAudioRtpcValue)) 
          {
            _tag = Tag.postAudioRtpcValue;
          }
          else if(typeof(T) == typeof(SetAudioSwitchState)) 
          {
            _tag = Tag.setAudioSwitchState;
          }
          else if(typeof(T) == typeof(SilenceAudioVoiceObject)) 
          {
            _tag = Tag.silenceAudioVoiceObject;
          }
          else if(typeof(T) == typeof(SilenceAudioSourceObject)) 
          {
            _tag = Tag.silenceAudioSourceObject;
          }
          else if(typeof(T) == typeof(PostUIAudioEvent)) 
          {
            _tag = Tag.postUIAudioEvent;
          }
          else if(typeof(T) == typeof(PostAudioChannelVolume)) 
          {
            _tag = Tag.postAudioChannelVolume;
          }
          else if(typeof(T) == typeof(PostMusicTransition)) 
          {
            _tag = Tag.postMusicTransition;
          }
          else if(typeof(T) == typeof(AudioMessageUnion)) 
          {
            // AudioMessageUnion gets one tag whatever it holds inside. The tag records only the
            // outer type; telling apart what the union contains is left to whoever reads _state.
            _tag = Tag.audioMessageUnion;
          }
          else if(typeof(T) == typeof(LoadDebugSoundbank)) 
          {
            _tag = Tag.loadDebugSoundbank;
          }
          else if(typeof(T) == typeof(SoundboardMessageUnion)) 
          {
            // SoundboardMessageUnion is handled like AudioMessageUnion: a single tag for the whole
            // union type.
            _tag = Tag.soundboardMessageUnion;
          }
          else if(typeof(T) == typeof(SetKeyboardState)) 
          {
            _tag = Tag.setKeyboardState;
          }
          else if(typeof(T) == typeof(ConsumeQuestNotice)) 
          {
            // The quest and event messages each use their own type; FireEvent sits between the
            // quest notice messages but maps to fireEvent, not to a quest tag.
            _tag = Tag.consumeQuestNotice;
          }
          else if(typeof(T) == typeof(FireEvent)) 
          {
            _tag = Tag.fireEvent;
          }
          else if(typeof(T) == typeof(RequestQuestNotices)) 
          {
            _tag = Tag.requestQuestNotices;
          }
          else if(typeof(T) == typeof(RequestQuestRules)) 
          {
            _tag = Tag.requestQuestRules;
          }
          else if(typeof(T) == typeof(RequestAssetUpdate)) 
          {
            // The asset update, asset delete and RAMS project status requests each have their own
            // type. requestAppMemoryUsage just below is keyed to Void.
            _tag = Tag.requestAssetUpdate;
          }
          else if(typeof(T) == typeof(RequestAssetDelete)) 
          {
            _tag = Tag.requestAssetDelete;
          }
          else if(typeof(T) == typeof(RequestRamsProjectStatus)) 
          {
            _tag = Tag.requestRamsProjectStatus;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAppMemoryUsage;
          }
          else if(typeof(T) == typeof(SetMissionState)) 
          {
            _tag = Tag.setMissionState;
          }
          else if(typeof(T) == typeof(SetName)) 
          {
            // SetName, AddPoints and SetTimesSelected all set their own tags; none of them shares
            // a type with another branch, so their order in the chain does not affect the result.
            _tag = Tag.setName;
          }
          else if(typeof(T) == typeof(AddPoints)) 
          {
            _tag = Tag.addPoints;
          }
          else if(typeof(T) == typeof(SetTimesSelected)) 
          {
            _tag = Tag.setTimesSelected;
          }
          else if(typeof(T) == typeof(SetAvatarPaperDoll)) 
          {
            _tag = Tag.setAvatarPaperDoll;
          }
          else if(typeof(T) == typeof(AddItemsToInventory)) 
          {
            // The inventory messages come in pairs, one for items and one for upgrades, first for
            // the player's inventory and then for a vehicle's. Every one is a distinct type, so
            // each of the twelve branches through unequipUpgradesFromVehicleInventory keeps its
            // own tag.
            _tag = Tag.addItemsToInventory;
          }
          else if(typeof(T) == typeof(AddUpgradesToInventory)) 
          {
            _tag = Tag.addUpgradesToInventory;
          }
          else if(typeof(T) == typeof(RemoveItemsFromInventory)) 
          {
            _tag = Tag.removeItemsFromInventory;
          }
          else if(typeof(T) == typeof(RemoveUpgradesFromInventory)) 
          {
            _tag = Tag.removeUpgradesFromInventory;
          }
          else if(typeof(T) == typeof(AddItemsToVehicleInventory)) 
          {
            _tag = Tag.addItemsToVehicleInventory;
          }
          else if(typeof(T) == typeof(AddUpgradesToVehicleInventory)) 
          {
            _tag = Tag.addUpgradesToVehicleInventory;
          }
          else if(typeof(T) == typeof(EquipItemsToVehicleInventory)) 
          {
            _tag = Tag.equipItemsToVehicleInventory;
          }
          else if(typeof(T) == typeof(EquipUpgradesToVehicleInventory)) 
          {
            _tag = Tag.equipUpgradesToVehicleInventory;
          }
          else if(typeof(T) == typeof(RemoveItemsFromVehicleInventory)) 
          {
            _tag = Tag.removeItemsFromVehicleInventory;
          }
          else if(typeof(T) == typeof(RemoveUpgradesFromVehicleInventory)) 
          {
            _tag = Tag.removeUpgradesFromVehicleInventory;
          }
          else if(typeof(T) == typeof(UnequipItemsFromVehicleInventory)) 
          {
            _tag = Tag.unequipItemsFromVehicleInventory;
          }
          else if(typeof(T) == typeof(UnequipUpgradesFromVehicleInventory)) 
          {
            _tag = Tag.unequipUpgradesFromVehicleInventory;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            // Of the profile requests from here on, only RequestVehicleItems,
            // RequestVehicleUpgrades, RequestOneCommanderRewardData and the loot-drop opening
            // types carry a payload type; the rest are keyed to Void.
            _tag = Tag.requestProfileData;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAvatarPaperDoll;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestMissions;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestItemInventory;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestUpgradeInventory;
          }
          else if(typeof(T) == typeof(RequestVehicleItems)) 
          {
            _tag = Tag.requestVehicleItems;
          }
          else if(typeof(T) == typeof(RequestVehicleUpgrades)) 
          {
            _tag = Tag.requestVehicleUpgrades;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAllVehicleProfileData;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAllCommanderRewardData;
          }
          else if(typeof(T) == typeof(RequestOneCommanderRewardData)) 
          {
            _tag = Tag.requestOneCommanderRewardData;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestLocalPlayerCommanderStars;
          }
          else if(typeof(T) == typeof(RequestOpenLootDrop)) 
          {
            // Opening a loot drop and opening a loose loot drop use different types, so they reach
            // different tags even though their names are close.
            _tag = Tag.requestOpenLootDrop;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestAllLooseLootData;
          }
          else if(typeof(T) == typeof(RequestOpenLooseLootDrop)) 
          {
            _tag = Tag.requestOpenLooseLootDrop;
          }
          else if(typeof(T) == typeof(ItemNoLongerNew)) 
          {
            _tag = Tag.itemNoLongerNew;
          }
          else if(typeof(T) == typeof(UpgradeNoLongerNew)) 
          {
            _tag = Tag.upgradeNoLongerNew;
          }
          else if(typeof(T) == typeof(SetAutosaveEnabled)) 
          {
            // SetAutosaveEnabled has a payload type, while requestSaveProfile and
            // requestPlayerStats below are keyed to Void.
            _tag = Tag.setAutosaveEnabled;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestSaveProfile;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestPlayerStats;
          }
          else if(typeof(T) == typeof(SendPlayerSettings)) 
          {
            _tag = Tag.sendPlayerSettings;
          }
          else if(typeof(T) == typeof(UpdateHasSeenTraining)) 
          {
            _tag = Tag.updateHasSeenTraining;
          }
          else if(typeof(T) == typeof(AddTrainingModuleAsCompleted)) 
          {
            _tag = Tag.addTrainingModuleAsCompleted;
          }
          else if(typeof(T) == typeof(CampaignProfileDataMessage)) 
          {
            // The payload type is CampaignProfileDataMessage but the tag is
            // saveCampaignProfileDataMessage. The matching request further down is keyed to Void.
            _tag = Tag.saveCampaignProfileDataMessage;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestCampaignProfileDataMessage;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestProfileDataMessage;
          }
          else if(typeof(T) == typeof(CutsceneEventFinished)) 
          {
            // CutsceneEventFinished and DeletePlayback carry payloads; the playback list, feature
            // toggle, lab experiment and platform data requests around them are keyed to Void.
            _tag = Tag.cutsceneEventFinished;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestPlaybackList;
          }
          else if(typeof(T) == typeof(DeletePlayback)) 
          {
            _tag = Tag.deletePlayback;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestFeatureToggles;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestCyvavioLabExperiments;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestPlatformData;
          }
          else if(typeof(T) == typeof(RequestCurrentItems)) 
          {
            // The payload type RequestCurrentItems maps to requestCurrentShopItems.
            _tag = Tag.requestCurrentShopItems;
          }
          else if(typeof(T) == typeof(BuyItem)) 
          {
            // BuyItem and BuyCommanderItem are separate types, so ordinary and commander purchases
            // get separate tags. The coin shop checks below are keyed to Void.
            _tag = Tag.buyItem;
          }
          else if(typeof(T) == typeof(BuyCommanderItem)) 
          {
            _tag = Tag.buyCommanderItem;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.seenCoinShop;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.checkCoinShop;
          }
          else if(typeof(T) == typeof(ReRoll)) 
          {
            _tag = Tag.reRoll;
          }
          else if(typeof(T) == typeof(RaiseDirectedTaskEvent)) 
          {
            // RaiseDirectedTaskEvent and RaiseDirectedTaskEventId are distinct types, so an event
            // raised by id is told apart from one raised with the full payload.
            _tag = Tag.raiseDirectedTaskEvent;
          }
          else if(typeof(T) == typeof(RaiseDirectedTaskEventId)) 
          {
            _tag = Tag.raiseDirectedTaskEventId;
          }
          else if(typeof(T) == typeof(ClaimDirectedTask)) 
          {
            _tag = Tag.claimDirectedTask;
          }
          else if(typeof(T) == typeof(SkipDirectedTask)) 
          {
            _tag = Tag.skipDirectedTask;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.requestDirectedTaskDataSync;
          }
          else if(typeof(T) == typeof(ActivateDirectedTask)) 
          {
            // Activate and deactivate use separate types. getDirectedTaskMeta below is the last
            // branch in the chain before the fallback.
            _tag = Tag.activateDirectedTask;
          }
          else if(typeof(T) == typeof(DeactivateDirectedTask)) 
          {
            _tag = Tag.deactivateDirectedTask;
          }
          else if(typeof(T) == typeof(Void)) 
          {
            _tag = Tag.getDirectedTaskMeta;
          }
          else
          {
            // Reached when T matches no branch, for example Initialize<object>(new Ping()) where
            // the static type is object, or Initialize<int>(5). Clearing _state undoes the
            // assignment at the top, so an INVALID message never carries a payload.
            _state = null;
            // No exception is thrown for an unlisted type; marking the tag INVALID is the only
            // sign that the type argument was not recognised.
            _tag = Tag.INVALID;
          }
          // This is returned on every path, the INVALID one included, so a chained call still gets
          // a message object and must check its tag to know whether the type argument was
          // recognised.
          return this;
        }
      } // ToEngineMessage
    } // ExternalInterface
  } // DriveEngine
} // Cyvavio
