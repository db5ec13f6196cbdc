/*
 * Represents the answer to a vehicle selection: the vehicle id, the player and slot it concerns,
 * the command being answered, the resulting connection and assignment states, and a success flag.
 * Every field has a fixed width, so Pack always writes 14 bytes: the 8-byte id followed by six
 * one-byte values. Pack and Unpack walk the fields in the same order. Equals and GetHashCode cover
 * all seven fields, so two responses are interchangeable as keys only when every field agrees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.DriveEngine.ExternalInterface {
	
	public class PlayerVehicleResponse {
		private UInt64 _vehicleId;
		private byte _gamePlayerId;
		private byte _slotId;
		private VehicleSelectCommand _requestCommand;
		private VehicleConnectionState _connectionState;
		private VehicleAssignmentState _assignmentState;
		private bool _success;
		
		public PlayerVehicleResponse() {
		}
		
		public PlayerVehicleResponse(UInt64 vehicleId, byte gamePlayerId, byte slotId, VehicleSelectCommand requestCommand, VehicleConnectionState connectionState, VehicleAssignmentState assignmentState, bool success) {
			this.vehicleId = vehicleId;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.requestCommand = requestCommand;
			this.connectionState = connectionState;
			this.assignmentState = assignmentState;
			this.success = success;
		}
		
		public PlayerVehicleResponse(Stream stream) {
			Unpack(stream);
		}
		
		public PlayerVehicleResponse(BinaryReader reader) {
			Unpack(reader);
		}
		
		public UInt64 vehicleId {
			get { return _vehicleId; }
			set { _vehicleId = value; }
		}
		
		public byte gamePlayerId {
			get { return _gamePlayerId; }
			set { _gamePlayerId = value; }
		}
		
		public byte slotId {
			get { return _slotId; }
			set { _slotId = value; }
		}
		
		public Cyvavio.DriveEngine.GameService.VehicleSelectCommand requestCommand {
			get { return _requestCommand; }
			set { _requestCommand = value; }
		}
		
		public VehicleConnectionState connectionState {
			get { return _connectionState; }
			set { _connectionState = value; }
		}
		
		public VehicleAssignmentState assignmentState {
			get { return _assignmentState; }
			set { _assignmentState = value; }
		}
		
		public bool success {
			get { return _success; }
			set { _success = value; }
		}
		
		public PlayerVehicleResponse Initialize(UInt64 vehicleId, byte gamePlayerId, byte slotId, VehicleSelectCommand requestCommand, VehicleConnectionState connectionState, VehicleAssignmentState assignmentState, bool success) {
			this.vehicleId = vehicleId;
			this.gamePlayerId = gamePlayerId;
			this.slotId = slotId;
			this.requestCommand = requestCommand;
			this.connectionState = connectionState;
			this.assignmentState = assignmentState;
			this.success = success;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			_vehicleId = reader.ReadUInt64();
			_gamePlayerId = reader.ReadByte();
			_slotId = reader.ReadByte();
			// The three enum fields are each stored as one byte and cast back without checking
			// that the value is a defined member, so an unknown state survives a round trip as its
			// raw number.
			_requestCommand = (VehicleSelectCommand)reader.ReadByte();
			_connectionState = (VehicleConnectionState)reader.ReadByte();
			_assignmentState = (VehicleAssignmentState)reader.ReadByte();
			// ReadBoolean consumes one byte and treats any nonzero value as true.
			_success = reader.ReadBoolean();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			writer.Write(_vehicleId);
			writer.Write(_gamePlayerId);
			writer.Write(_slotId);
			writer.Write((byte)_requestCommand);
			writer.Write((byte)_connectionState);
			writer.Write((byte)_assignmentState);
			// A bool is written as a single byte, 1 for true and 0 for false.
			writer.Write(_success);
		}
		
		/// <summary>
		/// 8 bytes for the vehicle id plus six single-byte fields: 8+6 = 14.
		/// </summary>
		public int Size {
			get {
				return 14;
			}
		}

		/// <summary>
		/// Same-reference or both-null lists match; one null or a count mismatch fails; otherwise
		/// elements are checked pairwise with Equals.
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
		
		public static bool operator == (PlayerVehicleResponse a, PlayerVehicleResponse b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (PlayerVehicleResponse a, PlayerVehicleResponse b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as PlayerVehicleResponse);
		}
		
		public bool Equals(PlayerVehicleResponse p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			// Every field must match, compared by value; the enums compare by their underlying
			// numbers.
			return _vehicleId.Equals(p._vehicleId) && _gamePlayerId.Equals(p._gamePlayerId) && _slotId.Equals(p._slotId) && _requestCommand.Equals(p._requestCommand) && _connectionState.Equals(p._connectionState) && _assignmentState.Equals(p._assignmentState) && _success.Equals(p._success);
		}
		
		public override int GetHashCode() {
			// Fields are folded in declaration order, each step multiplying by 23 before adding
			// the next hash; large ids overflow quickly and wrap in the default unchecked context.
			int result = 17;
			result = result * 23 + _vehicleId.GetHashCode();
			result = result * 23 + _gamePlayerId.GetHashCode();
			result = result * 23 + _slotId.GetHashCode();
			result = result * 23 + _requestCommand.GetHashCode();
			result = result * 23 + _connectionState.GetHashCode();
			result = result * 23 + _assignmentState.GetHashCode();
			result = result * 23 + _success.GetHashCode();
			return result;
		}
	}
}
