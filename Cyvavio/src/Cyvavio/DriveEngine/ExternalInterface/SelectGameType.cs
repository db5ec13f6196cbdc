/*
 * Holds a game type choice as a fixed 9-byte record: an unsigned 32-bit game type id, a signed
 * 32-bit target value and a power-zone flag. The constructors, Initialize and Unpack all fill the
 * same three fields. Pack writes them back in the order Unpack reads them, with the integers
 * little-endian. Equality and hashing cover all three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
	public class SelectGameType {
		private UInt32 _gameTypeId;
		private Int32 _valueToReach;
		private bool _allowPowerZones;
		
		public SelectGameType() {
		}
		
		public SelectGameType(UInt32 gameTypeId, Int32 valueToReach, bool allowPowerZones) {
			this.gameTypeId = gameTypeId;
			this.valueToReach = valueToReach;
			this.allowPowerZones = allowPowerZones;
		}
		
		public SelectGameType(Stream stream) {
			Unpack(stream);
		}
		
		public SelectGameType(BinaryReader reader) {
			Unpack(reader);
		}
		
		public UInt32 gameTypeId {
			get { return _gameTypeId; }
			set { _gameTypeId = value; }
		}
		
		public Int32 valueToReach {
			get { return _valueToReach; }
			set { _valueToReach = value; }
		}
		
		public bool allowPowerZones {
			get { return _allowPowerZones; }
			set { _allowPowerZones = value; }
		}
		
		public SelectGameType Initialize(UInt32 gameTypeId, Int32 valueToReach, bool allowPowerZones) {
			this.gameTypeId = gameTypeId;
			this.valueToReach = valueToReach;
			this.allowPowerZones = allowPowerZones;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			_gameTypeId = reader.ReadUInt32();
			// The target is signed, so negative values round-trip unchanged.
			_valueToReach = reader.ReadInt32();
			// The flag is one byte on the wire; any nonzero byte reads as true, so packing it
			// again writes 1.
			_allowPowerZones = reader.ReadBoolean();
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			writer.Write(_gameTypeId);
			writer.Write(_valueToReach);
			writer.Write(_allowPowerZones);
		}
		
		/// <summary>
		/// Four bytes for the id, four for the target and one for the flag.
		/// </summary>
		public int Size {
			get {
				return 9;
			}
		}

		/// <summary>
		/// Same-reference or both-null lists match; one null or differing counts fail; otherwise
		/// each pair is compared with Equals.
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
		
		public static bool operator == (SelectGameType a, SelectGameType b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (SelectGameType a, SelectGameType b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SelectGameType);
		}
		
		public bool Equals(SelectGameType p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			return _gameTypeId.Equals(p._gameTypeId) && _valueToReach.Equals(p._valueToReach) && _allowPowerZones.Equals(p._allowPowerZones);
		}
		
		public override int GetHashCode() {
			// For id 1, target 10 and a false flag: ((17*23+1)*23+10)*23+0 = 207598.
			int result = 17;
			result = result * 23 + _gameTypeId.GetHashCode();
			result = result * 23 + _valueToReach.GetHashCode();
			result = result * 23 + _allowPowerZones.GetHashCode();
			return result;
		}
	}
}
