/*
 * Connects the app to the drive engine for game lobbies and in-game play. Outgoing methods each
 * build one ToEngineMessage, or a BaseStation message wrapped in one, and pass it to
 * ExternalInterfaceMessageDispatcher. Initialize subscribes the private handlers to engine message
 * tags. Lobby snapshots from the engine are merged into GameLobbyData records kept per gameId, and
 * a record that passes the acceptance check in _GameLobbyUpdate becomes CurrentLobbyData; the same
 * path creates, re-keys and removes the Gamepad objects held in AllGamepads. In-game handlers find
 * a pad by the message's player id, or loop over all pads when the id equals SEND_TO_ALL, and
 * forward the message. Some handlers also raise public events for UI code.
 */
namespace Cyvavio {
  public class GameService : IService {

    #region Properties
    /// <summary>
    /// The pad created for the player whose id equalled PlayerService.MyPlayerId when
    /// AddGamepadForPlayer ran. It is null until then and again after RemoveAllGamepads.
    /// RemoveGamepadForPlayer leaves it set, so it can outlive its dictionary entry.
    /// </summary>
    public Cyvavio.DriveEngine.Gamepad LocalPlayerGamepad;

    /// <summary>
    /// Keyed by the player's GamePlayerId at the moment its pad was added. Pads are added with
    /// Dictionary.Add, which throws on a duplicate key, so each id can own at most one pad. For
    /// that reason _GameLobbyUpdate removes the old key before it adds a pad under a player's new
    /// id.
    /// </summary>
    public System.Collections.Generic.Dictionary<byte,Cyvavio.DriveEngine.Gamepad> AllGamepads = 
      new System.Collections.Generic.Dictionary<byte, Cyvavio.DriveEngine.Gamepad>();
    
    /// <summary>
    /// Holds every lobby the engine has reported, keyed by gameId. An entry is created on the first
    /// update for an id and kept until RemoveLobby or RemoveAllLobbies. Later updates for the same
    /// id therefore change the same GameLobbyData object, and any holder of that object sees the
    /// change.
    /// </summary>
    private System.Collections.Generic.Dictionary<ulong, GameLobbyData> GameLobbyDict;
    
    /// <summary>
    /// Assigned only in _GameLobbyUpdate and cleared only by the removal methods.
    /// SendSelectVehicleForSlot reads LocalPlayer from it directly, so a current lobby with a local
    /// player must exist before that call. The result and end-state handlers check it for null
    /// before use.
    /// </summary>
    public GameLobbyData CurrentLobbyData { get; private set; }
    
    /// <summary>
    /// Read-only view of LocalPlayerGamepad. HandlePlayerTakeover uses it to send takeovers only to
    /// the local pad.
    /// </summary>
    public Cyvavio.DriveEngine.Gamepad LocalGamepad {
      get{ return LocalPlayerGamepad; }
      private set{}
    }

    /// <summary>
    /// Returns the AllGamepads instance itself, not a copy, so a caller holding this reference sees
    /// every later addition and removal.
    /// </summary>
    public System.Collections.Generic.Dictionary<byte,Cyvavio.DriveEngine.Gamepad> Gamepads {
      get{ return AllGamepads; }
      private set{}
    }
    
    /// <summary>
    /// A mission waiting for the next lobby that is accepted as current. _GameLobbyUpdate copies it
    /// into CurrentMission only when that lobby has none yet. It clears this field in both cases,
    /// so a queued mission is used at most once.
    /// </summary>
    public MissionData NextLobbyMission;
    
    /// <summary>
    /// Raised at the end of each accepted lobby update, after slot records, vehicle states and
    /// gamepads have been adjusted. ClearLobbyDataUpdatedEventCallbacks removes every subscriber at
    /// once.
    /// </summary>
    public event System.Action OnGameLobbyDataUpdated;
    
    /// <summary>
    /// Raised for every gameServiceEvent, including events whose gameId is not the current lobby's,
    /// so subscribers must compare the ulong id themselves.
    /// </summary>
    public event System.Action<ulong, Cyvavio.DriveEngine.GameService.GameServiceEventType> OnGameLobbyEventReceived;
    
    /// <summary>
    /// Signature for OnVehicleSelectedEvent. HandleVehicleSelectResponse fills the arguments from
    /// the fields of the engine's PlayerVehicleResponse, in the order shown here.
    /// </summary>
    public delegate void VehicleSelectResponse(byte slotId, byte gamePlayerId, ulong vehicleId, Cyvavio.DriveEngine.GameService.VehicleSelectCommand command, Cyvavio.DriveEngine.VehicleAssignmentState assignmentState, Cyvavio.DriveEngine.VehicleConnectionState connectionState, bool success);
    
    public event VehicleSelectResponse OnVehicleSelectedEvent;
    
    /// <summary>
    /// Raised from _GameLobbyUpdate whenever a snapshot carries the Failed state. This happens
    /// before slot changes are applied and before the acceptance check, so it also fires for an
    /// update that is then ignored.
    /// </summary>
    public event System.Action OnLobbyFailedEvent;
    
    public event System.Action<BaseStation.PreGameState> OnPreGameStateEvent;
    
    /// <summary>
    /// The arguments are, in order, the road piece ids, the gen1 track code, the has-errors flag
    /// and the track visualization string, all taken from trackDetectionComplete.
    /// </summary>
    public event System.Action<int[], BaseStation.Gen1TrackCode, bool, string> OnTrackDiscoveredEvent;
    
    public event System.Action<BaseStation.TrackDiscoveryErrorMessageType> OnTrackDiscoveryErrorEvent;
    
    /// <summary>
    /// Receives every BaseStation message except those tagged sdkMessage, which HandleBsMessage
    /// sends to OnSdkMessageRecieved instead.
    /// </summary>
    public event System.Action<BaseStation.BsMessageContents> OnBsMessageReceived;
    
    /// <summary>
    /// Receives only the inner messageContents of sdkMessage payloads, not the whole
    /// BsMessageContents.
    /// </summary>
    public event System.Action<BaseStation.SdkMessageContents> OnSdkMessageRecieved;
    
    /// <summary>
    /// An optional single receiver, called after OnGameLobbyDataUpdated with the updated
    /// GameLobbyData. It is a plain field, so assigning it replaces any earlier listener rather
    /// than adding to it.
    /// </summary>
    public LobbyListener LobbyListener;
    
    /// <summary>
    /// Shorthand for GamePadForPlayerId: a missing pad gives null and logs a warning.
    /// </summary>
    public Cyvavio.DriveEngine.Gamepad Gamepad(byte playerId) { return this.GamePadForPlayerId(playerId); }

    /// <summary>
    /// The player id the engine uses to address every pad at once. Handlers compare their byte
    /// playerId with this uint; the comparison can match because 250 fits in a byte.
    /// </summary>
    private static readonly uint SEND_TO_ALL = 250;

    /// <summary>
    /// Set from skipScanAvailable messages. It keeps the engine's latest answer on whether track
    /// scanning can be skipped.
    /// </summary>
    public bool PreviousTrackAvailable { get; private set; }

    /// <summary>
    /// Copied from the latest trackDetectionComplete before OnTrackDiscoveredEvent fires. It
    /// reflects the most recent detection even when that track had errors.
    /// </summary>
    public BaseStation.Gen1TrackCode PreviousGen1TrackCode { get; private set; }

    /// <summary>
    /// Stored together with PreviousGen1TrackCode from the same message, so the two always describe
    /// the same detection.
    /// </summary>
    public string PreviousTrackString { get; private set; }

    #endregion // Properties

    #region Constructor

    /// <summary>
    /// Subscribes to PlayerService loadout changes here rather than in Initialize, so
    /// ApplicationServices.PlayerService must already exist when this service is built. The
    /// dictionary is created here, so the lobby methods work before Initialize; AllGamepads is
    /// ready from its field initializer.
    /// </summary>
    public GameService() {
      GameLobbyDict = new System.Collections.Generic.Dictionary<ulong, GameLobbyData>();
      // Loadout changes can arrive at any time, so HandleOnVehicleLoadoutUpdated returns early
      // when no lobby is current.
      ApplicationServices.PlayerService.OnVehicleLoadoutUpdated += HandleOnVehicleLoadoutUpdated;
    }

    #endregion // Constructor
    #region Initialization

