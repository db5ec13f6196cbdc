/*
 * Numbers the kinds of ToEngineMessage through the Tag enum and gives that class equality by
 * value. Equals, == and != compare the _tag field and the _state field together, so two messages
 * match only when both agree. GetHashCode mixes the same two fields, which keeps hashing in line
 * with equality.
 */
using UnityEngine;

namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      
      public partial class ToEngineMessage {
        /// <summary>
        /// Each member is given an explicit number, so its value does not depend on its position in
        /// the list. The numbers run without gaps from 0 (Ping) to 205 (getDirectedTaskMeta), and
        /// INVALID is 0xFF, so every value fits in one byte.
        /// </summary>
        public enum Tag {
          /// <summary>
          /// Zero, the default value of any enum, so a Tag field that was never assigned reads as
          /// Ping rather than INVALID.
          /// </summary>
          Ping = 0,
          GetAllDebugConsoleVarMessage = 1,
          SetDebugConsoleVarMessage = 2,
          RunDebugConsoleFuncMessage = 3,
          GetDebugConsoleVarMessage = 4,
          requestNotificationPrompt = 5,
          bsMessage = 6,
          createLocalGame = 7,
          createHostGame = 8,
          createClientGame = 9,
          clearAllLobbies = 10,
          setRoadMapFileName = 11,
          selectGameType = 12,
          setPrototypeVehicleLineupEnabled = 13,
          setIsTutorial = 14,
          setPowerZonesActive = 15,
          setSupportItemsEnabled = 16,
          vehicleSelectRequest = 17,
          connectVehicleForLocalPlayer = 18,
          connectVehicleForPlayer = 19,
          connectVehicleForSlot = 20,
          disconnectVehicleForLocalPlayer = 21,
          disconnectVehicleForPlayer = 22,
          disconnectVehicleForSlot = 23,
          toggleTeamSelectionEnabled = 24,
          enableTeams = 25,
          disableTeams = 26,
          changePlayerTeamAssignment = 27,
          movePlayerToNextTeam = 28,
          addAI = 29,
          setAI = 30,
          setSlotAI = 31,
          removeAI = 32,
          removeSlotAI = 33,
          removeAllAI = 34,
          setHostState = 35,
          setClientState = 36,
          setLootInsteadOfCoins = 37,
          setGameLobbyType = 38,
          setMutatorState = 39,
          paradeConfig = 40,
          requestLobbyUpdate = 41,
          backToLobby = 42,
          readyForGameStart = 43,
          startGame = 44,
          stopGame = 45,
          rematch = 46,
          resetGame = 47,
          skipScanRequest = 48,
          invalidatePreviousTrack = 49,
          requestScenarioList = 50,
          loadScenario = 51,
          saveScenario = 52,
          deleteScenario = 53,
          startPlaybackGame = 54,
          startScanningForGuests = 55,
          stopScanningForGuests = 56,
          requestConnectToPlayer = 57,
          requestDistconnectFromPlayer = 58,
          checkName = 59,
          createAccount = 60,
          updateAccount = 61,
          setDateOfBirth = 62,
          forgotPassword = 63,
          getSavedDrivers = 64,
          loginWithUserId = 65,
          loginWithUsernamePassword = 66,
          logout = 67,
          syncProfileData = 68,
          requestAccountData = 69,
          resendActivationEmail = 70,
          verifyUsernamePassword = 71,
          requestStore = 72,
          requestCart = 73,
          addCartItem = 74,
          addMultipleCartItems = 75,
          setCartItemQuantity = 76,
          emailCart = 77,
          clearCart = 78,
          CheckForDeepLinkMessage = 79,
          fetchCartUrl = 80,
          requestFunnelId = 81,
          requestPaymentCapabilities = 82,
          startApplePay = 83,
          oneClickApplePayCheckout = 84,
          restoreStoreSession = 85,
          requestVirtualRewardsForSku = 86,
          wasPurchaseMade = 87,
          requestPollVRS = 88,
          fakeBuySku = 89,
          requestCommanderUpdateAll = 90,
          requestAchievementUpdateAll = 91,
          requestGameItemUpdateAll = 92,
          requestGameUpgradeUpdateAll = 93,
          requestGameLootDropsUpdateAll = 94,
          requestMedalUpdateAll = 95,
          requestGameAvatarMetaDataUpdateAll = 96,
          requestGameTypeUpdateAll = 97,
          requestVehicleTypeUpdateAll = 98,
          requestMapFileUpdateAll = 99,
          commanderEmotion = 100,
          vehicleEmotion = 101,
          publicAddressEmotion = 102,
          casterEmotion = 103,
          silenceCharacter = 104,
          silenceEverything = 105,
          gamePadReadyForStart = 106,
          bayActionMessage = 107,
          steeringChange = 108,
          throttleChange = 109,
          truckThrottleChange = 110,
          requestDevTakeover = 111,
          pauseGame = 112,
          resumeGame = 113,
          exitGame = 114,
          rageModeActivated = 115,
          userResponded = 116,
          endGameNormal = 117,
          endGameOneStar = 118,
          endGameThreeStars = 119,
          endGameFakeData = 120,
          lobbySyncPlayerReady = 121,
          postAudioVoiceEvent = 122,
          postAudioSourceEvent = 123,
          setAudioState = 124,
          postAudioRtpcValue = 125,
          setAudioSwitchState = 126,
          silenceAudioVoiceObject = 127,
          silenceAudioSourceObject = 128,
          postUIAudioEvent = 129,
          postAudioChannelVolume = 130,
          postMusicTransition = 131,
          audioMessageUnion = 132,
          loadDebugSoundbank = 133,
          soundboardMessageUnion = 134,
          setKeyboardState = 135,
          consumeQuestNotice = 136,
          fireEvent = 137,
          requestQuestNotices = 138,
          requestQuestRules = 139,
          requestAssetUpdate = 140,
          requestAssetDelete = 141,
          requestRamsProjectStatus = 142,
          requestAppMemoryUsage = 143,
          setMissionState = 144,
          setName = 145,
          addPoints = 146,
          setTimesSelected = 147,
          setAvatarPaperDoll = 148,
          addItemsToInventory = 149,
          addUpgradesToInventory = 150,
          removeItemsFromInventory = 151,
          removeUpgradesFromInventory = 152,
          addItemsToVehicleInventory = 153,
          addUpgradesToVehicleInventory = 154,
          equipItemsToVehicleInventory = 155,
          equipUpgradesToVehicleInventory = 156,
          removeItemsFromVehicleInventory = 157,
          removeUpgradesFromVehicleInventory = 158,
          unequipItemsFromVehicleInventory = 159,
          unequipUpgradesFromVehicleInventory = 160,
          requestProfileData = 161,
          requestAvatarPaperDoll = 162,
          requestMissions = 163,
          requestItemInventory = 164,
          requestUpgradeInventory = 165,
          requestVehicleItems = 166,
          requestVehicleUpgrades = 167,
          requestAllVehicleProfileData = 168,
          requestAllCommanderRewardData = 169,
          requestOneCommanderRewardData = 170,
          requestLocalPlayerCommanderStars = 171,
          requestOpenLootDrop = 172,
          requestAllLooseLootData = 173,
          requestOpenLooseLootDrop = 174,
          itemNoLongerNew = 175,
          upgradeNoLongerNew = 176,
          setAutosaveEnabled = 177,
          requestSaveProfile = 178,
          requestPlayerStats = 179,
          sendPlayerSettings = 180,
          updateHasSeenTraining = 181,
          addTrainingModuleAsCompleted = 182,
          saveCampaignProfileDataMessage = 183,
          requestCampaignProfileDataMessage = 184,
          requestProfileDataMessage = 185,
          cutsceneEventFinished = 186,
          requestPlaybackList = 187,
          deletePlayback = 188,
          requestFeatureToggles = 189,
          requestCyvavioLabExperiments = 190,
          requestPlatformData = 191,
          requestCurrentShopItems = 192,
          buyItem = 193,
          buyCommanderItem = 194,
          seenCoinShop = 195,
          checkCoinShop = 196,
          reRoll = 197,
          raiseDirectedTaskEvent = 198,
          raiseDirectedTaskEventId = 199,
          claimDirectedTask = 200,
          skipDirectedTask = 201,
          requestDirectedTaskDataSync = 202,
          activateDirectedTask = 203,
          deactivateDirectedTask = 204,
          getDirectedTaskMeta = 205,
          /// <summary>
          /// 255, the largest byte value, set well apart from the 0 to 205 run of the other
          /// members.
          /// </summary>
          INVALID = 0xFF
        }
        
        /// <summary>
        /// Uses ReferenceEquals for the null checks, since a == null inside this operator would
        /// call it again and recurse. Two nulls are equal, and a null left side against a non-null
        /// right side is unequal. Any other case is left to Equals.
        /// </summary>
        public static bool operator ==(ToEngineMessage a, ToEngineMessage b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        /// <summary>
        /// Defined as the negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(ToEngineMessage a, ToEngineMessage b) {
          return !(a == b);
        }
        
        /// <summary>
        /// The as cast turns an object of any other type into null, and Equals(ToEngineMessage)
        /// returns false for null, so such objects never compare equal.
        /// </summary>
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as ToEngineMessage);
        }
        
        /// <summary>
        /// _tag is compared with == first, and the &amp;&amp; short-circuits, so _state's Equals is
        /// called only when the tags agree.
        /// </summary>
        public bool Equals(ToEngineMessage p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return _tag == p._tag && _state.Equals(p._state);
        }
        
        /// <summary>
        /// Mixes the tag's hash and then _state's hash with the same 17-and-23 scheme used for
        /// Equals; the first step gives 17*23 = 391 plus the tag's hash. Both fields that Equals
        /// compares feed into the hash, so equal messages hash equally as long as _state's Equals
        /// and GetHashCode agree.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
          hash = hash * 23 + _tag.GetHashCode();
          hash = hash * 23 + _state.GetHashCode();
          return hash;
        }
      } // end class ToEngineMessage
    }
  } // namespace DriveEngine
} // namespace Cyvavio
