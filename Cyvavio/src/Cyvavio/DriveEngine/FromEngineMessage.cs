/*
 * Holds one message from the engine as a tagged union: every property pairs one payload type with
 * one Tag value, and all of them read and write the same two fields, _tag and _state, so a message
 * holds at most one member at a time. A setter stores its member's tag and payload together and
 * replaces whatever was held before, while assigning null stores INVALID as the tag instead. A
 * getter compares _tag with its own tag, throws InvalidOperationException naming the stored tag on
 * a mismatch, and otherwise casts _state back to its payload type. Callers must therefore read
 * only the member that was last set.
 */
using System;
using CLAD;

namespace Cyvavio.DriveEngine {
  namespace ExternalInterface {
    // MESSAGE TYPES ////////////////////////////////////////////////

    public partial class FromEngineMessage {

      /// <summary>
      /// Each member below follows the same pattern as this one. Setting gamePaused overwrites both
      /// shared fields, so any member stored earlier, whatever its kind, can no longer be read.
      /// </summary>
      public GamePaused gamePaused {
        get {
          // The tag is tested before the cast so that a wrong read fails with a message naming the
          // stored member. For example, after rumble was set, this throws saying a value of type
          // rumble is stored, rather than failing inside the cast.
          if (_tag != Tag.gamePaused)
            throw new InvalidOperationException (string.Format("Cannot access union member \"gamePaused\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Reached only when _tag equals gamePaused. A value stored through this setter is
          // non-null here, because assigning null leaves the tag at INVALID and so never reaches
          // this line.
          return (GamePaused)_state;
        }
        set {
          // Null does not mark gamePaused as present. It stores INVALID, after which every getter
          // in the class throws and reports the stored tag's ToString text, here INVALID.
          _tag = (value == null ? Tag.INVALID : Tag.gamePaused);
          // Each setter here writes the tag and then the payload, so the two change together.
          // Assigning null also drops the previous payload, not only its tag.
          _state = value;
        }
      }

      /// <summary>
      /// Setting gameResumed after gamePaused switches _tag from gamePaused to gameResumed and
      /// replaces _state, so a later read of gamePaused throws even though nothing cleared it
      /// explicitly.
      /// </summary>
      public GameResumed gameResumed {
        get {
          // The guard compares tags only. Whether _state holds the right payload rests on it
          // having been written by the matching setter.
          if (_tag != Tag.gameResumed)
            throw new InvalidOperationException (string.Format("Cannot access union member \"gameResumed\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (GameResumed)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.gameResumed);
          _state = value;
        }
      }

      /// <summary>
      /// Reading gameExited succeeds only while _tag equals gameExited. Otherwise the exception
      /// text reports whichever tag the message last held.
      /// </summary>
      public GameExited gameExited {
        get {
          if (_tag != Tag.gameExited)
            throw new InvalidOperationException (string.Format("Cannot access union member \"gameExited\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (GameExited)_state;
        }
        set {
          // A non-null value sets the tag to gameExited. Null sets INVALID, so a reader cannot
          // tell a null assignment here from a null assignment to any other member.
          _tag = (value == null ? Tag.INVALID : Tag.gameExited);
          _state = value;
        }
      }

      /// <summary>
      /// The exception text combines the literal member name promptUserStartGameTriggered with the
      /// stored tag's ToString result, so the message states both what was asked for and what is
      /// held.
      /// </summary>
      public PromptUserStartGameTriggered promptUserStartGameTriggered {
        get {
          if (_tag != Tag.promptUserStartGameTriggered)
            throw new InvalidOperationException (string.Format("Cannot access union member \"promptUserStartGameTriggered\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (PromptUserStartGameTriggered)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.promptUserStartGameTriggered);
          _state = value;
        }
      }

      /// <summary>
      /// Each of the score-update members has its own tag, so one message carries only one of them.
      /// Setting battleScoreUpdated and then raceScoreUpdated leaves only the race payload
      /// readable.
      /// </summary>
      public BattleScoreUpdated battleScoreUpdated {
        get {
          if (_tag != Tag.battleScoreUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"battleScoreUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // A matching tag means the cast applies to what the battleScoreUpdated setter stored.
          // The getter does not validate the payload's contents.
          return (BattleScoreUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.battleScoreUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// Like battleScoreUpdated, but with its own tag. Reading battleScoreUpdated after this
      /// setter ran throws with the text raceScoreUpdated as the stored type.
      /// </summary>
      public RaceScoreUpdated raceScoreUpdated {
        get {
          if (_tag != Tag.raceScoreUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"raceScoreUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RaceScoreUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.raceScoreUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// Same guard and cast for tagScoreUpdated. Assigning it null erases any score payload stored
      /// earlier, because _state is overwritten with null.
      /// </summary>
      public TagScoreUpdated tagScoreUpdated {
        get {
          if (_tag != Tag.tagScoreUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"tagScoreUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (TagScoreUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.tagScoreUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// timeTrialScoreUpdated is the last score member. Its getter throws unless the most recent
      /// successful assignment to the union was this property with a non-null value.
      /// </summary>
      public TimeTrialScoreUpdated timeTrialScoreUpdated {
        get {
          if (_tag != Tag.timeTrialScoreUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"timeTrialScoreUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (TimeTrialScoreUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.timeTrialScoreUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// rankUpdated is guarded the same way. Reading it after rankUpdated was set to null throws,
      /// because the tag is then INVALID.
      /// </summary>
      public RankUpdated rankUpdated {
        get {
          if (_tag != Tag.rankUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"rankUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RankUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.rankUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// goalCompleted replaces any previously held member on set. Nothing accumulates, so two
      /// completed goals need two separate messages.
      /// </summary>
      public GoalCompleted goalCompleted {
        get {
          if (_tag != Tag.goalCompleted)
            throw new InvalidOperationException (string.Format("Cannot access union member \"goalCompleted\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (GoalCompleted)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.goalCompleted);
          _state = value;
        }
      }

      /// <summary>
      /// The property name, cutsceneEventStart, differs from its payload type, CutsceneEventBegin.
      /// The tag and the exception text use the property name, and the cast uses the type.
      /// </summary>
      public CutsceneEventBegin cutsceneEventStart {
        get {
          if (_tag != Tag.cutsceneEventStart)
            throw new InvalidOperationException (string.Format("Cannot access union member \"cutsceneEventStart\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Cast to CutsceneEventBegin, matching the property's declared type, not a type named
          // after the tag.
          return (CutsceneEventBegin)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.cutsceneEventStart);
          _state = value;
        }
      }

      /// <summary>
      /// cutsceneEventEnd has its own tag, separate from cutsceneEventStart, so a message cannot
      /// hold both the start and the end of a cutscene at once.
      /// </summary>
      public CutsceneEventEnd cutsceneEventEnd {
        get {
          if (_tag != Tag.cutsceneEventEnd)
            throw new InvalidOperationException (string.Format("Cannot access union member \"cutsceneEventEnd\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (CutsceneEventEnd)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.cutsceneEventEnd);
          _state = value;
        }
      }

      /// <summary>
      /// crashCoursePhaseSuccess follows the standard pattern. A mismatch throws before the cast is
      /// attempted.
      /// </summary>
      public CrashCoursePhaseSuccess crashCoursePhaseSuccess {
        get {
          if (_tag != Tag.crashCoursePhaseSuccess)
            throw new InvalidOperationException (string.Format("Cannot access union member \"crashCoursePhaseSuccess\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (CrashCoursePhaseSuccess)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.crashCoursePhaseSuccess);
          _state = value;
        }
      }

      /// <summary>
      /// crashCourseReminder shares the payload type CLAD.Void with vehicleLineupComplete,
      /// proceedToGameCountdown, takeoverSlowMoDone and keyboardSubmit, so only the tag tells them
      /// apart.
      /// </summary>
      public CLAD.Void crashCourseReminder {
        get {
          // For CLAD.Void members the cast alone cannot detect a mix-up. This comparison is what
          // makes reading vehicleLineupComplete after setting crashCourseReminder throw.
          if (_tag != Tag.crashCourseReminder)
            throw new InvalidOperationException (string.Format("Cannot access union member \"crashCourseReminder\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Casting to CLAD.Void would succeed for any of the members of that type, so correctness
          // here depends entirely on the tag check above.
          return (CLAD.Void)_state;
        }
        set {
          // As with every other member, null yields INVALID, so a CLAD.Void member needs a
          // non-null value to register as present.
          _tag = (value == null ? Tag.INVALID : Tag.crashCourseReminder);
          _state = value;
        }
      }

      /// <summary>
      /// rumble is guarded the same way. After rumble is set, reading any of the other members
      /// throws with rumble as the stored type.
      /// </summary>
      public Rumble rumble {
        get {
          if (_tag != Tag.rumble)
            throw new InvalidOperationException (string.Format("Cannot access union member \"rumble\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (Rumble)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.rumble);
          _state = value;
        }
      }

      /// <summary>
      /// vehicleOnTrack uses the standard pattern. Setting it replaces any track or lineup member
      /// stored before.
      /// </summary>
      public VehicleOnTrack vehicleOnTrack {
        get {
          if (_tag != Tag.vehicleOnTrack)
            throw new InvalidOperationException (string.Format("Cannot access union member \"vehicleOnTrack\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (VehicleOnTrack)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.vehicleOnTrack);
          _state = value;
        }
      }

      /// <summary>
      /// trackDetectionComplete and trackDiscoveryError use separate tags, so a message reports one
      /// of them, never both.
      /// </summary>
      public TrackDetectionComplete trackDetectionComplete {
        get {
          if (_tag != Tag.trackDetectionComplete)
            throw new InvalidOperationException (string.Format("Cannot access union member \"trackDetectionComplete\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Reached only after the tag check passes, so the cast applies to a value assigned
          // through trackDetectionComplete.
          return (TrackDetectionComplete)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.trackDetectionComplete);
          _state = value;
        }
      }

      /// <summary>
      /// Reading trackDiscoveryError while trackDetectionComplete is stored throws
      /// InvalidOperationException naming trackDetectionComplete. It does not return null.
      /// </summary>
      public TrackDiscoveryError trackDiscoveryError {
        get {
          if (_tag != Tag.trackDiscoveryError)
            throw new InvalidOperationException (string.Format("Cannot access union member \"trackDiscoveryError\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (TrackDiscoveryError)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.trackDiscoveryError);
          _state = value;
        }
      }

      /// <summary>
      /// vehicleLineupComplete is another CLAD.Void member. It relies on its own tag to be
      /// distinguished from crashCourseReminder and the others of that type.
      /// </summary>
      public CLAD.Void vehicleLineupComplete {
        get {
          if (_tag != Tag.vehicleLineupComplete)
            throw new InvalidOperationException (string.Format("Cannot access union member \"vehicleLineupComplete\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // The cast to CLAD.Void matches what this setter stores. A value stored by a different
          // CLAD.Void member would pass this cast, so the guard above does the filtering.
          return (CLAD.Void)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.vehicleLineupComplete);
          _state = value;
        }
      }

      /// <summary>
      /// proceedToGameCountdown is a CLAD.Void member with the same null rule: assigning null
      /// stores INVALID instead of marking this member present.
      /// </summary>
      public CLAD.Void proceedToGameCountdown {
        get {
          if (_tag != Tag.proceedToGameCountdown)
            throw new InvalidOperationException (string.Format("Cannot access union member \"proceedToGameCountdown\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (CLAD.Void)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.proceedToGameCountdown);
          _state = value;
        }
      }

      /// <summary>
      /// gameCompleted is set and read like the others. Because the two fields are shared, setting
      /// it discards any score or rank payload the message held.
      /// </summary>
      public GameCompleted gameCompleted {
        get {
          if (_tag != Tag.gameCompleted)
            throw new InvalidOperationException (string.Format("Cannot access union member \"gameCompleted\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (GameCompleted)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.gameCompleted);
          _state = value;
        }
      }

      /// <summary>
      /// requestTimeTrialCountdown and timeTrialIntermission have separate tags, so one message
      /// holds either of them but never both.
      /// </summary>
      public RequestTimeTrialCountdown requestTimeTrialCountdown {
        get {
          if (_tag != Tag.requestTimeTrialCountdown)
            throw new InvalidOperationException (string.Format("Cannot access union member \"requestTimeTrialCountdown\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RequestTimeTrialCountdown)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.requestTimeTrialCountdown);
          _state = value;
        }
      }

      /// <summary>
      /// timeTrialIntermission's getter throws unless this setter was the last to write the union
      /// with a non-null value.
      /// </summary>
      public TimeTrialIntermission timeTrialIntermission {
        get {
          if (_tag != Tag.timeTrialIntermission)
            throw new InvalidOperationException (string.Format("Cannot access union member \"timeTrialIntermission\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (TimeTrialIntermission)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.timeTrialIntermission);
          _state = value;
        }
      }

      /// <summary>
      /// The property name, updateGameScenarioListCallback, differs from its payload type,
      /// ScenarioList. The exception text reports the property name, and the cast uses
      /// ScenarioList.
      /// </summary>
      public ScenarioList updateGameScenarioListCallback {
        get {
          if (_tag != Tag.updateGameScenarioListCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"updateGameScenarioListCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Cast to ScenarioList. Only values assigned through this property's setter arrive here
          // with a matching tag.
          return (ScenarioList)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.updateGameScenarioListCallback);
          _state = value;
        }
      }

      /// <summary>
      /// updateGamePlaybackListCallback pairs the tag of that name with the payload type
      /// PlaybackList, in the same way as the scenario-list member above.
      /// </summary>
      public PlaybackList updateGamePlaybackListCallback {
        get {
          if (_tag != Tag.updateGamePlaybackListCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"updateGamePlaybackListCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (PlaybackList)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.updateGamePlaybackListCallback);
          _state = value;
        }
      }

      /// <summary>
      /// preGameStateUpdated follows the standard guard, cast and set pattern.
      /// </summary>
      public PreGameStateUpdated preGameStateUpdated {
        get {
          if (_tag != Tag.preGameStateUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"preGameStateUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (PreGameStateUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.preGameStateUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// timeLeftUpdated: each assignment replaces the stored payload, so only the last value set
      /// is readable.
      /// </summary>
      public TimeLeftUpdated timeLeftUpdated {
        get {
          if (_tag != Tag.timeLeftUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"timeLeftUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (TimeLeftUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.timeLeftUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// playerTakeover and takeoverSlowMoDone use separate tags, and setting one discards the
      /// other.
      /// </summary>
      public PlayerTakeover playerTakeover {
        get {
          if (_tag != Tag.playerTakeover)
            throw new InvalidOperationException (string.Format("Cannot access union member \"playerTakeover\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (PlayerTakeover)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.playerTakeover);
          _state = value;
        }
      }

      /// <summary>
      /// takeoverSlowMoDone is a CLAD.Void member, told apart from keyboardSubmit and the other
      /// CLAD.Void members only through _tag.
      /// </summary>
      public CLAD.Void takeoverSlowMoDone {
        get {
          if (_tag != Tag.takeoverSlowMoDone)
            throw new InvalidOperationException (string.Format("Cannot access union member \"takeoverSlowMoDone\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Same CLAD.Void cast as the other members of that type. The preceding tag comparison is
          // what rejects a value stored under a different CLAD.Void member.
          return (CLAD.Void)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.takeoverSlowMoDone);
          _state = value;
        }
      }

      /// <summary>
      /// The three rageMode members each have their own tag. Setting rageModeMeterUpdated after
      /// rageModeKillCountUpdated leaves only the meter payload readable.
      /// </summary>
      public RageModeMeterUpdated rageModeMeterUpdated {
        get {
          if (_tag != Tag.rageModeMeterUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"rageModeMeterUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RageModeMeterUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.rageModeMeterUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// rageModeItemControlUpdated uses the shared guard. A mismatch reports the stored tag, for
      /// example rageModeMeterUpdated.
      /// </summary>
      public RageModeItemControlUpdated rageModeItemControlUpdated {
        get {
          if (_tag != Tag.rageModeItemControlUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"rageModeItemControlUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RageModeItemControlUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.rageModeItemControlUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// rageModeKillCountUpdated: setting it to null sets the tag to INVALID, so reading any
      /// rageMode member afterwards throws.
      /// </summary>
      public RageModeKillCountUpdated rageModeKillCountUpdated {
        get {
          if (_tag != Tag.rageModeKillCountUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"rageModeKillCountUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RageModeKillCountUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.rageModeKillCountUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// lobbySyncAllPlayersReady and lobbySyncCurrentPlayers have distinct tags, so one message
      /// carries only one of the two lobby payloads.
      /// </summary>
      public LobbySyncAllPlayersReady lobbySyncAllPlayersReady {
        get {
          if (_tag != Tag.lobbySyncAllPlayersReady)
            throw new InvalidOperationException (string.Format("Cannot access union member \"lobbySyncAllPlayersReady\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (LobbySyncAllPlayersReady)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.lobbySyncAllPlayersReady);
          _state = value;
        }
      }

      /// <summary>
      /// lobbySyncCurrentPlayers follows the same pattern. Its getter throws while
      /// lobbySyncAllPlayersReady is the stored member.
      /// </summary>
      public LobbySyncCurrentPlayers lobbySyncCurrentPlayers {
        get {
          if (_tag != Tag.lobbySyncCurrentPlayers)
            throw new InvalidOperationException (string.Format("Cannot access union member \"lobbySyncCurrentPlayers\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (LobbySyncCurrentPlayers)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.lobbySyncCurrentPlayers);
          _state = value;
        }
      }

      /// <summary>
      /// underPowerZoneEffect is guarded and set like every other member. Setting it discards any
      /// previously stored member.
      /// </summary>
      public UnderPowerZoneEffect underPowerZoneEffect {
        get {
          if (_tag != Tag.underPowerZoneEffect)
            throw new InvalidOperationException (string.Format("Cannot access union member \"underPowerZoneEffect\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (UnderPowerZoneEffect)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.underPowerZoneEffect);
          _state = value;
        }
      }

      /// <summary>
      /// setUIThrottle: the exception message embeds the literal setUIThrottle and the stored tag's
      /// text.
      /// </summary>
      public SetUIThrottle setUIThrottle {
        get {
          if (_tag != Tag.setUIThrottle)
            throw new InvalidOperationException (string.Format("Cannot access union member \"setUIThrottle\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (SetUIThrottle)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.setUIThrottle);
          _state = value;
        }
      }

      /// <summary>
      /// speedCurveGenerated follows the standard pattern. A successful read returns what its
      /// setter stored under this tag.
      /// </summary>
      public SpeedCurveGenerated speedCurveGenerated {
        get {
          if (_tag != Tag.speedCurveGenerated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"speedCurveGenerated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (SpeedCurveGenerated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.speedCurveGenerated);
          _state = value;
        }
      }

      /// <summary>
      /// keyboardTextUpdated and keyboardSubmit have separate tags. Setting keyboardSubmit after
      /// keyboardTextUpdated replaces the text payload in _state, so it can no longer be read.
      /// </summary>
      public KeyboardTextUpdated keyboardTextUpdated {
        get {
          if (_tag != Tag.keyboardTextUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"keyboardTextUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (KeyboardTextUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.keyboardTextUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// keyboardSubmit is a CLAD.Void member, so its presence is signalled solely by _tag equal to
      /// keyboardSubmit.
      /// </summary>
      public CLAD.Void keyboardSubmit {
        get {
          if (_tag != Tag.keyboardSubmit)
            throw new InvalidOperationException (string.Format("Cannot access union member \"keyboardSubmit\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Another CLAD.Void cast. It depends on the tag check above, because any CLAD.Void
          // payload would pass the cast.
          return (CLAD.Void)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.keyboardSubmit);
          _state = value;
        }
      }

      /// <summary>
      /// questNoticesUpdated and questRulesUpdated are separate members, and setting either
      /// replaces the other.
      /// </summary>
      public QuestNoticesUpdated questNoticesUpdated {
        get {
          if (_tag != Tag.questNoticesUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"questNoticesUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (QuestNoticesUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.questNoticesUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// questRulesUpdated's getter throws with questNoticesUpdated as the stored type if that
      /// member was set last.
      /// </summary>
      public QuestRulesUpdated questRulesUpdated {
        get {
          if (_tag != Tag.questRulesUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"questRulesUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (QuestRulesUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.questRulesUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// assetsUpdated and downloadProgress each have their own tag. Reading one while the other is
      /// stored throws.
      /// </summary>
      public AssetsUpdated assetsUpdated {
        get {
          if (_tag != Tag.assetsUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"assetsUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (AssetsUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.assetsUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// downloadProgress: every assignment overwrites _state, so the message holds only the most
      /// recent progress payload.
      /// </summary>
      public DownloadProgress downloadProgress {
        get {
          if (_tag != Tag.downloadProgress)
            throw new InvalidOperationException (string.Format("Cannot access union member \"downloadProgress\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (DownloadProgress)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.downloadProgress);
          _state = value;
        }
      }

      /// <summary>
      /// ramsProjectCount and ramsProjectStatus use separate tags, so one message carries either
      /// the count or the status.
      /// </summary>
      public RamsProjectCount ramsProjectCount {
        get {
          if (_tag != Tag.ramsProjectCount)
            throw new InvalidOperationException (string.Format("Cannot access union member \"ramsProjectCount\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RamsProjectCount)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.ramsProjectCount);
          _state = value;
        }
      }

      /// <summary>
      /// ramsProjectStatus follows the standard guard, and assigning null to it leaves the tag at
      /// INVALID.
      /// </summary>
      public RamsProjectStatus ramsProjectStatus {
        get {
          if (_tag != Tag.ramsProjectStatus)
            throw new InvalidOperationException (string.Format("Cannot access union member \"ramsProjectStatus\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (RamsProjectStatus)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.ramsProjectStatus);
          _state = value;
        }
      }

      /// <summary>
      /// sendAppMemoryUsage is guarded like the rest. A successful read follows only after this
      /// setter has stored a non-null value.
      /// </summary>
      public SendAppMemoryUsage sendAppMemoryUsage {
        get {
          if (_tag != Tag.sendAppMemoryUsage)
            throw new InvalidOperationException (string.Format("Cannot access union member \"sendAppMemoryUsage\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (SendAppMemoryUsage)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.sendAppMemoryUsage);
          _state = value;
        }
      }

      /// <summary>
      /// missionsListUpdated: reading it on a message whose last assignment was null throws,
      /// reporting INVALID as the stored type.
      /// </summary>
      public MissionsListUpdated missionsListUpdated {
        get {
          if (_tag != Tag.missionsListUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"missionsListUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (MissionsListUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.missionsListUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// profileUpdatedCallback pairs a tag of that name with the ProfileUpdatedCallback payload
      /// type. The cast below uses the type name.
      /// </summary>
      public ProfileUpdatedCallback profileUpdatedCallback {
        get {
          if (_tag != Tag.profileUpdatedCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"profileUpdatedCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (ProfileUpdatedCallback)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.profileUpdatedCallback);
          _state = value;
        }
      }

      /// <summary>
      /// avatarPaperDollUpdated follows the standard pattern. Setting it discards any profile
      /// payload stored before.
      /// </summary>
      public AvatarPaperDollUpdated avatarPaperDollUpdated {
        get {
          if (_tag != Tag.avatarPaperDollUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"avatarPaperDollUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (AvatarPaperDollUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.avatarPaperDollUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// itemsInventoryUpdated and upgradesInventoryUpdated are distinct members. A message that
      /// must report both needs two instances.
      /// </summary>
      public ItemsInventoryUpdated itemsInventoryUpdated {
        get {
          if (_tag != Tag.itemsInventoryUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"itemsInventoryUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (ItemsInventoryUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.itemsInventoryUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// upgradesInventoryUpdated throws on read while itemsInventoryUpdated is the stored member,
      /// naming that tag in the message.
      /// </summary>
      public UpgradesInventoryUpdated upgradesInventoryUpdated {
        get {
          if (_tag != Tag.upgradesInventoryUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"upgradesInventoryUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (UpgradesInventoryUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.upgradesInventoryUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// The three vehicle update members each have their own tag. Setting vehicleDataUpdated after
      /// vehicleItemsUpdated leaves only the data payload readable.
      /// </summary>
      public VehicleItemsUpdated vehicleItemsUpdated {
        get {
          if (_tag != Tag.vehicleItemsUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"vehicleItemsUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (VehicleItemsUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.vehicleItemsUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// vehicleUpgradesUpdated uses the shared guard, so the stored tag must be exactly
      /// vehicleUpgradesUpdated for the cast to run.
      /// </summary>
      public VehicleUpgradesUpdated vehicleUpgradesUpdated {
        get {
          if (_tag != Tag.vehicleUpgradesUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"vehicleUpgradesUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (VehicleUpgradesUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.vehicleUpgradesUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// vehicleDataUpdated: assigning null sets the tag to INVALID and drops whichever vehicle
      /// payload was held.
      /// </summary>
      public VehicleDataUpdated vehicleDataUpdated {
        get {
          if (_tag != Tag.vehicleDataUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"vehicleDataUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (VehicleDataUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.vehicleDataUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// commanderRewardsUpdatedCallback shares the shared fields with localPlayerCommanderStars,
      /// so setting either one replaces the other.
      /// </summary>
      public CommanderRewardsUpdatedCallback commanderRewardsUpdatedCallback {
        get {
          if (_tag != Tag.commanderRewardsUpdatedCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"commanderRewardsUpdatedCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (CommanderRewardsUpdatedCallback)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.commanderRewardsUpdatedCallback);
          _state = value;
        }
      }

      /// <summary>
      /// localPlayerCommanderStars follows the standard guard, cast and set steps.
      /// </summary>
      public LocalPlayerCommanderStars localPlayerCommanderStars {
        get {
          if (_tag != Tag.localPlayerCommanderStars)
            throw new InvalidOperationException (string.Format("Cannot access union member \"localPlayerCommanderStars\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (LocalPlayerCommanderStars)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.localPlayerCommanderStars);
          _state = value;
        }
      }

      /// <summary>
      /// looseLootUpdatedCallback and lootOpenedContentsCallback use separate tags, and one message
      /// holds only one of them.
      /// </summary>
      public LooseLootUpdatedCallback looseLootUpdatedCallback {
        get {
          if (_tag != Tag.looseLootUpdatedCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"looseLootUpdatedCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (LooseLootUpdatedCallback)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.looseLootUpdatedCallback);
          _state = value;
        }
      }

      /// <summary>
      /// lootOpenedContentsCallback's getter throws with looseLootUpdatedCallback as the stored
      /// type if that member was assigned last.
      /// </summary>
      public LootOpenedContentsCallback lootOpenedContentsCallback {
        get {
          if (_tag != Tag.lootOpenedContentsCallback)
            throw new InvalidOperationException (string.Format("Cannot access union member \"lootOpenedContentsCallback\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (LootOpenedContentsCallback)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.lootOpenedContentsCallback);
          _state = value;
        }
      }

      /// <summary>
      /// newItemsUpdated and newUpgradesUpdated each have their own tag, so setting one makes the
      /// other unreadable.
      /// </summary>
      public NewItemsUpdated newItemsUpdated {
        get {
          if (_tag != Tag.newItemsUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"newItemsUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (NewItemsUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.newItemsUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// newUpgradesUpdated uses the same check and cast. A mismatched read never returns a
      /// partially matching payload.
      /// </summary>
      public NewUpgradesUpdated newUpgradesUpdated {
        get {
          if (_tag != Tag.newUpgradesUpdated)
            throw new InvalidOperationException (string.Format("Cannot access union member \"newUpgradesUpdated\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          return (NewUpgradesUpdated)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.newUpgradesUpdated);
          _state = value;
        }
      }

      /// <summary>
      /// playerStats ends the member list and obeys the same rules: its tag must match to read, and
      /// null stores INVALID.
      /// </summary>
      public PlayerStats playerStats {
        get {
          // After playerStats was set, this check passes and every other member's getter throws,
          // reporting playerStats.
          if (_tag != Tag.playerStats)
            throw new InvalidOperationException (string.Format("Cannot access union member \"playerStats\" when a value of type {0} is stored.",
                                                              _tag.ToString ()));
          // Cast to PlayerStats. The guard above ensures _state was stored under this member's
          // tag.
          return (PlayerStats)_state;
        }
        set {
          _tag = (value == null ? Tag.INVALID : Tag.playerStats);
          // Overwrites any payload stored before, so after this line the message holds only the
          // statistics value, or null with INVALID.
          _state = value;
        }
      }
    }
  }
}
