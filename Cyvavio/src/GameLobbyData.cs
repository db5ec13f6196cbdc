/*
 * Holds the state of one game lobby: identifiers, lobby and host states, the game definition and
 * target value, active mutators, and the players in SlotPlayers keyed by a uint. Most queries are
 * linear scans over SlotPlayers, matching on player id, vehicle connection id, commander status or
 * commander preferences. IsGameReadyToStart and IsGameReadyToStartDescription run parallel check
 * sequences, one returning a bool and the other the first failing reason as text. The description
 * version also rejects charging players when dev features are off, and it skips the NO_PLAYER_ID
 * check. The constructor creates SlotPlayers and an empty ActiveMutators array, so these loops run
 * safely on an empty lobby.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// One bounty entry, pairing a player id with a point value;
/// GamePlayerResultData.GetBountyPointsEarned sums Value over a list of these.
/// </summary>
public class BountyData
{
    public uint PlayerId;
    public uint Value;

    public BountyData()
    {

    }

    public override string ToString()
    {
        string s;
        // For PlayerId 7 and Value 50, this produces "PlayerId [7][50];".
        s = "PlayerId [" + this.PlayerId + "][" + Value + "];";
        return s;
    }
}

/// <summary>
/// Pairs a commander id with a star type; GamePlayerResultData.Clone copies both fields into a new
/// instance.
/// </summary>
public class CommanderStarData
{
    public UInt32 CommanderId;
    public ECommanderStarType StarType;

    public CommanderStarData()
    {

    }

    public override string ToString()
    {
        String s;
        s = "CommanderId [" + this.CommanderId + "][" + StarType + "];";
        return s;
    }
}

public class GameLobbyData
{
    // Game state
    public UInt64 GameId;
    public GameLobbyState State;
    public HostPreGameLobbyState HostState;
    public GameLobbyFailedReason FailedReason;
    public GameLobbyType LobbyType;
    public UInt32 GameDefinitionId;
    /// <summary>
    /// Compared with each commander's PreferenceValueToReach in IsPreferredThreshold and
    /// GetCommanderForScoreHint.
    /// </summary>
    public UInt32 ValueToReach;
    /// <summary>
    /// Both readiness methods report not ready when this is false, before they look at any player.
    /// </summary>
    public bool IsLocalGame;
    public bool IsTeamSelectionEnabled;
    public string RoadMapFileName;
    public Cyvavio.DriveEngine.ExternalInterface.GameEndState GameEndState;
    public GameServiceEventType LastEventReceived;
    public UInt64 LastAIVehicleUUID;
    public string LastLootImage;
    public String TrackString;
    /// <summary>
    /// The constructor sets this to an empty array, not null, so the mutator loops run zero times
    /// in a fresh lobby.
    /// </summary>
    public MG.MutatorData[] ActiveMutators;
    public MissionData CurrentMission;

    /// <summary>
    /// GetHostPlayerName reads key 0 as the host; lookups by player id or vehicle scan the values
    /// and ignore the keys.
    /// </summary>
    public Dictionary<uint, GamePlayerData> SlotPlayers;
    public GamePlayerData LocalPlayer;

    public GameLobbyData()
    {
        SlotPlayers = new Dictionary<uint, GamePlayerData>();
        ActiveMutators = new MG.MutatorData[0];
    }

    /// <summary>
    /// Returns the first player whose GamePlayerId matches, or null if none does; the dictionary
    /// key plays no part in the match.
    /// </summary>
    public GamePlayerData FindPlayerByGameId(uint GamePlayerId)
    {
        foreach (GamePlayerData GamePlayer in SlotPlayers.Values)
        {
            if (GamePlayer.GamePlayerId == GamePlayerId)
            {
                return GamePlayer;
            }
        }
        return null;
    }

    /// <summary>
    /// Stops at the first entry with a matching type; an empty array gives false.
    /// </summary>
    public bool IsMutatorActive(MG.MutatorType mutator)
    {
        for (int i = 0; i < ActiveMutators.Length; i++)
        {
            if (ActiveMutators[i].mutatorType == mutator)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the data of the first matching entry. When no entry matches, it logs an error
    /// through DAS.Error and returns null, so callers that cannot handle null should check
    /// IsMutatorActive first.
    /// </summary>
    public MG.MutatorConfigData[] GetMutatorData(MG.MutatorType mutator)
    {
        // find first instance of mutator
        for (int i = 0; i < ActiveMutators.Length; i++)
        {
            if (ActiveMutators[i].mutatorType == mutator)
            {
                return ActiveMutators[i].data;
            }
        }
        DAS.Error("GameLobbyData.GetMutatorData", "requested mutator data for a mutator " + mutator + " that isn't active");
        return null;
    }

    /// <summary>
    /// Collects vehicle connection ids in dictionary enumeration order; zero means no vehicle and
    /// is skipped, as in the readiness checks.
    /// </summary>
    public List<UInt64> GetVehicleIds()
    {
        List<UInt64> result = new List<ulong>();
        for (int i = 0; i < SlotPlayers.Count; ++i)
        {
            KeyValuePair<UInt32, GamePlayerData> pair = SlotPlayers.ElementAt(i);
            GamePlayerData currentPlayerData = pair.Value;
            UInt64 uuid = currentPlayerData.VehicleConnectionUUID;
            if (uuid > 0)
            {
                result.Add(uuid);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true with the first player whose VehicleConnectionUUID equals vehicleId; otherwise
    /// gamePlayer stays null. Passing 0 matches the first player with no vehicle id.
    /// </summary>
    public bool TryGetPlayerForVehicle(UInt64 vehicleId, out GamePlayerData gamePlayer)
    {
        gamePlayer = null;
        bool found = false;

        for (int i = 0; i < SlotPlayers.Count; ++i)
        {
            KeyValuePair<UInt32, GamePlayerData> pair = SlotPlayers.ElementAt(i);
            GamePlayerData currentPlayerData = pair.Value;
            
            if (currentPlayerData.VehicleConnectionUUID == vehicleId)
            {
                found = true;
                gamePlayer = currentPlayerData;
                break;
            }
        }

        return found;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("GameLobbyData ToString");
        // Prints in hex, so a GameId of 255 appears as "0xFF"; VehicleConnectionUUID below uses
        // the same format.
        sb.Append(" GameId: " + string.Format("0x{0:X}", this.GameId));
        sb.Append(" State: " + this.State);
        sb.Append(" HostState: " + this.HostState);
        sb.Append(" FailedReason: " + this.FailedReason);

        sb.Append(" LastEventReceived: " + this.LastEventReceived);
        sb.Append(" GameDefinitionId: " + this.GameDefinitionId);
        // GetGameType can return null for an unknown definition id, which is printed as "Not Set".
        GameType gameType = GameType.GetGameType(this.GameDefinitionId);
        if (gameType == null)
        {
            sb.Append(" GameTypeName: Not Set");
        }
        else
        {
            sb.Append(" GameTypeName: " + gameType.Name);
        }
        sb.Append(" ValueToReach: " + this.ValueToReach);
        sb.Append(" IsLocalGame: " + this.IsLocalGame);
        sb.Append(" IsTeamSelectionEnabled: " + this.IsTeamSelectionEnabled);

        sb.Append(" ActiveMutators: {");
        for (int i = 0; i < ActiveMutators.Length; i++)
        {
            // Puts a comma before every mutator except the first, giving for example "{A,B}".
            if (i != 0)
            {
                sb.Append(",");
            }

            sb.Append(ActiveMutators[i].mutatorType.ToString());
        }

        sb.Append("}");


        sb.Append(" Size: " + this.SlotPlayers.Count);
        // Each player's fields are appended one after another with no separator between players.
        foreach (GamePlayerData gamePlayer in SlotPlayers.Values)
        {
            GamePlayerData d = gamePlayer;
            sb.Append(" GamePlayerId: " + d.GamePlayerId);
            sb.Append(" SlotId: " + d.SlotId);
            sb.Append(" VehicleConnectionUUID: " + string.Format("0x{0:X}", d.VehicleConnectionUUID));

            sb.Append(" ConnectionStates: " + d.ConnectionState);
            sb.Append(" BatteryStates: " + d.BatteryState);
            sb.Append(" ClientLobbyState: " + d.ClientLobbyState);
            sb.Append(" ConnectionType: " + d.ConnectionType);

            sb.Append(" TeamId: " + d.PlayerTeam.TeamId);
        }
        sb.Append(" RoadMapFileName: " + this.RoadMapFileName);
        return sb.ToString();
    }

    /// <summary>
    /// Checks run in a fixed order, and the first failure returns false. The game type must exist
    /// and the game must be local. Then each player must have a player id, no LowBattery flag, a
    /// Connected state, a vehicle and a nonzero vehicle id. Finally the count of ready players must
    /// reach MinPlayers. With MinPlayers 2 and two connected local players, readyPlayers is 2 and
    /// the result is true. An empty lobby passes only if MinPlayers is 0.
    /// </summary>
    public bool IsGameReadyToStart()
    {
        GameType gameType = GameType.GetGameType(this.GameDefinitionId);
        if (gameType == null)
        {
            return false;
        }
        if (!IsLocalGame)
        {
            return false;
        }
        int readyPlayers = 0;
        foreach (GamePlayerData d in SlotPlayers.Values)
        {
            if (d.GamePlayerId == GamePlayerData.NO_PLAYER_ID)
            {
                return false;
            }
            // BatteryState is tested as a flag set, so this matches whenever the LowBattery bits
            // are set, even alongside other flags.
            if ((d.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery)
            {
                return false;
            }
            // A player connected in PlayerService counts as ready unless it is remote and not yet
            // ready. A player that is not connected there adds nothing, but it can still pass the
            // checks that follow.
            if (PlayerService.isConnected(d.GamePlayerId))
            {
                if (PlayerService.isRemote(d.GamePlayerId) && !d.IsReadyToStartGame())
                {
                    return false;
                }
                else
                {
                    ++readyPlayers;
                }
            }
            if (d.ConnectionState != Cyvavio.ConnectionState.Connected)
            {
                return false;
            }
            if (d.Vehicle == null || d.VehicleConnectionUUID == 0)
            {
                return false;
            }
        }
        if (readyPlayers < gameType.MinPlayers)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Repeats the readiness sequence but returns text naming the first failing check, or "Game is
    /// Ready" when every check passes.
    /// </summary>
    public string IsGameReadyToStartDescription()
    {
        GameType gameType = GameType.GetGameType(this.GameDefinitionId);
        string prefix = "IsGameReadyToStartDescription - ";
        if (gameType == null)
        {
            return prefix + "No Game Type";
        }
        if (!IsLocalGame)
        {
            return prefix + "NOT Local Game";
        }
        int readyPlayers = 0;
        foreach (GamePlayerData d in SlotPlayers.Values)
        {
            // A charging player blocks the start only when dev features are disabled; with dev
            // features on, it falls through to the remaining checks.
            if ((d.BatteryState & Cyvavio.BatteryState.Charging) == Cyvavio.BatteryState.Charging)
            {
                if (!Cyvavio.DriveEngineContext.sInstance.AreDevFeaturesEnabled())
                {
                    return prefix + "GamePlayer " + d.GamePlayerId + " On Charger & !DevSettings?";
                }
            }

            if ((d.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery)
            {
                return prefix + "GamePlayer " + d + " Has Low Battery";
            }
            if (PlayerService.isConnected(d.GamePlayerId))
            {
                if (PlayerService.isRemote(d.GamePlayerId) && !d.IsReadyToStartGame())
                {
                    return prefix + "GamePlayer " + d + " Remote play is not ready to start";
                }
                else
                {
                    ++readyPlayers;
                }
            }
            if (d.ConnectionState != Cyvavio.ConnectionState.Connected)
            {
                return prefix + "GamePlayer " + d + " Not Connected";
            }
            if (d.Vehicle == null || d.VehicleConnectionUUID == 0)
            {
                return prefix + "GamePlayer " + d + " Has No Vehicle";
            }
        }
        if (readyPlayers < gameType.MinPlayers)
        {
            return prefix + "Not enough players";
        }
        return prefix + "Game is Ready";
    }

    /// <summary>
    /// Returns true early when player data is missing, the player type is not Host, or more than two
    /// players are seated. Otherwise true if any commander prefers this game definition; false if
    /// commanders exist and none prefer it; true if there are no commanders.
    /// </summary>
    public bool IsPreferredGameType(byte gamePlayerId)
    {
       Dictionary<byte, PlayerData> playersDict = PlayerService.GetPlayerDataDict();
       if (playersDict == null)
       {
           return true;
       }

       PlayerData playerData = null;
       if (playersDict.ContainsKey(gamePlayerId))
       {
           playerData = playersDict[gamePlayerId];
       }

       if (playerData == null)
       {
           return true;
       }
       if (playerData.PlayerType != Cyvavio.DriveEngine.GamePlayerType.Host)
       {
           return true;
       }

       // Imply game has results.  Don't worry about updating the game context
       if (SlotPlayers.Values.Count > 2)
       {
           return true;
       }

        // The flag starts true, and each commander whose preference differs resets it to false;
        // the first match sets it back to true and stops the loop. With commanders preferring
        // definitions 3 then 5 and GameDefinitionId 5, the flag goes false and then true, so the
        // result is true.
        bool preferredGameType = true;
        foreach (var gamePlayerData in SlotPlayers.Values)
        {
            var commander = gamePlayerData.GetCommander();
            if (commander == null)
            {
                continue;
            }
            
            if (commander.PreferenceGameDefinitionId == this.GameDefinitionId)
            {
                preferredGameType = true;

                break;
            }
            else
            {
                preferredGameType = false;
            }
        }

        return preferredGameType;
    }

    /// <summary>
    /// Uses the same early-true gates as IsPreferredGameType: no player dictionary, unknown player,
    /// a non-Host player, or more than two seated players. A commander matches only if it prefers
    /// this definition and its PreferenceValueToReach is at most ValueToReach. With ValueToReach
    /// 10, a matching-definition preference of 8 gives true, but 15 gives false if no other
    /// commander matches.
    /// </summary>
    public bool IsPreferredThreshold(byte gamePlayerId)
    {
        Dictionary<byte, PlayerData> playersDict = PlayerService.GetPlayerDataDict();
        if (playersDict == null)
        {
            return true;
        }

        PlayerData playerData = null;
        if (playersDict.ContainsKey(gamePlayerId))
        {
            playerData = playersDict[gamePlayerId];
        }

        if (playerData == null)
        {
            return true;
        }
        if (playerData.PlayerType != Cyvavio.DriveEngine.GamePlayerType.Host)
        {
            return true;
        }

        // Imply game has results.  Don't worry about updating the game context
        if (SlotPlayers.Values.Count > 2)
        {
            return true;
        }


        bool preferredThreshold = true;
        foreach (var gamePlayerData in SlotPlayers.Values)
        {
            var commander = gamePlayerData.GetCommander();
            if (commander == null)
            {
                continue;
            }
            if (commander.PreferenceGameDefinitionId == this.GameDefinitionId &&
                commander.PreferenceValueToReach <= ValueToReach)
            {
                preferredThreshold = true;

                break;
            }
            else
            {
                preferredThreshold = false;
            }

        }

        return preferredThreshold;
    }

    /// <summary>
    /// Returns the first commander whose preference is not met by this game: a different
    /// definition, or a PreferenceValueToReach at or above ValueToReach. It returns null when there
    /// is no such commander. With ValueToReach 10 and the same definition, a preference of 12 is
    /// returned, while a preference of 8 is skipped.
    /// </summary>
    public CommanderType GetCommanderForScoreHint()
    {
        // Assume only one commander in the COOP game
        CommanderType commander = null;
        foreach (var gamePlayerData in SlotPlayers.Values)
        {
            CommanderType currentCommander = gamePlayerData.GetCommander();
            if (currentCommander == null)
            {
                continue;
            }
            if (currentCommander.PreferenceGameDefinitionId != this.GameDefinitionId ||
                currentCommander.PreferenceValueToReach >= ValueToReach)
            {
                commander = currentCommander;
                break;
            }
        }

        return commander;
    }

    public List<GamePlayerData> GetCommanderPlayers()
    {
        // This method and GetHumanPlayers split SlotPlayers by IsCommander, both keeping
        // dictionary enumeration order.
        List<GamePlayerData> commanders = SlotPlayers.Values.Select(e => e).Where(gp => (gp.IsCommander())).ToList();
        return commanders;
    }

    public List<GamePlayerData> GetHumanPlayers()
    {
        List<GamePlayerData> goodGuys = SlotPlayers.Values.Select(e => e).Where(gp => (!gp.IsCommander())).ToList();
        return goodGuys;
    }

    public string GetHostPlayerName()
    {
        // The dictionary indexer throws KeyNotFoundException if no player sits at key 0.
        GamePlayerData host = SlotPlayers[0u];
        string playerName = PlayerService.GetPlayerName(host.GamePlayerId);

        // A null or empty name falls back to "GUEST".
        return !string.IsNullOrEmpty(playerName) ? playerName : "GUEST";
    }

    public List<GamePlayerData> GetRankedPlayerData()
    {
        // The second OrderBy becomes the primary sort key. Because LINQ ordering is stable, the
        // first ordering, by Result.Rank with missing results last via uint.MaxValue, only breaks
        // ties in GetResultRank.
        List<GamePlayerData> ranked = SlotPlayers.Values.Select(e => e)
              .OrderBy(gp => gp.Result == null ? uint.MaxValue : gp.Result.Rank)
              .OrderBy(gp => ScoreHelper.GetResultRank(this, gp))
              .ToList();

        return ranked;
    }

    /// <summary>
    /// Leaves every Vehicle in place and only switches its VehicleEventSource to VehicleServices;
    /// players without a vehicle are skipped.
    /// </summary>
    public void RemoveAllVehicleReferences()
    {
        for (int i = 0; i < SlotPlayers.Count; ++i)
        {
            KeyValuePair<UInt32, GamePlayerData> pair = SlotPlayers.ElementAt(i);
            GamePlayerData currentPlayerData = pair.Value;
            
            if (currentPlayerData.Vehicle != null)
            {
                currentPlayerData.Vehicle.VehicleEventSource = global::Cyvavio.Models.Vehicle.EventSource.VehicleServices;
            }
        }
    }
}
//EndofFile
