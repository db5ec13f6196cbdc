using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using GameDefinition = Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition;

/// <summary>
/// Holds one game definition from the engine and keeps a static table of all of them, keyed by game
/// type id.
/// </summary>
public class GameType {

  #region Delegates

  // delegate used to remove circular dependency with ExternalMessage.
  private class GameTypeDelegate {
    public GameTypeDelegate() {
    }

    ///
    /// a callback for when the game defintiions come through from the engine
    /// 
    public void HandleUpdateGameTypesCallback(FromEngineMessage message) {

      UpdateGameTypes list = message.updateGameTypes;
      DAS.Debug("GameTypeDelegate.receivedGameTypes", "count = " + list.gameTypes.Length);

      // Entries are upserted by id, so a refresh overwrites known ids but never removes ids the
      // engine stopped sending.
      for (int i = 0; i < list.gameTypes.Length; ++i) {
        GameDefinition gameDef = list.gameTypes[i];
        GameType.AddGameDefinition(gameDef);
      }

      // Set only after every definition is stored, so readers polling this flag see a complete
      // table.
      GameType.IsDataRequestCompleted = true;

    }

    public void RefreshGameDefinitions() {
      // Cleared before the request goes out, so the flag stays false until the new reply has been
      // applied.
      GameType.IsDataRequestCompleted = false;
      // we are now able to send messages to dispatcher
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateGameTypes, this, this.HandleUpdateGameTypesCallback);

