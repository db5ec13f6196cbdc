/*
 * Encodes and decodes the messages sent to and from the game station through one tagged-union
 * class that holds exactly one member at a time. A sender fills it through a typed member setter
 * or Initialize, then calls Pack, which writes a tag byte followed by the member's own encoding;
 * Size gives that byte count beforehand. A receiver calls Unpack or a reading constructor, which
 * reads the tag byte, lets the matching member type read its payload from the same reader, and
 * records the tag. GetTag then says which typed getter may be read, and Equals and GetHashCode
 * look at tag and state together.
 */
namespace BaseStation {
  /// <summary>
  /// Tagged union of every message exchanged with the game station. Only one member is held at a
  /// time: `_tag` says which one, and `_state` holds it. Binary form is one tag byte followed by
  /// that member's own packed bytes.
  /// </summary>
  public class BsMessageContents {
    /// <summary>
    /// These numeric values are what goes on the wire as the leading byte. Renumbering or
    /// reordering them breaks compatibility with the other end. Values must stay within 0..255
    /// because Pack casts the tag to a byte.
    /// </summary>
    public enum Tag : int {
      /// <summary>
      /// Tag byte 0. When Unpack reads a 0 it builds an AudioStateMessage from the bytes that
      /// follow. When this member is stored, Pack writes 0 and then that payload, so such a message
      /// takes 1 plus AudioStateMessage.Size bytes.
      /// </summary>
      audioState = 0,
      cutsceneRequest = 1,
      cutsceneResponse = 2,
      crashCoursePhase = 3,
      /// <summary>
      /// Value 4 is the first tag whose payload type is CLAD.Void. Several later tags share that
      /// type, so on the wire only this number tells them apart. Unpack builds the same CLAD.Void
      /// type for each of them and then stores it under the tag it read.
      /// </summary>
      crashCourseSlideDismissed = 4,
      crashCoursePhaseSuccess = 5,
      crashCourseReminder = 6,
      emotionMessage = 7,
      audioMessageUnion = 8,
      lapsUpdated = 9,
      killsUpdated = 10,
      deathsUpdated = 11,
      timeUpdated = 12,
      availableMemoryResponse = 13,
      countdownTick = 14,
      gameEndVehicleScore = 15,
      gamePaused = 16,
      gameRank = 17,
      gameResultData = 18,
      gameScore = 19,
      gameState = 20,
      getToCharger = 21,
      goalCompleted = 22,
      medalAwarded = 23,
      preGameState = 24,
      profileTransaction = 25,
      requestDevTakeover = 26,
      requestGameEnd = 27,
      tagKingChanged = 28,
      takeover = 29,
      timeLeft = 30,
      aiVehicleSpeedUpdate = 31,
      devRequestFullRage = 32,
      energy = 33,
      energySlicesValuesUpdate = 34,
      inputController = 35,
      itemList = 36,
      itemMessage = 37,
      modularTrackDetectionCompleted = 38,
      rageModeItemControl = 39,
      rageModeMeterUpdate = 40,
      rageModeKillCountUpdate = 41,
      reproducibility = 42,
      shuffleItemsInBay = 43,
      setUIThrottle = 44,
      speedCurveGenerated = 45,
      trackDiscoveryError = 46,
      trackDiscoveryTrackUpdate = 47,
      underPowerZoneEffect = 48,
      vehicleDisabled = 49,
      vehicleOnTrack = 50,
      vehicleSpeedItemEffect = 51,
      vehicleSignificantTrackPiece = 52,
      performVehicleLaneChange = 53,
      luaScriptsPrint = 54,
      luaScriptError = 55,
      luaScriptsState = 56,
      luaScriptStart = 57,
      luaScriptStop = 58,
      setSpeed = 59,
      changeLane = 60,
      steering = 61,
      brake = 62,
      lineUpSpeed = 63,
      drivingState = 64,
      brakeAutoReleased = 65,
      sdkMessage = 66,
      worldMessage = 67,
      raiseDirectedTaskEvent = 68,
      onDirectedTaskActivated = 69,
      onDirectedTaskDeactivated = 70,
      onDirectedTaskGameEventsComplete = 71,
      completedCalibrationPhase = 72,
      startGame = 73,
      promptUserStartGame = 74,
      userRespondedOk = 75,
      vehicleSoftwareMismatch = 76,
      vehicleDelocalized = 77,
      vehicleRelocalized = 78,
      vehicleBatteryLow = 79,
      vehicleBatteryOk = 80,
      vehicleDisconnected = 81,
      userDisconnected = 82,
      userRequestDisconnect = 83,
      requestGamePause = 84,
      requestGameContinue = 85,
      gameContinued = 86,
      vehiclesCompletedLinedUp = 87,
      navigateToGameCountdown = 88,
      requestTimeTrialCountdown = 89,
      requestAvailableMemory = 90,
      timeTrialIntermission = 91,
      timeTrialRoundBegin = 92,
      takeoverSlowMoDone = 93,
      zoneFxHit = 94,
      /// <summary>
      /// Highest named value. Named tags run without gaps from 0 to 95, so any byte from 96 to 254
      /// read by Unpack becomes a Tag with no name. GetTag then returns that raw number, ToString
      /// prints it as digits, and every member getter throws.
      /// </summary>
      zoneFxDiscovered = 95,
      /// <summary>
      /// Marks an empty union. Pack writes only this byte, and Size counts only this byte.
      /// </summary>
      INVALID = 255,
    }
    /// <summary>
    /// A new instance starts empty: no state, tag INVALID.
    /// </summary>
    private Tag _tag = Tag.INVALID;
    /// <summary>
    /// Typed as object so one slot can hold any member type. Each getter casts it back after
    /// checking `_tag`.
    /// </summary>
    private object _state;
    /// <summary>
    /// Check this before reading a member property, because reading a member that is not the stored
    /// one throws.
    /// </summary>
    public Tag GetTag() { return _tag; }
    /// <summary>
    /// Returns the stored object without checking the tag, as the untyped counterpart of the member
    /// getters. It is null for an empty union. After Unpack meets an unrecognised tag, it can still
    /// return an object left by an earlier call while GetTag reports the new number, so cast it
    /// only to the type that GetTag names.
    /// </summary>
    public object GetState() { return _state; }
    
    /// <summary>
    /// Every member property follows the same pattern. The getter throws InvalidOperationException
    /// unless this member is the one stored. The setter replaces whatever was stored before, and
    /// assigning null leaves the union empty with tag INVALID.
    /// </summary>
    public AudioStateMessage audioState {
      // For an empty union the exception text names INVALID, for example: Cannot access union
      // member audioState when a value of type INVALID is stored.
      get {
        if( _tag != Tag.audioState ) {
          throw new System.InvalidOperationException("Cannot access union member \"audioState\" when a value of type " + _tag.ToString() + " is stored.");
        }
        // The tag check above means this cast matches the stored type whenever the value came
        // through this setter or through Unpack. After Initialize is called with a null reference
        // of this type, the tag is set but the state is null, so this getter returns null instead
        // of throwing.
        return (AudioStateMessage)_state;
      }
      set {
        // Assigning null clears the union even when a different member is stored, so audioState =
        // null also empties a union that held lapsUpdated. A non-null value replaces any previous
        // member and its tag in one step.
        _tag = (value != null) ? Tag.audioState : Tag.INVALID;
        _state = value;
      }
    }
    
