/*
 * Describes a vehicle selection request: a variable list of 64-bit vehicle ids followed by player,
 * slot and model bytes and a selection command. On the wire the list is prefixed by a one-byte
 * count, which is why the vehicleIds setter refuses more than 255 entries and why Size is computed
 * per instance rather than constant. Pack writes and Unpack reads the fields in the same order.
 * Equals compares the list element by element, while the hash leaves the list out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.DriveEngine.ExternalInterface {
	
	public class PlayerVehicleRequest {
		private UInt64[] _vehicleIds;
		private byte _gamePlayerId;
		private byte _slotId;
		private byte _vehicleModelId;
		private VehicleSelectCommand _command;
		
		public PlayerVehicleRequest() {
		}
		
		public PlayerVehicleRequest(UInt64[] vehicleIds, byte gamePlayerId, byte slotId, byte vehicleModelId, VehicleSelectCommand command) {
			this.vehicleIds = vehicleIds;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.vehicleModelId = vehicleModelId;
			this.command = command;
		}
		
		public PlayerVehicleRequest(Stream stream) {
			Unpack(stream);
		}
		
		public PlayerVehicleRequest(BinaryReader reader) {
			Unpack(reader);
		}
		
		public UInt64[] vehicleIds {
			get { return _vehicleIds; }
			set {
				// The length prefix is one byte, so 255 is the largest count Pack can write; the
				// check uses LongLength and lets null through.
				if (value != null && value.LongLength > 255) {
					throw new ArgumentException("vehicleIds variable-length array is too long. Must be less than or equal to 255.", "value");
				}
				_vehicleIds = value;
			}
		}
		
		public byte gamePlayerId {
			get { return _gamePlayerId; }
			set { _gamePlayerId = value; }
		}
		
		public byte slotId {
			get { return _slotId; }
			set { _slotId = value; }
		}
		
		public byte vehicleModelId {
			get { return _vehicleModelId; }
			set { _vehicleModelId = value; }
		}
		
		public Cyvavio.DriveEngine.GameService.VehicleSelectCommand command {
			get { return _command; }
			set { _command = value; }
		}
		
		public PlayerVehicleRequest Initialize(UInt64[] vehicleIds, byte gamePlayerId, byte slotId, byte vehicleModelId, VehicleSelectCommand command) {
			this.vehicleIds = vehicleIds;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.vehicleModelId = vehicleModelId;
			this.command = command;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			// The count byte decides how many 8-byte ids follow, from 0 to 255; the array is
			// always replaced, so a count of 0 yields an empty array rather than null.
			int len = reader.ReadByte();
			_vehicleIds = new UInt64[len] ;
			for (int vehicleIdsIndex = 0; vehicleIdsIndex < len; ++vehicleIdsIndex) {
				_vehicleIds[vehicleIdsIndex] = reader.ReadUInt64();
			}
			_gamePlayerId = reader.ReadByte();
			_slotId = reader.ReadByte();
			_vehicleModelId = reader.ReadByte();
			// Any byte is cast to the command enum without checking that it names a defined
			// member.
			_command = (VehicleSelectCommand)reader.ReadByte();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			// A null list is written as count 0 and therefore reads back as an empty array, which
			// Equals does not treat as equal to null.
			if (_vehicleIds != null) {
				writer.Write((byte) _vehicleIds.Length);
				for (int vehicleIdsIndex = 0; vehicleIdsIndex < _vehicleIds.Length; ++vehicleIdsIndex) {
					writer.Write(_vehicleIds[vehicleIdsIndex]);
				}
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_gamePlayerId);
			writer.Write(_slotId);
			writer.Write(_vehicleModelId);
			writer.Write((byte)_command);
		}
		
		/// <summary>
		/// One count byte, eight bytes per id, then four single-byte fields; three ids give 1+24+4
		/// = 29 bytes.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				// Start size
				size += 1;
				if (vehicleIds != null) {
				  size += vehicleIds.Length * 8;
				}
				size += 1;
				size += 1;
				size += 1;
				size += 1;
				return size;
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
		
		public static bool operator == (PlayerVehicleRequest a, PlayerVehicleRequest b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (PlayerVehicleRequest a, PlayerVehicleRequest b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as PlayerVehicleRequest);
		}
		
		public bool Equals(PlayerVehicleRequest p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			// The list is compared by content through ArrayEquals, so two requests holding
			// separate arrays with the same ids in the same order are equal.
			return ArrayEquals(_vehicleIds, p._vehicleIds) && _gamePlayerId.Equals(p._gamePlayerId) && _slotId.Equals(p._slotId) && _vehicleModelId.Equals(p._vehicleModelId) && _command.Equals(p._command);
		}
		
		public override int GetHashCode() {
			// The ids are not hashed, so requests differing only in their lists share a hash;
			// equal requests still hash alike.
			int result = 17;
			result = result * 23 + _gamePlayerId.GetHashCode();
			result = result * 23 + _slotId.GetHashCode();
			result = result * 23 + _vehicleModelId.GetHashCode();
			result = result * 23 + _command.GetHashCode();
			return result;
		}
	}
}