      // request updated gametype data
      ToEngineMessage msg = new ToEngineMessage();
      // The request carries no payload; the reply arrives later through the subscribed callback,
      // not from this call.
      msg.requestGameTypeUpdateAll = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
    }
  }

  // for processing different messages.
  private static GameTypeDelegate s_Delegate = new GameTypeDelegate();

  // self pointing singleton: creates new gametypes on the fly as needed.
  private static Dictionary<uint, GameType> GameTypeDict = new Dictionary<uint, GameType> ();

  /// <summary>
  /// Public and writable; it only reports whether the last refresh reply has been handled.
  /// </summary>
  public static bool IsDataRequestCompleted = false;

  #endregion

  /// this class is instantiated in engine and game types are initialized in engine
  /// it should always have all the game types we will need assigned
  private GameDefinition _GameDef;

  public const uint GAME_DEFINITION_ID_INVALID = 0;
  public const uint GAME_DEFINITION_ID_BATTLE = 1;
  public const uint GAME_DEFINITION_ID_TUTORIAL = 19;
  public const uint GAME_DEFINITION_ID_RACE = 6;
  public const uint GAME_DEFINITION_ID_KOTH = 43;
  public const uint GAME_DEFINITION_ID_TIME_TRIAL = 38;
  public const uint GAME_DEFINITION_ID_TAKEOVER = 14;
  public const uint GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK = 3;
  public const uint GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM = 4;
  public const uint GAME_DEFINITION_ID_TRUCK_PRACTICE = 15;
  public const uint GAME_DEFINITION_ID_PRACTICE_MODE = 17;
  public const uint GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE = 7;
  public const uint GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE = 8;
  public const uint GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE = 9;
  public const uint GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE = 10;
  public const uint GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE = 11;
  public const uint GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE = 12;
  public const uint GAME_DEFINITION_ID_PARADE = 13;
  public const uint GAME_DEFINITION_ID_SDK = 20;
  public const uint GAME_DEFINITION_ID_CRASHCOURSE = 16;
  public const uint GAME_DEFINITION_ID_PURERACE = 18;

  ///
  /// construct game type from flatbuffer data
  /// NOTE no matching constructor needed in engine
  /// 
  public GameType(GameDefinition gameDef) {
    _GameDef = gameDef;
  }

  #region Properties and accessors

  public string Name {
    get {
      return _GameDef.name;
    }
  }

  public string ScoreName {
    get {
      return _GameDef.scoreUnits;
    }
  }

  public uint GameTypeId {
    get {
      return _GameDef.gameTypeId;
    }
  }

  public uint MinPlayers {
    get {
      return _GameDef.minPlayers;
    }
  }

  public string[] Details {
    get {
      return _GameDef.descriptionLines;
    }
  }

  /// the allowable matchscores for this type 
  public int[] ScoreOptions {
    get {
      return _GameDef.scoreValues;
    }
  }

  /// ScoreOptions is probably a better name, but
  /// all the other data-driven stuff is using ScoreValue and ScoreValues
  public int[] ScoreValues {
    get {
      return _GameDef.scoreValues;
    }
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("Game Type <");

    sb.Append("Id [" + GameTypeId.ToString() + "]; ");
    sb.Append("Name [" + Name + "]; ");
    sb.Append("MinPlayers [" + MinPlayers.ToString() + "]; ");
    sb.Append("Description [" + GetDescription() + "]; ");

    // Throws if the definition has no score values array, since Select needs a non-null source.
    sb.Append("Score [" + ScoreName + ": " + string.Join(",", ScoreValues.Select(x => x.ToString()).ToArray()) + "];");

    sb.Append(" >");
    return sb.ToString();
  }

  /// <summary>
  /// Returns the live table rather than a copy, so callers see later refreshes and can modify it.
  /// </summary>
  public static Dictionary<uint, GameType> GetGameTypes() {

    return GameTypeDict;
  }

  // concatenate all the details strings together with a space between them
  public string GetDescription() {
    // An empty Details array gives an empty string; a null array makes string.Join throw.
    string rewardString = string.Join(" ", Details);
    return rewardString;
  }

  /// <summary>
  /// Returns null for an unknown id, including before the first refresh has completed.
  /// </summary>
  public static GameType GetGameType(uint gameTypeId) {
    GameType result = null;
    GameTypeDict.TryGetValue(gameTypeId, out result);
    return result;
  }

  public static bool TryGetGameType(uint gameTypeId, out GameType gameType) {
    return GameTypeDict.TryGetValue(gameTypeId, out gameType);
  }

  ///
  /// factory method. use to set/update game type collection
  /// 
  private static void AddGameDefinition(GameDefinition gameDef) {

    // The field is initialized at declaration, so this only matters if something else sets it to
    // null.
    if (GameTypeDict == null) {
      GameTypeDict = new Dictionary<uint, GameType> ();

    }

    GameType g = new GameType(gameDef);
    DAS.Debug("GameType.AddGameDefinition", g.ToString());
    // The indexer overwrites an existing entry with the same id, so duplicates keep the last
    // definition received.
    GameTypeDict[gameDef.gameTypeId] = g;
  }

  /// Hard coded this for easy updates
  public static UInt32 GetUIGameTypeID(UInt32 gameTypeId) {
    // Collapses tutorial, onboarding and cutscene variants onto the mode the UI shows, e.g. 9 and
    // 12 map to 1 (battle) and 7 maps to 43.
    switch (gameTypeId) {
      case GAME_DEFINITION_ID_CRASHCOURSE:
        return GAME_DEFINITION_ID_CRASHCOURSE;
      case GAME_DEFINITION_ID_PURERACE:
        return GAME_DEFINITION_ID_PURERACE;
      case GAME_DEFINITION_ID_RACE:                      
      case GAME_DEFINITION_ID_TUTORIAL:      
      case GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
        return GAME_DEFINITION_ID_RACE;
      case GAME_DEFINITION_ID_BATTLE:  
      case GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:      
      case GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
      case GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE:
      case GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE:
      case GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE:
        return GAME_DEFINITION_ID_BATTLE;
      
      case GAME_DEFINITION_ID_KOTH:
      case GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
      case GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE:
        return GAME_DEFINITION_ID_KOTH;

      case GAME_DEFINITION_ID_TAKEOVER: 
        return GAME_DEFINITION_ID_TAKEOVER;

      case GAME_DEFINITION_ID_TIME_TRIAL: 
        return GAME_DEFINITION_ID_TIME_TRIAL;

      case GAME_DEFINITION_ID_PRACTICE_MODE:
        return GAME_DEFINITION_ID_PRACTICE_MODE;

      case GAME_DEFINITION_ID_TRUCK_PRACTICE:     
        return GAME_DEFINITION_ID_TRUCK_PRACTICE;
      // Any id not listed, including 0 (invalid), 13 (parade) and 20, is shown as race (6).
      default: 
        return GAME_DEFINITION_ID_RACE;

    }
  }

  ///
  /// call this to refresh data from engine
  ///   
  public static void RefreshGameTypes() {
    s_Delegate.RefreshGameDefinitions();
  }

  #endregion

  /// Game types by name, as the dev gamepad switches on them. Those this game's
  /// definitions hold take their GAME_DEFINITION_ID (Sandbox is practice: no score); the older modes
  /// that no definition holds sit past every id, so they match no game.
  public enum Types : uint {
    FreeForAll = GAME_DEFINITION_ID_BATTLE, Laps = GAME_DEFINITION_ID_RACE, TagHill = GAME_DEFINITION_ID_KOTH,
    TimeTrial = GAME_DEFINITION_ID_TIME_TRIAL, TakeOver = GAME_DEFINITION_ID_TAKEOVER, Tutorial = GAME_DEFINITION_ID_TUTORIAL,
    Sandbox = GAME_DEFINITION_ID_PRACTICE_MODE,
    Relay = 200, Team, Elimination, Juggernaut, Coins, TeamCoins, Possession, TeamPossession
  }

}
