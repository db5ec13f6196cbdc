/*
 * Encodes a pairing of a player, identified by one byte, with a 64-bit vehicle connection
 * identifier as a fixed 9-byte record: the player id first, then the identifier little-endian.
 * Pack and Unpack must keep that field order in step, since nothing on the wire tells the fields
 * apart. Equality and the hash both cover both fields, so == reports two records as equal only
 * when player and identifier both match.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
	
	public class ConnectVehicleForPlayer {
		private byte _gamePlayerId;
		private UInt64 _vehicleConnectionUUID;
		
		public ConnectVehicleForPlayer() {
		}
		
		public ConnectVehicleForPlayer(byte gamePlayerId, UInt64 vehicleConnectionUUID) {
			this.gamePlayerId = gamePlayerId;
			this.vehicleConnectionUUID = vehicleConnectionUUID;
		}
		
		public ConnectVehicleForPlayer(Stream stream) {
			Unpack(stream);
		}
		
		public ConnectVehicleForPlayer(BinaryReader reader) {
			Unpack(reader);
		}
		
		public byte gamePlayerId {
			get { return _gamePlayerId; }
			set { _gamePlayerId = value; }
		}
		
		public UInt64 vehicleConnectionUUID {
			get { return _vehicleConnectionUUID; }
			set { _vehicleConnectionUUID = value; }
		}
		
		public ConnectVehicleForPlayer Initialize(byte gamePlayerId, UInt64 vehicleConnectionUUID) {
			this.gamePlayerId = gamePlayerId;
			this.vehicleConnectionUUID = vehicleConnectionUUID;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		/// <summary>
		/// Reads exactly 9 bytes; if the stream holds fewer, ReadUInt64 throws after the player id
		/// has already been overwritten.
		/// </summary>
		public void Unpack(BinaryReader reader) {
			_gamePlayerId = reader.ReadByte();
			_vehicleConnectionUUID = reader.ReadUInt64();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			writer.Write(_gamePlayerId);
			writer.Write(_vehicleConnectionUUID);
		}
		
		public int Size {
			get {
				// One byte for the player id plus eight for the identifier.
				return 9;
			}
		}

		/// <summary>
		/// Same-reference or both-null lists match; a single null or a count mismatch does not;
		/// otherwise elements are compared pairwise with Equals.
		/// </summary>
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
		
		public static bool operator == (ConnectVehicleForPlayer a, ConnectVehicleForPlayer b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (ConnectVehicleForPlayer a, ConnectVehicleForPlayer b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as ConnectVehicleForPlayer);
		}
		
		public bool Equals(ConnectVehicleForPlayer p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			return _gamePlayerId.Equals(p._gamePlayerId) && _vehicleConnectionUUID.Equals(p._vehicleConnectionUUID);
		}
		
		public override int GetHashCode() {
			// The player id is folded in before the identifier; player 2 with identifier 5 gives
			// (17*23+2)*23+5 = 9044.
			int result = 17;
			result = result * 23 + _gamePlayerId.GetHashCode();
			result = result * 23 + _vehicleConnectionUUID.GetHashCode();
			return result;
		}
	}
}