    public CutsceneEventMessage cutsceneRequest {
      get {
        // Reading the wrong member never returns a default value or a wrongly typed cast. With
        // cutsceneResponse (tag 2) stored, this check throws before any cast is tried.
        if( _tag != Tag.cutsceneRequest ) {
          throw new System.InvalidOperationException("Cannot access union member \"cutsceneRequest\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CutsceneEventMessage)_state;
      }
      set {
        // Tag 1 is the only tag whose payload type is CutsceneEventMessage, so this setter and
        // Initialize with that type always record the same tag.
        _tag = (value != null) ? Tag.cutsceneRequest : Tag.INVALID;
        _state = value;
      }
    }
    
    public CutsceneResponseMessage cutsceneResponse {
      get {
        if( _tag != Tag.cutsceneResponse ) {
          throw new System.InvalidOperationException("Cannot access union member \"cutsceneResponse\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CutsceneResponseMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.cutsceneResponse : Tag.INVALID;
        _state = value;
      }
    }
    
    public CrashCoursePhaseMessage crashCoursePhase {
      get {
        if( _tag != Tag.crashCoursePhase ) {
          throw new System.InvalidOperationException("Cannot access union member \"crashCoursePhase\" when a value of type " + _tag.ToString() + " is stored.");
        }
        // With crashCoursePhase (tag 3) stored, GetState and this getter return the same object;
        // GetState just skips the tag check and the cast.
        return (CrashCoursePhaseMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.crashCoursePhase : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Several members share the payload type CLAD.Void. For these members the tag alone carries
    /// the meaning, so the setter is the only way to pick which of them is stored.
    /// </summary>
    public CLAD.Void crashCourseSlideDismissed {
      // With crashCourseReminder stored, this getter still throws even though the stored object is
      // also a CLAD.Void. The check compares tags, not runtime types.
      get {
        if( _tag != Tag.crashCourseSlideDismissed ) {
          throw new System.InvalidOperationException("Cannot access union member \"crashCourseSlideDismissed\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.crashCourseSlideDismissed : Tag.INVALID;
        _state = value;
      }
    }
    
    public CrashCoursePhaseSuccessMessage crashCoursePhaseSuccess {
      get {
        if( _tag != Tag.crashCoursePhaseSuccess ) {
          throw new System.InvalidOperationException("Cannot access union member \"crashCoursePhaseSuccess\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CrashCoursePhaseSuccessMessage)_state;
      }
      set {
        // Setting tag 5 here means a later Pack writes byte 5 first. A non-null value that
        // replaces, for example, a stored crashCoursePhase (3) changes both fields, so the old
        // object is no longer held by this union.
        _tag = (value != null) ? Tag.crashCoursePhaseSuccess : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void crashCourseReminder {
      get {
        if( _tag != Tag.crashCourseReminder ) {
          throw new System.InvalidOperationException("Cannot access union member \"crashCourseReminder\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        // Example: crashCourseReminder = v stores tag 6, and Pack then writes byte 6 followed by
        // v's payload. Unpack on those bytes reaches case 6 and calls this same setter, so the
        // member survives the round trip, which Initialize with a CLAD.Void would not achieve.
        _tag = (value != null) ? Tag.crashCourseReminder : Tag.INVALID;
        _state = value;
      }
    }
    
    public EmotionCladMessage emotionMessage {
      get {
        if( _tag != Tag.emotionMessage ) {
          throw new System.InvalidOperationException("Cannot access union member \"emotionMessage\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (EmotionCladMessage)_state;
      }
      set {
        // Assigning a new value while emotionMessage is already stored replaces the object and
        // keeps tag 7, so repeated updates reuse one union instance without passing through
        // INVALID.
        _tag = (value != null) ? Tag.emotionMessage : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Stored as one member like any other. Its payload is read and written entirely by the
    /// AudioMessageUnion type, and this union only adds tag byte 8 in front of it.
    /// </summary>
    public AudioMessageUnion audioMessageUnion {
      get {
        if( _tag != Tag.audioMessageUnion ) {
          throw new System.InvalidOperationException("Cannot access union member \"audioMessageUnion\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (AudioMessageUnion)_state;
      }
      set {
        _tag = (value != null) ? Tag.audioMessageUnion : Tag.INVALID;
        _state = value;
      }
    }
    
    public LapMessage lapsUpdated {
      get {
        if( _tag != Tag.lapsUpdated ) {
          throw new System.InvalidOperationException("Cannot access union member \"lapsUpdated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        // Example: after lapsUpdated = m, GetTag returns lapsUpdated (9) and this getter returns
        // m, while reading killsUpdated (10) throws with a message that names lapsUpdated.
        return (LapMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.lapsUpdated : Tag.INVALID;
        _state = value;
      }
    }
    
    public KillMessage killsUpdated {
      get {
        if( _tag != Tag.killsUpdated ) {
          throw new System.InvalidOperationException("Cannot access union member \"killsUpdated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (KillMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.killsUpdated : Tag.INVALID;
        _state = value;
      }
    }
    
    public DeathMessage deathsUpdated {
      get {
        if( _tag != Tag.deathsUpdated ) {
          throw new System.InvalidOperationException("Cannot access union member \"deathsUpdated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (DeathMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.deathsUpdated : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Two unions that both hold timeUpdated (12) are equal only when their TimeMessage objects are
    /// equal by that type's own Equals. A union holding timeLeft (30) never equals one holding
    /// timeUpdated, whatever the payloads.
    /// </summary>
    public TimeMessage timeUpdated {
      get {
        if( _tag != Tag.timeUpdated ) {
          throw new System.InvalidOperationException("Cannot access union member \"timeUpdated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TimeMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.timeUpdated : Tag.INVALID;
        _state = value;
      }
    }
    
    public AvailableMemoryMessage availableMemoryResponse {
      get {
        if( _tag != Tag.availableMemoryResponse ) {
          throw new System.InvalidOperationException("Cannot access union member \"availableMemoryResponse\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (AvailableMemoryMessage)_state;
      }
      set {
        // Tag 13 holds an AvailableMemoryMessage, while tag 90, requestAvailableMemory, holds only
        // a CLAD.Void. They are separate members, and reading one while the other is stored
        // throws.
        _tag = (value != null) ? Tag.availableMemoryResponse : Tag.INVALID;
        _state = value;
      }
    }
    
    public CountdownTickMessage countdownTick {
      get {
        if( _tag != Tag.countdownTick ) {
          throw new System.InvalidOperationException("Cannot access union member \"countdownTick\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CountdownTickMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.countdownTick : Tag.INVALID;
        _state = value;
      }
    }
    
    public GameEndVehicleScoreMessage gameEndVehicleScore {
      get {
        if( _tag != Tag.gameEndVehicleScore ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameEndVehicleScore\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GameEndVehicleScoreMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameEndVehicleScore : Tag.INVALID;
        _state = value;
      }
    }
    
    public GamePausedMessage gamePaused {
      get {
        if( _tag != Tag.gamePaused ) {
          throw new System.InvalidOperationException("Cannot access union member \"gamePaused\" when a value of type " + _tag.ToString() + " is stored.");
        }
        // Tag 16 carries a GamePausedMessage payload. requestGamePause (84) and gameContinued (86)
        // carry CLAD.Void instead, and each of these is a separate member with its own getter.
        return (GamePausedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gamePaused : Tag.INVALID;
        _state = value;
      }
    }
    
    public GameRankMessage gameRank {
      get {
        if( _tag != Tag.gameRank ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameRank\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GameRankMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameRank : Tag.INVALID;
        _state = value;
      }
    }
    
    public GameResultDataMessage gameResultData {
      get {
        if( _tag != Tag.gameResultData ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameResultData\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GameResultDataMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameResultData : Tag.INVALID;
        _state = value;
      }
    }
    
    public GameScoreMessage gameScore {
      get {
        if( _tag != Tag.gameScore ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameScore\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GameScoreMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameScore : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Size for a union holding gameState is 1 plus GameStateMessage.Size. For example, a payload
    /// Size of 12 gives 13, which matches the number of bytes Pack writes.
    /// </summary>
    public GameStateMessage gameState {
      get {
        if( _tag != Tag.gameState ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameState\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GameStateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameState : Tag.INVALID;
        _state = value;
      }
    }
    
    public GetToChargerMessage getToCharger {
      get {
        if( _tag != Tag.getToCharger ) {
          throw new System.InvalidOperationException("Cannot access union member \"getToCharger\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GetToChargerMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.getToCharger : Tag.INVALID;
        _state = value;
      }
    }
    
    public GoalCompletedMessage goalCompleted {
      get {
        if( _tag != Tag.goalCompleted ) {
          throw new System.InvalidOperationException("Cannot access union member \"goalCompleted\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (GoalCompletedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.goalCompleted : Tag.INVALID;
        _state = value;
      }
    }
    
    public MedalAwardedMessage medalAwarded {
      get {
        if( _tag != Tag.medalAwarded ) {
          throw new System.InvalidOperationException("Cannot access union member \"medalAwarded\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (MedalAwardedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.medalAwarded : Tag.INVALID;
        _state = value;
      }
    }
    
    public PreGameStateMessage preGameState {
      get {
        if( _tag != Tag.preGameState ) {
          throw new System.InvalidOperationException("Cannot access union member \"preGameState\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (PreGameStateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.preGameState : Tag.INVALID;
        _state = value;
      }
    }
    
    public ProfileTransactionMessage profileTransaction {
      get {
        if( _tag != Tag.profileTransaction ) {
          throw new System.InvalidOperationException("Cannot access union member \"profileTransaction\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ProfileTransactionMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.profileTransaction : Tag.INVALID;
        _state = value;
      }
    }
    
    public RequestDevTakeoverMessage requestDevTakeover {
      get {
        if( _tag != Tag.requestDevTakeover ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestDevTakeover\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RequestDevTakeoverMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestDevTakeover : Tag.INVALID;
        _state = value;
      }
    }
    
    public RequestGameEndMessage requestGameEnd {
      get {
        if( _tag != Tag.requestGameEnd ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestGameEnd\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RequestGameEndMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestGameEnd : Tag.INVALID;
        _state = value;
      }
    }
    
    public TagKingChangedMessage tagKingChanged {
      get {
        // The exception text is built only on this failure path, from the member name and
        // _tag.ToString(). A union holding takeover (29) therefore reports takeover by name.
        if( _tag != Tag.tagKingChanged ) {
          throw new System.InvalidOperationException("Cannot access union member \"tagKingChanged\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TagKingChangedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.tagKingChanged : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// takeover (29) carries a TakeoverMessage, while takeoverSlowMoDone (93) is a separate
    /// CLAD.Void member. Storing either one makes the other's getter throw.
    /// </summary>
    public TakeoverMessage takeover {
      get {
        if( _tag != Tag.takeover ) {
          throw new System.InvalidOperationException("Cannot access union member \"takeover\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TakeoverMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.takeover : Tag.INVALID;
        _state = value;
      }
    }
    
    public TimeLeftMessage timeLeft {
      get {
        if( _tag != Tag.timeLeft ) {
          throw new System.InvalidOperationException("Cannot access union member \"timeLeft\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TimeLeftMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.timeLeft : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// From here on the payload types no longer all end in Message, but the pattern is unchanged:
    /// tag 31 pairs with AiVehicleSpeedUpdate in this property and in Initialize, Unpack, Pack and
    /// Size alike.
    /// </summary>
    public AiVehicleSpeedUpdate aiVehicleSpeedUpdate {
      get {
        if( _tag != Tag.aiVehicleSpeedUpdate ) {
          throw new System.InvalidOperationException("Cannot access union member \"aiVehicleSpeedUpdate\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (AiVehicleSpeedUpdate)_state;
      }
      set {
        _tag = (value != null) ? Tag.aiVehicleSpeedUpdate : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// The member name and the payload type differ here: a DevRequestFullRageMeterMessage is stored
    /// under devRequestFullRage, tag 32. Initialize selects by the type, while GetTag and this
    /// getter use the member name.
    /// </summary>
    public DevRequestFullRageMeterMessage devRequestFullRage {
      get {
        if( _tag != Tag.devRequestFullRage ) {
          throw new System.InvalidOperationException("Cannot access union member \"devRequestFullRage\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (DevRequestFullRageMeterMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.devRequestFullRage : Tag.INVALID;
        _state = value;
      }
    }
    
    public EnergyMessage energy {
      get {
        if( _tag != Tag.energy ) {
          throw new System.InvalidOperationException("Cannot access union member \"energy\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (EnergyMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.energy : Tag.INVALID;
        _state = value;
      }
    }
    
    public EnergySlicesValuesUpdate energySlicesValuesUpdate {
      get {
        if( _tag != Tag.energySlicesValuesUpdate ) {
          throw new System.InvalidOperationException("Cannot access union member \"energySlicesValuesUpdate\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (EnergySlicesValuesUpdate)_state;
      }
      set {
        _tag = (value != null) ? Tag.energySlicesValuesUpdate : Tag.INVALID;
        _state = value;
      }
    }
    
    public InputControllerMessage inputController {
      get {
        if( _tag != Tag.inputController ) {
          throw new System.InvalidOperationException("Cannot access union member \"inputController\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (InputControllerMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.inputController : Tag.INVALID;
        _state = value;
      }
    }
    
    public ItemListMessage itemList {
      get {
        if( _tag != Tag.itemList ) {
          throw new System.InvalidOperationException("Cannot access union member \"itemList\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ItemListMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.itemList : Tag.INVALID;
        _state = value;
      }
    }
    
    public ItemMessage itemMessage {
      get {
        if( _tag != Tag.itemMessage ) {
          throw new System.InvalidOperationException("Cannot access union member \"itemMessage\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ItemMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.itemMessage : Tag.INVALID;
        _state = value;
      }
    }
    
    public ModularTrackDetectionCompletedMessage modularTrackDetectionCompleted {
      get {
        if( _tag != Tag.modularTrackDetectionCompleted ) {
          throw new System.InvalidOperationException("Cannot access union member \"modularTrackDetectionCompleted\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ModularTrackDetectionCompletedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.modularTrackDetectionCompleted : Tag.INVALID;
        _state = value;
      }
    }
    
    public RageModeItemControlMessage rageModeItemControl {
      get {
        if( _tag != Tag.rageModeItemControl ) {
          throw new System.InvalidOperationException("Cannot access union member \"rageModeItemControl\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RageModeItemControlMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.rageModeItemControl : Tag.INVALID;
        _state = value;
      }
    }
    
    public RageModeMeterUpdateMessage rageModeMeterUpdate {
      get {
        if( _tag != Tag.rageModeMeterUpdate ) {
          throw new System.InvalidOperationException("Cannot access union member \"rageModeMeterUpdate\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RageModeMeterUpdateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.rageModeMeterUpdate : Tag.INVALID;
        _state = value;
      }
    }
    
    public RageModeKillCountUpdateMessage rageModeKillCountUpdate {
      get {
        if( _tag != Tag.rageModeKillCountUpdate ) {
          throw new System.InvalidOperationException("Cannot access union member \"rageModeKillCountUpdate\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RageModeKillCountUpdateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.rageModeKillCountUpdate : Tag.INVALID;
        _state = value;
      }
    }
    
    public ReproducibilityMessage reproducibility {
      get {
        if( _tag != Tag.reproducibility ) {
          throw new System.InvalidOperationException("Cannot access union member \"reproducibility\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ReproducibilityMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.reproducibility : Tag.INVALID;
        _state = value;
      }
    }
    
    public ShuffleItemsInBayMessage shuffleItemsInBay {
      get {
        if( _tag != Tag.shuffleItemsInBay ) {
          throw new System.InvalidOperationException("Cannot access union member \"shuffleItemsInBay\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ShuffleItemsInBayMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.shuffleItemsInBay : Tag.INVALID;
        _state = value;
      }
    }
    
    public SetUIThrottle setUIThrottle {
      get {
        if( _tag != Tag.setUIThrottle ) {
          throw new System.InvalidOperationException("Cannot access union member \"setUIThrottle\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (SetUIThrottle)_state;
      }
      set {
        _tag = (value != null) ? Tag.setUIThrottle : Tag.INVALID;
        _state = value;
      }
    }
    
    public SpeedCurveGenerated speedCurveGenerated {
      get {
        if( _tag != Tag.speedCurveGenerated ) {
          throw new System.InvalidOperationException("Cannot access union member \"speedCurveGenerated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (SpeedCurveGenerated)_state;
      }
      set {
        _tag = (value != null) ? Tag.speedCurveGenerated : Tag.INVALID;
        _state = value;
      }
    }
    
    public TrackDiscoveryErrorMessage trackDiscoveryError {
      get {
        if( _tag != Tag.trackDiscoveryError ) {
          throw new System.InvalidOperationException("Cannot access union member \"trackDiscoveryError\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TrackDiscoveryErrorMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.trackDiscoveryError : Tag.INVALID;
        _state = value;
      }
    }
    
    public TrackDiscoveryTrackUpdateMessage trackDiscoveryTrackUpdate {
      get {
        if( _tag != Tag.trackDiscoveryTrackUpdate ) {
          throw new System.InvalidOperationException("Cannot access union member \"trackDiscoveryTrackUpdate\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (TrackDiscoveryTrackUpdateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.trackDiscoveryTrackUpdate : Tag.INVALID;
        _state = value;
      }
    }
    
    public UnderPowerZoneEffectMessage underPowerZoneEffect {
      get {
        if( _tag != Tag.underPowerZoneEffect ) {
          throw new System.InvalidOperationException("Cannot access union member \"underPowerZoneEffect\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (UnderPowerZoneEffectMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.underPowerZoneEffect : Tag.INVALID;
        _state = value;
      }
    }
    
    public VehicleDisabledMessage vehicleDisabled {
      get {
        if( _tag != Tag.vehicleDisabled ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleDisabled\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (VehicleDisabledMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleDisabled : Tag.INVALID;
        _state = value;
      }
    }
    
    public VehicleOnTrackMessage vehicleOnTrack {
      get {
        if( _tag != Tag.vehicleOnTrack ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleOnTrack\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (VehicleOnTrackMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleOnTrack : Tag.INVALID;
        _state = value;
      }
    }
    
    public VehicleSpeedItemEffect vehicleSpeedItemEffect {
      get {
        if( _tag != Tag.vehicleSpeedItemEffect ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleSpeedItemEffect\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (VehicleSpeedItemEffect)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleSpeedItemEffect : Tag.INVALID;
        _state = value;
      }
    }
    
    public VehicleSignificantTrackPiece vehicleSignificantTrackPiece {
      get {
        if( _tag != Tag.vehicleSignificantTrackPiece ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleSignificantTrackPiece\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (VehicleSignificantTrackPiece)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleSignificantTrackPiece : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// performVehicleLaneChange (53) and changeLane (60) are separate members with different
    /// payload types, PerformVehicleLaneChange and Driving_ChangeLaneMessage. Storing one makes the
    /// other's getter throw.
    /// </summary>
    public PerformVehicleLaneChange performVehicleLaneChange {
      get {
        if( _tag != Tag.performVehicleLaneChange ) {
          throw new System.InvalidOperationException("Cannot access union member \"performVehicleLaneChange\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (PerformVehicleLaneChange)_state;
      }
      set {
        _tag = (value != null) ? Tag.performVehicleLaneChange : Tag.INVALID;
        _state = value;
      }
    }
    
    public LuaScriptsPrintMessage luaScriptsPrint {
      get {
        if( _tag != Tag.luaScriptsPrint ) {
          throw new System.InvalidOperationException("Cannot access union member \"luaScriptsPrint\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (LuaScriptsPrintMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.luaScriptsPrint : Tag.INVALID;
        _state = value;
      }
    }
    
    public LuaScriptErrorMessage luaScriptError {
      get {
        if( _tag != Tag.luaScriptError ) {
          throw new System.InvalidOperationException("Cannot access union member \"luaScriptError\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (LuaScriptErrorMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.luaScriptError : Tag.INVALID;
        _state = value;
      }
    }
    
    public LuaScriptsStateMessage luaScriptsState {
      get {
        if( _tag != Tag.luaScriptsState ) {
          throw new System.InvalidOperationException("Cannot access union member \"luaScriptsState\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (LuaScriptsStateMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.luaScriptsState : Tag.INVALID;
        _state = value;
      }
    }
    
    public LuaScriptStartMessage luaScriptStart {
      get {
        if( _tag != Tag.luaScriptStart ) {
          throw new System.InvalidOperationException("Cannot access union member \"luaScriptStart\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (LuaScriptStartMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.luaScriptStart : Tag.INVALID;
        _state = value;
      }
    }
    
    public LuaScriptStopMessage luaScriptStop {
      get {
        if( _tag != Tag.luaScriptStop ) {
          throw new System.InvalidOperationException("Cannot access union member \"luaScriptStop\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (LuaScriptStopMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.luaScriptStop : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Tags 59 to 64 each use a different Driving_ payload type, so Initialize maps each of those
    /// types to exactly one tag, and this setter agrees with it.
    /// </summary>
    public Driving_SetSpeedMessage setSpeed {
      get {
        if( _tag != Tag.setSpeed ) {
          throw new System.InvalidOperationException("Cannot access union member \"setSpeed\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_SetSpeedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.setSpeed : Tag.INVALID;
        _state = value;
      }
    }
    
    public Driving_ChangeLaneMessage changeLane {
      get {
        if( _tag != Tag.changeLane ) {
          throw new System.InvalidOperationException("Cannot access union member \"changeLane\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_ChangeLaneMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.changeLane : Tag.INVALID;
        _state = value;
      }
    }
    
    public Driving_SteeringMessage steering {
      get {
        if( _tag != Tag.steering ) {
          throw new System.InvalidOperationException("Cannot access union member \"steering\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_SteeringMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.steering : Tag.INVALID;
        _state = value;
      }
    }
    
    public Driving_BrakeMessage brake {
      get {
        if( _tag != Tag.brake ) {
          throw new System.InvalidOperationException("Cannot access union member \"brake\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_BrakeMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.brake : Tag.INVALID;
        _state = value;
      }
    }
    
    public Driving_LineUpSpeedMessage lineUpSpeed {
      get {
        if( _tag != Tag.lineUpSpeed ) {
          throw new System.InvalidOperationException("Cannot access union member \"lineUpSpeed\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_LineUpSpeedMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.lineUpSpeed : Tag.INVALID;
        _state = value;
      }
    }
    
    public Driving_State drivingState {
      get {
        if( _tag != Tag.drivingState ) {
          throw new System.InvalidOperationException("Cannot access union member \"drivingState\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (Driving_State)_state;
      }
      set {
        _tag = (value != null) ? Tag.drivingState : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Tag 65 holds only a CLAD.Void, so the tag itself is the information. Pack writes byte 65
    /// followed by whatever CLAD.Void.Pack writes, and the receiver learns which member was sent
    /// from that byte alone.
    /// </summary>
    public CLAD.Void brakeAutoReleased {
      get {
        if( _tag != Tag.brakeAutoReleased ) {
          throw new System.InvalidOperationException("Cannot access union member \"brakeAutoReleased\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.brakeAutoReleased : Tag.INVALID;
        _state = value;
      }
    }
    
    public SdkMessage sdkMessage {
      get {
        if( _tag != Tag.sdkMessage ) {
          throw new System.InvalidOperationException("Cannot access union member \"sdkMessage\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (SdkMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.sdkMessage : Tag.INVALID;
        _state = value;
      }
    }
    
    public WorldMessage worldMessage {
      get {
        if( _tag != Tag.worldMessage ) {
          throw new System.InvalidOperationException("Cannot access union member \"worldMessage\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (WorldMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.worldMessage : Tag.INVALID;
        _state = value;
      }
    }
    
    public RaiseDirectedTaskEvent raiseDirectedTaskEvent {
      get {
        if( _tag != Tag.raiseDirectedTaskEvent ) {
          throw new System.InvalidOperationException("Cannot access union member \"raiseDirectedTaskEvent\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (RaiseDirectedTaskEvent)_state;
      }
      set {
        _tag = (value != null) ? Tag.raiseDirectedTaskEvent : Tag.INVALID;
        _state = value;
      }
    }
    
    public OnDirectedTaskActivated onDirectedTaskActivated {
      get {
        if( _tag != Tag.onDirectedTaskActivated ) {
          throw new System.InvalidOperationException("Cannot access union member \"onDirectedTaskActivated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (OnDirectedTaskActivated)_state;
      }
      set {
        _tag = (value != null) ? Tag.onDirectedTaskActivated : Tag.INVALID;
        _state = value;
      }
    }
    
    public OnDirectedTaskDeactivated onDirectedTaskDeactivated {
      get {
        if( _tag != Tag.onDirectedTaskDeactivated ) {
          throw new System.InvalidOperationException("Cannot access union member \"onDirectedTaskDeactivated\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (OnDirectedTaskDeactivated)_state;
      }
      set {
        _tag = (value != null) ? Tag.onDirectedTaskDeactivated : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Tags 71 to 93 are all CLAD.Void members. The only ways to store one of them, such as
    /// startGame (73), are its own setter or Unpack reading that tag byte.
    /// </summary>
    public CLAD.Void onDirectedTaskGameEventsComplete {
      get {
        if( _tag != Tag.onDirectedTaskGameEventsComplete ) {
          throw new System.InvalidOperationException("Cannot access union member \"onDirectedTaskGameEventsComplete\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.onDirectedTaskGameEventsComplete : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void completedCalibrationPhase {
      get {
        if( _tag != Tag.completedCalibrationPhase ) {
          throw new System.InvalidOperationException("Cannot access union member \"completedCalibrationPhase\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.completedCalibrationPhase : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void startGame {
      get {
        if( _tag != Tag.startGame ) {
          throw new System.InvalidOperationException("Cannot access union member \"startGame\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.startGame : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void promptUserStartGame {
      get {
        if( _tag != Tag.promptUserStartGame ) {
          throw new System.InvalidOperationException("Cannot access union member \"promptUserStartGame\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.promptUserStartGame : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void userRespondedOk {
      get {
        if( _tag != Tag.userRespondedOk ) {
          throw new System.InvalidOperationException("Cannot access union member \"userRespondedOk\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.userRespondedOk : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehicleSoftwareMismatch {
      get {
        if( _tag != Tag.vehicleSoftwareMismatch ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleSoftwareMismatch\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleSoftwareMismatch : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehicleDelocalized {
      get {
        if( _tag != Tag.vehicleDelocalized ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleDelocalized\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleDelocalized : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehicleRelocalized {
      get {
        if( _tag != Tag.vehicleRelocalized ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleRelocalized\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleRelocalized : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// vehicleBatteryLow (79) and vehicleBatteryOk (80) have the same payload type. A union holding
    /// one is still unequal to a union holding the other, even when the two CLAD.Void payloads are
    /// equal, because Equals compares the tag first.
    /// </summary>
    public CLAD.Void vehicleBatteryLow {
      get {
        if( _tag != Tag.vehicleBatteryLow ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleBatteryLow\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleBatteryLow : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehicleBatteryOk {
      get {
        if( _tag != Tag.vehicleBatteryOk ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleBatteryOk\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleBatteryOk : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehicleDisconnected {
      get {
        if( _tag != Tag.vehicleDisconnected ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehicleDisconnected\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleDisconnected : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void userDisconnected {
      get {
        if( _tag != Tag.userDisconnected ) {
          throw new System.InvalidOperationException("Cannot access union member \"userDisconnected\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.userDisconnected : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void userRequestDisconnect {
      get {
        if( _tag != Tag.userRequestDisconnect ) {
          throw new System.InvalidOperationException("Cannot access union member \"userRequestDisconnect\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.userRequestDisconnect : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void requestGamePause {
      get {
        if( _tag != Tag.requestGamePause ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestGamePause\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestGamePause : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void requestGameContinue {
      get {
        if( _tag != Tag.requestGameContinue ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestGameContinue\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestGameContinue : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void gameContinued {
      get {
        if( _tag != Tag.gameContinued ) {
          throw new System.InvalidOperationException("Cannot access union member \"gameContinued\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameContinued : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void vehiclesCompletedLinedUp {
      get {
        if( _tag != Tag.vehiclesCompletedLinedUp ) {
          throw new System.InvalidOperationException("Cannot access union member \"vehiclesCompletedLinedUp\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehiclesCompletedLinedUp : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void navigateToGameCountdown {
      get {
        if( _tag != Tag.navigateToGameCountdown ) {
          throw new System.InvalidOperationException("Cannot access union member \"navigateToGameCountdown\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.navigateToGameCountdown : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void requestTimeTrialCountdown {
      get {
        if( _tag != Tag.requestTimeTrialCountdown ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestTimeTrialCountdown\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestTimeTrialCountdown : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void requestAvailableMemory {
      get {
        if( _tag != Tag.requestAvailableMemory ) {
          throw new System.InvalidOperationException("Cannot access union member \"requestAvailableMemory\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.requestAvailableMemory : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void timeTrialIntermission {
      get {
        if( _tag != Tag.timeTrialIntermission ) {
          throw new System.InvalidOperationException("Cannot access union member \"timeTrialIntermission\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.timeTrialIntermission : Tag.INVALID;
        _state = value;
      }
    }
    
    public CLAD.Void timeTrialRoundBegin {
      get {
        if( _tag != Tag.timeTrialRoundBegin ) {
          throw new System.InvalidOperationException("Cannot access union member \"timeTrialRoundBegin\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.timeTrialRoundBegin : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Last of the CLAD.Void members, at tag 93. zoneFxHit and zoneFxDiscovered after it carry
    /// their own payload types.
    /// </summary>
    public CLAD.Void takeoverSlowMoDone {
      get {
        if( _tag != Tag.takeoverSlowMoDone ) {
          throw new System.InvalidOperationException("Cannot access union member \"takeoverSlowMoDone\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.takeoverSlowMoDone : Tag.INVALID;
        _state = value;
      }
    }
    
    public ZoneFxHit zoneFxHit {
      get {
        if( _tag != Tag.zoneFxHit ) {
          throw new System.InvalidOperationException("Cannot access union member \"zoneFxHit\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ZoneFxHit)_state;
      }
      set {
        _tag = (value != null) ? Tag.zoneFxHit : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Highest-numbered member property, at tag 95. No member exists for the unnamed values 96 to
    /// 254 or for INVALID.
    /// </summary>
    public ZoneFxDiscovered zoneFxDiscovered {
      get {
        if( _tag != Tag.zoneFxDiscovered ) {
          throw new System.InvalidOperationException("Cannot access union member \"zoneFxDiscovered\" when a value of type " + _tag.ToString() + " is stored.");
        }
        return (ZoneFxDiscovered)_state;
      }
      set {
        _tag = (value != null) ? Tag.zoneFxDiscovered : Tag.INVALID;
        _state = value;
      }
    }
    
    /// <summary>
    /// Starts empty: GetTag is INVALID and GetState is null, so Pack on a new instance writes only
    /// byte 255 and Size is 1.
    /// </summary>
    public BsMessageContents() {
    }
    
    /// <summary>
    /// Reads one tagged message from the current stream position, as Unpack does.
    /// </summary>
    public BsMessageContents(System.IO.Stream stream) {
      // Leaves the stream open and positioned just past this message. If the stream ends before
      // the tag byte, ReadByte throws and the new expression completes with that exception instead
      // of an instance.
      Unpack(stream);
    }
    
    public BsMessageContents(System.IO.BinaryReader reader) {
      // Takes an existing reader, so several messages can be read back to back through one reader.
      // Each construction starts where the previous message ended.
      Unpack(reader);
    }
    
    /// <summary>
    /// Chooses the tag from the static type T, not from the runtime type of the value, and returns
    /// this for chaining. The checks run in order and the first match wins. A type shared by
    /// several tags therefore always resolves to the earliest of them, so use the member setter to
    /// select a later one. A T with no matching branch clears the union to INVALID and drops the
    /// value.
    /// </summary>
    public BsMessageContents Initialize<T>(T state) {
      // Stored before the tag is known, so the final else branch must null it again for unmatched
      // types.
      _state = state;
      // Types are compared exactly with ==, so a T derived from one of these payload types matches
      // no branch and ends in the final else. The chain is walked from the top on every call.
      if( typeof(T) == typeof(AudioStateMessage) ) {
        // The value itself is never checked. Initialize<AudioStateMessage>(null) sets this tag
        // with a null state, and a later Pack or Size on that union throws at its null check.
        _tag = Tag.audioState;
      } else if( typeof(T) == typeof(CutsceneEventMessage) ) {
        _tag = Tag.cutsceneRequest;
      } else if( typeof(T) == typeof(CutsceneResponseMessage) ) {
        _tag = Tag.cutsceneResponse;
      } else if( typeof(T) == typeof(CrashCoursePhaseMessage) ) {
        _tag = Tag.crashCoursePhase;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        // Example: Initialize(new CLAD.Void(reader)) gives tag 4, and GetTag returns
        // crashCourseSlideDismissed. To store userRespondedOk (75) with the same kind of value,
        // assign the userRespondedOk property.
        _tag = Tag.crashCourseSlideDismissed;
      } else if( typeof(T) == typeof(CrashCoursePhaseSuccessMessage) ) {
        _tag = Tag.crashCoursePhaseSuccess;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.crashCourseReminder;
      } else if( typeof(T) == typeof(EmotionCladMessage) ) {
        _tag = Tag.emotionMessage;
      } else if( typeof(T) == typeof(AudioMessageUnion) ) {
        _tag = Tag.audioMessageUnion;
      } else if( typeof(T) == typeof(LapMessage) ) {
        _tag = Tag.lapsUpdated;
      } else if( typeof(T) == typeof(KillMessage) ) {
        _tag = Tag.killsUpdated;
      } else if( typeof(T) == typeof(DeathMessage) ) {
        _tag = Tag.deathsUpdated;
      } else if( typeof(T) == typeof(TimeMessage) ) {
        _tag = Tag.timeUpdated;
      } else if( typeof(T) == typeof(AvailableMemoryMessage) ) {
        _tag = Tag.availableMemoryResponse;
      } else if( typeof(T) == typeof(CountdownTickMessage) ) {
        _tag = Tag.countdownTick;
      } else if( typeof(T) == typeof(GameEndVehicleScoreMessage) ) {
        _tag = Tag.gameEndVehicleScore;
      } else if( typeof(T) == typeof(GamePausedMessage) ) {
        _tag = Tag.gamePaused;
      } else if( typeof(T) == typeof(GameRankMessage) ) {
        _tag = Tag.gameRank;
      } else if( typeof(T) == typeof(GameResultDataMessage) ) {
        _tag = Tag.gameResultData;
      } else if( typeof(T) == typeof(GameScoreMessage) ) {
        _tag = Tag.gameScore;
      } else if( typeof(T) == typeof(GameStateMessage) ) {
        _tag = Tag.gameState;
      } else if( typeof(T) == typeof(GetToChargerMessage) ) {
        _tag = Tag.getToCharger;
      } else if( typeof(T) == typeof(GoalCompletedMessage) ) {
        _tag = Tag.goalCompleted;
      } else if( typeof(T) == typeof(MedalAwardedMessage) ) {
        _tag = Tag.medalAwarded;
      } else if( typeof(T) == typeof(PreGameStateMessage) ) {
        _tag = Tag.preGameState;
      } else if( typeof(T) == typeof(ProfileTransactionMessage) ) {
        _tag = Tag.profileTransaction;
      } else if( typeof(T) == typeof(RequestDevTakeoverMessage) ) {
        _tag = Tag.requestDevTakeover;
      } else if( typeof(T) == typeof(RequestGameEndMessage) ) {
        _tag = Tag.requestGameEnd;
      } else if( typeof(T) == typeof(TagKingChangedMessage) ) {
        _tag = Tag.tagKingChanged;
      } else if( typeof(T) == typeof(TakeoverMessage) ) {
        _tag = Tag.takeover;
      } else if( typeof(T) == typeof(TimeLeftMessage) ) {
        _tag = Tag.timeLeft;
      } else if( typeof(T) == typeof(AiVehicleSpeedUpdate) ) {
        _tag = Tag.aiVehicleSpeedUpdate;
      } else if( typeof(T) == typeof(DevRequestFullRageMeterMessage) ) {
        _tag = Tag.devRequestFullRage;
      } else if( typeof(T) == typeof(EnergyMessage) ) {
        _tag = Tag.energy;
      } else if( typeof(T) == typeof(EnergySlicesValuesUpdate) ) {
        _tag = Tag.energySlicesValuesUpdate;
      } else if( typeof(T) == typeof(InputControllerMessage) ) {
        _tag = Tag.inputController;
      } else if( typeof(T) == typeof(ItemListMessage) ) {
        _tag = Tag.itemList;
      } else if( typeof(T) == typeof(ItemMessage) ) {
        _tag = Tag.itemMessage;
      } else if( typeof(T) == typeof(ModularTrackDetectionCompletedMessage) ) {
        _tag = Tag.modularTrackDetectionCompleted;
      } else if( typeof(T) == typeof(RageModeItemControlMessage) ) {
        _tag = Tag.rageModeItemControl;
      } else if( typeof(T) == typeof(RageModeMeterUpdateMessage) ) {
        _tag = Tag.rageModeMeterUpdate;
      } else if( typeof(T) == typeof(RageModeKillCountUpdateMessage) ) {
        _tag = Tag.rageModeKillCountUpdate;
      } else if( typeof(T) == typeof(ReproducibilityMessage) ) {
        _tag = Tag.reproducibility;
      } else if( typeof(T) == typeof(ShuffleItemsInBayMessage) ) {
        _tag = Tag.shuffleItemsInBay;
      } else if( typeof(T) == typeof(SetUIThrottle) ) {
        _tag = Tag.setUIThrottle;
      } else if( typeof(T) == typeof(SpeedCurveGenerated) ) {
        _tag = Tag.speedCurveGenerated;
      } else if( typeof(T) == typeof(TrackDiscoveryErrorMessage) ) {
        _tag = Tag.trackDiscoveryError;
      } else if( typeof(T) == typeof(TrackDiscoveryTrackUpdateMessage) ) {
        _tag = Tag.trackDiscoveryTrackUpdate;
      } else if( typeof(T) == typeof(UnderPowerZoneEffectMessage) ) {
        _tag = Tag.underPowerZoneEffect;
      } else if( typeof(T) == typeof(VehicleDisabledMessage) ) {
        _tag = Tag.vehicleDisabled;
      } else if( typeof(T) == typeof(VehicleOnTrackMessage) ) {
        _tag = Tag.vehicleOnTrack;
      } else if( typeof(T) == typeof(VehicleSpeedItemEffect) ) {
        _tag = Tag.vehicleSpeedItemEffect;
      } else if( typeof(T) == typeof(VehicleSignificantTrackPiece) ) {
        _tag = Tag.vehicleSignificantTrackPiece;
      } else if( typeof(T) == typeof(PerformVehicleLaneChange) ) {
        _tag = Tag.performVehicleLaneChange;
      } else if( typeof(T) == typeof(LuaScriptsPrintMessage) ) {
        _tag = Tag.luaScriptsPrint;
      } else if( typeof(T) == typeof(LuaScriptErrorMessage) ) {
        _tag = Tag.luaScriptError;
      } else if( typeof(T) == typeof(LuaScriptsStateMessage) ) {
        _tag = Tag.luaScriptsState;
      } else if( typeof(T) == typeof(LuaScriptStartMessage) ) {
        _tag = Tag.luaScriptStart;
      } else if( typeof(T) == typeof(LuaScriptStopMessage) ) {
        _tag = Tag.luaScriptStop;
      } else if( typeof(T) == typeof(Driving_SetSpeedMessage) ) {
        _tag = Tag.setSpeed;
      } else if( typeof(T) == typeof(Driving_ChangeLaneMessage) ) {
        _tag = Tag.changeLane;
      } else if( typeof(T) == typeof(Driving_SteeringMessage) ) {
        _tag = Tag.steering;
      } else if( typeof(T) == typeof(Driving_BrakeMessage) ) {
        _tag = Tag.brake;
      } else if( typeof(T) == typeof(Driving_LineUpSpeedMessage) ) {
        _tag = Tag.lineUpSpeed;
      } else if( typeof(T) == typeof(Driving_State) ) {
        _tag = Tag.drivingState;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.brakeAutoReleased;
      } else if( typeof(T) == typeof(SdkMessage) ) {
        _tag = Tag.sdkMessage;
      } else if( typeof(T) == typeof(WorldMessage) ) {
        _tag = Tag.worldMessage;
      } else if( typeof(T) == typeof(RaiseDirectedTaskEvent) ) {
        _tag = Tag.raiseDirectedTaskEvent;
      } else if( typeof(T) == typeof(OnDirectedTaskActivated) ) {
        _tag = Tag.onDirectedTaskActivated;
      } else if( typeof(T) == typeof(OnDirectedTaskDeactivated) ) {
        _tag = Tag.onDirectedTaskDeactivated;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.onDirectedTaskGameEventsComplete;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.completedCalibrationPhase;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.startGame;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.promptUserStartGame;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.userRespondedOk;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleSoftwareMismatch;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleDelocalized;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleRelocalized;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleBatteryLow;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleBatteryOk;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehicleDisconnected;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.userDisconnected;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.userRequestDisconnect;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.requestGamePause;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.requestGameContinue;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.gameContinued;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.vehiclesCompletedLinedUp;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.navigateToGameCountdown;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.requestTimeTrialCountdown;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.requestAvailableMemory;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.timeTrialIntermission;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.timeTrialRoundBegin;
      } else if( typeof(T) == typeof(CLAD.Void) ) {
        _tag = Tag.takeoverSlowMoDone;
      } else if( typeof(T) == typeof(ZoneFxHit) ) {
        _tag = Tag.zoneFxHit;
      } else if( typeof(T) == typeof(ZoneFxDiscovered) ) {
        _tag = Tag.zoneFxDiscovered;
      } else {
        // With T as object or string, for example, the value assigned above is dropped here and
        // the union becomes empty.
        _state = null;
        _tag = Tag.INVALID;
      }
      // Returning the instance lets a caller write new
      // BsMessageContents().Initialize(msg).Pack(writer) as one expression.
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      // The reader is never disposed here, so the caller's stream is left open after reading.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      // A fresh reader is built over the caller's stream on every call, and all decoding then goes
      // through the reader overload.
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads the tag byte, then lets the matching member type read its own payload from the same
    /// reader. The reader ends up just past this message, ready for whatever follows.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      // Any byte value is accepted here, including ones with no named tag.
      Tag t = (Tag)reader.ReadByte();
      // If the stream was already at its end, the ReadByte above throws EndOfStreamException
      // before either field changes.
      switch( t ) {
      case Tag.audioState:
        // The member is constructed before the setter runs. If its constructor throws partway
        // through, neither _tag nor _state has been touched and the union keeps its previous
        // contents, although the reader has already moved past the bytes consumed so far.
        this.audioState = new AudioStateMessage(reader);
        break;
      case Tag.cutsceneRequest:
        this.cutsceneRequest = new CutsceneEventMessage(reader);
        break;
      case Tag.cutsceneResponse:
        this.cutsceneResponse = new CutsceneResponseMessage(reader);
        break;
      case Tag.crashCoursePhase:
        this.crashCoursePhase = new CrashCoursePhaseMessage(reader);
        break;
      case Tag.crashCourseSlideDismissed:
        // Case 4 builds a CLAD.Void in the same way as the other Void cases. Assigning it through
        // crashCourseSlideDismissed is what records the tag that was read.
        this.crashCourseSlideDismissed = new CLAD.Void(reader);
        break;
      case Tag.crashCoursePhaseSuccess:
        this.crashCoursePhaseSuccess = new CrashCoursePhaseSuccessMessage(reader);
        break;
      case Tag.crashCourseReminder:
        this.crashCourseReminder = new CLAD.Void(reader);
        break;
      case Tag.emotionMessage:
        this.emotionMessage = new EmotionCladMessage(reader);
        break;
      case Tag.audioMessageUnion:
        this.audioMessageUnion = new AudioMessageUnion(reader);
        break;
      case Tag.lapsUpdated:
        this.lapsUpdated = new LapMessage(reader);
        break;
      case Tag.killsUpdated:
        this.killsUpdated = new KillMessage(reader);
        break;
      case Tag.deathsUpdated:
        this.deathsUpdated = new DeathMessage(reader);
        break;
      case Tag.timeUpdated:
        this.timeUpdated = new TimeMessage(reader);
        break;
      case Tag.availableMemoryResponse:
        this.availableMemoryResponse = new AvailableMemoryMessage(reader);
        break;
      case Tag.countdownTick:
        this.countdownTick = new CountdownTickMessage(reader);
        break;
      case Tag.gameEndVehicleScore:
        this.gameEndVehicleScore = new GameEndVehicleScoreMessage(reader);
        break;
      case Tag.gamePaused:
        this.gamePaused = new GamePausedMessage(reader);
        break;
      case Tag.gameRank:
        this.gameRank = new GameRankMessage(reader);
        break;
      case Tag.gameResultData:
        this.gameResultData = new GameResultDataMessage(reader);
        break;
      case Tag.gameScore:
        this.gameScore = new GameScoreMessage(reader);
        break;
      case Tag.gameState:
        this.gameState = new GameStateMessage(reader);
        break;
      case Tag.getToCharger:
        this.getToCharger = new GetToChargerMessage(reader);
        break;
      case Tag.goalCompleted:
        this.goalCompleted = new GoalCompletedMessage(reader);
        break;
      case Tag.medalAwarded:
        this.medalAwarded = new MedalAwardedMessage(reader);
        break;
      case Tag.preGameState:
        this.preGameState = new PreGameStateMessage(reader);
        break;
      case Tag.profileTransaction:
        this.profileTransaction = new ProfileTransactionMessage(reader);
        break;
      case Tag.requestDevTakeover:
        this.requestDevTakeover = new RequestDevTakeoverMessage(reader);
        break;
      case Tag.requestGameEnd:
        this.requestGameEnd = new RequestGameEndMessage(reader);
        break;
      case Tag.tagKingChanged:
        this.tagKingChanged = new TagKingChangedMessage(reader);
        break;
      case Tag.takeover:
        this.takeover = new TakeoverMessage(reader);
        break;
      case Tag.timeLeft:
        this.timeLeft = new TimeLeftMessage(reader);
        break;
      case Tag.aiVehicleSpeedUpdate:
        this.aiVehicleSpeedUpdate = new AiVehicleSpeedUpdate(reader);
        break;
      case Tag.devRequestFullRage:
        this.devRequestFullRage = new DevRequestFullRageMeterMessage(reader);
        break;
      case Tag.energy:
        this.energy = new EnergyMessage(reader);
        break;
      case Tag.energySlicesValuesUpdate:
        this.energySlicesValuesUpdate = new EnergySlicesValuesUpdate(reader);
        break;
      case Tag.inputController:
        this.inputController = new InputControllerMessage(reader);
        break;
      case Tag.itemList:
        this.itemList = new ItemListMessage(reader);
        break;
      case Tag.itemMessage:
        this.itemMessage = new ItemMessage(reader);
        break;
      case Tag.modularTrackDetectionCompleted:
        this.modularTrackDetectionCompleted = new ModularTrackDetectionCompletedMessage(reader);
        break;
      case Tag.rageModeItemControl:
        this.rageModeItemControl = new RageModeItemControlMessage(reader);
        break;
      case Tag.rageModeMeterUpdate:
        this.rageModeMeterUpdate = new RageModeMeterUpdateMessage(reader);
        break;
      case Tag.rageModeKillCountUpdate:
        this.rageModeKillCountUpdate = new RageModeKillCountUpdateMessage(reader);
        break;
      case Tag.reproducibility:
        this.reproducibility = new ReproducibilityMessage(reader);
        break;
      case Tag.shuffleItemsInBay:
        this.shuffleItemsInBay = new ShuffleItemsInBayMessage(reader);
        break;
      case Tag.setUIThrottle:
        this.setUIThrottle = new SetUIThrottle(reader);
        break;
      case Tag.speedCurveGenerated:
        this.speedCurveGenerated = new SpeedCurveGenerated(reader);
        break;
      case Tag.trackDiscoveryError:
        this.trackDiscoveryError = new TrackDiscoveryErrorMessage(reader);
        break;
      case Tag.trackDiscoveryTrackUpdate:
        this.trackDiscoveryTrackUpdate = new TrackDiscoveryTrackUpdateMessage(reader);
        break;
      case Tag.underPowerZoneEffect:
        this.underPowerZoneEffect = new UnderPowerZoneEffectMessage(reader);
        break;
      case Tag.vehicleDisabled:
        this.vehicleDisabled = new VehicleDisabledMessage(reader);
        break;
      case Tag.vehicleOnTrack:
        this.vehicleOnTrack = new VehicleOnTrackMessage(reader);
        break;
      case Tag.vehicleSpeedItemEffect:
        this.vehicleSpeedItemEffect = new VehicleSpeedItemEffect(reader);
        break;
      case Tag.vehicleSignificantTrackPiece:
        this.vehicleSignificantTrackPiece = new VehicleSignificantTrackPiece(reader);
        break;
      case Tag.performVehicleLaneChange:
        this.performVehicleLaneChange = new PerformVehicleLaneChange(reader);
        break;
      case Tag.luaScriptsPrint:
        this.luaScriptsPrint = new LuaScriptsPrintMessage(reader);
        break;
      case Tag.luaScriptError:
        this.luaScriptError = new LuaScriptErrorMessage(reader);
        break;
      case Tag.luaScriptsState:
        this.luaScriptsState = new LuaScriptsStateMessage(reader);
        break;
      case Tag.luaScriptStart:
        this.luaScriptStart = new LuaScriptStartMessage(reader);
        break;
      case Tag.luaScriptStop:
        this.luaScriptStop = new LuaScriptStopMessage(reader);
        break;
      case Tag.setSpeed:
        // Driving members decode the same way: byte 59 hands the reader to the
        // Driving_SetSpeedMessage constructor, which reads that payload.
        this.setSpeed = new Driving_SetSpeedMessage(reader);
        break;
      case Tag.changeLane:
        this.changeLane = new Driving_ChangeLaneMessage(reader);
        break;
      case Tag.steering:
        this.steering = new Driving_SteeringMessage(reader);
        break;
      case Tag.brake:
        this.brake = new Driving_BrakeMessage(reader);
        break;
      case Tag.lineUpSpeed:
        this.lineUpSpeed = new Driving_LineUpSpeedMessage(reader);
        break;
      case Tag.drivingState:
        this.drivingState = new Driving_State(reader);
        break;
      case Tag.brakeAutoReleased:
        // Byte 65: the CLAD.Void built here is stored under brakeAutoReleased and not under the
        // first Void member, because the case picked by the byte, not the payload type, chooses
        // the setter.
        this.brakeAutoReleased = new CLAD.Void(reader);
        break;
      case Tag.sdkMessage:
        this.sdkMessage = new SdkMessage(reader);
        break;
      case Tag.worldMessage:
        this.worldMessage = new WorldMessage(reader);
        break;
      case Tag.raiseDirectedTaskEvent:
        this.raiseDirectedTaskEvent = new RaiseDirectedTaskEvent(reader);
        break;
      case Tag.onDirectedTaskActivated:
        this.onDirectedTaskActivated = new OnDirectedTaskActivated(reader);
        break;
      case Tag.onDirectedTaskDeactivated:
        this.onDirectedTaskDeactivated = new OnDirectedTaskDeactivated(reader);
        break;
      case Tag.onDirectedTaskGameEventsComplete:
        this.onDirectedTaskGameEventsComplete = new CLAD.Void(reader);
        break;
      case Tag.completedCalibrationPhase:
        this.completedCalibrationPhase = new CLAD.Void(reader);
        break;
      case Tag.startGame:
        this.startGame = new CLAD.Void(reader);
        break;
      case Tag.promptUserStartGame:
        this.promptUserStartGame = new CLAD.Void(reader);
        break;
      case Tag.userRespondedOk:
        this.userRespondedOk = new CLAD.Void(reader);
        break;
      case Tag.vehicleSoftwareMismatch:
        this.vehicleSoftwareMismatch = new CLAD.Void(reader);
        break;
      case Tag.vehicleDelocalized:
        this.vehicleDelocalized = new CLAD.Void(reader);
        break;
      case Tag.vehicleRelocalized:
        this.vehicleRelocalized = new CLAD.Void(reader);
        break;
      case Tag.vehicleBatteryLow:
        this.vehicleBatteryLow = new CLAD.Void(reader);
        break;
      case Tag.vehicleBatteryOk:
        this.vehicleBatteryOk = new CLAD.Void(reader);
        break;
      case Tag.vehicleDisconnected:
        this.vehicleDisconnected = new CLAD.Void(reader);
        break;
      case Tag.userDisconnected:
        this.userDisconnected = new CLAD.Void(reader);
        break;
      case Tag.userRequestDisconnect:
        this.userRequestDisconnect = new CLAD.Void(reader);
        break;
      case Tag.requestGamePause:
        this.requestGamePause = new CLAD.Void(reader);
        break;
      case Tag.requestGameContinue:
        this.requestGameContinue = new CLAD.Void(reader);
        break;
      case Tag.gameContinued:
        this.gameContinued = new CLAD.Void(reader);
        break;
      case Tag.vehiclesCompletedLinedUp:
        this.vehiclesCompletedLinedUp = new CLAD.Void(reader);
        break;
      case Tag.navigateToGameCountdown:
        this.navigateToGameCountdown = new CLAD.Void(reader);
        break;
      case Tag.requestTimeTrialCountdown:
        this.requestTimeTrialCountdown = new CLAD.Void(reader);
        break;
      case Tag.requestAvailableMemory:
        this.requestAvailableMemory = new CLAD.Void(reader);
        break;
      case Tag.timeTrialIntermission:
        this.timeTrialIntermission = new CLAD.Void(reader);
        break;
      case Tag.timeTrialRoundBegin:
        this.timeTrialRoundBegin = new CLAD.Void(reader);
        break;
      case Tag.takeoverSlowMoDone:
        this.takeoverSlowMoDone = new CLAD.Void(reader);
        break;
      case Tag.zoneFxHit:
        this.zoneFxHit = new ZoneFxHit(reader);
        break;
      case Tag.zoneFxDiscovered:
        this.zoneFxDiscovered = new ZoneFxDiscovered(reader);
        break;
      // An unrecognised tag reads no payload bytes and leaves `_state` as it was.
      default:
        // Byte 255 also lands here, so reading INVALID consumes no payload. Example: an instance
        // that last held lapsUpdated and then reads byte 200 reports GetTag 200, GetState still
        // returns the old LapMessage, and every member getter throws.
        break;
      }
      // Overwrites whatever the setter chose. A byte with no matching case is therefore still
      // recorded as the tag.
      _tag = t;
    }
    
    public void Pack(System.IO.Stream stream) {
      // The writer is not disposed or flushed here, so the stream stays open. Any buffering is the
      // caller's to handle.
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      // Passes the new writer to the writer overload, which does all the encoding.
      Pack(writer);
    }
    
    /// <summary>
    /// The order is fixed: tag byte first, then the member's payload. Unpack reads in exactly this
    /// order.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      // GetTag is cast straight to a byte. INVALID is written as 255, and an unnamed tag kept from
      // Unpack, such as 200, is written back as 200.
      writer.Write((byte)GetTag());
      // Each case reads the member through its typed getter, so the object written is the same one
      // that GetState returns.
      switch( GetTag() ) {
      case Tag.audioState:
        // Going through the typed getter also confirms that the stored state matches the tag
        // before anything is written. The tag byte has already been written when this check
        // throws, so a failed Pack leaves one stray byte in the stream.
        if( audioState == null ) {
          // Reached only when the tag names a member but the state is null, which Initialize
          // produces when given a null value of that member's type. Every setter and every Unpack
          // case avoid this state by storing INVALID for null or by storing a newly built object.
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // The member writes its payload through the same writer, directly after the tag byte, so
        // the message is contiguous: for audioState, byte 0 followed by the AudioStateMessage
        // bytes.
        this.audioState.Pack(writer);
        break;
      case Tag.cutsceneRequest:
        if( cutsceneRequest == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.cutsceneRequest.Pack(writer);
        break;
      case Tag.cutsceneResponse:
        if( cutsceneResponse == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.cutsceneResponse.Pack(writer);
        break;
      case Tag.crashCoursePhase:
        if( crashCoursePhase == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.crashCoursePhase.Pack(writer);
        break;
      case Tag.crashCourseSlideDismissed:
        if( crashCourseSlideDismissed == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // Writes tag 4 and then the CLAD.Void bytes. The receiving Unpack rebuilds a CLAD.Void and
        // stores it under crashCourseSlideDismissed again because it reads byte 4.
        this.crashCourseSlideDismissed.Pack(writer);
        break;
      case Tag.crashCoursePhaseSuccess:
        if( crashCoursePhaseSuccess == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.crashCoursePhaseSuccess.Pack(writer);
        break;
      case Tag.crashCourseReminder:
        if( crashCourseReminder == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.crashCourseReminder.Pack(writer);
        break;
      case Tag.emotionMessage:
        if( emotionMessage == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.emotionMessage.Pack(writer);
        break;
      case Tag.audioMessageUnion:
        if( audioMessageUnion == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.audioMessageUnion.Pack(writer);
        break;
      case Tag.lapsUpdated:
        if( lapsUpdated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // With a LapMessage stored, the output starts with byte 9, and its total length equals
        // Size, that is 1 plus LapMessage.Size.
        this.lapsUpdated.Pack(writer);
        break;
      case Tag.killsUpdated:
        if( killsUpdated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.killsUpdated.Pack(writer);
        break;
      case Tag.deathsUpdated:
        if( deathsUpdated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.deathsUpdated.Pack(writer);
        break;
      case Tag.timeUpdated:
        if( timeUpdated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.timeUpdated.Pack(writer);
        break;
      case Tag.availableMemoryResponse:
        if( availableMemoryResponse == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.availableMemoryResponse.Pack(writer);
        break;
      case Tag.countdownTick:
        if( countdownTick == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.countdownTick.Pack(writer);
        break;
      case Tag.gameEndVehicleScore:
        if( gameEndVehicleScore == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameEndVehicleScore.Pack(writer);
        break;
      case Tag.gamePaused:
        if( gamePaused == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gamePaused.Pack(writer);
        break;
      case Tag.gameRank:
        if( gameRank == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameRank.Pack(writer);
        break;
      case Tag.gameResultData:
        if( gameResultData == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameResultData.Pack(writer);
        break;
      case Tag.gameScore:
        if( gameScore == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameScore.Pack(writer);
        break;
      case Tag.gameState:
        if( gameState == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameState.Pack(writer);
        break;
      case Tag.getToCharger:
        if( getToCharger == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.getToCharger.Pack(writer);
        break;
      case Tag.goalCompleted:
        if( goalCompleted == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.goalCompleted.Pack(writer);
        break;
      case Tag.medalAwarded:
        if( medalAwarded == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.medalAwarded.Pack(writer);
        break;
      case Tag.preGameState:
        if( preGameState == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.preGameState.Pack(writer);
        break;
      case Tag.profileTransaction:
        if( profileTransaction == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.profileTransaction.Pack(writer);
        break;
      case Tag.requestDevTakeover:
        if( requestDevTakeover == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestDevTakeover.Pack(writer);
        break;
      case Tag.requestGameEnd:
        if( requestGameEnd == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestGameEnd.Pack(writer);
        break;
      case Tag.tagKingChanged:
        if( tagKingChanged == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.tagKingChanged.Pack(writer);
        break;
      case Tag.takeover:
        if( takeover == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.takeover.Pack(writer);
        break;
      case Tag.timeLeft:
        if( timeLeft == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.timeLeft.Pack(writer);
        break;
      case Tag.aiVehicleSpeedUpdate:
        if( aiVehicleSpeedUpdate == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.aiVehicleSpeedUpdate.Pack(writer);
        break;
      case Tag.devRequestFullRage:
        if( devRequestFullRage == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.devRequestFullRage.Pack(writer);
        break;
      case Tag.energy:
        if( energy == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.energy.Pack(writer);
        break;
      case Tag.energySlicesValuesUpdate:
        if( energySlicesValuesUpdate == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.energySlicesValuesUpdate.Pack(writer);
        break;
      case Tag.inputController:
        if( inputController == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.inputController.Pack(writer);
        break;
      case Tag.itemList:
        if( itemList == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.itemList.Pack(writer);
        break;
      case Tag.itemMessage:
        if( itemMessage == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.itemMessage.Pack(writer);
        break;
      case Tag.modularTrackDetectionCompleted:
        if( modularTrackDetectionCompleted == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.modularTrackDetectionCompleted.Pack(writer);
        break;
      case Tag.rageModeItemControl:
        if( rageModeItemControl == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.rageModeItemControl.Pack(writer);
        break;
      case Tag.rageModeMeterUpdate:
        if( rageModeMeterUpdate == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.rageModeMeterUpdate.Pack(writer);
        break;
      case Tag.rageModeKillCountUpdate:
        if( rageModeKillCountUpdate == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.rageModeKillCountUpdate.Pack(writer);
        break;
      case Tag.reproducibility:
        if( reproducibility == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.reproducibility.Pack(writer);
        break;
      case Tag.shuffleItemsInBay:
        if( shuffleItemsInBay == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.shuffleItemsInBay.Pack(writer);
        break;
      case Tag.setUIThrottle:
        if( setUIThrottle == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.setUIThrottle.Pack(writer);
        break;
      case Tag.speedCurveGenerated:
        if( speedCurveGenerated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.speedCurveGenerated.Pack(writer);
        break;
      case Tag.trackDiscoveryError:
        if( trackDiscoveryError == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.trackDiscoveryError.Pack(writer);
        break;
      case Tag.trackDiscoveryTrackUpdate:
        if( trackDiscoveryTrackUpdate == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.trackDiscoveryTrackUpdate.Pack(writer);
        break;
      case Tag.underPowerZoneEffect:
        if( underPowerZoneEffect == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.underPowerZoneEffect.Pack(writer);
        break;
      case Tag.vehicleDisabled:
        if( vehicleDisabled == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleDisabled.Pack(writer);
        break;
      case Tag.vehicleOnTrack:
        if( vehicleOnTrack == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleOnTrack.Pack(writer);
        break;
      case Tag.vehicleSpeedItemEffect:
        if( vehicleSpeedItemEffect == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleSpeedItemEffect.Pack(writer);
        break;
      case Tag.vehicleSignificantTrackPiece:
        if( vehicleSignificantTrackPiece == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleSignificantTrackPiece.Pack(writer);
        break;
      case Tag.performVehicleLaneChange:
        if( performVehicleLaneChange == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.performVehicleLaneChange.Pack(writer);
        break;
      case Tag.luaScriptsPrint:
        if( luaScriptsPrint == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.luaScriptsPrint.Pack(writer);
        break;
      case Tag.luaScriptError:
        if( luaScriptError == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.luaScriptError.Pack(writer);
        break;
      case Tag.luaScriptsState:
        if( luaScriptsState == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.luaScriptsState.Pack(writer);
        break;
      case Tag.luaScriptStart:
        if( luaScriptStart == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.luaScriptStart.Pack(writer);
        break;
      case Tag.luaScriptStop:
        if( luaScriptStop == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.luaScriptStop.Pack(writer);
        break;
      case Tag.setSpeed:
        if( setSpeed == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.setSpeed.Pack(writer);
        break;
      case Tag.changeLane:
        if( changeLane == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.changeLane.Pack(writer);
        break;
      case Tag.steering:
        if( steering == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.steering.Pack(writer);
        break;
      case Tag.brake:
        if( brake == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.brake.Pack(writer);
        break;
      case Tag.lineUpSpeed:
        if( lineUpSpeed == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.lineUpSpeed.Pack(writer);
        break;
      case Tag.drivingState:
        if( drivingState == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.drivingState.Pack(writer);
        break;
      case Tag.brakeAutoReleased:
        if( brakeAutoReleased == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // Only the 65 written above tells the receiver that this CLAD.Void is brakeAutoReleased
        // and not, for example, startGame (73).
        this.brakeAutoReleased.Pack(writer);
        break;
      case Tag.sdkMessage:
        if( sdkMessage == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.sdkMessage.Pack(writer);
        break;
      case Tag.worldMessage:
        if( worldMessage == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.worldMessage.Pack(writer);
        break;
      case Tag.raiseDirectedTaskEvent:
        if( raiseDirectedTaskEvent == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.raiseDirectedTaskEvent.Pack(writer);
        break;
      case Tag.onDirectedTaskActivated:
        if( onDirectedTaskActivated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.onDirectedTaskActivated.Pack(writer);
        break;
      case Tag.onDirectedTaskDeactivated:
        if( onDirectedTaskDeactivated == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.onDirectedTaskDeactivated.Pack(writer);
        break;
      case Tag.onDirectedTaskGameEventsComplete:
        if( onDirectedTaskGameEventsComplete == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.onDirectedTaskGameEventsComplete.Pack(writer);
        break;
      case Tag.completedCalibrationPhase:
        if( completedCalibrationPhase == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.completedCalibrationPhase.Pack(writer);
        break;
      case Tag.startGame:
        if( startGame == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.startGame.Pack(writer);
        break;
      case Tag.promptUserStartGame:
        if( promptUserStartGame == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.promptUserStartGame.Pack(writer);
        break;
      case Tag.userRespondedOk:
        if( userRespondedOk == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.userRespondedOk.Pack(writer);
        break;
      case Tag.vehicleSoftwareMismatch:
        if( vehicleSoftwareMismatch == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleSoftwareMismatch.Pack(writer);
        break;
      case Tag.vehicleDelocalized:
        if( vehicleDelocalized == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleDelocalized.Pack(writer);
        break;
      case Tag.vehicleRelocalized:
        if( vehicleRelocalized == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleRelocalized.Pack(writer);
        break;
      case Tag.vehicleBatteryLow:
        if( vehicleBatteryLow == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleBatteryLow.Pack(writer);
        break;
      case Tag.vehicleBatteryOk:
        if( vehicleBatteryOk == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleBatteryOk.Pack(writer);
        break;
      case Tag.vehicleDisconnected:
        if( vehicleDisconnected == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehicleDisconnected.Pack(writer);
        break;
      case Tag.userDisconnected:
        if( userDisconnected == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.userDisconnected.Pack(writer);
        break;
      case Tag.userRequestDisconnect:
        if( userRequestDisconnect == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.userRequestDisconnect.Pack(writer);
        break;
      case Tag.requestGamePause:
        if( requestGamePause == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestGamePause.Pack(writer);
        break;
      case Tag.requestGameContinue:
        if( requestGameContinue == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestGameContinue.Pack(writer);
        break;
      case Tag.gameContinued:
        if( gameContinued == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.gameContinued.Pack(writer);
        break;
      case Tag.vehiclesCompletedLinedUp:
        if( vehiclesCompletedLinedUp == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.vehiclesCompletedLinedUp.Pack(writer);
        break;
      case Tag.navigateToGameCountdown:
        if( navigateToGameCountdown == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.navigateToGameCountdown.Pack(writer);
        break;
      case Tag.requestTimeTrialCountdown:
        if( requestTimeTrialCountdown == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestTimeTrialCountdown.Pack(writer);
        break;
      case Tag.requestAvailableMemory:
        if( requestAvailableMemory == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.requestAvailableMemory.Pack(writer);
        break;
      case Tag.timeTrialIntermission:
        if( timeTrialIntermission == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.timeTrialIntermission.Pack(writer);
        break;
      case Tag.timeTrialRoundBegin:
        if( timeTrialRoundBegin == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.timeTrialRoundBegin.Pack(writer);
        break;
      case Tag.takeoverSlowMoDone:
        if( takeoverSlowMoDone == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.takeoverSlowMoDone.Pack(writer);
        break;
      case Tag.zoneFxHit:
        if( zoneFxHit == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        this.zoneFxHit.Pack(writer);
        break;
      case Tag.zoneFxDiscovered:
        if( zoneFxDiscovered == null ) {
          throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        // Last case that carries a payload: a union holding zoneFxDiscovered writes byte 95
        // followed by the ZoneFxDiscovered payload.
        this.zoneFxDiscovered.Pack(writer);
        break;
      // INVALID, or an unnamed tag, writes just the tag byte with no payload.
      default:
        // Re-packing a union that Unpack filled from unknown byte 200 therefore writes the single
        // byte 200 and leaves out any leftover state, and Size agrees by returning 1.
        break;
      }
    }
    
    /// <summary>
    /// Byte count that Pack will write: 1 for the tag plus the member's own Size. For example, a
    /// member whose Size is 8 gives 9, and an empty union gives 1. Size is recomputed on every
    /// read.
    /// </summary>
    public int Size { 
      get { 
        // Starts at 1 to count the tag byte that Pack always writes.
        int size = 1;
        // The case is chosen from the same tag that Pack writes, so Size always describes the
        // bytes Pack would produce for the union as it is now. Assigning a different member
        // between the two calls changes both results.
        switch( GetTag() ) {
        case Tag.audioState:
          // Fails the same way Pack does if the member is missing, so a size is never reported for
          // a message that cannot be packed.
          if( audioState == null ) {
            // Thrown for the same null-state condition as in Pack, but before any byte is written.
            // Reading Size first therefore exposes such a union without touching the stream.
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // Example: if AudioStateMessage.Size is 6, a union holding audioState reports 7.
          size += audioState.Size;
          break;
        case Tag.cutsceneRequest:
          if( cutsceneRequest == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cutsceneRequest.Size;
          break;
        case Tag.cutsceneResponse:
          if( cutsceneResponse == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += cutsceneResponse.Size;
          break;
        case Tag.crashCoursePhase:
          if( crashCoursePhase == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += crashCoursePhase.Size;
          break;
        case Tag.crashCourseSlideDismissed:
          if( crashCourseSlideDismissed == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // The tag adds only one byte here, so two CLAD.Void members can differ in Size only
          // through their own payload Size, never through the tag number.
          size += crashCourseSlideDismissed.Size;
          break;
        case Tag.crashCoursePhaseSuccess:
          if( crashCoursePhaseSuccess == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += crashCoursePhaseSuccess.Size;
          break;
        case Tag.crashCourseReminder:
          if( crashCourseReminder == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += crashCourseReminder.Size;
          break;
        case Tag.emotionMessage:
          if( emotionMessage == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += emotionMessage.Size;
          break;
        case Tag.audioMessageUnion:
          if( audioMessageUnion == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += audioMessageUnion.Size;
          break;
        case Tag.lapsUpdated:
          if( lapsUpdated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // lapsUpdated counts 1 plus LapMessage.Size; with a LapMessage whose Size is 4, the
          // union reports 5.
          size += lapsUpdated.Size;
          break;
        case Tag.killsUpdated:
          if( killsUpdated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += killsUpdated.Size;
          break;
        case Tag.deathsUpdated:
          if( deathsUpdated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += deathsUpdated.Size;
          break;
        case Tag.timeUpdated:
          if( timeUpdated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeUpdated.Size;
          break;
        case Tag.availableMemoryResponse:
          if( availableMemoryResponse == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += availableMemoryResponse.Size;
          break;
        case Tag.countdownTick:
          if( countdownTick == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += countdownTick.Size;
          break;
        case Tag.gameEndVehicleScore:
          if( gameEndVehicleScore == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameEndVehicleScore.Size;
          break;
        case Tag.gamePaused:
          if( gamePaused == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gamePaused.Size;
          break;
        case Tag.gameRank:
          if( gameRank == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameRank.Size;
          break;
        case Tag.gameResultData:
          if( gameResultData == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameResultData.Size;
          break;
        case Tag.gameScore:
          if( gameScore == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameScore.Size;
          break;
        case Tag.gameState:
          if( gameState == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameState.Size;
          break;
        case Tag.getToCharger:
          if( getToCharger == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += getToCharger.Size;
          break;
        case Tag.goalCompleted:
          if( goalCompleted == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += goalCompleted.Size;
          break;
        case Tag.medalAwarded:
          if( medalAwarded == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += medalAwarded.Size;
          break;
        case Tag.preGameState:
          if( preGameState == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += preGameState.Size;
          break;
        case Tag.profileTransaction:
          if( profileTransaction == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += profileTransaction.Size;
          break;
        case Tag.requestDevTakeover:
          if( requestDevTakeover == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestDevTakeover.Size;
          break;
        case Tag.requestGameEnd:
          if( requestGameEnd == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestGameEnd.Size;
          break;
        case Tag.tagKingChanged:
          if( tagKingChanged == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += tagKingChanged.Size;
          break;
        case Tag.takeover:
          if( takeover == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += takeover.Size;
          break;
        case Tag.timeLeft:
          if( timeLeft == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeLeft.Size;
          break;
        case Tag.aiVehicleSpeedUpdate:
          if( aiVehicleSpeedUpdate == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += aiVehicleSpeedUpdate.Size;
          break;
        case Tag.devRequestFullRage:
          if( devRequestFullRage == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += devRequestFullRage.Size;
          break;
        case Tag.energy:
          if( energy == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += energy.Size;
          break;
        case Tag.energySlicesValuesUpdate:
          if( energySlicesValuesUpdate == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += energySlicesValuesUpdate.Size;
          break;
        case Tag.inputController:
          if( inputController == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += inputController.Size;
          break;
        case Tag.itemList:
          if( itemList == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += itemList.Size;
          break;
        case Tag.itemMessage:
          if( itemMessage == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += itemMessage.Size;
          break;
        case Tag.modularTrackDetectionCompleted:
          if( modularTrackDetectionCompleted == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += modularTrackDetectionCompleted.Size;
          break;
        case Tag.rageModeItemControl:
          if( rageModeItemControl == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeItemControl.Size;
          break;
        case Tag.rageModeMeterUpdate:
          if( rageModeMeterUpdate == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeMeterUpdate.Size;
          break;
        case Tag.rageModeKillCountUpdate:
          if( rageModeKillCountUpdate == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += rageModeKillCountUpdate.Size;
          break;
        case Tag.reproducibility:
          if( reproducibility == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += reproducibility.Size;
          break;
        case Tag.shuffleItemsInBay:
          if( shuffleItemsInBay == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += shuffleItemsInBay.Size;
          break;
        case Tag.setUIThrottle:
          if( setUIThrottle == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += setUIThrottle.Size;
          break;
        case Tag.speedCurveGenerated:
          if( speedCurveGenerated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += speedCurveGenerated.Size;
          break;
        case Tag.trackDiscoveryError:
          if( trackDiscoveryError == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += trackDiscoveryError.Size;
          break;
        case Tag.trackDiscoveryTrackUpdate:
          if( trackDiscoveryTrackUpdate == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += trackDiscoveryTrackUpdate.Size;
          break;
        case Tag.underPowerZoneEffect:
          if( underPowerZoneEffect == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += underPowerZoneEffect.Size;
          break;
        case Tag.vehicleDisabled:
          if( vehicleDisabled == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDisabled.Size;
          break;
        case Tag.vehicleOnTrack:
          if( vehicleOnTrack == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleOnTrack.Size;
          break;
        case Tag.vehicleSpeedItemEffect:
          if( vehicleSpeedItemEffect == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleSpeedItemEffect.Size;
          break;
        case Tag.vehicleSignificantTrackPiece:
          if( vehicleSignificantTrackPiece == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleSignificantTrackPiece.Size;
          break;
        case Tag.performVehicleLaneChange:
          if( performVehicleLaneChange == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += performVehicleLaneChange.Size;
          break;
        case Tag.luaScriptsPrint:
          if( luaScriptsPrint == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += luaScriptsPrint.Size;
          break;
        case Tag.luaScriptError:
          if( luaScriptError == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += luaScriptError.Size;
          break;
        case Tag.luaScriptsState:
          if( luaScriptsState == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += luaScriptsState.Size;
          break;
        case Tag.luaScriptStart:
          if( luaScriptStart == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += luaScriptStart.Size;
          break;
        case Tag.luaScriptStop:
          if( luaScriptStop == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += luaScriptStop.Size;
          break;
        case Tag.setSpeed:
          if( setSpeed == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += setSpeed.Size;
          break;
        case Tag.changeLane:
          if( changeLane == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += changeLane.Size;
          break;
        case Tag.steering:
          if( steering == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += steering.Size;
          break;
        case Tag.brake:
          if( brake == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += brake.Size;
          break;
        case Tag.lineUpSpeed:
          if( lineUpSpeed == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += lineUpSpeed.Size;
          break;
        case Tag.drivingState:
          if( drivingState == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += drivingState.Size;
          break;
        case Tag.brakeAutoReleased:
          if( brakeAutoReleased == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += brakeAutoReleased.Size;
          break;
        case Tag.sdkMessage:
          if( sdkMessage == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += sdkMessage.Size;
          break;
        case Tag.worldMessage:
          if( worldMessage == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += worldMessage.Size;
          break;
        case Tag.raiseDirectedTaskEvent:
          if( raiseDirectedTaskEvent == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += raiseDirectedTaskEvent.Size;
          break;
        case Tag.onDirectedTaskActivated:
          if( onDirectedTaskActivated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onDirectedTaskActivated.Size;
          break;
        case Tag.onDirectedTaskDeactivated:
          if( onDirectedTaskDeactivated == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onDirectedTaskDeactivated.Size;
          break;
        case Tag.onDirectedTaskGameEventsComplete:
          if( onDirectedTaskGameEventsComplete == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += onDirectedTaskGameEventsComplete.Size;
          break;
        case Tag.completedCalibrationPhase:
          if( completedCalibrationPhase == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += completedCalibrationPhase.Size;
          break;
        case Tag.startGame:
          if( startGame == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += startGame.Size;
          break;
        case Tag.promptUserStartGame:
          if( promptUserStartGame == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += promptUserStartGame.Size;
          break;
        case Tag.userRespondedOk:
          if( userRespondedOk == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += userRespondedOk.Size;
          break;
        case Tag.vehicleSoftwareMismatch:
          if( vehicleSoftwareMismatch == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleSoftwareMismatch.Size;
          break;
        case Tag.vehicleDelocalized:
          if( vehicleDelocalized == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDelocalized.Size;
          break;
        case Tag.vehicleRelocalized:
          if( vehicleRelocalized == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleRelocalized.Size;
          break;
        case Tag.vehicleBatteryLow:
          if( vehicleBatteryLow == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleBatteryLow.Size;
          break;
        case Tag.vehicleBatteryOk:
          if( vehicleBatteryOk == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleBatteryOk.Size;
          break;
        case Tag.vehicleDisconnected:
          if( vehicleDisconnected == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehicleDisconnected.Size;
          break;
        case Tag.userDisconnected:
          if( userDisconnected == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += userDisconnected.Size;
          break;
        case Tag.userRequestDisconnect:
          if( userRequestDisconnect == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += userRequestDisconnect.Size;
          break;
        case Tag.requestGamePause:
          if( requestGamePause == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestGamePause.Size;
          break;
        case Tag.requestGameContinue:
          if( requestGameContinue == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestGameContinue.Size;
          break;
        case Tag.gameContinued:
          if( gameContinued == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += gameContinued.Size;
          break;
        case Tag.vehiclesCompletedLinedUp:
          if( vehiclesCompletedLinedUp == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += vehiclesCompletedLinedUp.Size;
          break;
        case Tag.navigateToGameCountdown:
          if( navigateToGameCountdown == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += navigateToGameCountdown.Size;
          break;
        case Tag.requestTimeTrialCountdown:
          if( requestTimeTrialCountdown == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestTimeTrialCountdown.Size;
          break;
        case Tag.requestAvailableMemory:
          if( requestAvailableMemory == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += requestAvailableMemory.Size;
          break;
        case Tag.timeTrialIntermission:
          if( timeTrialIntermission == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeTrialIntermission.Size;
          break;
        case Tag.timeTrialRoundBegin:
          if( timeTrialRoundBegin == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += timeTrialRoundBegin.Size;
          break;
        case Tag.takeoverSlowMoDone:
          if( takeoverSlowMoDone == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += takeoverSlowMoDone.Size;
          break;
        case Tag.zoneFxHit:
          if( zoneFxHit == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          size += zoneFxHit.Size;
          break;
        case Tag.zoneFxDiscovered:
          if( zoneFxDiscovered == null ) {
            throw new System.InvalidOperationException("Messages may not have null members.");
          }
          // zoneFxDiscovered counts 1 plus ZoneFxDiscovered.Size, in the last case that has a
          // payload.
          size += zoneFxDiscovered.Size;
          break;
        // INVALID and the unnamed tags end here and keep size at 1, which matches the single byte
        // Pack writes for them. Any state left over from an unknown tag in Unpack is not counted.
        default:
          break;
        }
        return size;
      }
    }
    
    /// <summary>
    /// Two null references compare equal. A null left side is handled here because calling a.Equals
    /// on it would throw.
    /// </summary>
    public static bool operator ==(BsMessageContents a, BsMessageContents b) {
      // Checked with ReferenceEquals because writing a == null here would call this same operator
      // again.
      if( object.ReferenceEquals(a, null) ) {
        return object.ReferenceEquals(b, null);
      }
      // With a non-null left side, the static type of b selects the typed Equals overload, which
      // returns false for a null b.
      return a.Equals(b);
    }
    
    /// <summary>
    /// Defined in terms of == so the two operators cannot disagree.
    /// </summary>
    public static bool operator !=(BsMessageContents a, BsMessageContents b) {
      return !(a == b);
    }
    
    /// <summary>
    /// Any object that is not a BsMessageContents becomes null after the cast, which the typed
    /// overload treats as not equal.
    /// </summary>
    public override bool Equals(object obj) {
      // For example, a string, a boxed number or null all give false.
      return Equals(obj as BsMessageContents);
    }
    
    /// <summary>
    /// Equal only when both the tag and the stored state match. Comparing the state is delegated to
    /// that member type's own Equals.
    /// </summary>
    public bool Equals(BsMessageContents other) {
      // Returns false for null, but an identical reference is not short-circuited; the instance
      // still compares its own fields and so equals itself.
      if( object.ReferenceEquals(other, null) ) {
        return false;
      }
      // The tag is compared first, so unions holding different members short-circuit before the
      // state is compared.
      return _tag == other._tag && object.Equals(_state, other._state);
    }
    
    /// <summary>
    /// Combines the tag and state hashes in the same way Equals compares them, so equal unions hash
    /// alike. For example, with tag 9 the first step gives 17*23+9 = 400, and the result is then
    /// 400*23 plus the state's hash, with int overflow wrapping silently.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _tag.GetHashCode();
      // Relies on the state's own GetHashCode agreeing with that type's Equals, so that equal
      // unions produce equal hashes.
      hash = hash * 23 + _state.GetHashCode();
      return hash;
    }
  } // end class BsMessageContents
}
