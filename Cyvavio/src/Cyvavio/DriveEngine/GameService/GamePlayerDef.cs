/*
 * Describes a player in a game session: a nested vehicle status record followed by a 32-bit lobby
 * state, player and slot ids, a connection type and a signed team id. Pack first delegates to the
 * nested status's own Pack and then writes the remaining fields. Unpack mirrors this by
 * constructing a fresh status from the same reader, so the nested record must consume exactly its
 * own bytes for the following fields to line up. The vehicle status is never null once an instance
 * is constructed, and Pack, Equals and GetHashCode depend on that.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.GameService {
	
	public class GamePlayerDef {
		private PlayerVehicleStatus _vehicleStatus;
		private UInt32 _clientLobbyState;
		private byte _gamePlayerId;
		private byte _slotId;
		private Cyvavio.DriveEngine.NetworkService.ConnectionType _connectionType;
		private sbyte _teamId;
		
		public GamePlayerDef() {
			// The default instance gets an empty status so it can be packed and compared without a
			// prior Unpack.
			vehicleStatus = new PlayerVehicleStatus();
		}
		
		public GamePlayerDef(PlayerVehicleStatus vehicleStatus, UInt32 clientLobbyState, byte gamePlayerId, byte slotId, Cyvavio.DriveEngine.NetworkService.ConnectionType connectionType, sbyte teamId) {
			this.vehicleStatus = vehicleStatus;
			this.clientLobbyState = clientLobbyState;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.connectionType = connectionType;
			this.teamId = teamId;
		}
		
		public GamePlayerDef(Stream stream) {
			Unpack(stream);
		}
		
		public GamePlayerDef(BinaryReader reader) {
			Unpack(reader);
		}
		
		public PlayerVehicleStatus vehicleStatus {
			get { return _vehicleStatus; }
			set {
				// Null is rejected because Pack, Equals and GetHashCode call members of the status
				// without checking it.
				if (value == null) {
					throw new ArgumentNullException("vehicleStatus cannot be null.", "value");
				}
				_vehicleStatus = value;
			}
		}
		
		public UInt32 clientLobbyState {
			get { return _clientLobbyState; }
			set { _clientLobbyState = value; }
		}
		
		public byte gamePlayerId {
			get { return _gamePlayerId; }
			set { _gamePlayerId = value; }
		}
		
		public byte slotId {
			get { return _slotId; }
			set { _slotId = value; }
		}
		
		public Cyvavio.DriveEngine.NetworkService.ConnectionType connectionType {
			get { return _connectionType; }
			set { _connectionType = value; }
		}
		
		public sbyte teamId {
			get { return _teamId; }
			set { _teamId = value; }
		}
		
		public GamePlayerDef Initialize(PlayerVehicleStatus vehicleStatus, UInt32 clientLobbyState, byte gamePlayerId, byte slotId, Cyvavio.DriveEngine.NetworkService.ConnectionType connectionType, sbyte teamId) {
			this.vehicleStatus = vehicleStatus;
			this.clientLobbyState = clientLobbyState;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.connectionType = connectionType;
			this.teamId = teamId;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			// A new status object is built from the reader, replacing the previous one rather than
			// updating it in place.
			_vehicleStatus = new PlayerVehicleStatus(reader);
			_clientLobbyState = reader.ReadUInt32();
			_gamePlayerId = reader.ReadByte();
			_slotId = reader.ReadByte();
			// The connection type byte is cast without checking that it names a defined member.
			_connectionType = (Cyvavio.DriveEngine.NetworkService.ConnectionType)reader.ReadByte();
			// The team id is signed, so a raw byte of 0xFF reads back as -1.
			_teamId = reader.ReadSByte();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			_vehicleStatus.Pack(writer);
			writer.Write(_clientLobbyState);
			writer.Write(_gamePlayerId);
			writer.Write(_slotId);
			writer.Write((byte)_connectionType);
			writer.Write(_teamId);
		}
		
		/// <summary>
		/// Of the fixed 19 bytes, 8 cover the lobby state, the two ids, the connection type and the
		/// team id, so the count allots 11 to the packed vehicle status.
		/// </summary>
		public int Size {
			get {
				return 19;
			}
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
			if (ReferenceEquals(a1, a2)) {
				return true;
			}
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
				return false;
			}
			if (a1.Count != a2.Count) {
				return false;
			}
			for (int i = 0; i < a1.Count; ++i) {
				if (!a1[i].Equals(a2[i])) {
					return false;
				}
			}
			return true;
		}
		
		public static bool operator == (GamePlayerDef a, GamePlayerDef b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (GamePlayerDef a, GamePlayerDef b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as GamePlayerDef);
		}
		
		public bool Equals(GamePlayerDef p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			// The status is compared through its own Equals, so whether two players match depends
			// on how that type defines equality.
			return _vehicleStatus.Equals(p._vehicleStatus) && _clientLobbyState.Equals(p._clientLobbyState) && _gamePlayerId.Equals(p._gamePlayerId) && _slotId.Equals(p._slotId) && _connectionType.Equals(p._connectionType) && _teamId.Equals(p._teamId);
		}
		
		public override int GetHashCode() {
			int result = 17;
			// The status contributes through its own GetHashCode and is folded in first, ahead of
			// the five scalar fields.
			result = result * 23 + _vehicleStatus.GetHashCode();
			result = result * 23 + _clientLobbyState.GetHashCode();
			result = result * 23 + _gamePlayerId.GetHashCode();
			result = result * 23 + _slotId.GetHashCode();
			result = result * 23 + _connectionType.GetHashCode();
			result = result * 23 + _teamId.GetHashCode();
			return result;
		}
	}
}
