/*
 * Holds five fixed-width numeric settings and packs them as little-endian integers in a fixed
 * order: vehicleType, balanceLevel, numWeaponItems, numSupportItems, then timeLimitSeconds. The
 * wire order differs from the order in which the fields are declared. Pack, Unpack, Equals and
 * GetHashCode all follow the constructor's parameter order instead. Because every field has a
 * fixed width, Size is a constant, which MutatorData relies on when it sums its entries. The
 * properties apply no range checks.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MG;

namespace MG
{
public class MutatorConfigData {

	private uint _vehicleType;
	private uint _numWeaponItems;
	private uint _numSupportItems;
	private ushort _timeLimitSeconds;
	/// <summary>
	/// A default-constructed instance starts with this field at 1 while the other fields start at
	/// 0; Unpack and both initializers overwrite it.
	/// </summary>
	private uint _balanceLevel = 1;

	public MutatorConfigData() {
	}

	public MutatorConfigData(
		uint vehicleType,
		uint balanceLevel,
		uint numWeaponItems,
		uint numSupportItems,
		ushort timeLimitSeconds) {
		this.vehicleType = vehicleType;
		this.balanceLevel = balanceLevel;
		this.numWeaponItems = numWeaponItems;
		this.numSupportItems = numSupportItems;
		this.timeLimitSeconds = timeLimitSeconds;
	}

	public MutatorConfigData(Stream stream) {
		Unpack(stream);
	}

	public MutatorConfigData(BinaryReader reader) {
		Unpack(reader);
	}

	public uint vehicleType {
		get { return _vehicleType; }
		set { _vehicleType = value; }
	}

	public uint balanceLevel {
		get { return _balanceLevel; }
		set { _balanceLevel = value; }
	}

	public uint numWeaponItems {
		get { return _numWeaponItems; }
		set { _numWeaponItems = value; }
	}

	public uint numSupportItems {
		get { return _numSupportItems; }
		set { _numSupportItems = value; }
	}

	public ushort timeLimitSeconds {
		get { return _timeLimitSeconds; }
		set { _timeLimitSeconds = value; }
	}

	public MutatorConfigData Initialize(
		uint vehicleType,
		uint balanceLevel,
		uint numWeaponItems,
		uint numSupportItems,
		ushort timeLimitSeconds) {
		this.vehicleType = vehicleType;
		this.balanceLevel = balanceLevel;
		this.numWeaponItems = numWeaponItems;
		this.numSupportItems = numSupportItems;
		this.timeLimitSeconds = timeLimitSeconds;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		// Must read in the same order that Pack writes. Swapping two uint lines would still
		// consume 18 bytes but would put the values in the wrong fields.
		_vehicleType = reader.ReadUInt32();
		_balanceLevel = reader.ReadUInt32();
		_numWeaponItems = reader.ReadUInt32();
		_numSupportItems = reader.ReadUInt32();
		_timeLimitSeconds = reader.ReadUInt16();
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		writer.Write(_vehicleType);
		writer.Write(_balanceLevel);
		writer.Write(_numWeaponItems);
		writer.Write(_numSupportItems);
		// Writes two bytes because the field is a ushort.
		writer.Write(_timeLimitSeconds);
	}

	public int Size {
		get {
			// Four uints and one ushort give 4 × 4 + 2 = 18 bytes.
			return 18;
		}
	}

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
        if (ReferenceEquals(a1, a2))
        {
            return true;
        }

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        {
            return false;
        }

        if (a1.Count != a2.Count) {
            return false;
        }

        for (var i = 0; i < a1.Count; ++i)
        {
            // The elements compare by their own Equals, so for MutatorConfigData entries this
            // compares all five fields.
            if (!a1[i].Equals(a2[i]))
            {
                return false;
            }
        }

	    return true;
    }

    public static bool operator == (MutatorConfigData a, MutatorConfigData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (MutatorConfigData a, MutatorConfigData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as MutatorConfigData);
    }

    public bool Equals(MutatorConfigData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        return (_vehicleType.Equals(p._vehicleType) &&
            _balanceLevel.Equals(p._balanceLevel) &&
            _numWeaponItems.Equals(p._numWeaponItems) &&
            _numSupportItems.Equals(p._numSupportItems) &&
            _timeLimitSeconds.Equals(p._timeLimitSeconds));
        }

    public override int GetHashCode() {
        unchecked {
            int result = 17;
            // Each field is folded in with a multiply-by-23 step; unchecked lets the product wrap
            // instead of throwing under checked arithmetic.
            result = result * 23 + _vehicleType.GetHashCode();
            result = result * 23 + _balanceLevel.GetHashCode();
            result = result * 23 + _numWeaponItems.GetHashCode();
            result = result * 23 + _numSupportItems.GetHashCode();
            result = result * 23 + _timeLimitSeconds.GetHashCode();
            return result;
        }
    }
}
}
