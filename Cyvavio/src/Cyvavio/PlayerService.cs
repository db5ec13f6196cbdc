/*
 * Keeps the roster of game players, including the local one, in a static dictionary keyed by a
 * one-byte game player id, so every instance shares it. Initialize resets the roster to a single
 * local host entry built from the local profile, then subscribes to engine messages. Each Handle
 * method unpacks one message type and passes its fields to a matching underscore-prefixed method,
 * which changes the roster and raises OnPlayerServiceUpdated. Vehicle loadouts raise
 * OnVehicleLoadoutUpdated instead. The Send methods go the other way, wrapping a request in a
 * ToEngineMessage for the dispatcher, and the query methods read the roster.
 */
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.NetworkService;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;


namespace Cyvavio
{
    

    public class PlayerService : IService
    {
        // Player service delegates
		public event Action OnPlayerServiceUpdated;
        /// <summary>
        /// Raised only by _ClientLoadoutUpdate after a loadout is stored; loadout changes do not
        /// raise OnPlayerServiceUpdated.
        /// </summary>
        public event Action<VehicleLoadout> OnVehicleLoadoutUpdated;
        /// <summary>
        /// Static, so all PlayerService instances read and change one roster; the local player is
        /// stored in it alongside remote and AI players.
        /// </summary>
        private static Dictionary<byte, PlayerData> PlayerDataDict = new Dictionary<byte, PlayerData>();

        /// <summary>
        /// Stays 0 until a clientIdUpdated message arrives; _ClientIdUpdate treats id 0 as the
        /// host.
        /// </summary>
        public byte MyPlayerId;
        /// <summary>
        /// ClearAll and _NewPlayerDataUpdate replace this object, so a reference taken earlier no
        /// longer points at the entry stored in the roster.
        /// </summary>
        public PlayerData LocalPlayer = new PlayerData();

        /// <summary>Set when the player chose a multiplayer game (a deep link into open play), for the session's player count.</summary>
        public bool DidOptForMultiplayerGame { get; set; }

        public PlayerService()
        {
			// Local profile changes are forwarded as avatar updates for MyPlayerId by
			// HandleLocalProfileUpdated.
			ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleLocalProfileUpdated;
        }

        public Dictionary<byte, PlayerData> GetPlayerDataDict()
        {
			// Returns the live shared dictionary, not a copy, so a caller that changes it changes
			// what every lookup here sees.
			return PlayerDataDict;
        }

        /// <summary>
        /// Resets the roster to one entry: a fresh local player with id 0, typed Host, with name
        /// and avatar taken from the local profile.
        /// </summary>
        public void ClearAll()
        {
            if (null != PlayerDataDict)
            {
                PlayerDataDict.Clear();
            }

            MyPlayerId = 0;
            LocalPlayer = new PlayerData();
            LocalPlayer.GamePlayerId = MyPlayerId;
			LocalPlayer.PlayerName = ApplicationServices.ProfileService.GetLocalProfile().GetName();
            LocalPlayer.avatarPaperDoll = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
            LocalPlayer.PlayerType = GamePlayerType.Host;
            // Add cannot collide here because the dictionary was cleared above.
            PlayerDataDict.Add(LocalPlayer.GamePlayerId, LocalPlayer);
        }

        public string GetDataAsString()
        {
            StringBuilder DataString = new StringBuilder();
                
            // Entries are appended back to back in dictionary enumeration order, with no separator
            // between them.
            DataString.Append("PlayerServiceDataDict To String:");

            if (null != PlayerDataDict)
            {
                foreach (var KVP in PlayerDataDict)
                {
                    PlayerData PlayerValue = KVP.Value;
                    DataString.Append(PlayerValue.ToString());
                }
            }

            return DataString.ToString();
        }