    /// <summary>
    /// Registers one handler per engine message tag, with this instance as the owner. No handler
    /// below runs until this has registered it. Names do not always line up: cutsceneEventStart and
    /// cutsceneEventEnd go to the tutorial phase handlers, and requestTimeTrialCountdown goes to
    /// HandleCountdownRequested.
    /// </summary>
    public void Initialize() {
      // Subscribe to External Interface messages of interest

      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.bsMessage, this,
        this.HandleBsMessage);
      // gameLobbyUpdate drives lobby, slot and gamepad state. Every player-addressed handler below
      // depends on the pads this update creates.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameLobbyUpdate, this,
        this.HandleGameLobbyUpdate);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameServiceEvent, this,
        this.HandleGameServiceEvent);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.vehicleSelectResponse, this,
        this.HandleVehicleSelectResponse);
      // The skip-scan, pre-game and track tags that follow feed track setup: the handlers store
      // the track properties above and raise the track and pre-game events.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.skipScanAvailable, this,
        this.HandleSkipScanAvailable);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.preGameStateUpdated, this,
        this.HandlePreGameStateUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.vehicleOnTrack, this,
        this.HandleVehicleOnTrack);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.trackDetectionComplete, this,
        this.HandleTrackDetectionComplete);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.trackDiscoveryError, this,
        this.HandleTrackDiscoveryError);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.proceedToGameCountdown, this,
        this.HandleProceedToGameCountdown); 
      // From here on most tags carry per-player in-game state. Their handlers send each message to
      // the Gamepad for its playerId, or to every pad.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.energyUpdated, this, 
        this.HandleEnergyUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.energySlicesValuesUpdate, this, 
        this.HandleEnergySlicesValuesUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.vehicleDisabled, this, 
        this.HandleVehicleDisabled);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.itemListUpdated, this,
        this.HandleItemListUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.itemUpdated, this,
        this.HandleItemUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.switchItemBay, this,
        this.HandleSwitchItemBay);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.bayUpdated, this,
        this.HandleBayUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gamepadUpdated, this,
        this.HandleGamepadUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.throttleEnabled, this,
        this.HandleThrottleEnabled);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.throttleUpdated, this,
        this.HandleThrottleUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.setUIThrottle, this,
        this.HandleSetUIThrottle);
      // The end-state handler also updates CurrentLobbyData and a stored counter, not just the
      // pads.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameEndStateUpdated, this,
        this.HandleGameEndStateUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.vehicleDelocalized, this,
        this.HandleVehicleDelocalized);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.vehicleBatteryLow, this,
        this.HandleVehicleBatteryLow);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gamePaused, this,
        this.HandleGamePaused);
      // Pause, resume and exit messages can target one player or all of them through SEND_TO_ALL.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameResumed,  this,
        this.HandleGameResumed);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameExited, this,
        this.HandleGameExited);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.promptUserStartGameTriggered, this,
        this.HandlePromptUserStartGameTriggered);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.rageModeMeterUpdated, this,
        this.HandleRageModeMeterUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.rageModeKillCountUpdated, this,
        this.HandleRageModeKillCountUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.rageModeItemControlUpdated, this,
        this.HandleRageModeItemControlUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.speedCurveGenerated, this,
        this.HandleSpeedCurveGenerated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.underPowerZoneEffect, this,
        this.HandleUnderPowerZoneEffect);
      // The four score tags also carry a team id and team score, which HandleTeamScoreUpdated fans
      // out to teammates after the per-player update.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.battleScoreUpdated, this,
        this.HandleBattleScoreUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.raceScoreUpdated, this,
        this.HandleRaceScoreUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.tagScoreUpdated, this,
        this.HandleTagScoreUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.timeTrialScoreUpdated, this,
        this.HandleTimeTrialScoreUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.rankUpdated, this,
        this.HandleRankUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.goalCompleted, this,
        this.HandleGoalCompleted);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.rumble, this,
        this.HandleRumble);
      // Cutscene tags are handled by the tutorial phase handlers, which broadcast the cutscene
      // event to every pad.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.cutsceneEventStart, this,
        this.HandleTutorialPhaseStart);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.cutsceneEventEnd, this,
        this.HandleTutorialPhaseEnd);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.crashCoursePhaseSuccess, this,
        this.HandleCrashCoursePhaseSuccess);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.crashCourseReminder, this,
        this.HandleCrashCourseReminder);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.gameCompleted, this,
        this.HandleGameCompleted);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.requestTimeTrialCountdown,  this,
        this.HandleCountdownRequested);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.timeTrialIntermission, this,
        this.HandleTimeTrialIntermission);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.timeLeftUpdated, this,
        this.HandleTimeLeftUpdated);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.playerTakeover, this,
        this.HandlePlayerTakeover);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.takeoverSlowMoDone, this,
        this.HandleTakeoverSlowMoDone);
      // These two tags carry the sync types that SendReadyForLobbySync sends. The first lists the
      // players ready so far; the second signals that all players are ready for a sync type.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.lobbySyncCurrentPlayers, this,
        this.HandleLobbySyncCurrentPlayers);
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.lobbySyncAllPlayersReady, this,
        this.HandleLobbySyncAllPlayersReady);
    }

    #endregion // Initialization

    #region Handlers
    /// <summary>
    /// Creates a pad for the player and stores it under the player's current GamePlayerId. If that
    /// id is the local player's, the pad also becomes LocalPlayerGamepad, replacing any earlier
    /// pad. Dictionary.Add throws if a pad already exists under the id, so callers remove the old
    /// entry first.
    /// </summary>
    private Cyvavio.DriveEngine.Gamepad AddGamepadForPlayer(GamePlayerData gamePlayer) {
      Cyvavio.DriveEngine.Gamepad newGp = new Cyvavio.DriveEngine.Gamepad(gamePlayer);
      
      if ( gamePlayer.GamePlayerId == ApplicationServices.PlayerService.MyPlayerId ) {
        this.LocalPlayerGamepad = newGp;
      }
      DAS.Debug("GameService", "AddGamepadForPlayer: " + gamePlayer.GamePlayerId);
      // Added after LocalPlayerGamepad is set. If Add throws on a duplicate id, the local
      // reference has already moved to the new pad, which is not in the dictionary.
      this.AllGamepads.Add(gamePlayer.GamePlayerId, newGp);
      return newGp;
    }
    
    /// <summary>
    /// Removes the pad stored under the player's current GamePlayerId. If none is stored there,
    /// Remove just returns false. _GameLobbyUpdate sets the record's id back to its old value
    /// before calling this when an id has changed.
    /// </summary>
    private void RemoveGamepadForPlayer(GamePlayerData gamePlayer) {
      DAS.Debug("GameService", "RemoveGamepadForPlayer: " + gamePlayer.GamePlayerId);
      this.AllGamepads.Remove(gamePlayer.GamePlayerId);
    }

    /// <summary>
    /// Adds pads in list order. Two players with the same GamePlayerId make the second Add throw,
    /// which stops the loop and leaves the earlier pads in place.
    /// </summary>
    private void CreateGamepads(System.Collections.Generic.List<GamePlayerData> players) {
      // i holds the count read once and n is the index, so the list must not change while the loop
      // runs.
      for (int i = players.Count, n = 0; n < i; n++) {
        GamePlayerData gamePlayer = players[n];
        AddGamepadForPlayer(gamePlayer);
      }
    }

    /// <summary>
    /// The reverse of CreateGamepads. Players without a pad are passed over, because
    /// Dictionary.Remove on an absent key does nothing.
    /// </summary>
    private void RemoveGamepads(System.Collections.Generic.List<GamePlayerData> players) {
      for (int i = players.Count, n = 0; n < i; n++) {
        GamePlayerData gamePlayer = players[n];
        RemoveGamepadForPlayer(gamePlayer);
      }
    }
    
    /// <summary>
    /// Drops every pad and the local-pad reference. _GameLobbyUpdate calls this the first time it
    /// sees a gameId, so a new lobby starts with no pads before any of its slots are added.
    /// </summary>
    public void RemoveAllGamepads() {
      DAS.Debug("GameService", "RemoveAllGamepads");
      this.AllGamepads.Clear();
      this.LocalPlayerGamepad = null;
    }
    
    public void ClearLobbyDataUpdatedEventCallbacks()
    {
      // Setting the event to null from inside the class removes every current subscriber in one
      // step. Later subscriptions still work.
      this.OnGameLobbyDataUpdated = null;
    }
    
    /// <summary>
    /// Removes one lobby record. If it is the current lobby, its vehicle references are released
    /// and CurrentLobbyData is cleared first, so later handlers see no current lobby. An unknown id
    /// does nothing. Gamepads are left as they are.
    /// </summary>
    public void RemoveLobby(ulong gameId)
    {
      if (GameLobbyDict.ContainsKey(gameId)) {
        if (CurrentLobbyData != null) {
          if (CurrentLobbyData.GameId == gameId)
          {
            // Called while the lobby object can still be reached, so its vehicle links are
            // released before the only service reference to it is dropped.
            CurrentLobbyData.RemoveAllVehicleReferences();
            CurrentLobbyData = null;
          }
        }
        GameLobbyDict.Remove(gameId);
      }
    }
    
    /// <summary>
    /// Does nothing when no lobby is current. Otherwise it removes that lobby through the same path
    /// as RemoveLobby.
    /// </summary>
    public void RemoveCurrentLobby() {
      if (CurrentLobbyData != null) {
        RemoveLobby(CurrentLobbyData.GameId);
      }
    }
    
    /// <summary>
    /// Clears lobby state both here and in the engine. In order, it releases the current lobby's
    /// vehicles if that lobby is in the dictionary, clears PlayerService, sends clearAllLobbies,
    /// empties the dictionary and nulls CurrentLobbyData. Gamepads are kept; RemoveAllGamepads
    /// clears them.
    /// </summary>
    public void RemoveAllLobbies() {
      DAS.Debug("Cyvavio.ApplicationServices.GameService.RemoveAllLobbies", string.Empty);
      if (GameLobbyDict != null) {
        if (CurrentLobbyData != null) {
          ulong currLobbyGameId = CurrentLobbyData.GameId;
          // The loop only checks whether the current gameId is a key. After a match nulls
          // CurrentLobbyData, the later iterations compare against the copied id, so they never
          // read the cleared property.
          foreach (ulong key in GameLobbyDict.Keys) {
            if (currLobbyGameId == key) {
              CurrentLobbyData.RemoveAllVehicleReferences();
              CurrentLobbyData = null;
            }
          }
        }
        ApplicationServices.PlayerService.ClearAll();
        // This calls ClearAllLobbies on the service held in ApplicationServices.GameService.
        // ClearAllLobbies in this class only sends the engine a clearAllLobbies command with no
        // payload.
        ApplicationServices.GameService.ClearAllLobbies();
        GameLobbyDict.Clear();
        // Covers a current lobby whose id was not among the dictionary keys. That lobby is still
        // set after the loop, and here it is dropped without releasing its vehicles.
        if (CurrentLobbyData != null) {
          CurrentLobbyData = null;
        }
      }    
    }
    
    #endregion

    #region Converter Methods
    
    /// <summary>
    /// Returns the pad for a game player id, or null when there is none; TryGetValue sets pad to
    /// null on a miss and a warning is logged. Most handlers below test for this null and then drop
    /// the message.
    /// </summary>
    public Cyvavio.DriveEngine.Gamepad GamePadForPlayerId(byte playerId) {
      Cyvavio.DriveEngine.Gamepad pad;
      if (!this.AllGamepads.TryGetValue(playerId, out pad)) {
        DAS.Warn("GamePadDataReceiver.GamePadForPlayerId.MissingGamePad", "playerId = " + playerId);
      }
      return pad;
    }

    #endregion
    
    #region External Interface Methods

    ///
    /// Calls the C Sharp Drive Engine to create a local game
    ///
    ///
    public void SendCreateLocalGame() {
      // Every outgoing method has this shape: a new ToEngineMessage with one member set, then one
      // SendMessage call. The member that is set chooses the message type, and commands with no
      // data use a CLAD.Void instance as their payload. Nothing is returned and no local state
      // changes.
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      toSend.createLocalGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SendCreateHostGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same shape as SendCreateLocalGame with the createHostGame member. Local lobby state
      // changes only when a later gameLobbyUpdate is handled.
      toSend.createHostGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SendCreateClientGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same shape with createClientGame. Choosing local, host or client depends only on which
      // member is set.
      toSend.createClientGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void ClearAllLobbies() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Only tells the engine. GameLobbyDict and CurrentLobbyData stay as they are unless this is
      // called through RemoveAllLobbies, which clears them as well.
      toSend.clearAllLobbies = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Set the location to load RaillineGenerationData;
    ///
    ///
    public void SetRoadMapFileName(string filename) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SetRoadMapFileName setFilename = new Cyvavio.DriveEngine.ExternalInterface.SetRoadMapFileName();
      // The filename is passed through unchanged. Lobby updates carry a roadMapFileName field,
      // which _GameLobbyUpdate stores on the lobby record.
      setFilename.filename = filename;
      toSend.setRoadMapFileName = setFilename;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Call the C Sharp Drive Engine to select a game type (sports mode, parade mode, etc.) and end value (first to 10, first to 10 minutes, etc.)
    /// 
    /// 
    /// 
    /// 
    public void SendSelectGameType(uint gameTypeId, int valueToReach) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SelectGameType selectGameType = new Cyvavio.DriveEngine.ExternalInterface.SelectGameType();
      selectGameType.gameTypeId = gameTypeId;
      selectGameType.valueToReach = valueToReach;
      // allowPowerZones is always sent as true with a game type. Power zones are switched
      // separately through SendSetPowerZonesActive.
      selectGameType.allowPowerZones = true;
      toSend.selectGameType = selectGameType;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SendSetMutatorState(MG.MutatorData mutatorData, bool enabled) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The mutator and its flag go into the message constructor. Active mutators later appear in
      // lobby updates as activeMutators, which _GameLobbyUpdate stores whole.
      Cyvavio.DriveEngine.ExternalInterface.SetMutatorState setMutatorState = new Cyvavio.DriveEngine.ExternalInterface.SetMutatorState(mutatorData, enabled);
      toSend.setMutatorState = setMutatorState;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SendParadeConfig(float primarySpeed, float secondarySpeed, float vertAccel, float primaryLane, float secondaryLane, float horzSpeed, float secondaryTrigger, float secondaryDist) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Each float argument is copied into the field of the same meaning. Nothing is sent until
      // every field is set, so the order of the assignments has no effect.
      Cyvavio.DriveEngine.ExternalInterface.ParadeConfig paradeConfig = new Cyvavio.DriveEngine.ExternalInterface.ParadeConfig();
      paradeConfig.speedPrimary = primarySpeed;
      paradeConfig.speedSecondary = secondarySpeed;
      paradeConfig.vertAccel = vertAccel;
      paradeConfig.lanePrimary = primaryLane;
      paradeConfig.laneSecondary = secondaryLane;
      paradeConfig.horzSpeed = horzSpeed;
      paradeConfig.secondaryDist = secondaryDist;
      paradeConfig.secondaryTrigger = secondaryTrigger;
      toSend.paradeConfig = paradeConfig;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary>
    /// There are two available sources of coins - this enables loot to be picked up which counts as coins,
    /// rather than pickup coins which count as coins.
    /// </summary>
    public void SendSetLootInsteadOfCoins() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Takes no arguments and has no matching command to turn it off, unlike the boolean setters
      // that follow.
      toSend.setLootInsteadOfCoins = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendSetIsTutorial(bool isTutorial) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The boolean setters below pass their flag through the payload constructor, so sending
      // false is a real message and not a no-op.
      Cyvavio.DriveEngine.ExternalInterface.SetIsTutorial setIsTutorial = new Cyvavio.DriveEngine.ExternalInterface.SetIsTutorial(isTutorial);
      toSend.setIsTutorial = setIsTutorial;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendSetPowerZonesActive(bool active) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Sets the power-zone flag on its own, separately from the value SendSelectGameType sends.
      Cyvavio.DriveEngine.ExternalInterface.SetPowerZonesActive setPowerZonesActive = new Cyvavio.DriveEngine.ExternalInterface.SetPowerZonesActive(active);
      toSend.setPowerZonesActive = setPowerZonesActive;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendSetSupportItemsEnabled(bool enabled) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Follows the same pattern as the other flag setters.
      Cyvavio.DriveEngine.ExternalInterface.SetSupportItemsEnabled setSupportItemsEnabled = new Cyvavio.DriveEngine.ExternalInterface.SetSupportItemsEnabled(enabled);
      toSend.setSupportItemsEnabled = setSupportItemsEnabled;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SetPrototypeVehicleLineupEnabled(bool lineupEnabled) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The flag is set on a field after construction, unlike the setters above that take it in
      // the constructor.
      Cyvavio.DriveEngine.ExternalInterface.SetPrototypeVehicleLineupEnabled setLineupEnabled = new Cyvavio.DriveEngine.ExternalInterface.SetPrototypeVehicleLineupEnabled();
      setLineupEnabled.vehicleLineupEnabled = lineupEnabled;
      toSend.setPrototypeVehicleLineupEnabled = setLineupEnabled;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Request to set this game the specified player to the specified car and slotId. Or multiple cars from a battle tank, stock car, or triple pickup.
    ///
    ///
    public void SendSelectVehicleForSlot(byte slotId, System.Collections.Generic.List<ulong> vehicleIds, Cyvavio.DriveEngine.GameService.VehicleSelectCommand command) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleRequest playerVehicleRequest = new Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleRequest();
      // The list is copied into an array, so later changes to the caller's list do not affect this
      // request. Replies of type vehicleSelectResponse are handled by HandleVehicleSelectResponse.
      playerVehicleRequest.vehicleIds = vehicleIds.ToArray();
      playerVehicleRequest.slotId = slotId;
      // The requester is always the local player of the current lobby, read from
      // CurrentLobbyData.LocalPlayer. Both must be non-null or this line throws before anything is
      // sent.
      playerVehicleRequest.gamePlayerId = CurrentLobbyData.LocalPlayer.GamePlayerId;
      playerVehicleRequest.command = command;
      toSend.vehicleSelectRequest = playerVehicleRequest;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Request to set this game the local player to the specified vehicle. 
    ///
    ///
    /// Id.
    public void SendConnectVehicleForLocalPlayer(ulong vehicleConnectionUUID) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForLocalPlayer connectVehicleForLocalPlayer = new Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForLocalPlayer();
      // Identifies only the vehicle; the engine resolves which player is local. The two methods
      // below target a game player id or a slot id instead.
      connectVehicleForLocalPlayer.vehicleConnectionUUID = vehicleConnectionUUID;
      toSend.connectVehicleForLocalPlayer = connectVehicleForLocalPlayer;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Request to set this game the specified player to the specified vehicle.
    ///
    ///
    /// Player id.
    /// Vehicle id.
    public void SendConnectVehicleForPlayer(byte gamePlayerId, ulong vehicleConnectionUUID) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForPlayer connectVehicleForPlayer = new Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForPlayer();
      // Both ids are sent as given. Nothing here checks that the player exists in the current
      // lobby.
      connectVehicleForPlayer.gamePlayerId = gamePlayerId;
      connectVehicleForPlayer.vehicleConnectionUUID = vehicleConnectionUUID;
      toSend.connectVehicleForPlayer = connectVehicleForPlayer;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendConnectVehicleForSlot(byte slotId, ulong vehicleConnectionUUID) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForSlot connectVehicleForPlayerSlotId = new Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForSlot();
      // Addresses the slot rather than the game player id, so it works for a slot whose game
      // player id is not yet known.
      connectVehicleForPlayerSlotId.slotId = slotId;
      connectVehicleForPlayerSlotId.vehicleConnectionUUID = vehicleConnectionUUID;
      toSend.connectVehicleForSlot = connectVehicleForPlayerSlotId;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Call the C Sharp Drive Engine to clear a vehicle for the local player (Player 0).
    /// The current, if any, will be disconnected, unassigned from any player, and
    /// removed from the list of available vehicles for connect.
    ///
    ///
    public void SendDisconnectVehicleForLocalPlayer() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Needs no payload because the target is implied to be the local player.
      toSend.disconnectVehicleForLocalPlayer = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Call the C Sharp Drive Engine to clear a vehicle for the player with the specified id.
    /// The current, if any, will be disconnected, unassigned from any player, and
    /// removed from the list of available vehicles for connect.
    ///
    ///
    /// Player id.
    public void SendDisconnectVehicleForPlayer(byte gamePlayerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForPlayer disconnectVehicleForPlayer = new Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForPlayer();
      // Uses the same message family as the local variant, but names the game player explicitly.
      disconnectVehicleForPlayer.gamePlayerId = gamePlayerId;
      toSend.disconnectVehicleForPlayer = disconnectVehicleForPlayer;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendDisconnectVehicleForSlot(byte slotId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForSlot disconnectVehicleForPlayerSlotId = new Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForSlot();
      // Slot-based counterpart of SendDisconnectVehicleForPlayer.
      disconnectVehicleForPlayerSlotId.slotId = slotId;
      toSend.disconnectVehicleForSlot = disconnectVehicleForPlayerSlotId;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Toggles whether teams are currently enabled. Most game mode have a default team selection value, and you can toggle with this event.
    /// 
    public void ToggleTeamSelectionEnabled() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Flips the engine's current setting without knowing it. SetTeamSelectionEnabled sends an
      // explicit enable or disable instead.
      toSend.toggleTeamSelectionEnabled = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SetTeamSelectionEnabled(bool teamSelectionEnabled) {
      // Turns a flag into one of two separate engine commands. SendEnableTeams is called with no
      // list, so it sends no explicit team assignments.
      if (teamSelectionEnabled)
        SendEnableTeams();
      else 
        SendDisableTeams();   
    }
    
    public void SendEnableTeams(System.Collections.Generic.List<Cyvavio.DriveEngine.ExternalInterface.PlayerTeam> teamAssignments = null) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();

      // A null list is sent as a null array rather than an empty one. A non-null list is copied,
      // so the caller can change it afterwards.
      toSend.enableTeams = new Cyvavio.DriveEngine.ExternalInterface.EnableTeams(teamAssignments == null ? null : teamAssignments.ToArray());
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SendDisableTeams() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      toSend.disableTeams = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Change the specified player's team to the specified team.
    ///
    ///
    ///
    ///
    public void ChangePlayerTeamAssignment(byte gamePlayerId, byte teamId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.ChangePlayerTeamAssignment teamAssignment = new Cyvavio.DriveEngine.ExternalInterface.ChangePlayerTeamAssignment();
      // Both ids go out unchanged. Team ids arriving in lobby updates are signed bytes that
      // _GameLobbyUpdate turns into teams through Team.GetTeam.
      teamAssignment.gamePlayerId = gamePlayerId;
      teamAssignment.teamId = teamId;
      toSend.changePlayerTeamAssignment = teamAssignment;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void MovePlayerToNextTeam(byte gamePlayerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.MovePlayerToNextTeam changePlayerToNextTeam = new Cyvavio.DriveEngine.ExternalInterface.MovePlayerToNextTeam();
      // Only the player is named; the engine picks the next team.
      changePlayerToNextTeam.gamePlayerId = gamePlayerId;
      toSend.movePlayerToNextTeam = changePlayerToNextTeam;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Send a request to the engine to add a specified AI to the specified car.
    /// Uses a commanderId to have the engine select which AI controller to use. Always request the population of this
    /// communicated by the GameLobby update.  If valid request, the vehicle will be marked with this AI type and the
    /// in game controller will be created when the game is started.
    ///
    public void SendAddAI(uint commanderId, ulong vehicleConnectionUUID, Cyvavio.DriveEngine.GamePlayerType playerType = Cyvavio.DriveEngine.GamePlayerType.Ai) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.AddAI addAI = new Cyvavio.DriveEngine.ExternalInterface.AddAI();
      // playerType defaults to Ai, so callers pass it only for other player kinds. This version
      // ties the AI to a vehicle connection id; SendSetAI ties it to a game player id and
      // SendSetSlotAI to a slot.
      addAI.commanderId = commanderId;
      addAI.vehicleConnectionUUID = vehicleConnectionUUID;
      addAI.playerType = playerType;
      toSend.addAI = addAI;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    
    public void SendSetAI(uint commanderId, byte gamePlayerId, Cyvavio.DriveEngine.GamePlayerType playerType = Cyvavio.DriveEngine.GamePlayerType.Ai) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SetAI setAI = new Cyvavio.DriveEngine.ExternalInterface.SetAI();
      // Sets the controller for an existing game player id instead of a vehicle.
      setAI.commanderId = commanderId;
      setAI.gamePlayerId = gamePlayerId;
      setAI.playerType = playerType;
      toSend.setAI = setAI;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendSetSlotAI(uint commanderId, Cyvavio.DriveEngine.GamePlayerType playerType = Cyvavio.DriveEngine.GamePlayerType.Ai) {
      Lobby lobby = new Lobby();
      var slotId = (byte)lobby.SlotPlayers.Count;
      this.SendSetSlotAI(commanderId, slotId, playerType);
    }

    /// <summary>
    /// The overload that actually sends. slotId and playerType are copied into the SetSlotAI
    /// payload unchanged.
    /// </summary>
    public void SendSetSlotAI(uint commanderId, byte slotId, Cyvavio.DriveEngine.GamePlayerType playerType = Cyvavio.DriveEngine.GamePlayerType.Ai) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SetSlotAI setSlotAI = new Cyvavio.DriveEngine.ExternalInterface.SetSlotAI();
      setSlotAI.commanderId = commanderId;
      setSlotAI.slotId = slotId;
      setSlotAI.playerType = playerType;
      toSend.setSlotAI = setSlotAI;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Send a request to the engine to remove a specified AI to the specified car.
    /// Marks the vehicle as AI going into setup and will create the controller when the game starts.
    ///
    public void SendRemoveAI(byte gamePlayerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.RemoveAI removeAI = new Cyvavio.DriveEngine.ExternalInterface.RemoveAI();
      // Identifies the AI by game player id. SendRemoveSlotAI identifies it by slot, and
      // SendRemoveAllAi sends a payload-free command that names neither.
      removeAI.gamePlayerId = gamePlayerId;
      toSend.removeAI = removeAI;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendRemoveSlotAI(byte slotId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.RemoveSlotAI removeAI = new Cyvavio.DriveEngine.ExternalInterface.RemoveSlotAI();
      // The slot id goes into a RemoveSlotAI payload. The local variable name is reused from
      // SendRemoveAI.
      removeAI.slotId = slotId;
      toSend.removeSlotAI = removeAI;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendRemoveAllAi() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // No arguments, so every AI is targeted in one engine command.
      toSend.removeAllAI = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Call the C Sharp Drive Engine to set the game engine state for the host game placeholder hack.
    ///
    public void SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SetHostState setHostState = new Cyvavio.DriveEngine.ExternalInterface.SetHostState();
      // The host state enum is passed through unchanged. Lobby updates report a hostState, which
      // _GameLobbyUpdate copies into HostState.
      setHostState.hostState = hostState;
      toSend.setHostState = setHostState;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState clientState) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SetClientState setClientState = new Cyvavio.DriveEngine.ExternalInterface.SetClientState();
      // Per-client lobby state. Lobby updates report each player's value in clientLobbyStates,
      // which _GameLobbyUpdate casts back to ClientLobbyState.
      setClientState.clientState = clientState;
      toSend.setClientState = setClientState;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SetGameLobbyType(Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The lobby type goes into the payload constructor. Lobby updates echo a lobbyType that
      // _GameLobbyUpdate stores.
      Cyvavio.DriveEngine.ExternalInterface.SetGameLobbyType setGameLobbyType = new Cyvavio.DriveEngine.ExternalInterface.SetGameLobbyType(lobbyType);
      toSend.setGameLobbyType = setGameLobbyType;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
  
    ///
    /// Ask the engine for a lobby update for the specified player
    ///
    public void RequestLobbyUpdate(byte gamePlayerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.RequestLobbyUpdate lobbyUpdate = new Cyvavio.DriveEngine.ExternalInterface.RequestLobbyUpdate();
      // Sends a player id. Any resulting snapshot is processed like every other gameLobbyUpdate,
      // through _GameLobbyUpdate.
      lobbyUpdate.gamePlayerId = gamePlayerId;
      toSend.requestLobbyUpdate = lobbyUpdate;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void BackToLobby() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // A no-payload command. No local lobby or gamepad state changes here.
      toSend.backToLobby = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
        
    public void LoadScenario(string filename) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.LoadScenario loadScenario = new Cyvavio.DriveEngine.ExternalInterface.LoadScenario();
      // The three scenario methods differ only in the member set. Each passes the filename
      // unchanged.
      loadScenario.filename = filename;
      toSend.loadScenario = loadScenario;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void SaveScenario(string filename) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.SaveScenario saveScenario = new Cyvavio.DriveEngine.ExternalInterface.SaveScenario();
      saveScenario.filename = filename;
      toSend.saveScenario = saveScenario;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void DeleteScenario(string filename) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.DeleteScenario deleteScenario = new Cyvavio.DriveEngine.ExternalInterface.DeleteScenario();
      deleteScenario.filename = filename;
      toSend.deleteScenario = deleteScenario;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    public void DeletePlayback(string filename) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.DeletePlayback deletePlayback = new Cyvavio.DriveEngine.ExternalInterface.DeletePlayback();
      // The playback message has a folder field, and the filename argument is stored there
      // unchanged.
      deletePlayback.folder = filename;
      toSend.deletePlayback = deletePlayback;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// This clad message means that all of the cars are lined up and they are
    /// now guaranteed to be in the right place.
    /// 
    ///
    public void ReadyForGameStart() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // A no-payload signal. It carries no player id, so it speaks for this app instance as a
      // whole.
      toSend.readyForGameStart = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    /// 
    /// Request that the Drive Engine quickly skip or not skip scanning of the track.
    /// This is a development feature.
    /// 
    ///
    /// If set to <c>true</c> skip.
    public void SendSkipScanRequest(bool skip) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The flag goes into the payload constructor, so both skip and don't-skip are sent. The
      // engine's view arrives later as skipScanAvailable, which sets PreviousTrackAvailable.
      toSend.skipScanRequest = new Cyvavio.DriveEngine.ExternalInterface.SkipScanRequest(skip);
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Request that the Drive Engine destroy previous track and recreate a new from canned excape data.
    /// This is a development feature.
    /// 
    public void SendInvalidatePreviousTrack() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // A no-payload command. PreviousTrackAvailable here keeps its old value until the next
      // skipScanAvailable message changes it.
      toSend.invalidatePreviousTrack = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Start the current game (which was just loaded/setup/etc by calling the methods above")
    ///
    ///
    public void SendStartGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Start, stop, rematch and reset below are all no-payload commands that differ only in which
      // member is set.
      toSend.startGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Stop the current game and return to the lobby.
    ///
    ///
    public void SendStopGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Local lobby and gamepad state is not reset here. Any change comes through later engine
      // messages.
      toSend.stopGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// The intent here is to Rematch by stopping the game and then sending the start game command, thereby skipping the game lobby.
    ///
    public void SendRematch() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // A single engine command, not a stop followed by a start on this side.
      toSend.rematch = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// Flag the host gamepad to reset itself to allow for jump-start troubleshouting
    ///
    ///
    public void SendResetGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Carries no player id, like the other game-wide commands in this group.
      toSend.resetGame = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendStartPlaybackGame(System.Text.StringBuilder sb) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      Cyvavio.DriveEngine.ExternalInterface.StartPlaybackGame playbackGame = new Cyvavio.DriveEngine.ExternalInterface.StartPlaybackGame();
      // The builder's text at this moment is copied into the message, so the caller may reuse or
      // clear the builder afterwards.
      playbackGame.filename = sb.ToString();
      toSend.startPlaybackGame = playbackGame;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    // Send the Bay Action (throw, clear, etc) to the drive engine
    public void SendBayAction(uint playerId, uint bayType, uint itemType, Cyvavio.DriveEngine.ExternalInterface.BayAction action) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The ids are narrowed to fit the message: playerId and bayType to byte, itemType to ushort.
      // In the default unchecked context, out-of-range values wrap; for example, itemType 70000
      // becomes 4464 (70000 − 65536) and playerId 256 becomes 0.
      Cyvavio.DriveEngine.ExternalInterface.BayActionMessage bayActionMessage = new Cyvavio.DriveEngine.ExternalInterface.BayActionMessage((byte)playerId, (byte)bayType, (ushort)itemType, action);
      toSend.bayActionMessage = bayActionMessage;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    // Send the steering decision to the drive engine
    public void SendSteeringDecision(uint playerId, Cyvavio.DriveEngine.ExternalInterface.SteeringDecision steeringDecision, float absSteeringValue) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // playerId is narrowed to byte as in SendBayAction. The steering value is sent as an
      // absolute magnitude, with direction carried by the decision enum.
      Cyvavio.DriveEngine.ExternalInterface.SteeringChange steeringChange = new Cyvavio.DriveEngine.ExternalInterface.SteeringChange((byte)playerId,steeringDecision, absSteeringValue);
      toSend.steeringChange = steeringChange;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    // Send the throttle-is-down decision to the drive engine
    // Throttle-is-up is handled in gesture detection code.
    public void SendThrottleChange(uint playerId, float throttle) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same byte narrowing of playerId. The throttle float is passed through without clamping.
      Cyvavio.DriveEngine.ExternalInterface.ThrottleChange throttleChange = new Cyvavio.DriveEngine.ExternalInterface.ThrottleChange((byte)playerId, throttle);
      toSend.throttleChange = throttleChange;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendRageModeActivated(uint playerId, bool isRageModeActivated) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Sends both activation and deactivation; the boolean goes into the payload constructor.
      Cyvavio.DriveEngine.ExternalInterface.RageModeActivated rageModeActivated = new Cyvavio.DriveEngine.ExternalInterface.RageModeActivated((byte)playerId, isRageModeActivated);
      toSend.rageModeActivated = rageModeActivated;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendCountdownTick(byte tick, byte totalTicks) {
      // Builds a BaseStation message rather than a ToEngineMessage member and sends it through
      // SendBsMessage, so no source player id is set. Passing tick 2 with totalTicks 3, for
      // example, reports the second of three expected ticks.
      BaseStation.CountdownTickMessage message = new BaseStation.CountdownTickMessage();
      message.latestTickNum = tick;
      message.expectedTotalTicks = totalTicks;
      
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.countdownTick = message;
      
      SendBsMessage(bsMessage);
    }

    ///
    /// Indicates that this player has seen the count down and is ready to start.
    /// Tells C Sharp that it should wait to run the sequence until all players have indicated that they are ready.
    /// 
    public void SendReadyForCountdown() {
      // Both ready helpers send the same LobbySyncPlayerReady message and differ only in syncType.
      // HandleLobbySyncCurrentPlayers and HandleLobbySyncAllPlayersReady test for these same two
      // sync types.
      SendReadyForLobbySync(Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown);
    }

    /// Indicates that this player is at the generic ready gate (ReadyGate_Component).
    public void SendReadyForGenericReadyGate() {
      // Uses GenericReadyGate. When all players are ready for this type,
      // HandleLobbySyncAllPlayersReady calls HandleReadyGatePassed on every pad.
      SendReadyForLobbySync(Cyvavio.DriveEngine.GameService.LobbySyncType.GenericReadyGate);
    }

    public void SendReadyForLobbySync(Cyvavio.DriveEngine.GameService.LobbySyncType syncType) {

      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The player id is always PlayerService.MyPlayerId, so this can only report the local player
      // as ready.
      toSend.lobbySyncPlayerReady  = new Cyvavio.DriveEngine.ExternalInterface.LobbySyncPlayerReady(
        syncType, ApplicationServices.PlayerService.MyPlayerId);
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// Send the intent to accelerate (or braking) and set the vehicle speed
    ///
    ///
    public void SendTruckThrottleChange(uint playerId, bool isAccelerating) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // playerId is narrowed to byte. The boolean only distinguishes accelerating from braking and
      // carries no amount.
      Cyvavio.DriveEngine.ExternalInterface.TruckThrottleChange truckThrottleChange = new Cyvavio.DriveEngine.ExternalInterface.TruckThrottleChange((byte)playerId, isAccelerating);
      toSend.truckThrottleChange = truckThrottleChange;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> Send a user request to takeover control of the car </summary>
    public void SendRequestDevTakeover(byte playerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The byte player id goes into the payload constructor without conversion.
      toSend.requestDevTakeover = new Cyvavio.DriveEngine.ExternalInterface.RequestDevTakeover(playerId);
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    /// <summary> Send a user request to fill the rage meter </summary>
    public void SendDevRequestFullRage(byte playerId) {
      // Sent as a BaseStation message with the player id inside the payload, not in the BsMessage
      // source field.
      BaseStation.DevRequestFullRageMeterMessage message = new BaseStation.DevRequestFullRageMeterMessage();
      message.playerId = playerId;
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.devRequestFullRage = message;
      SendBsMessage(bsMessage);
    }
    
    ///
    /// A call to Pause the game. Uses a voting system, a majority of players need to Pause before the game Pauses
    ///
    ///
    public void SendPause(uint playerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Pause, resume and quit each narrow playerId to byte before it goes into the payload
      // constructor.
      Cyvavio.DriveEngine.ExternalInterface.PauseGame pauseGame = new Cyvavio.DriveEngine.ExternalInterface.PauseGame((byte)playerId);
      toSend.pauseGame = pauseGame;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    ///
    /// A call to Resume the game. Uses a voting system, a all players need to Resume before the game Resumes
    ///
    ///
    public void SendResume(uint playerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same narrowing as SendPause. Any resulting resume comes back as gameResumed, handled by
      // HandleGameResumed.
      Cyvavio.DriveEngine.ExternalInterface.ResumeGame resumeGame = new Cyvavio.DriveEngine.ExternalInterface.ResumeGame((byte)playerId);
      toSend.resumeGame = resumeGame;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    ///
    /// A call to Quit the game. Uses a voting system, a majority of players need to Quit before the game Quits 
    ///
    ///
    public void SendQuit(uint playerId) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // The quit request uses the ExitGame payload. gameExited messages are handled by
      // HandleGameExited.
      Cyvavio.DriveEngine.ExternalInterface.ExitGame exitGame = new Cyvavio.DriveEngine.ExternalInterface.ExitGame((byte)playerId);
      toSend.exitGame = exitGame;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary>
    /// Sends the bs message.
    /// </summary>
    /// <param name="messageContents">Message contents.</param>
    public void SendBsMessage(BaseStation.BsMessageContents messageContents) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Wraps the contents in a BsMessage with only msg set, so source keeps its default.
      // SendBsMessageWithPlayerId is the variant that also fills source.
      BaseStation.Clad.BsMessage clad = new BaseStation.Clad.BsMessage();
      clad.msg = messageContents;
      toSend.bsMessage = clad;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    public void SendBsMessageWithPlayerId(byte playerId, BaseStation.BsMessageContents messageContents) {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      BaseStation.Clad.BsMessage clad = new BaseStation.Clad.BsMessage();
      clad.msg = messageContents;
      // source carries the addressed player. The SetDriving helpers below rely on this, because
      // their payloads contain no player id.
      clad.source = playerId;
      toSend.bsMessage = clad;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> The User has responded via touch </summary>
    public void UserRespondedOK() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // A payload-free acknowledgement. It carries no player id.
      toSend.userResponded = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> Request the game to end after a certain number of seconds appropriate to the game mode </summary>
    public void RequestNormalGameEnd() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Asks the engine to end the game. The end-state reply arrives as gameEndStateUpdated.
      toSend.endGameNormal = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> End by request with one star </summary>
    public void RequestGameEndOneStar() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Like RequestGameEndThreeStars and RequestGameEndFakeData, this only changes which
      // no-payload member is set.
      toSend.endGameOneStar = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> End by request with three stars </summary>
    public void RequestGameEndThreeStars() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same pattern as RequestGameEndOneStar, with a different member.
      toSend.endGameThreeStars = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }
    
    /// <summary> End by request with fake data </summary>
    public void RequestGameEndFakeData() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Same pattern again, with the fake-data member.
      toSend.endGameFakeData = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> Sends a message to the engine indicating that it can try to start the game. This method is intended to be called by a host, after the end game drive up game to tell it is ready to start. </summary>
    public void HostIsReadyToStartGame() {
      Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toSend = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
      // Sends a freshly built GamePadReadyForStart with no fields set.
      toSend.gamePadReadyForStart = new Cyvavio.DriveEngine.ExternalInterface.GamePadReadyForStart();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toSend);
    }

    /// <summary> A Method to set (some) of the player's vehicle state </summary>
    public void SetDrivingSpeed(byte playerId, float speedScalar, bool isActivelyUsed) {
      // The speed scalar and usage flag go into the payload. The player is identified only by the
      // BsMessage source, set in SendBsMessageWithPlayerId.
      BaseStation.Driving_SetSpeedMessage message = new BaseStation.Driving_SetSpeedMessage();
      message.speedScalar = speedScalar;
      message.isActivelyUsed = isActivelyUsed;
      
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.setSpeed = message;
      
      // Routed through the source-setting variant. SendBsMessage would leave the target player
      // unset.
      SendBsMessageWithPlayerId(playerId, bsMessage);
    }
    
    /// <summary> A Method to set (some) of the player's vehicle state </summary>
    /// <param name="playerId">The specific player you wish to control.</param>
    /// <param name="decelScalar">0 is no brake, 1 is full brake.</param>
    /// <param name="isBraking">Indicates whether the treads are engaged, this allows you to leave the brake out while car coasts with the treads off. </param>
    public void SetDrivingBrake(byte playerId, float decelScalar, bool isBraking) {
      BaseStation.Driving_BrakeMessage message = new BaseStation.Driving_BrakeMessage();
      // Both values are copied as given, with no clamping of decelScalar to its stated range.
      message.decelerationScalar = decelScalar;
      message.braking = isBraking;
      
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.brake = message;
      
      SendBsMessageWithPlayerId(playerId, bsMessage);
    }
    
    /// <summary> A Method to set (some) of the player's vehicle state </summary>
    public void SetDrivingLaneChange(byte playerId, BaseStation.SteeringDirection direction) {
      // Carries only a direction. The player comes from the source field.
      BaseStation.Driving_ChangeLaneMessage message = new BaseStation.Driving_ChangeLaneMessage();
      message.direction = direction;
      
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.changeLane = message;
      
      SendBsMessageWithPlayerId(playerId, bsMessage);
    }
    
    /// <summary> A Method to set (some) of the player's vehicle state </summary>
    public void SetDrivingSteering(byte playerId, BaseStation.SteeringDirection direction) {
      // Same shape as SetDrivingLaneChange, but sets the steering member.
      BaseStation.Driving_SteeringMessage message = new BaseStation.Driving_SteeringMessage();
      message.direction = direction;
      
      BaseStation.BsMessageContents bsMessage = new BaseStation.BsMessageContents();
      bsMessage.steering = message;
      
      SendBsMessageWithPlayerId(playerId, bsMessage);
    }

    #endregion // External Interface Methods

    #region Callbacks from CLAD
    
    /// <summary> This is a callback from the C# game layer/external interface and Game Drive engine. </summary>
    ///
    /// Subscribed in GameService.Initialize()
    private void HandleGameServiceEvent(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
    {
      // Stores the event type on the current lobby only when the gameIds match. For events about
      // another lobby, or when no lobby is current, gameIdString only annotates the log line.
      // Either way, OnGameLobbyEventReceived is raised.
      Cyvavio.DriveEngine.ExternalInterface.GameServiceEvent gameServiceEvent = message.gameServiceEvent;

      ulong gameId = gameServiceEvent.gameId;
      string gameIdString = string.Empty;
      Cyvavio.DriveEngine.GameService.GameServiceEventType gameServiceEventType = gameServiceEvent.eventType;

      // The empty string stays as the log suffix when the event matches the current lobby.
      if (CurrentLobbyData == null){
        gameIdString = " (no current lobby) ";
      }
      else if (CurrentLobbyData.GameId == gameId) {
        CurrentLobbyData.LastEventReceived = gameServiceEventType;
      } 
      else {
        gameIdString = " (current GameId:" + CurrentLobbyData.GameId + ") ";
      }
      
      // The null check keeps the call from throwing when there are no subscribers. It is the same
      // guard every event raise in this class uses.
      if (OnGameLobbyEventReceived != null) {
        OnGameLobbyEventReceived(gameId, gameServiceEventType);
      }
      
      DAS.Event("GameService.HandleGameServiceEvent", string.Format("[{0}]: {1}{2}", gameServiceEventType, gameId, gameIdString));
   }

    private void HandleBsMessage(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      BaseStation.Clad.BsMessage bsMessage = message.bsMessage;
      BaseStation.BsMessageContents contents = bsMessage.msg;
      // sdkMessage contents are unwrapped one level before they are raised. All other tags are
      // raised whole on OnBsMessageReceived, and nothing happens when the matching event has no
      // subscribers.
      if (contents.GetTag() == BaseStation.BsMessageContents.Tag.sdkMessage) {
        // sdk channel
        if (OnSdkMessageRecieved != null) {
          OnSdkMessageRecieved(contents.sdkMessage.messageContents);
        }
      }
      else if (OnBsMessageReceived != null) {
        // async bs channel
        OnBsMessageReceived(contents);
      }
    }
    
    private void HandleGameLobbyUpdate(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GameLobbyUpdate gameLobbyUpdate = message.gameLobbyUpdate; 
      
      // Unpacks the snapshot into positional arguments. The arrays run parallel, indexed by player
      // position. Several parameters share an element type, so the order here must match
      // _GameLobbyUpdate's parameter list exactly; the compiler cannot catch a swap.
      _GameLobbyUpdate(gameLobbyUpdate.numObjects, gameLobbyUpdate.gameId, gameLobbyUpdate.gameLobbyState, gameLobbyUpdate.hostState,
                       gameLobbyUpdate.failedReason, gameLobbyUpdate.lobbyType, gameLobbyUpdate.gameDefinitionId, gameLobbyUpdate.valueToReach, gameLobbyUpdate.isLocal,
                       gameLobbyUpdate.teamSelectionEnabled, gameLobbyUpdate.vehicleIds, gameLobbyUpdate.assignmentStates, gameLobbyUpdate.connectionStates,
                       gameLobbyUpdate.batteryStates, gameLobbyUpdate.vehicleLevels, gameLobbyUpdate.firmwareStates, gameLobbyUpdate.gamePlayerIds, gameLobbyUpdate.slotIds, 
                       gameLobbyUpdate.clientLobbyStates, gameLobbyUpdate.connectionTypes, gameLobbyUpdate.teamIds, gameLobbyUpdate.activeMutators, gameLobbyUpdate.roadMapFileName);
    }
    
    /// <summary> This is a callback from the C# game layer/external interface and Game Drive engine. </summary>
    ///
    /// Subscribed in GameService.Initialize()
    private void HandleVehicleSelectResponse(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Logs and forwards the engine's reply. It stores no result here, so any state change from
      // the selection reaches this class through later lobby updates.
      Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleResponse response = message.vehicleSelectResponse; 
      
      DAS.Info("GameService.HandleVehicleSelectResponse", string.Format("{0} | slotId:{1} gamePlayerId:{2} vehicle:{3:X} command:{4} assignmentState:{5} connectionState:{6}", 
                                                                        response.success ? "SUCCESS" : "FAIL",
                                                                        response.slotId, response.gamePlayerId, response.vehicleId, response.requestCommand, response.assignmentState, response.connectionState));
      if (OnVehicleSelectedEvent != null) {
        // The argument order follows the VehicleSelectResponse delegate: slot, player, vehicle,
        // command, assignment, connection, success.
        OnVehicleSelectedEvent(response.slotId, response.gamePlayerId, response.vehicleId, response.requestCommand, response.assignmentState, response.connectionState, response.success);
      }
    }
    
    /// <summary>
    /// The wild states like jumpstarting (DriveToStart).
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandlePreGameStateUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Forwards only the pre-game state value, not the whole message.
      if (OnPreGameStateEvent != null) {
        OnPreGameStateEvent(message.preGameStateUpdated.preGameState);
      }
    }

    /// <summary>
    /// Subscribed in the constructor. It updates a vehicle's level in the current lobby without
    /// waiting for the next lobby snapshot.
    /// </summary>
    private void HandleOnVehicleLoadoutUpdated(Cyvavio.DriveEngine.NetworkService.VehicleLoadout vehicleLoadout) {
      if (this.CurrentLobbyData == null) {
        return;
      }
      GamePlayerData pd;
      // The slot lookup and the UUID match must both succeed, so a loadout for a vehicle that slot
      // no longer holds is ignored. The key used for SlotPlayers is vehicleLoadout.playerId.
      if (this.CurrentLobbyData.SlotPlayers.TryGetValue(vehicleLoadout.playerId, out pd) && pd.VehicleConnectionUUID == vehicleLoadout.vehicleUuid) {
        pd.Vehicle.Level = vehicleLoadout.vehicleLevel;
      }
    }

    /// <summary>
    /// Flag to indicate that a scanning can be skipped because we've seen this 
    /// track before, and it certainly doesn't have errors this time!
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleSkipScanAvailable(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Overwritten on each message, so a later false cancels an earlier true.
      PreviousTrackAvailable = message.skipScanAvailable.available;
    }

    /// <summary>
    /// Track Gano code parsing has finished and resultant data is available to the App
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleTrackDetectionComplete(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.TrackDetectionComplete trackDetectionComplete = message.trackDetectionComplete;
      int[] roadPieceIds = trackDetectionComplete.roadPieceIds;
      BaseStation.Gen1TrackCode gen1TrackDiscError = trackDetectionComplete.gen1Code;
      bool hasErrors = trackDetectionComplete.trackHasErrors;
      string shortGenDescriptionText = trackDetectionComplete.trackVisualizationString;
      DAS.Debug("GameService", "TrackDiscoveredEvent Pieces: " + roadPieceIds + " Code: " + gen1TrackDiscError + " HasErrors: " + ((hasErrors) ? "yes" : "no") + " String: " + shortGenDescriptionText);
      // Stored before the event is raised, so subscribers reading PreviousTrackString or
      // PreviousGen1TrackCode see the values from this detection.
      PreviousTrackString = shortGenDescriptionText;
      PreviousGen1TrackCode = gen1TrackDiscError;
      if (OnTrackDiscoveredEvent != null) {
        OnTrackDiscoveredEvent(roadPieceIds, gen1TrackDiscError, hasErrors, shortGenDescriptionText);
      }
    }

    /// <summary> Parse the asynchronous track discovery error message</summary>
    public void HandleTrackDiscoveryError(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Public, unlike the other handlers, but registered the same way in Initialize. It forwards
      // only the error code.
      Cyvavio.DriveEngine.ExternalInterface.TrackDiscoveryError trackDiscoveryError = message.trackDiscoveryError;
      BaseStation.TrackDiscoveryErrorMessageType errorCode = trackDiscoveryError.errorCode;
      DAS.Debug("Gamepad", "TrackDiscoveryErrorCallBack");
      if (OnTrackDiscoveryErrorEvent != null) {
        OnTrackDiscoveryErrorEvent(errorCode);
      }
    }

    /// <summary>
    /// Merges one engine lobby snapshot into the stored record for gameId, then decides whether
    /// that record becomes current. Steps: get or create the record, copy scalar fields, find slots
    /// missing from the snapshot, update or create one GamePlayerData per entry and refresh its
    /// vehicle. If accepted, it then disconnects orphaned vehicles, syncs pads, notifies pads of
    /// game type changes and raises notifications.
    /// </summary>
    private void _GameLobbyUpdate(uint size, ulong gameId, Cyvavio.DriveEngine.GameService.GameLobbyState state, Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState,
                                  Cyvavio.DriveEngine.GameService.GameLobbyFailedReason failedReason, Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType, uint gameDefinitionId, uint valueToReach, bool isLocalGame,
                                  bool teamSelectionEnabled, ulong[] vehicleConnectionUUID, Cyvavio.DriveEngine.VehicleAssignmentState[] assignmentState,
                                  Cyvavio.DriveEngine.VehicleConnectionState[] connectionState, Cyvavio.DriveEngine.VehicleBatteryState[] batteryState, byte[] vehicleLevels, byte[] firmwareStates,
                                  byte[] gamePlayerId, byte[] slotIds, uint[] clientLobbyStates, Cyvavio.DriveEngine.NetworkService.ConnectionType[] connectionTypes, sbyte[] teamId, MG.MutatorData[] activeMutators, string roadMapFileName) {
      
      GameLobbyData newGameData = null;
      // The first update for an id discards every existing pad, since those pads belong to the
      // previous lobby's players. Pads for this lobby are added further down, only while it is
      // CollectingData.
      if (!GameLobbyDict.ContainsKey(gameId)) {
        newGameData = new GameLobbyData();
        this.RemoveAllGamepads();
        GameLobbyDict.Add(gameId, newGameData);
      }
      else {
        newGameData = GameLobbyDict[gameId];
      }

      // Read before overwriting, so a change of game definition can be detected after the slot
      // update. For a new record this is whatever value a fresh GameLobbyData starts with.
      uint oldGameDefinitionId = newGameData.GameDefinitionId;

      newGameData.GameId = gameId;
      newGameData.State = state;
      newGameData.HostState = hostState;
      newGameData.FailedReason = failedReason;
      newGameData.LobbyType = lobbyType;
      newGameData.GameDefinitionId = gameDefinitionId;
      newGameData.ValueToReach = valueToReach;
      newGameData.IsLocalGame = isLocalGame;
      newGameData.IsTeamSelectionEnabled = teamSelectionEnabled;
      newGameData.RoadMapFileName = roadMapFileName;
      newGameData.ActiveMutators = activeMutators;

      // Checked right after the state is copied, so it fires before the acceptance check below can
      // return early.
      if (newGameData.State == Cyvavio.DriveEngine.GameService.GameLobbyState.Failed) {
        if (this.OnLobbyFailedEvent != null) {
          this.OnLobbyFailedEvent();
        }
      }
      
      // slotIds is copied to a list so Contains can be used. The lists below collect changes
      // during the scan so that SlotPlayers is not modified while it is being enumerated.
      System.Collections.Generic.List<byte> newSlots = new System.Collections.Generic.List<byte>(slotIds);
      System.Collections.Generic.List<byte> removedSlots = new System.Collections.Generic.List<byte>();
      System.Collections.Generic.List<GamePlayerData> removedPlayers = new System.Collections.Generic.List<GamePlayerData>();
      System.Collections.Generic.List<GamePlayerData> addedPlayers = new System.Collections.Generic.List<GamePlayerData>();
      System.Collections.Generic.List<GamePlayerData> playersWithGamePlayerIdChanged = new System.Collections.Generic.List<GamePlayerData>();
      System.Collections.Generic.List<byte> playerNewGamePlayerIds = new System.Collections.Generic.List<byte>();
      // A HashSet, so a vehicle queued both as a departed slot's vehicle and as a replaced vehicle
      // is processed once.
      System.Collections.Generic.HashSet<ulong> vehiclesDisconnecting = new System.Collections.Generic.HashSet<ulong>();
      foreach (System.Collections.Generic.KeyValuePair<uint, GamePlayerData> slotPlayer in newGameData.SlotPlayers) {
        var slotId = (byte)slotPlayer.Key;
        // A slot that is in the record but not in the snapshot has left. Its vehicle UUID, if
        // non-zero, is queued so the vehicle can be marked disconnected later, unless another
        // player in this lobby holds it by then.
        if (!newSlots.Contains(slotId)) {
          DAS.Debug("GameServiceDataReceiver", "LobbyUpdate.PlayerToRemove: <slot>" + slotId);
          removedSlots.Add(slotId);
          removedPlayers.Add(newGameData.SlotPlayers[slotId]);
          GamePlayerData pd = slotPlayer.Value;
          if (pd.VehicleConnectionUUID != 0) {
            vehiclesDisconnecting.Add(pd.VehicleConnectionUUID);
          }
        }
      }
      
      foreach (byte playerSlotId in removedSlots) {
        var slotId = playerSlotId;
        // Uses the enum's numeric order. In states before Initializing, departed slots are
        // removed. From Initializing onward they stay, with IsDisconnected set. Example: stored
        // slots {0,1,2} and snapshot {0,2}: slot 1 is deleted in an early state but only flagged
        // once the lobby has reached Initializing.
        if (newGameData.State < Cyvavio.DriveEngine.GameService.GameLobbyState.Initializing) {
          DAS.Debug("GameServiceDataReceiver", "lobbyData.SlotPlayers.Remove " + slotId);
          newGameData.SlotPlayers.Remove(slotId);
        }
        else {
          DAS.Info("GameServiceDataReceiver", "marking player disconnected: " + slotId);
          newGameData.SlotPlayers[slotId].IsDisconnected = true;
        }
      }

      // size is the number of entries. Every array is read at playerIdx, so each must hold at
      // least size elements or the read throws IndexOutOfRangeException.
      for (uint playerIdx = 0; playerIdx < size; playerIdx++) {
        GamePlayerData pd;
        if (newGameData.SlotPlayers.ContainsKey(slotIds[playerIdx])) {
          pd = newGameData.SlotPlayers[slotIds[playerIdx]];
          // When a slot's game player id changes, the record is queued together with its old id,
          // read here before it is overwritten below. Despite its name, playerNewGamePlayerIds
          // therefore holds the previous ids, which the gamepad re-keying step needs.
          if (gamePlayerId[playerIdx] != pd.GamePlayerId) {
            playersWithGamePlayerIdChanged.Add(pd);
            playerNewGamePlayerIds.Add(pd.GamePlayerId);
          }
        }
        else {
          // A new record gets its fields from the assignments below. Its pad is added later only
          // if the lobby is CollectingData.
          pd = new GamePlayerData();
          newGameData.SlotPlayers.Add(slotIds[playerIdx], pd);
          addedPlayers.Add(pd);
        }
        // Existing and new records are both overwritten, so each record reflects the latest
        // snapshot for its slot. The engine's enum arrays are cast to the app's ConnectionState,
        // BatteryState and ClientLobbyState types.
        pd.VehicleConnectionUUID = vehicleConnectionUUID[playerIdx];
        pd.ConnectionState = (Cyvavio.ConnectionState)connectionState[playerIdx];
        pd.BatteryState = (BatteryState)batteryState[playerIdx];
        pd.GamePlayerId = gamePlayerId[playerIdx];
        pd.SlotId = slotIds[playerIdx];
        pd.ClientLobbyState = (Cyvavio.DriveEngine.GameService.ClientLobbyState)clientLobbyStates[playerIdx];
        pd.ConnectionType = connectionTypes[playerIdx];
        // Team ids arrive as signed bytes and are turned into team objects through Team.GetTeam.
        pd.PlayerTeam = Team.GetTeam(teamId[playerIdx]);
        // If the slot now has UUID 0, or a different vehicle than before, the previously held
        // vehicle is queued so it can be disconnected if nobody else holds it.
        if (pd.Vehicle != null) {
          if (pd.VehicleConnectionUUID == 0 || pd.VehicleConnectionUUID != pd.Vehicle.UuId) {
            vehiclesDisconnecting.Add(pd.Vehicle.UuId);
          }
        }
        // Looked up again from the UUID on every update. When the lookup returns null, none of the
        // vehicle fields below are set.
        pd.Vehicle = Cyvavio.Models.Vehicle.VehicleForUuId(pd.VehicleConnectionUUID);
        if( pd.Vehicle != null ) {
          // The event source is set before the state changes, so the changes that follow are
          // tagged as coming from the lobby.
          pd.Vehicle.VehicleEventSource = Cyvavio.Models.Vehicle.EventSource.Lobby;
          pd.Vehicle.SetConnectionState(pd.ConnectionState);
          pd.Vehicle.BatteryState = pd.BatteryState;
          pd.Vehicle.Level = vehicleLevels[playerIdx];
          // only update vehicle firmware if it is a network game
          if (this.CurrentLobbyData != null && !this.CurrentLobbyData.IsLocalGame) {
            // The guard above reads CurrentLobbyData as it was before this update, because that
            // property is assigned only further down. A record's first accepted update is
            // therefore judged by the previous lobby.
            byte fwState = firmwareStates[playerIdx];

            // Bit 7 is the updating flag and bits 0–5 are progress in 64ths. Example: 0x9F (1001
            // 1111) gives updating = true and progress 31/64 ≈ 0.48. Bit 6 is ignored.
            bool fwUpdating = ((fwState & 0x80) >> 7) == 1;
            float fwProgress = (fwState & 0x3F) / 64.0f; 
            pd.Vehicle._GameServiceSetFirmwareProgress(fwProgress);
            pd.Vehicle._GameServiceSetFirmwareUpdating(fwUpdating);
          }
        }
        // The last entry whose id equals MyPlayerId becomes LocalPlayer. If no entry matches,
        // LocalPlayer keeps its earlier value.
        if (pd.GamePlayerId == ApplicationServices.PlayerService.MyPlayerId) {
          newGameData.LocalPlayer = pd;
        }
      }
      
      // There is currently an edge case that causes this game update to arrive before our lobby notifcaiton, we probably want to fix this aspect
      // of the model code so there is one central receiver for game notifications.
      if (this.CurrentLobbyData == null && newGameData.State != Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData) {
        // An update is accepted when a lobby is already current or when it is in CollectingData.
        // On rejection, the dictionary record has still been updated, pads may have been cleared
        // and OnLobbyFailedEvent may have fired. No vehicle disconnects, pad changes or update
        // notifications happen.
        DAS.Debug("GameServiceDataReceiver", "Ignoring Lobby Update - gameId: " + newGameData.GameId + " state: " + newGameData.State);
        return;
      }

      // Any accepted update replaces the current lobby, even one for a different gameId.
      this.CurrentLobbyData = newGameData;
      if (this.NextLobbyMission != null) {
        if (this.CurrentLobbyData.CurrentMission == null) {
          this.CurrentLobbyData.CurrentMission = this.NextLobbyMission;
        }
        // Cleared even when the lobby already had a mission, so a queued mission never carries
        // over to a later lobby.
        this.NextLobbyMission = null;
      }

      // Drains the set one element at a time, taking First and then removing it, so the set is
      // never changed while it is enumerated. A queued vehicle is marked Disconnected only if no
      // player in this lobby holds it now, so a vehicle that moved between slots stays connected.
      while (vehiclesDisconnecting.Count > 0) {
        ulong vehicleId = System.Linq.Enumerable.First(vehiclesDisconnecting);
        GamePlayerData pd;
        if (!newGameData.TryGetPlayerForVehicle(vehicleId, out pd)) {
          Cyvavio.Models.Vehicle v = Cyvavio.Models.Vehicle.VehicleForUuId(vehicleId);
          // Tagged as coming from VehicleServices rather than Lobby, unlike the per-slot updates
          // above.
          v.VehicleEventSource = Cyvavio.Models.Vehicle.EventSource.VehicleServices;
          v.SetConnectionState(ConnectionState.Disconnected);
        }
        vehiclesDisconnecting.Remove(vehicleId);
      }

      // Pads are synced only while the lobby is CollectingData. Removals run first, then id
      // changes, then additions, so an id freed by a removed or re-keyed player can be taken by an
      // added player without a duplicate-key exception.
      if (newGameData.State == Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData) {
        for (var playerIdx = 0; playerIdx < removedPlayers.Count; playerIdx++) {
          GamePlayerData player = removedPlayers[playerIdx];
          this.RemoveGamepadForPlayer(player);
        }

        for (var playerIdx = 0; playerIdx < playersWithGamePlayerIdChanged.Count; playerIdx++) {
          GamePlayerData player = playersWithGamePlayerIdChanged[playerIdx];
          byte previousGamePlayerId = playerNewGamePlayerIds[playerIdx];
          byte newGamePlayerId = player.GamePlayerId;
          // The old id is restored briefly, because RemoveGamepadForPlayer removes by the record's
          // current id. Example: slot 2 moves from id 3 to id 5: the record is set to 3, pad 3 is
          // removed, the id is set back to 5 and a new pad is created under 5.
          player.GamePlayerId = previousGamePlayerId;
          this.RemoveGamepadForPlayer(player);
          player.GamePlayerId = newGamePlayerId;
          this.AddGamepadForPlayer(player);
        }

        for (var playerIdx = 0; playerIdx < addedPlayers.Count; playerIdx++) {
          GamePlayerData player = addedPlayers[playerIdx];
          this.AddGamepadForPlayer(player);
        }
      }

      // On a definition change, every slot player's pad is told. The values are copied into a list
      // first, and players without a pad are skipped inside GameTypeUpdated.
      if (oldGameDefinitionId != gameDefinitionId) {
        DAS.Debug("GameServiceDataReceiver", "GameTypeChanged: " + gameDefinitionId);
        this.GameTypeUpdated(new System.Collections.Generic.List<GamePlayerData>(newGameData.SlotPlayers.Values));
      }

      // Raised after all state changes, so subscribers read a complete CurrentLobbyData.
      if (this.OnGameLobbyDataUpdated != null) {
        this.OnGameLobbyDataUpdated();
      }

      // Called after the event, with the record that was just accepted as current.
      if (this.LobbyListener != null) {
        this.LobbyListener.OnLobbyUpdated(newGameData);
      }

      DAS.Debug("GameServiceDataReceiver", newGameData.ToString());
    }

    /// <summary>
    /// Loops over a copied player list so the per-player overload can run without touching
    /// SlotPlayers.
    /// </summary>
    private void GameTypeUpdated(System.Collections.Generic.List<GamePlayerData> players) {
      for (int i = players.Count, n = 0; n < i; n++) {
        GamePlayerData player = players[n];
        GameTypeUpdated(player);
      }
    }

    public void GameTypeUpdated(GamePlayerData gamePlayer) {
      Cyvavio.DriveEngine.Gamepad pad;
      // Looked up by the player's current GamePlayerId. A player with no pad is silently skipped,
      // with no warning, unlike GamePadForPlayerId.
      if (this.AllGamepads.TryGetValue(gamePlayer.GamePlayerId, out pad)) {
        pad.GameTypeUpdated();
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleEnergyUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Pattern for the per-player handlers below: read playerId from the message, look up its
      // pad, and forward only if one is found. An unknown id logs a warning inside
      // GamePadForPlayerId, and the message is dropped.
      Cyvavio.DriveEngine.ExternalInterface.EnergyUpdated energyUpdated = message.energyUpdated;
      byte playerId = energyUpdated.playerId;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleEnergyUpdated(energyUpdated);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleEnergySlicesValuesUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {

      // The player id is read straight from the message member before the payload variable is
      // taken. The result is the same as reading it from the payload.
      byte playerId = message.energySlicesValuesUpdate.playerId;
      BaseStation.EnergySlicesValuesUpdate energySlicesUpdate = message.energySlicesValuesUpdate;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleEnergySlicesValuesUpdated(energySlicesUpdate);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleVehicleDisabled(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.VehicleDisabled vehicleDisabled = message.vehicleDisabled;
      byte playerId = vehicleDisabled.playerId;
      // Same lookup-and-forward pattern, with the VehicleDisabled payload.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleVehicleDisabled(vehicleDisabled);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleUnderPowerZoneEffect(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.UnderPowerZoneEffect underPowerZone = message.underPowerZoneEffect;
      byte playerId = underPowerZone.playerId;
      // The method called on the pad is HandleUnderPowerEffect, a different name from this
      // handler's.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleUnderPowerEffect(underPowerZone);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleItemListUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.ItemListUpdated itemListUpdated = message.itemListUpdated;
      byte playerId = itemListUpdated.playerId;
      // Forwards the full list payload. The pad gets the list update only if the player id is
      // known.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleItemListUpdated(itemListUpdated);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleItemUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.ItemUpdated itemUpdated = message.itemUpdated;
      byte playerId = itemUpdated.playerId;
      // Single-item counterpart of HandleItemListUpdated, with the same routing.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleItemUpdated(itemUpdated);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleSwitchItemBay(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.SwitchItemBay switchItemBay = message.switchItemBay;
      byte playerId = switchItemBay.playerId;
      // Logs under its own tag before the lookup, so the log line appears even when no pad exists.
      DAS.Info("ItemShuffle.GameService.HandleSwitchItemBay", "HandleSwitchItemBay");
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleSwitchItemBay(switchItemBay);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleBayUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.BayUpdated bayUpdated = message.bayUpdated;
      byte playerId = bayUpdated.playerId;
      // Bay changes go to one player's pad only. No broadcast id is checked here.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleBayUpdated(bayUpdated);
    }
    
    ///
    /// Call back from the C# game layer/external interface/Game Drive engine
    ///
    ///
    private void HandleGamepadUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GamepadUpdated gamepadUpdated = message.gamepadUpdated;
      byte playerId = gamepadUpdated.playerId;
      // Gamepad state updates follow the same single-pad routing.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleGamepadUpdated(gamepadUpdated);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGameEndStateUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GameEndStateUpdated gameEndStateVar = message.gameEndStateUpdated;
      Cyvavio.DriveEngine.ExternalInterface.GameEndState gameEndState = gameEndStateVar.gameEndState;
    
      // Reads the current lobby through ApplicationServices.GameService. The end state is recorded
      // only when a lobby is current, while the pads below are notified either way.
      if (ApplicationServices.GameService.CurrentLobbyData != null) {
        ApplicationServices.GameService.CurrentLobbyData.GameEndState = gameEndState;
      }
      if (gameEndState == Cyvavio.DriveEngine.ExternalInterface.GameEndState.GameEndStateNormal) {
        // Counts normal game ends in stored preferences, starting from 0 when the key is missing.
        // A first normal end stores 1; with 4 stored, it becomes 5. Other end states leave the
        // count unchanged.
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.MatchesSinceFeedbackFeature, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.MatchesSinceFeedbackFeature, 0) + 1);
      }
      // Every pad gets the update; the null-conditional call skips null entries.
      foreach (var pad in this.AllGamepads.Values) {
        pad?.HandleGameEndStateUpdated(gameEndStateVar);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleThrottleEnabled(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.ThrottleEnabled throttleEnabled = message.throttleEnabled;
      byte playerId = throttleEnabled.playerId;
      // The throttle-enabled, throttle-updated and UI throttle handlers all use single-pad routing
      // with no broadcast id check.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleThrottleEnabled(throttleEnabled);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleThrottleUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.ThrottleUpdated throttleUpdated = message.throttleUpdated;
      byte playerId = throttleUpdated.playerId;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleThrottleUpdated(throttleUpdated);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleSetUIThrottle(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.SetUIThrottle setUIThrottle = message.setUIThrottle;
      byte playerId = setUIThrottle.playerId;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleSetUIThrottle(setUIThrottle);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleRageModeMeterUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RageModeMeterUpdated rageModeMeterUpdated = message.rageModeMeterUpdated;
      byte playerId = rageModeMeterUpdated.playerId;
      // The rage-mode meter, kill count and item control handlers share this single-pad routing.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleRageModeMeterUpdated(rageModeMeterUpdated);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleRageModeKillCountUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RageModeKillCountUpdated rageModeKillCountUpdated = message.rageModeKillCountUpdated;
      byte playerId = rageModeKillCountUpdated.playerId;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleRageModeKillCountUpdated(rageModeKillCountUpdated);
    }

    private void HandleRageModeItemControlUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RageModeItemControlUpdated rageModeItemControlUpdated = message.rageModeItemControlUpdated;
      byte playerId = rageModeItemControlUpdated.playerId;
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if (pad != null)
        pad.HandleRageModeItemControlUpdated(rageModeItemControlUpdated);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleSpeedCurveGenerated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.SpeedCurveGenerated speedCurveGenerated = message.speedCurveGenerated;
      byte playerId = speedCurveGenerated.playerId;
      // SEND_TO_ALL sends the curve to every pad. Any other id goes to that player's pad, if there
      // is one. The broadcast loop does not check for null pads.
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleSpeedCurveGenerated(speedCurveGenerated);
        }
      }
      else { 
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if (pad != null)
          pad.HandleSpeedCurveGenerated(speedCurveGenerated);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleVehicleDelocalized(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // The player id is not consulted; every non-null pad receives the message.
      Cyvavio.DriveEngine.ExternalInterface.VehicleDelocalized vehicleDelocalized = message.vehicleDelocalized;
      // SEND_TO_ALL
      foreach (var pad in this.AllGamepads.Values) {
        if (pad != null)
          pad.HandleVehicleDelocalized(vehicleDelocalized);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleVehicleBatteryLow(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Also always broadcast to every non-null pad, like HandleVehicleDelocalized.
      Cyvavio.DriveEngine.ExternalInterface.VehicleBatteryLow vehicleBatteryLow = message.vehicleBatteryLow;
      // SEND_TO_ALL
      foreach (var pad in this.AllGamepads.Values) {
        if (pad != null)
          pad.HandleVehicleBatteryLow(vehicleBatteryLow);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGamePaused(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GamePaused gamePaused = message.gamePaused;
      byte playerId = gamePaused.playerId;
      if (playerId == SEND_TO_ALL) {
        // Enumerates key-value pairs and calls through Value. The effect is the same as looping
        // over Values as the other broadcast handlers do.
        foreach (var pad in this.AllGamepads) {
          pad.Value.HandleGamePaused(gamePaused);
        }
      }
      else { 
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if (pad != null)
          pad.HandleGamePaused(gamePaused);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGameResumed(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GameResumed gameResumed = message.gameResumed;
      byte playerId = gameResumed.playerId;
      // Logs the player id before routing, which helps tell broadcasts (250) from single-player
      // resumes.
      DAS.Debug("GamepadDataReceiver", "GameResumeCallback - playerId: " + playerId);
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads) {
          pad.Value.HandleGameResumed(gameResumed);
        }
      }
      else { 
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if (pad != null)
          pad.HandleGameResumed(gameResumed);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGameExited(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GameExited gameExited = message.gameExited;
      byte playerId = gameExited.playerId;
      // Exit uses the same broadcast or single routing as pause and resume.
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads) {
          pad.Value.HandleGameExited(gameExited);
        }
      }
      else { 
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if (pad != null)
          pad.HandleGameExited(gameExited);
      }
    }

    private void HandlePromptUserStartGameTriggered(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.PromptUserStartGameTriggered promptUserStartGameTriggered = message.promptUserStartGameTriggered;
      byte playerId = promptUserStartGameTriggered.playerId;
      DAS.Debug("GamepadDataReceiver", "PromptUserStartGameCallback");
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads) {
          // Logs each pad's game player id during the broadcast. This reads pad.Value.Player, so
          // each pad's Player must be set.
          DAS.Debug("GamePadDataReceiver.ReceivePromptUserStartGameEvent", "(all) Pad #" + pad.Value.Player.GamePlayerId);
          pad.Value.HandlePromptUserStartGameTriggered(promptUserStartGameTriggered);
        }
      }
      else { 
        DAS.Debug("GamePadDataReceiver.ReceivePromptUserStartGameEvent", "(single) Pad #" + playerId);
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if (pad != null) {
          pad.HandlePromptUserStartGameTriggered(promptUserStartGameTriggered);
        }
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleVehicleOnTrack(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
    {
      Cyvavio.DriveEngine.ExternalInterface.VehicleOnTrack vehicleOnTrackUpdate = message.vehicleOnTrack;
      ulong vehicleId = vehicleOnTrackUpdate.vehicleId;
      DAS.Debug("GamepadDataReceiver", "VehicleOnTrackUpdateCallBack VehicleId: " + vehicleId);
      // Every pad gets the vehicle id, even pads whose player holds a different vehicle.
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleVehicleOnTrack(vehicleOnTrackUpdate);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleVehicleLineupComplete(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
    {
      DAS.Debug("GamepadDataReceiver", "VehiclesCompletedLineUpCallBack");
      foreach (var pad in this.AllGamepads.Values) {
        // Every pad receives the lineup-complete payload in turn.
        pad.HandleVehicleLineupComplete(message.vehicleLineupComplete);
      }
     }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleProceedToGameCountdown(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      DAS.Debug("GamepadDataReceiver", "NavigateToGameCountdownCallBack");
      // The countdown signal goes to every pad, whatever player ids the message may carry.
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleProceedToGameCountdown(message.proceedToGameCountdown);
      }
    }

    private void HandleTeamScoreUpdated(byte teamId, float teamScore) {
      // A zero team score is skipped. Otherwise every pad whose player's team id matches receives
      // the score, which a byte team score reaches as a float.
      if (teamScore == 0)
        return;
      
      foreach( var pad in this.AllGamepads.Values ) {
        if (pad.Player.PlayerTeam.TeamId == teamId ) {
          pad.HandleTeamScoreUpdated(teamScore);
        }
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleBattleScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.BattleScoreUpdated battleScoreUpdated = message.battleScoreUpdated;
      byte playerId = battleScoreUpdated.playerId;
      byte killerId = battleScoreUpdated.killerId;
      uint score = battleScoreUpdated.score;
      byte teamId = battleScoreUpdated.teamId;
      byte teamScore = battleScoreUpdated.teamScore;
      DAS.Debug("GamepadDataReceiver", "BattleScoreUpdateCallback" + " Player id: " + playerId + " killerId: " + killerId + " score: " + score + " team: " + teamId + " teamScore: " + teamScore);

      if (playerId == SEND_TO_ALL) {
        // For a broadcast id, the event is sent to the killer's pad, with the message's playerId
        // rewritten to killerId first so the pad sees its own id. Otherwise the victim's pad named
        // by playerId receives it.
        battleScoreUpdated.playerId = killerId;
        
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(killerId);
        if(pad != null)
          pad.HandleBattleScoreUpdated(battleScoreUpdated);
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleBattleScoreUpdated(battleScoreUpdated);
      }

      // The team score is handled after the per-player update, and on every path, including when
      // no pad was found.
      HandleTeamScoreUpdated(teamId, teamScore);
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleRaceScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RaceScoreUpdated raceScoreUpdated = message.raceScoreUpdated;
      byte playerId = raceScoreUpdated.playerId;
      uint lap = raceScoreUpdated.lap;
      byte teamId = raceScoreUpdated.teamId;
      byte teamScore = raceScoreUpdated.teamScore;
      DAS.Debug("GamepadDataReceiver", "RaceScoreUpdateCallback" + " Player id: " + playerId + " lap: " + lap + " team: " + teamId + " teamScore: " + teamScore);

      if (playerId == SEND_TO_ALL) {
        // Broadcast race scores go to every pad. A single id goes to that pad, if it exists.
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleRaceScoreUpdated(raceScoreUpdated);
        }
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleRaceScoreUpdated(raceScoreUpdated);
      }

      HandleTeamScoreUpdated(teamId, teamScore);
    }


    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleTagScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.TagScoreUpdated tagScoreUpdated = message.tagScoreUpdated;
      byte playerId = tagScoreUpdated.playerId;
      uint score = tagScoreUpdated.score;
      float scorePerSecond = tagScoreUpdated.scorePerSecond;
      byte teamId = tagScoreUpdated.teamId;
      byte teamScore = tagScoreUpdated.teamScore;
      DAS.Debug("GamepadDataReceiver", "TagScoreUpdateCallback" + " Player id: " + playerId + " score: " + score + " delta: " + scorePerSecond + " team: " + teamId + " teamScore: " + teamScore);


      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleTagScoreUpdated(tagScoreUpdated);
        }
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleTagScoreUpdated(tagScoreUpdated);
      }

      // The tag-score team update follows the same order as the battle and race handlers:
      // per-player first, then team.
      HandleTeamScoreUpdated(teamId, teamScore);
    }
    

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleTimeTrialScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.TimeTrialScoreUpdated timeTrialScoreUpdated = message.timeTrialScoreUpdated;
      byte playerId = timeTrialScoreUpdated.playerId;
      float totalTime = timeTrialScoreUpdated.totalTime;
      uint numLaps = timeTrialScoreUpdated.numLaps;
      byte teamId = timeTrialScoreUpdated.teamId;
      // Unlike the other score messages, the team score here is a float, matching
      // HandleTeamScoreUpdated's parameter.
      float teamScore = timeTrialScoreUpdated.teamScore;
      DAS.Debug("GamepadDataReceiver", "TimeTrialScoreUpdateCallback" + " Player id: " + playerId + " time: " + totalTime + " laps: " + numLaps + " team: " + teamId + " teamScore: " + teamScore);

      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleTimeTrialScoreUpdated(timeTrialScoreUpdated);
        }
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleTimeTrialScoreUpdated(timeTrialScoreUpdated);
      }

      HandleTeamScoreUpdated(teamId, teamScore);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleRankUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RankUpdated rankUpdated = message.rankUpdated;
      byte playerId = rankUpdated.playerId;
      // Ranks use the same broadcast or single routing as the score handlers, but without a team
      // step.
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleRankUpdated(rankUpdated);
        }
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleRankUpdated(rankUpdated);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGoalCompleted(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.GoalCompleted goalCompleted = message.goalCompleted;
      byte playerId = goalCompleted.playerId;
      // Goal completion has no broadcast case; only the named player's pad is notified.
      Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
      if(pad != null)
        pad.HandleGoalCompleted(goalCompleted);

    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleTutorialPhaseStart(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.CutsceneEventBegin tutorialPhaseStart = message.cutsceneEventStart;
      DAS.Debug("GamepadDataReceiver", "TutorialPhaseStart " + tutorialPhaseStart.cutsceneEvent.ToString());
      // The cutscene event is read once and passed to every pad. The message itself is not
      // forwarded.
      BaseStation.CutsceneEvent cutsceneEvent = tutorialPhaseStart.cutsceneEvent;
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleTutorialPhaseStart(cutsceneEvent);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleTutorialPhaseEnd(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.CutsceneEventEnd tutorialPhaseEnd = message.cutsceneEventEnd;
      DAS.Debug("GamepadDataReceiver", "TutorialPhaseEnd");
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleTutorialPhaseEnd(tutorialPhaseEnd.cutsceneEvent);
      }
      // After the pads, the same event is also sent to EventManager, so the pads are updated
      // before that call.
      EventManager.Instance.GP_OnTutorialPhaseEnd(tutorialPhaseEnd.cutsceneEvent);
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleCrashCoursePhaseSuccess(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.CrashCoursePhaseSuccess crashCoursePhaseSuccess = message.crashCoursePhaseSuccess;
      DAS.Debug("GamepadDataReceiver", "CrashCoursePhaseSuccess shouldTransition: " + crashCoursePhaseSuccess.shouldTransition);
      foreach (var pad in this.AllGamepads.Values) {
        // Only the shouldTransition flag is forwarded, not the whole message.
        pad.HandleCrashCoursePhaseSuccess(crashCoursePhaseSuccess.shouldTransition);
      }
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleCrashCourseReminder(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      DAS.Debug("GamepadDataReceiver", "CrashCourseReminder");
      foreach (var pad in this.AllGamepads.Values) {
        // This broadcast carries no data to the pads.
        pad.HandleCrashCourseReminder();
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleCountdownRequested(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.RequestTimeTrialCountdown timeTrialCountdownRequested = message.requestTimeTrialCountdown;
      byte playerId = timeTrialCountdownRequested.playerId;
      DAS.Debug("GamepadDataReceiver", "CountdownRequested for player " + playerId);
      // The player id is passed to every pad instead of choosing one pad.
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleCountdownRequested(playerId);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleLobbySyncCurrentPlayers(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.LobbySyncCurrentPlayers lobbySyncCurrentPlayers = message.lobbySyncCurrentPlayers;

      byte[] readyPlayers = lobbySyncCurrentPlayers.readyPlayerIds;
      Cyvavio.DriveEngine.GameService.LobbySyncType syncType = lobbySyncCurrentPlayers.syncType;

      // Formats the ready ids as a space-separated list, for example "0 2" when players 0 and 2
      // are ready.
      DAS.Debug("GamepadDataReceiver", "Players " + string.Join(" ", System.Array.ConvertAll(readyPlayers, x => x.ToString())) + " ready for " + syncType.ToString());

      foreach (var pad in this.AllGamepads.Values) {
        // Only pads whose player is the host receive the ready list, and only for the
        // WaitForGamepadBeforeCountdown sync type. Other sync types are logged but not forwarded.
        if (pad.Player.IsHost( ) && syncType == Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) {
          pad.HandlePlayersReadyForCountdown(readyPlayers);
        }
      }
    }
    
    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleLobbySyncAllPlayersReady(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      DAS.Debug("GamepadDataReceiver", "HandleLobbySyncAllPlayersReady");
      Cyvavio.DriveEngine.ExternalInterface.LobbySyncAllPlayersReady lobbySyncAllPlayersReady = message.lobbySyncAllPlayersReady;

      foreach (var pad in this.AllGamepads.Values) {
        // The sync type picks the pad call: countdown start for WaitForGamepadBeforeCountdown,
        // ready-gate passed for GenericReadyGate. Any other type reaches no pad. The check runs
        // again for each pad.
        if (lobbySyncAllPlayersReady.syncType == Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) {
          pad.HandleStartCountdownSequence();
        } else if (lobbySyncAllPlayersReady.syncType == Cyvavio.DriveEngine.GameService.LobbySyncType.GenericReadyGate) {
          pad.HandleReadyGatePassed();
        }
      }
    }
    
    private void HandleTimeTrialIntermission(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.TimeTrialIntermission timeTrialIntermission = message.timeTrialIntermission;
      byte nextPlayerId = timeTrialIntermission.nextPlayerId;
      DAS.Debug("GamepadDataReceiver", "TimeTrialIntermission, next player " + nextPlayerId);
      foreach (var pad in this.AllGamepads.Values) {
        // Every pad gets the id of the next player. The pads are not filtered by that id.
        pad.HandleTimeTrialIntermission(nextPlayerId);
      }
    }
    
    private void HandleTimeLeftUpdated(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.TimeLeftUpdated timeLeftUpdated = message.timeLeftUpdated;
      int secondsLeft = timeLeftUpdated.secondsLeft;
      bool isSuddenDeath = timeLeftUpdated.isSuddenDeath;
      DAS.Debug("GamepadDataReceiver", "TimeLeft, seconds " + secondsLeft + "sudden death" + isSuddenDeath);
      foreach (var pad in this.AllGamepads.Values) {
        // Seconds left and the sudden-death flag are sent to every pad as plain values.
        pad.HandleTimeLeftUpdated(secondsLeft, isSuddenDeath);
      }
    }
        
    private void HandlePlayerTakeover(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.PlayerTakeover playerTakeOver = message.playerTakeover;
      byte playerId = playerTakeOver.playerId;
      byte modelId = playerTakeOver.newVehicleModelId;
      float duration = playerTakeOver.slowMoDuration;
      DAS.Debug("GamepadDataReceiver", "PlayerTakeover, id " + playerId + " vehicleModelId " + modelId);
      // Only the local pad is notified, with the taken-over player's id, new vehicle model and
      // slow-motion duration. Nothing happens while LocalGamepad is null.
      Cyvavio.DriveEngine.Gamepad pad = this.LocalGamepad;
      if (pad != null) {
        pad.HandlePlayerTakeover(playerId, modelId, duration);
      }
    }
    
    private void HandleTakeoverSlowMoDone(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      DAS.Debug("GamepadDataReceiver", "TakeoverSlowMoDone");
      foreach (var pad in this.AllGamepads.Values) {
        // This broadcast carries no data; every pad is notified that the takeover slowdown has
        // ended.
        pad.HandleTakeoverSlowdownDone();
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleRumble(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      Cyvavio.DriveEngine.ExternalInterface.Rumble rumble = message.rumble;
      byte playerId = rumble.playerId;
      
      // Rumble uses the same broadcast or single routing as the score handlers.
      if (playerId == SEND_TO_ALL) {
        foreach (var pad in this.AllGamepads.Values) {
          pad.HandleRumble(rumble);
        }
      }
      else {
        Cyvavio.DriveEngine.Gamepad pad = this.GamePadForPlayerId(playerId);
        if(pad != null)
          pad.HandleRumble(rumble);
      }
    }

    /// <summary>
    /// Call back from the C# game layer/external interface/Game Drive engine
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleGameCompleted(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      // Builds a GamePlayerResultData for one player from the result message, attaches it to that
      // player's record in the current lobby, then forwards the raw message to every pad.
      Cyvavio.DriveEngine.ExternalInterface.GameCompleted resultMessage = message.gameCompleted;

      byte playerId = resultMessage.playerId;
      float damageDealt = resultMessage.damageDealt;
      float damageReceived = resultMessage.damageReceived;
      ushort deaths = resultMessage.deaths;
      ushort kills = resultMessage.kills;
      ushort points = resultMessage.points;
      uint rank = resultMessage.rank;
      uint teamRank = resultMessage.teamRank;
      float totalTimeInMatch = resultMessage.totalTimeInMatch;
      uint laps = resultMessage.laps;
      uint starPoints = resultMessage.starPoints;
      uint[] medalIds = resultMessage.medalIds;
      uint[] medalCount = resultMessage.medalCount;
      // Sizes come from the array lengths. The medal, bounty and star arrays are treated as
      // parallel pairs, so each pair must have equal lengths.
      uint medalIdsSize = (uint)medalIds.Length;
      ushort[] achievements = resultMessage.achievements;
      uint achievementsSize = (uint)achievements.Length;

      uint[] bountyIds = resultMessage.bountyIds;
      uint[] bountyValues = resultMessage.bountyValues;
      uint bountySize = (uint)bountyIds.Length;

      uint[] starCommanderIds = resultMessage.starCommanderIds;
      uint[] starTypes = resultMessage.starTypes;
      uint starCount = (uint)starCommanderIds.Length;

      uint looseLootDropsAwarded = resultMessage.looseLootDropsAwarded;
      uint coinValue = resultMessage.coinValue;

      DAS.Debug("GamepadDataReceiver", "Received Results Callback" + playerId);

      // Stops before building anything when there is no current lobby or the player id is not
      // found in it. One warning covers both cases.
      if (ApplicationServices.GameService.CurrentLobbyData == null
        || ApplicationServices.GameService.CurrentLobbyData.SlotPlayers == null
        || (ApplicationServices.GameService.CurrentLobbyData.FindPlayerByGameId(playerId) == null)) {
        DAS.Warn("GamepadDataReceiver", "Received Results Event, but either lobby is null or the player does not exist anymore, lets quit");
        return;
      }

      GamePlayerResultData resultData = new GamePlayerResultData();
      resultData.PlayerId = playerId;
      resultData.DamageDealt = damageDealt;
      resultData.DamageReceived = damageReceived;
      resultData.Deaths = deaths;
      resultData.Kills = kills;
      resultData.Points = points;
      resultData.Rank = rank;
      resultData.TeamRank = teamRank;
      resultData.TotalTimeInMatch = totalTimeInMatch;
      resultData.Laps = laps;
      resultData.StarPoints = starPoints;
      resultData.LooseLootDropsAwarded = looseLootDropsAwarded;
      resultData.CoinValue = coinValue;
      // Reads the vehicle image through the player's Vehicle, so that player's Vehicle must be set
      // when results arrive.
      resultData.VehicleImage = ApplicationServices.GameService.CurrentLobbyData.FindPlayerByGameId(playerId).Vehicle.Image;

      resultData.Achievements = AchievementType.GetListFromArray(achievements, achievementsSize);
      resultData.Medals = MedalType.GetListFromArrays(medalIds, medalCount, medalIdsSize);
      resultData.Bounties = new System.Collections.Generic.List<BountyData>();
      // Indexes bountyValues by the length of bountyIds. Example: ids [4, 7] with values [100, 50]
      // give two BountyData records, 4→100 and 7→50.
      for (int i = 0; i < bountySize; i++) {
        BountyData bounty = new BountyData();
        bounty.PlayerId = bountyIds[i];
        bounty.Value = bountyValues[i];

        resultData.Bounties.Add(bounty);
      }

      resultData.Stars = new System.Collections.Generic.List<CommanderStarData>();
      for (int i = 0; i < starCount; i++) {
        CommanderStarData star = new CommanderStarData();
        star.CommanderId = starCommanderIds[i];
        // Each numeric star type is cast to ECommanderStarType and paired with the commander id at
        // the same index.
        star.StarType = (ECommanderStarType)starTypes[i];
        resultData.Stars.Add(star);
      }

      DAS.Debug("GamepadDataReceiver", resultData.ToString());

      // might have been quit during game complete, if so just return.
      if (ApplicationServices.GameService.CurrentLobbyData == null) {
        DAS.Warn("GamepadDataReceiver", "Game Lobby is null, must be force quit, can't assign results");
        return;
      }

      // Looked up again by game player id. The result replaces any earlier Result on that record.
      GamePlayerData playerData = ApplicationServices.GameService.CurrentLobbyData.FindPlayerByGameId(playerId);
      playerData.Result = resultData;

      // Every pad receives the raw result message, not the built result data, and this happens
      // only after the result has been stored.
      foreach (var pad in this.AllGamepads.Values) {
        pad.HandleGameCompleted(resultMessage);
      }
    }
    
    #endregion // Callbacks from CLAD
  }
}
