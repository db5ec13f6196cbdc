/*
 * Adds the Tag enumeration and the equality members to the partial FromEngineMessage class. Tag
 * member names match message classes in this namespace, such as Ping, DeviceConnectedAck and
 * KeyboardTextUpdated. Equality and hashing read only _tag and _state, so two messages are equal
 * when their tags match and their states compare equal. The == and != operators route through
 * Equals after a null check, so the operators and Equals always agree.
 */
using System;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public partial class FromEngineMessage {
  /// <summary>
  /// Every member has an explicit value, so reordering the declarations changes no value, while
  /// renumbering a member changes what any stored or compared numeric tag means. Values run without
  /// gaps from 0 to 136, and all of them, INVALID included, fit in one byte even though the enum's
  /// underlying type is int.
  /// </summary>
  public enum Tag {
    Ping = 0,
    DeviceConnectedAck = 1,
    AllDebugConsoleVarAckMessage = 2,
    RunDebugConsoleFuncAckMessage = 3,
    DebugConsoleVarAckMessage = 4,
    nameAvailabilityCallback = 5,
    accountCreatedCallback = 6,
    accountLoginCallback = 7,
    accountUpdatedCallback = 8,
    accountLogoutCallback = 9,
    savedDriversCallback = 10,
    nameSuggestionsCallback = 11,
    accountPatchedCallback = 12,
    forgotPasswordCallback = 13,
    storeUpdated = 14,
    cartUpdated = 15,
    emailCartCallback = 16,
    testDeepLinkReceived = 17,
    fetchCartUrlCallback = 18,
    funnelIdUpdated = 19,
    paymentCapabilitiesCallback = 20,
    applePayCompletedCallback = 21,
    virtualRewardsForSkuCallback = 22,
    didUserMakePurchaseCallback = 23,
    virtualRewardsAlreadyRedeemedCallback = 24,
    updateCommanderInfoCallback = 25,
    updateAchievementsCallback = 26,
    updateGameItems = 27,
    updateGameUpgrades = 28,
    updateLootDrops = 29,
    updateMedals = 30,
    updateAvatarMetaData = 31,
    updateGameTypes = 32,
    updateVehicleTypes = 33,
    updateMapFileList = 34,
    newPlayerData = 35,
    playerDataUpdated = 36,
    clientIdUpdated = 37,
    playerConnectionStateChanged = 38,
    playerAvatarChanged = 39,
    vehicleLoadout = 40,
    bsMessage = 41,
    energyUpdated = 42,
    energySlicesValuesUpdate = 43,
    vehicleDisabled = 44,
    itemListUpdated = 45,
    itemUpdated = 46,
    switchItemBay = 47,
    bayUpdated = 48,
    gamepadUpdated = 49,
    throttleEnabled = 50,
    throttleUpdated = 51,
    gameEndStateUpdated = 52,
    vehicleDelocalized = 53,
    vehicleBatteryLow = 54,
    gamePaused = 55,
    gameResumed = 56,
    gameExited = 57,
    promptUserStartGameTriggered = 58,
    battleScoreUpdated = 59,
    raceScoreUpdated = 60,
    tagScoreUpdated = 61,
    timeTrialScoreUpdated = 62,
    rankUpdated = 63,
    goalCompleted = 64,
    cutsceneEventStart = 65,
    cutsceneEventEnd = 66,
    crashCoursePhaseSuccess = 67,
    crashCourseReminder = 68,
    rumble = 69,
    vehicleOnTrack = 70,
    trackDetectionComplete = 71,
    trackDiscoveryError = 72,
    vehicleLineupComplete = 73,
    proceedToGameCountdown = 74,
    gameCompleted = 75,
    requestTimeTrialCountdown = 76,
    timeTrialIntermission = 77,
    updateGameScenarioListCallback = 78,
    updateGamePlaybackListCallback = 79,
    preGameStateUpdated = 80,
    timeLeftUpdated = 81,
    playerTakeover = 82,
    takeoverSlowMoDone = 83,
    rageModeMeterUpdated = 84,
    rageModeItemControlUpdated = 85,
    rageModeKillCountUpdated = 86,
    lobbySyncAllPlayersReady = 87,
    lobbySyncCurrentPlayers = 88,
    underPowerZoneEffect = 89,
    setUIThrottle = 90,
    speedCurveGenerated = 91,
    keyboardTextUpdated = 92,
    keyboardSubmit = 93,
    questNoticesUpdated = 94,
    questRulesUpdated = 95,
    assetsUpdated = 96,
    downloadProgress = 97,
    ramsProjectCount = 98,
    ramsProjectStatus = 99,
    sendAppMemoryUsage = 100,
    missionsListUpdated = 101,
    profileUpdatedCallback = 102,
    avatarPaperDollUpdated = 103,
    itemsInventoryUpdated = 104,
    upgradesInventoryUpdated = 105,
    vehicleItemsUpdated = 106,
    vehicleUpgradesUpdated = 107,
    vehicleDataUpdated = 108,
    commanderRewardsUpdatedCallback = 109,
    localPlayerCommanderStars = 110,
    looseLootUpdatedCallback = 111,
    lootOpenedContentsCallback = 112,
    newItemsUpdated = 113,
    newUpgradesUpdated = 114,
    playerStats = 115,
    virtualRewardsReceivedCallback = 116,
    requestProfileDataCompleted = 117,
    requestCampaignProfileDataCallback = 118,
    requestProfileCladCallback = 119,
    emotionServiceCompleteResponse = 120,
    gameLobbyUpdate = 121,
    gameServiceEvent = 122,
    skipScanAvailable = 123,
    vehicleSelectResponse = 124,
    featureToggles = 125,
    cyvavioLabDefinition = 126,
    platformData = 127,
    currentShopItemsCallback = 128,
    buyItemCallback = 129,
    checkNewItemsCoinShopCallback = 130,
    directedTaskDataSync = 131,
    onDirectedTaskComplete = 132,
    onGetDirectedTaskMeta = 133,
    onDirectedTaskGameEventsComplete = 134,
    audioCallback = 135,
    devThrottleUpdateMessage = 136,
    /// <summary>
    /// Set to 255, leaving 137 through 254 unused, so a new member can take 137 without clashing
    /// with it.
    /// </summary>
    INVALID = 255
  }


  /// <summary>
  /// A null left operand is equal only to a null right operand; any other case goes to
  /// Equals(FromEngineMessage).
  /// </summary>
  public static bool operator ==(FromEngineMessage a, FromEngineMessage b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(FromEngineMessage a, FromEngineMessage b) {
    return !(a == b);
  }

  /// <summary>
  /// The as cast turns an object of any other type into null, which the typed overload reports as
  /// unequal.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as FromEngineMessage);
  }

  /// <summary>
  /// The tag is compared first, and because &amp;&amp; short-circuits, _state.Equals runs only when
  /// the tags match.
  /// </summary>
  public bool Equals(FromEngineMessage p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    return _tag == p._tag && _state.Equals(p._state);
  }

  /// <summary>
  /// Folds both fields in as hash * 23 + fieldHash, and unchecked lets the products wrap rather
  /// than throw. An int-based enum hashes to its value, so Tag.Ping (0) gives 17 * 23 + 0 = 391
  /// after the first step, then 391 * 23 + stateHash = 8993 + stateHash. Messages that are equal
  /// get equal hashes only as long as _state's hash agrees with its own Equals.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      hash = hash * 23 + _tag.GetHashCode();
      hash = hash * 23 + _state.GetHashCode();
      return hash;
    }
  }
}
}
