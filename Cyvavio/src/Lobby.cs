/*
 * Wraps the game service's current lobby data and turns UI requests into game service messages.
 * Every read goes through LobbyData, which is fetched from ApplicationServices.GameService on each
 * access, and each property falls back to a default when no lobby exists. Create methods record
 * the local mode, reset start options and send the create message; the host and tournament paths
 * also install a lobby listener and send the miscellaneous lobby parameters. Player lookups scan
 * SlotPlayers by player id or vehicle id, and the vehicle pool is only used by the debug scenario.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.Models;
using Cyvavio.DriveEngine.GameService;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

/// <summary>
/// The hierarchy is
/// Ui Listeners (Menus, Popups, etc)
/// -> Lobby Listeners (TournamentLobbyListener, etc)
///    -> Lobby (this)
///       -> GameLobbyData (stores the lobby information that is broadcast from DriveEngine. Also contains all players.)
///       </summary>
public class Lobby {
  // MAX_PLAYERS is defined as Base Player + 3 Baby Coms = 4 Players
  public const int MAX_PLAYERS = 4;

  // Reserved for Reporting To The Backend
  public static byte NO_PLAYER_ID = 254;

  public enum LobbyMode {
    None = 0,
    Host,
    Client
  }

  public enum LobbyStartOptions {
    None = 0,
    Rematch
  }
  /// <summary>
  /// Changed only by the create methods and DestroyGame, never derived from LobbyData, so it can
  /// disagree with the service's actual lobby.
  /// </summary>
  private LobbyMode _CurrentLobbyMode;

  private LobbyListener _LobbyListener;

  private LobbyStartOptions _StartOptions;

  VehiclePool _VehiclePool;

  public Lobby() {
    // The pool is only used by LoadDebugScenario.
    _VehiclePool = VehiclePool.CreateVehiclePool();
  }

  /// <summary>
  /// Not cached: two reads in one method can see different lobbies if the service's current lobby
  /// changes. Null when there is no lobby.
  /// </summary>
  public GameLobbyData LobbyData { get { return ApplicationServices.GameService.CurrentLobbyData; } }

  public bool DoesLobbyExist { get { return LobbyData != null; } }

  public LobbyMode Mode { get { return _CurrentLobbyMode; } }

  public ulong GameId { get { return (null != LobbyData) ? LobbyData.GameId : 0; } }

  /// <summary>
  /// With no lobby a fresh empty dictionary is returned on each call, so anything added to it is
  /// lost.
  /// </summary>
  public Dictionary<uint, GamePlayerData> SlotPlayers { get { return (null != LobbyData) ? LobbyData.SlotPlayers : new Dictionary<uint, GamePlayerData>(); } }

  public GamePlayerData LocalPlayer { get { return (null != LobbyData) ? LobbyData.LocalPlayer : null; } }

  public GameLobbyState State { get { return (null != LobbyData) ? LobbyData.State : GameLobbyState.Initial; } }

  public bool IsTournamentGame {
    get {
      if (LobbyData == null) return false;

      return (LobbyData.LobbyType == GameLobbyType.Tournament);
    }
  }

  public bool IsTeamPlayEnabled {
    get {
      if (LobbyData == null) return false;

      return LobbyData.IsTeamSelectionEnabled;
    }
  }

  public MissionData CurrentMission {
    get { return (LobbyData != null) ? LobbyData.CurrentMission : null; }
    // The setter is silently ignored when there is no lobby.
    set { if (LobbyData != null) LobbyData.CurrentMission = value; }
  }

  public string TrackString {
    get { return (null != LobbyData) ? LobbyData.TrackString : null; }
    set {
      if (null != LobbyData) {
        LobbyData.TrackString = value;
      }
    }
  }

  public LobbyStartOptions StartOptions {
    get { return _StartOptions; }
    set { _StartOptions = value; }
  }

  public override string ToString() {
    StringBuilder build = new StringBuilder();
    build.Append("<Lobby ");

    if (null == LobbyData) {
      build.Append("NO GameLobbyData>");
    }
    else {
      build.Append(LobbyData.ToString());
      build.Append(">");
    }

    return build.ToString();
  }

  public void SetPrototypeVehicleLineupEnabled(bool enable) {
    ApplicationServices.GameService.SetPrototypeVehicleLineupEnabled(enable);
  }

  public void CreateLocalGame() {
    DAS.Info("Lobby.CreateLocalGame", String.Empty);
    _CurrentLobbyMode = LobbyMode.Host;
    ApplicationServices.GameService.SendCreateLocalGame();
    _StartOptions = LobbyStartOptions.None;
  }

  /// <summary>
  /// Builds on CreateLocalGame, which sets mode Host and start options None, then marks the lobby
  /// as a tournament, turns on team selection and installs the tournament listener before sending
  /// the lobby parameters.
  /// </summary>
  public void CreateTournamentGame() {
    DAS.Info("Lobby.CreateTournamentGame", String.Empty);
    CreateLocalGame();
    ApplicationServices.GameService.SetGameLobbyType(GameLobbyType.Tournament);
    ApplicationServices.GameService.SetTeamSelectionEnabled(true);
    ApplicationServices.GameService.LobbyListener = new TournamentLobbyListener();

    SendMiscGameParams();
  }

  public void CreateHostGame() {
    DAS.Info("Lobby.CreateHostGame", String.Empty);
    _CurrentLobbyMode = LobbyMode.Host;
    ApplicationServices.GameService.SendCreateHostGame();
    _StartOptions = LobbyStartOptions.None;
    // Unlike CreateLocalGame, the host path installs the open-play listener.
    ApplicationServices.GameService.LobbyListener = new OpenPlayLobbyListener();

    SendMiscGameParams();
  }

  /// <summary>
  /// Sends three lobby parameters. The loot message is sent only when the Coins_Instead_Of_Loot
  /// gate is off; otherwise no loot message is sent at all. Support items follow whether the Race
  /// mode is unlocked, and power zones follow IsFXZUnlocked. Called after the host, tournament and
  /// rematch paths.
  /// </summary>
  public void SendMiscGameParams() {
    // GameLobbyParams collection. We may need a better owner for these kind of miscellaneous flags.
    bool lootEnabled = !ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Coins_Instead_Of_Loot);
    if (lootEnabled) {
      ApplicationServices.GameService.SendSetLootInsteadOfCoins();
    }

    bool supportItemsEnabled = !ApplicationServices.ContentUnlockService.IsGameModeLocked(GameType.GAME_DEFINITION_ID_RACE);
    ApplicationServices.GameService.SendSetSupportItemsEnabled(supportItemsEnabled);

    bool powerZonesEnabled = ApplicationServices.ContentUnlockService.IsFXZUnlocked();
    ApplicationServices.GameService.SendSetPowerZonesActive(powerZonesEnabled);
  }

  public void CreateClientGame() {
    DAS.Info("Lobby.CreateClientGame", String.Empty);
    _CurrentLobbyMode = LobbyMode.Client;
    ApplicationServices.GameService.SendCreateClientGame();
    _StartOptions = LobbyStartOptions.None;
  }

  public void DestroyGame() {
    DAS.Info("Lobby.DestroyGame", String.Empty);
    _CurrentLobbyMode = LobbyMode.None;
    // The listener is cleared before the lobbies are removed. Start options are left as they are.
    ApplicationServices.GameService.LobbyListener = null;
    ApplicationServices.GameService.RemoveAllLobbies();
    ApplicationServices.CampaignService.ClearCampaignGame();
  }

  public void Rematch() {
    if (null == LobbyData) {
      DAS.Warn("Lobby.Rematch.MissingLobby", "Rematch called when LobbyData==null");
    }
    else {
      // The mission must be read before RemoveCurrentLobby, because LobbyData is fetched from the
      // service and returns null once the lobby is removed. With no lobby the rematch still
      // proceeds after the warning, and the mode is left unchanged.
      MissionData currentMission = LobbyData.CurrentMission;
      if (null != currentMission) {
        // Hack because drive engine hasn't told us it has stopped us and we have been destroyed yet
        // thus we get a DE msg saying a new mission has been chosen
        ApplicationServices.GameService.NextLobbyMission = currentMission;
      }
    }

    ApplicationServices.GameService.RemoveCurrentLobby();

    ApplicationServices.GameService.SendRematch();
    _StartOptions = LobbyStartOptions.None;

    SendMiscGameParams();
  }

  public void ResetGame() {
    ApplicationServices.GameService.SendResetGame();
  }

  public void RemoveAllAI() {
    ApplicationServices.GameService.SendRemoveAllAi();
  }

  public bool IsGameReadyToStart() {
    return LobbyData != null && LobbyData.IsGameReadyToStart();
  }

  public void ReadyForStart() {
    ApplicationServices.GameService.ReadyForGameStart();
  }

  public void InitGame() {
    ApplicationServices.GameService.SendStartGame();
  }

  public void StartGame() {
    ApplicationServices.GameService.UserRespondedOK();
  }

  public void StopGame() {
    ApplicationServices.GameService.SendStopGame();
  }

  public void SetGameType(uint definitionId, int valueToReach) {
    ApplicationServices.GameService.SendSelectGameType(definitionId, valueToReach);
  }

  public GameType GetGameType() {
    // Kept in a local so the null check and the lookup both use the same lobby object.
    GameLobbyData lobbyData = LobbyData;
    GameType retVal = null;
    if (null != lobbyData) {
      retVal = GameType.GetGameType(lobbyData.GameDefinitionId);
    }

    return retVal;
  }

  public GameLobbyFailedReason GetFailedReason() {
    if (DoesLobbyExist) {
      return LobbyData.FailedReason;
    }

    return GameLobbyFailedReason.NoReason;
  }

  public void SetMapFile(string mapFile) {
    ApplicationServices.GameService.SetRoadMapFileName(mapFile);
  }

  public void AddCommander(uint commanderId, ulong vehicleUuid) {
    ApplicationServices.GameService.SendAddAI(commanderId, vehicleUuid, GamePlayerType.Ai);
  }

  public void SetCommander(uint commanderId, byte slotId, GamePlayerType playerType = GamePlayerType.Ai) {
    if (NO_PLAYER_ID == slotId) {
      // NO_PLAYER_ID stands for the first slot.
      slotId = 0;
    }
    ApplicationServices.GameService.SendSetSlotAI(commanderId, slotId, playerType);
  }

  public void RemoveCommander(byte slotId) {
    ApplicationServices.GameService.SendRemoveSlotAI(slotId);
  }

  /// <summary>
  /// Expects a lobby with a local player. A disconnect is sent first only when the current state is
  /// neither Disconnected nor Unknown; the connect is always sent.
  /// </summary>
  public void ConnectLocalPlayerToVehicle(ulong vehicleUuid) {
    // First disconnect existing vehicle
    if (LobbyData.LocalPlayer.ConnectionState != ConnectionState.Disconnected && LobbyData.LocalPlayer.ConnectionState != ConnectionState.Unknown) {
      ApplicationServices.GameService.SendDisconnectVehicleForLocalPlayer();
    }

    // Now connect new one
    ApplicationServices.GameService.SendConnectVehicleForLocalPlayer(vehicleUuid);
  }

  public void ConnectSlotToVehicle(byte slotId, ulong vehicleUuid) {
    // First disconnect existing vehicle if there is one
    GamePlayerData gamePlayer;
    // The byte slot id widens to the dictionary's uint key. The disconnect uses the slot id stored
    // on the player data, while the connect uses the caller's id; the connect is sent even when
    // the slot is empty.
    if (SlotPlayers.TryGetValue(slotId, out gamePlayer) && gamePlayer.Vehicle != null) {
      if (gamePlayer.Vehicle.ConnectionState != ConnectionState.Disconnected && gamePlayer.Vehicle.ConnectionState != ConnectionState.Unknown) {
        ApplicationServices.GameService.SendDisconnectVehicleForSlot(gamePlayer.SlotId);
      }
    }

    // Now connect new one
    ApplicationServices.GameService.SendConnectVehicleForSlot(slotId, vehicleUuid);
  }

  public void RemoveVehicle(byte slotId) {
    ApplicationServices.GameService.SendDisconnectVehicleForSlot(slotId);
  }

  // Note: slotId is used to track and verify the UI elements being updated.
  //       If things ever change and we stop using the slots for this, this method will
  //       need to be changed.
  public void RequestUpdate() {
    // NO_PLAYER_ID (254) marks "no local player", which makes the overload send nothing.
    byte slotId = NO_PLAYER_ID;
    if (DoesLobbyExist && LocalPlayer != null) {
      slotId = LocalPlayer.GamePlayerId;
    }
    RequestUpdate(slotId);
  }

  public void RequestUpdate(byte gamePlayerId) {
    if (NO_PLAYER_ID != gamePlayerId) {
      ApplicationServices.GameService.RequestLobbyUpdate(gamePlayerId);
    }
  }

  public List<ulong> GetVehicleIds() {
    List<ulong> retVal;
    if (!DoesLobbyExist) {
      retVal = new List<ulong>();
    }
    else {
      retVal = LobbyData.GetVehicleIds();
    }
    return retVal;
  }

  public bool TryGetPlayerForSlot(byte slotId, out GamePlayerData gamePlayer) {
    return SlotPlayers.TryGetValue(slotId, out gamePlayer);
  }

  /// <summary>
  /// Returns true whenever the slot has a player, passing the player's VehicleConnectionUUID
  /// through unchecked. An empty slot returns false with a vehicle id of 0.
  /// </summary>
  public bool TryGetVehicleIdForSlot(byte slotId, out ulong vehicleId) {
    GamePlayerData gamePlayer;
    if (!TryGetPlayerForSlot(slotId, out gamePlayer)) {
      vehicleId = 0;
      return false;
    }

    vehicleId = gamePlayer.VehicleConnectionUUID;
    return true;
  }

  public bool TryGetPlayer(byte gamePlayerId, out GamePlayerData gamePlayer) {
    gamePlayer = null;
    if (!DoesLobbyExist) {
      return false;
    }

    bool found = false;
    // A linear scan that returns the first match in the dictionary's enumeration order; ElementAt
    // on a Dictionary walks from the start on each step.
    for (int i = 0; i < SlotPlayers.Count; i++) {
      KeyValuePair<uint, GamePlayerData> kvp = SlotPlayers.ElementAt(i);
      GamePlayerData compareTo = kvp.Value;
      if (compareTo.GamePlayerId == gamePlayerId) {
        found = true;
        gamePlayer = compareTo;
        break;
      }
    }

    return found;
  }

  public bool TryGetPlayerForVehicle(ulong vehicleId, out GamePlayerData gamePlayer) {
    gamePlayer = null;
    if (!DoesLobbyExist) {
      return false;
    }

    bool found = false;
    // Same first-match scan as TryGetPlayer, but compares each player's VehicleConnectionUUID.
    for (int i = 0; i < SlotPlayers.Count; i++) {
      KeyValuePair<uint, GamePlayerData> kvp = SlotPlayers.ElementAt(i);
      GamePlayerData compareTo = kvp.Value;
      if (compareTo.VehicleConnectionUUID == vehicleId) {
        found = true;
        gamePlayer = compareTo;
        break;
      }
    }

    return found;
  }

  public bool HasVehicle(ulong vehicleId) {
    GamePlayerData gamePlayer = null;
    return TryGetPlayerForVehicle(vehicleId, out gamePlayer);
  }

  public bool LoadDebugScenario() {
    // Runs only while the lobby is collecting data. The current game is destroyed and recreated as
    // host before the vehicle count is checked, so a false return from the fewer-than-two check
    // still leaves a new, empty host lobby with Race selected.
    if (LobbyData == null || LobbyData.State != GameLobbyState.CollectingData) {
      return false;
    }
    DestroyGame();
    CreateHostGame();
    _VehiclePool.StartDiscoveringVehicles();
    // Selects Race with a valueToReach of 5.
    ApplicationServices.GameService.SendSelectGameType(GameType.GAME_DEFINITION_ID_RACE, 5);

    // Read right after discovery starts. Vehicle 0 goes to the local player and vehicle 1 to a
    // random AI commander.
    List<Vehicle> VehicleList = _VehiclePool.VehicleList();
    if (VehicleList.Count < 2) {
      return false;
    }
    ApplicationServices.GameService.SendConnectVehicleForLocalPlayer(VehicleList[0].UuId);
    CommanderType commander = CommanderType.GetRandomCommander();
    ApplicationServices.GameService.SendAddAI(commander.CommanderId, VehicleList[1].UuId, GamePlayerType.Ai);

    return true;
  }

}
