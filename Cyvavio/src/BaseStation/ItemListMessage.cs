/*
 * Carries two lists of 16-bit item ids, each followed by a one-byte index, and converts them to
 * and from a length-prefixed binary form. Each list is written as a one-byte count and that many
 * UInt16 values, then its index byte. Unpack reads in exactly that order, and Size adds up the
 * same bytes. The array setters cap each list at 255 entries so its count fits in one byte.
 * Equality compares the arrays by content, while the hash uses only the two index bytes.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
public class ItemListMessage {
    private UInt16[] _weapons;
    private Byte _weaponIndex;
    private UInt16[] _supportItems;
    private Byte _supportIndex;

    public ItemListMessage() {
    }

    public ItemListMessage(UInt16[] weapons, Byte weaponIndex, UInt16[] supportItems, Byte supportIndex) {
        this.weapons = weapons;
        this.weaponIndex = weaponIndex;
        this.supportItems = supportItems;
        this.supportIndex = supportIndex;
    }

    public ItemListMessage(Stream stream) {
        Unpack(stream);
    }

    public ItemListMessage(BinaryReader reader) {
        Unpack(reader);
    }

    public UInt16[] weapons {
        get {
            return _weapons;
        }
        set {
            // The count goes on the wire as a single byte, so 255 is the longest list Pack can
            // describe. A null array passes this check and is packed as count 0.
            if (value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("weapons variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _weapons = value;
        }
    }

    public Byte weaponIndex {
        get {
            return _weaponIndex;
        }
        set {
            _weaponIndex = value;
        }
    }

    public UInt16[] supportItems {
        get {
            return _supportItems;
        }
        set {
            if (value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("supportItems variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _supportItems = value;
        }
    }

    public Byte supportIndex {
        get {
            return _supportIndex;
        }
        set {
            _supportIndex = value;
        }
    }

    
    /// <summary>
    /// Goes through the setters, so the 255-entry limits apply here as well. It returns the same
    /// instance for chaining.
    /// </summary>
    public ItemListMessage Initialize( UInt16[] weapons,   Byte weaponIndex,   UInt16[] supportItems,   Byte supportIndex) {
        this.weapons = weapons;
        this.weaponIndex = weaponIndex;
        this.supportItems = supportItems;
        this.supportIndex = supportIndex;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// A count of 0 yields an empty array, never null. A message packed with a null list therefore
    /// reads back with an empty one, and ArrayEquals does not count null and empty as equal.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        // ReadByte limits the count to 255, matching the setter limit. The fields are assigned
        // directly, skipping the setters.
        Int32 weaponsLength = reader.ReadByte();
        _weapons = new UInt16[weaponsLength];
        for (int i_weapons = 0; i_weapons < weaponsLength; i_weapons++) {
            _weapons[i_weapons] = reader.ReadUInt16();
        }
        _weaponIndex = reader.ReadByte();
        Int32 supportItemsLength = reader.ReadByte();
        _supportItems = new UInt16[supportItemsLength];
        for (int i_supportItems = 0; i_supportItems < supportItemsLength; i_supportItems++) {
            _supportItems[i_supportItems] = reader.ReadUInt16();
        }
        _supportIndex = reader.ReadByte();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    /// <summary>
    /// Writes count, items and index for weapons, then the same for support items. This order must
    /// mirror Unpack exactly.
    /// </summary>
    public void Pack(BinaryWriter writer) {
        if (_weapons != null) {
            // Both the setter and Unpack keep the array at 255 entries or fewer, so this byte cast
            // keeps the full length.
            writer.Write((Byte)_weapons.Length);
            for (int i_weapons = 0; i_weapons < _weapons.Length; i_weapons++) {
                writer.Write(_weapons[i_weapons]);
            }
        } else {
            writer.Write((Byte)0);
        }
        writer.Write(_weaponIndex);
        if (_supportItems != null) {
            writer.Write((Byte)_supportItems.Length);
            for (int i_supportItems = 0; i_supportItems < _supportItems.Length; i_supportItems++) {
                writer.Write(_supportItems[i_supportItems]);
            }
        } else {
            writer.Write((Byte)0);
        }
        writer.Write(_supportIndex);
    }

    /// <summary>
    /// Adds one byte for each count and each index, plus two bytes per item. With 3 weapons and 2
    /// support items: 1 + 6 + 1 + 1 + 4 + 1 = 14. A null list adds only its count byte, as in Pack.
    /// </summary>
    public int Size {
        get {
            int s = 0;
            s++;
            if (weapons != null) {
                s += weapons.Length * 2;
            }
            s++;
            s++;
            if (supportItems != null) {
                s += supportItems.Length * 2;
            }
            s++;
            return s;
        }
    }

    /// <summary>
    /// Compares element by element and is used by Equals for both item arrays. The same instance or
    /// two nulls count as equal, and a single null does not.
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
        for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
                return false;
            }
        }
        return true;
    }

    public static bool operator == (ItemListMessage a, ItemListMessage b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (ItemListMessage a, ItemListMessage b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as ItemListMessage);
    }

    public bool Equals (ItemListMessage p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Arrays are compared by content through ArrayEquals, not by reference, so two separately
        // decoded messages can be equal.
        return  ArrayEquals(_weapons, p._weapons) && 
                _weaponIndex.Equals(p._weaponIndex) && 
                ArrayEquals(_supportItems, p._supportItems) && 
                _supportIndex.Equals(p._supportIndex);

    }

    /// <summary>
    /// Leaves the arrays out, so messages that differ only in list contents share a hash. This
    /// still agrees with Equals, because equal messages always have equal index bytes.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _weaponIndex.GetHashCode();
        hash = hash * 23 + _supportIndex.GetHashCode();

        return hash;
    }
}
}
