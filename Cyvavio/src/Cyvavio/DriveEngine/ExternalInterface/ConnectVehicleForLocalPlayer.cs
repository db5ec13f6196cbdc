/*
 * Carries one 64-bit vehicle connection identifier as a fixed 8-byte message. An instance can be
 * built from a value, filled by Initialize, or read from a stream, and Pack writes the field back
 * little-endian in the layout Unpack reads. Equality and hashing are value-based on that single
 * field, so two separately read messages with the same identifier compare equal with == and land
 * in the same hash bucket.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
	
	public class ConnectVehicleForLocalPlayer {
		private UInt64 _vehicleConnectionUUID;
		
		public ConnectVehicleForLocalPlayer() {
		}
		
		public ConnectVehicleForLocalPlayer(UInt64 vehicleConnectionUUID) {
			this.vehicleConnectionUUID = vehicleConnectionUUID;
		}
		
		public ConnectVehicleForLocalPlayer(Stream stream) {
			Unpack(stream);
		}
		
		public ConnectVehicleForLocalPlayer(BinaryReader reader) {
			Unpack(reader);
		}
		
		public UInt64 vehicleConnectionUUID {
			get { return _vehicleConnectionUUID; }
			set { _vehicleConnectionUUID = value; }
		}
		
		public ConnectVehicleForLocalPlayer Initialize(UInt64 vehicleConnectionUUID) {
			this.vehicleConnectionUUID = vehicleConnectionUUID;
			return this;
		}
		
		public void Unpack(Stream stream) {
			// The reader wraps the caller's stream and is not disposed, so the stream stays open,
			// positioned just past the 8 bytes consumed.
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			_vehicleConnectionUUID = reader.ReadUInt64();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			writer.Write(_vehicleConnectionUUID);
		}
		
		public int Size {
			get {
				return 8;
			}
		}

		/// <summary>
		/// Compares lists element by element: the same reference or two nulls match, one null or
		/// differing counts do not, otherwise each pair is checked with Equals in order.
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
		
		public static bool operator == (ConnectVehicleForLocalPlayer a, ConnectVehicleForLocalPlayer b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (ConnectVehicleForLocalPlayer a, ConnectVehicleForLocalPlayer b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as ConnectVehicleForLocalPlayer);
		}
		
		public bool Equals(ConnectVehicleForLocalPlayer p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			return _vehicleConnectionUUID.Equals(p._vehicleConnectionUUID);
		}
		
		public override int GetHashCode() {
			// Seeds 17, multiplies by 23 and adds the identifier's hash; an identifier of 5 gives
			// 17*23+5 = 396, and overflow wraps in the default unchecked context.
			int result = 17;
			result = result * 23 + _vehicleConnectionUUID.GetHashCode();
			return result;
		}
	}
}