        public void Initialize()
        {
            // The roster is reset before subscribing, so the local host entry exists before any
            // handler below can run.
            ClearAll();
            // Each subscription routes one message tag to one private handler below.
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.newPlayerData, this, HandleNewPlayerData);
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.playerConnectionStateChanged, this, HandlePlayerConnectionStateChanged);
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.playerAvatarChanged, this, HandlePlayerAvatarChanged);
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.clientIdUpdated, this, HandlePlayerClientIdChanged);
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.vehicleLoadout, this, HandleVehicleLoadout);
        }

        public ConnectionType GetPreferredConnectionType()
        {
            // Always Wifi, so a SendRequestConnect call that leaves the NoConnection default ends
            // up requesting Wifi.
            return ConnectionType.Wifi;
        }
        

        /// <summary>
        /// Tells the server to stop scanning for guest connections
        /// </summary>
        public void SendStopScaningForGuests()
        {
            ToEngineMessage message = new ToEngineMessage();
            // The payload is an empty CLAD.Void marker; which field of the message is set is what
            // selects the command.
            message.stopScanningForGuests = new CLAD.Void();
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
        }

        /// <summary>
        /// Tells the server to start scanning for guest connections
        /// </summary>
        public void SendStartScaningForGuests()
        {
            ToEngineMessage message = new ToEngineMessage();
            message.startScanningForGuests = new CLAD.Void();
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
        }

        /// <summary>
        /// Send request from host to connect to a specific player by a game player id value.
        /// </summary>
        /// <param name="gamePlayerId">Game player id value set by the game to identify a remote host or guest.</param>
        /// <param name="preferredConnectionType">Preferred connection type; use ConnectionType.NoConnection for the platform generic preferred connection type.</param>
        public void SendRequestConnect(byte gamePlayerId, ConnectionType preferredConnectionType=ConnectionType.NoConnection)
        {
            // Example: SendRequestConnect(3) sends a PlayerConnectRequest for player 3 with Wifi,
            // because NoConnection is swapped for GetPreferredConnectionType().
            if ( preferredConnectionType == ConnectionType.NoConnection )
            {
                preferredConnectionType = GetPreferredConnectionType();
            }
            
            ToEngineMessage message = new ToEngineMessage();
            message.requestConnectToPlayer = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectRequest(gamePlayerId, preferredConnectionType);
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
        }

        /// <summary>
        /// Send request from host to disconnect from a specific player by a game player id value.
        /// </summary>
        /// <param name="gamePlayerId">Game player id value set by the game to identify a remote host or guest.</param>
        public void SendRequestDisconnect(byte gamePlayerId)
        {
            ToEngineMessage message = new ToEngineMessage();
            // The message field is used as it is spelled on ToEngineMessage.
            message.requestDistconnectFromPlayer = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId(gamePlayerId);
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
        }

        public PlayerData GetPlayer(byte gamePlayerId)
        {
            // Returns null for any id not in the roster, so callers must check for null before
            // reading the result.
            if (null == PlayerDataDict)
            {
                return null;
            }
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                return PlayerDataDict[gamePlayerId];
            }
            return null;
        }

        public string GetPlayerName(byte gamePlayerId)
        {
            // An unknown id gives an empty string, a human player gives the stored name, and an AI
            // gives its commander name, which is null when no commander type matches.
            string playerName = string.Empty;

            if (null == PlayerDataDict)
            {
                return playerName;
            }

            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                if ( !isAI(gamePlayerId) )
                {
                    playerName = PlayerDataDict[gamePlayerId].PlayerName;
                }
                else
                {
                    return getCommanderName(gamePlayerId);
                }
            }
            return playerName;
        }
        
        public string getVSImage(byte gamePlayerId)
        { 
            // Three outcomes: an empty string for an unknown id, null for a known non-AI player,
            // and the commander torso key for an AI, which can itself be null.
            string playerVSImg = string.Empty;
            
            if (null == PlayerDataDict)
            {
                return playerVSImg;
            }
            
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                if (!isAI(gamePlayerId))
                {
                    return null;
                }
                else
                {
                    playerVSImg = getCommanderTorso(gamePlayerId);
                }
            }
            return playerVSImg;
        }
        
        
        public bool isLocalPlayer(byte gamePlayerId)
        {
            // Compares against MyPlayerId alone, without looking at the roster.
            return MyPlayerId == gamePlayerId;
        }

        public bool isLocalPlayerHost()
        {
            // True only when the roster entry under MyPlayerId is typed Host; _ClientIdUpdate sets
            // that type when the id is 0.
            return isHost(MyPlayerId);
        }

        public bool isHost(byte gamePlayerId)
        {
            if (null == PlayerDataDict)
            {
                return false;
            }
            // An unknown id counts as not host; isRemote and isAI treat unknown ids the same way.
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                PlayerData playerData = PlayerDataDict[gamePlayerId];
                return (GamePlayerType.Host == playerData.PlayerType);
            }
            return false;

        }

        public bool isLocalPlayerRemote()
        {
            return isRemote(MyPlayerId);
        }

        public bool isRemote(byte gamePlayerId)
        {
            if (null == PlayerDataDict)
            {
                return false;
            }
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                PlayerData playerData = PlayerDataDict[gamePlayerId];
                return (GamePlayerType.Remote == playerData.PlayerType);
            }
            return false;
        }


        public bool isAI(byte gamePlayerId)
        {
            if (null == PlayerDataDict)
            {
                return false;
            }
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                PlayerData playerData = PlayerDataDict[gamePlayerId];
                return (GamePlayerType.Ai == playerData.PlayerType);
            }
            
            return false;
        }

       public uint? getCommanderId(byte gamePlayerId)
       {
            PlayerData player = GetPlayer( gamePlayerId );
            if ( null != player )
            {
                // A CommanderId of 0 means no commander, so the result is null rather than 0.
                if (player.CommanderId != 0)
                {
                    return player.CommanderId;
                }
            }
            return null;
       }

       public string getCommanderName(byte gamePlayerId)
       {
            PlayerData player = GetPlayer( gamePlayerId );
            if ( null != player )
            {
              // Looks up the commander by id; when no type is found the name is null, and
              // GetPlayerName passes that null on for AI players.
              CommanderType type = CommanderType.GetCommanderType(player.CommanderId);
              if (null != type)
                {
                  return type.Name;
                }
            }
            return null;
       }
       
       public string getCommanderTorso(byte gamePlayerId)
       {
           PlayerData player = GetPlayer( gamePlayerId );
           if ( null != player )
           {
             // Uses the same lookup as getCommanderName but returns the large torso image key,
             // which getVSImage returns for AI players.
             CommanderType type = CommanderType.GetCommanderType(player.CommanderId);
             if (null != type)
               {
                 return type.TorsoLargeImageResourceKey;
               }
           }
           return null;
       }
        
        public bool isConnected(byte gamePlayerId)
        {
            PlayerData player = GetPlayer(gamePlayerId);

            // Only the Connected state counts; Connecting or any other state returns false, and so
            // does an unknown id.
            if (null != player && Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Connected == player.ConnectionState)
            {
                return true;
            }

            return false;
        }

        public int getNumConnectingPlayers()
        {
            int numPlayers = 0;

            // Counts only players in the Connecting state, so players that are already Connected
            // are not included.
            foreach (PlayerData player in PlayerDataDict.Values)
            {
                if (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Connecting == player.ConnectionState)
                {
                    ++numPlayers;
                }
            }

            return numPlayers;
        }
        
       public int GetNumRemotePlayers()
       {
            int numRemotePlayers = 0;
            foreach (PlayerData player in PlayerDataDict.Values)
            {
                // The local player is counted too once _ClientIdUpdate has given it a nonzero id,
                // because that types it Remote.
                if (GamePlayerType.Remote == player.PlayerType)
                {
                    ++numRemotePlayers;
                }
            }

            return numRemotePlayers;
        }

        public int ComparePlayerVersions(PlayerData a, PlayerData b)
        {
            // Only ContentVersion is compared; bundle and app versions are ignored. Example:
            // target 3 and local 5 give a negative result, so the target is older and not
            // compatible.
            return a.ContentVersion.CompareTo(b.ContentVersion);
        }

        public bool IsPlayerVersionCompatible(PlayerData targetPlayer)
        {
            if (null == LocalPlayer) return false; //if we don't even know what ourselves look like, we can't be compatible
            return (ComparePlayerVersions(targetPlayer, LocalPlayer) == 0);
        }

        public bool IsPlayerVersionOlderThanLocalPlayer(PlayerData targetPlayer)
        {
            if (null == LocalPlayer) return false; //if we don't even know what ourselves look like, we can't be older
            return (ComparePlayerVersions(targetPlayer, LocalPlayer) < 0);
        }
        
        public bool IsPlayerVersionNewerThanLocalPlayer(PlayerData targetPlayer)
        {
            if (null == LocalPlayer) return false; //if we don't even know what ourselves look like, we can't be newer
            return (ComparePlayerVersions(targetPlayer, LocalPlayer) > 0);
        }
        
        private void HandleNewPlayerData(FromEngineMessage message)
        {
            Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData newPlayerData = message.newPlayerData;
            // The argument order must match the parameter list; several neighbours share a type
            // (three bytes, three strings), so a swapped pair would still compile.
            _NewPlayerDataUpdate(
                newPlayerData.playerId,
                newPlayerData.gamePlayerType,
                newPlayerData.commanderDefinitionId,
                newPlayerData.name,
                newPlayerData.bundleVersion,
                newPlayerData.appVersion,
                newPlayerData.contentVersion,
                newPlayerData.group,
                newPlayerData.clientType,
                newPlayerData.avatar);
        }
        private void HandlePlayerConnectionStateChanged(FromEngineMessage message)
        {
            Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate connectionStateUpdate = message.playerConnectionStateChanged;
            // The message's connectionType is stored as the player's ConnectionFlags.
            _PlayerConnectionStateChangedUpdate( connectionStateUpdate.playerId
                , connectionStateUpdate.state
                , connectionStateUpdate.connectionType);
        }
        
        private void HandlePlayerAvatarChanged(FromEngineMessage message)
        {
            Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerAvatarUpdate avatarUpdated = message.playerAvatarChanged;
            _PlayerAvatarChangedUpdate( avatarUpdated.playerId
                , avatarUpdated.avatar );
        }

        private void HandlePlayerClientIdChanged(FromEngineMessage message)
        {
            Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId playerId = message.clientIdUpdated;
            _ClientIdUpdate(playerId.playerId);
        }

        private void HandleVehicleLoadout(FromEngineMessage message)
        {
            Cyvavio.DriveEngine.NetworkService.VehicleLoadout loadout = message.vehicleLoadout;
            _ClientLoadoutUpdate(loadout);
        }
        
        private void HandleLocalProfileUpdated()
        {
			ProfileService profileService = ApplicationServices.ProfileService;

            // must have been a change to avatar for local player
            if ( profileService.GetLocalProfile().GetAvatarPaperDollData() != LocalPlayer.avatarPaperDoll )
            {
                // Goes through the ordinary avatar update, so nothing happens unless the roster
                // holds an entry under MyPlayerId; otherwise the avatar is stored and
                // OnPlayerServiceUpdated is raised.
                _PlayerAvatarChangedUpdate(MyPlayerId, profileService.GetLocalProfile().GetAvatarPaperDollData() );
            }
        }

        private void _NewPlayerDataUpdate(byte gamePlayerId, GamePlayerType type, uint commanderId, string playerName, 
                                          string bundleVersion, byte appVersion, byte contentVersion, string groupId,
                                          byte clientType, AvatarPaperDoll paperdoll)
        {
            // A new PlayerData is built when the id is unknown or when the entry is the
            // LocalPlayer object itself; any other existing entry is updated in place below.
            if ( !PlayerDataDict.ContainsKey(gamePlayerId) || PlayerDataDict[gamePlayerId] == LocalPlayer)
            {
                bool wasMe = false;
                if ( PlayerDataDict.ContainsKey(gamePlayerId) )
                {
                    // Removes the entry under LocalPlayer's current id before the new object is
                    // added under gamePlayerId.
                    PlayerDataDict.Remove(LocalPlayer.GamePlayerId);
                    wasMe = true;
                    DAS.Debug("PlayerServiceUpdate.localPlayer", LocalPlayer.ToString());
                }


                PlayerData newPlayer = new PlayerData();
                // The object is added before its fields are set; the dictionary holds the same
                // reference, so the stored entry ends up with every field below.
                PlayerDataDict.Add(gamePlayerId, newPlayer);
                newPlayer.PlayerType=type;
                newPlayer.GamePlayerId = gamePlayerId;
                newPlayer.PlayerName = playerName;
                newPlayer.BundleVersion = bundleVersion;
                newPlayer.AppVersion = appVersion;
                newPlayer.ContentVersion = contentVersion;
                newPlayer.GroupId = groupId;
                newPlayer.CommanderId = commanderId;
                newPlayer.ClientType = clientType;

                // For the local player the engine's avatar is dropped and the profile-derived one
                // is kept; LocalPlayer is then pointed at the new entry.
                if (!wasMe)
                {
                    newPlayer.avatarPaperDoll = paperdoll;
                }
                else
                { //this is handling our avatar update
                    newPlayer.avatarPaperDoll = LocalPlayer.avatarPaperDoll;
                    LocalPlayer = newPlayer;
                }
                DAS.Debug("PlayerServiceUpdate.newPlayer", newPlayer.ToString());
            }
            else
            {
                // An in-place update overwrites every field, the avatar included, with the
                // engine's values.
                PlayerData updatePlayer = PlayerDataDict[gamePlayerId];
                updatePlayer.PlayerType=type;
                updatePlayer.GamePlayerId = gamePlayerId; // id that represents the game player
                updatePlayer.PlayerName = playerName;
                updatePlayer.BundleVersion = bundleVersion;
                updatePlayer.AppVersion = appVersion;
                updatePlayer.ContentVersion = contentVersion;
                updatePlayer.GroupId = groupId;
                updatePlayer.CommanderId = commanderId;
                updatePlayer.ClientType = clientType;
                updatePlayer.avatarPaperDoll = paperdoll;
                DAS.Debug("PlayerServiceUpdate.updatedPlayer", updatePlayer.ToString());
            }

            // Raised once per update, whichever branch ran.
            if (null != OnPlayerServiceUpdated) {
                OnPlayerServiceUpdated();
            }
        }

        private void _ClientIdUpdate(byte myPlayerId)
        {
            DAS.Debug("PlayerServiceUpdate", "my player id " + MyPlayerId);

            // Clears the local entry under the old id, so LocalPlayer is listed under one id only.
            if (PlayerDataDict.ContainsKey(LocalPlayer.GamePlayerId) && PlayerDataDict[LocalPlayer.GamePlayerId] == LocalPlayer)
            {
                PlayerDataDict.Remove(LocalPlayer.GamePlayerId);
            }
            
            MyPlayerId = myPlayerId;
            LocalPlayer.GamePlayerId = myPlayerId;
            // Example: id 0 makes the local player Host, and id 2 makes it Remote.
            LocalPlayer.PlayerType = (myPlayerId == 0 ? GamePlayerType.Host : GamePlayerType.Remote);
            // The indexer is used instead of Add, so any entry already under the new id is
            // replaced by LocalPlayer instead of throwing.
            PlayerDataDict[LocalPlayer.GamePlayerId] = LocalPlayer;

            if (null != OnPlayerServiceUpdated) {
                OnPlayerServiceUpdated();
            }
        }
        
        private void _PlayerConnectionStateChangedUpdate(byte gamePlayerId, Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState playerConnectionState, 
                                                         Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags connectionFlags)
        {
            // Updates for ids not in the roster are dropped without raising the event.
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                PlayerData pdata = PlayerDataDict[gamePlayerId];
                pdata.ConnectionState = playerConnectionState;
                pdata.ConnectionFlags = connectionFlags;
                DAS.Debug("PlayerServiceUpdate", "player id " + gamePlayerId + " connection " + playerConnectionState +
                          " connType " + connectionFlags);

                if (null != OnPlayerServiceUpdated) {
                    OnPlayerServiceUpdated();
                }
            }
        }
        
        private void _PlayerAvatarChangedUpdate(byte gamePlayerId, AvatarPaperDoll paperdoll)
        {
            // As with connection state, an avatar for an unknown id is ignored and no event is
            // raised.
            if (PlayerDataDict.ContainsKey(gamePlayerId))
            {
                PlayerData pdata = PlayerDataDict[gamePlayerId];
                pdata.avatarPaperDoll = paperdoll;
                DAS.Debug("PlayerServiceUpdate", "player id " + gamePlayerId + " avatarId " + paperdoll.character);

                if (null != OnPlayerServiceUpdated) {
                    OnPlayerServiceUpdated();
                }
            }
        }

        private void _ClientLoadoutUpdate(VehicleLoadout loadout)
        {
            PlayerData pdata;
            if (PlayerDataDict.TryGetValue(loadout.playerId, out pdata))
            {
                // The loadout is stored only when the vehicle uuid resolves to a vehicle.
                Cyvavio.Models.Vehicle vehicle = Cyvavio.Models.Vehicle.VehicleForUuId(loadout.vehicleUuid);
                
                if (null != vehicle)
                {
                    // Keyed by the vehicle's model id, so a newer loadout for the same model
                    // replaces the older one.
                    pdata.vehicleLoadouts[vehicle.ModelId] = loadout;
                    if (null != OnVehicleLoadoutUpdated)
                    {
                        OnVehicleLoadoutUpdated(loadout);
                    }
                }
            }
        }

        /// <summary>
        /// The constructor and SubscribeToMessages have empty bodies, so creating this class or
        /// calling SubscribeToMessages has no effect.
        /// </summary>
        private class PlayerServiceMessageReceiver
        {
			public PlayerServiceMessageReceiver()
			{
			}

			public void SubscribeToMessages()
			{
                
			}
		}
    }
}
