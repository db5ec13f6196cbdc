/*
 * Holds one vehicle's id and three byte-sized states in a fixed eleven-byte binary form. Callers
 * fill it through the constructor or Initialize and call Pack. It can also be built from a Stream
 * or BinaryReader, in which case Unpack reads the fields back in the order Pack wrote them: the
 * 64-bit id, then assignment, connection and battery state. Equality and hashing compare all four
 * field values.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

namespace Cyvavio.DriveEngine.GameService {
	public class PlayerVehicleStatus
	{
		/// <summary>
		/// Written first, as eight little-endian bytes.
		/// </summary>
		private ulong _vehicleId;
		private VehicleAssignmentState _vehicleAssignmentState;
		private VehicleConnectionState _vehicleConnectionState;
		private VehicleBatteryState _vehicleBatteryState;

		public PlayerVehicleStatus() { /* basic constructor */ }
		
		public PlayerVehicleStatus(ulong vehicleId, VehicleAssignmentState vehicleAssignmentState, VehicleConnectionState vehicleConnectionState, VehicleBatteryState vehicleBatteryState) {
			this.vehicleId = vehicleId;
			this.vehicleAssignmentState = vehicleAssignmentState;
			this.vehicleConnectionState = vehicleConnectionState;
			this.vehicleBatteryState = vehicleBatteryState;
		}

		public PlayerVehicleStatus(Stream stream)
		{
			Unpack(stream);
		}
		
		public PlayerVehicleStatus(BinaryReader reader)
		{
			Unpack(reader);
		}

		public ulong vehicleId {
			get{return _vehicleId;}
			set{_vehicleId = value;}
		}

		public VehicleAssignmentState vehicleAssignmentState {
			get{return _vehicleAssignmentState;}
			set{_vehicleAssignmentState = value;}
		}

		public VehicleConnectionState vehicleConnectionState {
			get{return _vehicleConnectionState;}
			set{_vehicleConnectionState = value;}
		}

		public VehicleBatteryState vehicleBatteryState {
			get{return _vehicleBatteryState;}
			set{_vehicleBatteryState = value;}
		}

		public PlayerVehicleStatus Initialize(ulong vehicleId, VehicleAssignmentState vehicleAssignmentState, VehicleConnectionState vehicleConnectionState, VehicleBatteryState vehicleBatteryState)
		{
			this.vehicleId = vehicleId;
			this.vehicleAssignmentState = vehicleAssignmentState;
			this.vehicleConnectionState = vehicleConnectionState;
			this.vehicleBatteryState = vehicleBatteryState;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_vehicleId = reader.ReadUInt64();
			// Each state byte is cast straight to its enum, so a value outside the named members
			// arrives as an unnamed enum value.
			_vehicleAssignmentState = (VehicleAssignmentState)reader.ReadByte();
			_vehicleConnectionState = (VehicleConnectionState)reader.ReadByte();
			_vehicleBatteryState = (VehicleBatteryState)reader.ReadByte();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		/// <summary>
		/// The order must mirror Unpack; changing it, or widening a state beyond one byte, also
		/// changes Size.
		/// </summary>
		public void Pack(BinaryWriter writer)
		{
			writer.Write(_vehicleId);
			writer.Write((byte)_vehicleAssignmentState);
			writer.Write((byte)_vehicleConnectionState);
			writer.Write((byte)_vehicleBatteryState);
		}
	
		/// <summary>
		/// Eight bytes for the id plus one byte for each of the three states gives 11.
		/// </summary>
		public int Size {
			get{ return 11; }
		}
		
		/// <summary>
		/// Element-wise list comparison: the same reference gives true, and one null or a different
		/// Count gives false.
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2)) {
				return true;
			}
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
				return false;
			}
			
			if (a1.Count != a2.Count) {
				return false;
			}
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i])) {
					return false;
				}
			}
			return true;
		}

		public static bool operator == (PlayerVehicleStatus a, PlayerVehicleStatus b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (PlayerVehicleStatus a, PlayerVehicleStatus b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as PlayerVehicleStatus);
		}
		
		/// <summary>
		/// True only when the id and all three states match.
		/// </summary>
		public bool Equals(PlayerVehicleStatus p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _vehicleId.Equals(p._vehicleId) &&
				_vehicleAssignmentState.Equals(p._vehicleAssignmentState) &&
				_vehicleConnectionState.Equals(p._vehicleConnectionState) &&
				_vehicleBatteryState.Equals(p._vehicleBatteryState);
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				// A ulong's hash XORs its low and high 32 bits, so distinct ids can share a hash;
				// Equals still tells them apart.
				hash = hash * 23 + _vehicleId.GetHashCode();
				hash = hash * 23 + _vehicleAssignmentState.GetHashCode();
				hash = hash * 23 + _vehicleConnectionState.GetHashCode();
				hash = hash * 23 + _vehicleBatteryState.GetHashCode();
				return hash;
			}
		}
	} // end of class PlayerVehicleStatus
}
