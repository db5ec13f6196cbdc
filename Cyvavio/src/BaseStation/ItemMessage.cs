/*
 * Describes one item event: a type byte, a 16-bit item id, a signed bay id and two floats. It
 * converts the event to and from a fixed 12-byte binary form. Pack and Unpack handle the fields in
 * the same order through BinaryWriter and BinaryReader, and Size is the sum of their widths. The
 * stream and reader constructors fill the object by calling Unpack, while the other constructor
 * and Initialize go through the properties. Equality and the hash both use all five fields.
 */
using System;
using System.IO;
using System.Collections.Generic;



namespace BaseStation {

public class ItemMessage {
    private ItemMessageType _itemMessageType;
    private UInt16 _itemId;
    /// <summary>
    /// Signed, so it can hold negative values; it travels as one byte with its sign kept.
    /// </summary>
    private SByte _bayId;
    private Single _cooldownVal;
    private Single _cooldownRate;

    public ItemMessage() {
    }

    public ItemMessage(ItemMessageType itemMessageType, UInt16 itemId, SByte bayId, Single cooldownVal, Single cooldownRate) {
        this.itemMessageType = itemMessageType;
        this.itemId = itemId;
        this.bayId = bayId;
        this.cooldownVal = cooldownVal;
        this.cooldownRate = cooldownRate;
    }

    public ItemMessage(Stream stream) {
        Unpack(stream);
    }

    public ItemMessage(BinaryReader reader) {
        Unpack(reader);
    }

    public ItemMessageType itemMessageType {
        get {
            return _itemMessageType;
        }
        set {
            _itemMessageType = value;
        }
    }

    public UInt16 itemId {
        get {
            return _itemId;
        }
        set {
            _itemId = value;
        }
    }

    public SByte bayId {
        get {
            return _bayId;
        }
        set {
            _bayId = value;
        }
    }

    public Single cooldownVal {
        get {
            return _cooldownVal;
        }
        set {
            _cooldownVal = value;
        }
    }

    public Single cooldownRate {
        get {
            return _cooldownRate;
        }
        set {
            _cooldownRate = value;
        }
    }

    
    /// <summary>
    /// Sets every field and returns the same instance, so one object can be reused and chained for
    /// each outgoing message.
    /// </summary>
    public ItemMessage Initialize( ItemMessageType itemMessageType,   UInt16 itemId,   SByte bayId,   Single cooldownVal,   Single cooldownRate) {
        this.itemMessageType = itemMessageType;
        this.itemId = itemId;
        this.bayId = bayId;
        this.cooldownVal = cooldownVal;
        this.cooldownRate = cooldownRate;
        return this;
    }

    /// <summary>
    /// The BinaryReader is not disposed, so the caller's stream stays open afterwards.
    /// </summary>
    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Reads 1 + 2 + 1 + 4 + 4 bytes in field order. If the stream ends early, EndOfStreamException
    /// is thrown and the fields read before that point are already overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        // The byte is cast straight to the enum, so a value with no named member is kept as it is.
        _itemMessageType = (ItemMessageType)reader.ReadByte();
        _itemId = reader.ReadUInt16();
        _bayId = reader.ReadSByte();
        _cooldownVal = reader.ReadSingle();
        _cooldownRate = reader.ReadSingle();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        // The order must match Unpack, and the enum is narrowed to one byte here.
        writer.Write((Byte)_itemMessageType);
        writer.Write(_itemId);
        writer.Write(_bayId);
        writer.Write(_cooldownVal);
        writer.Write(_cooldownRate);
    }

    /// <summary>
    /// 1 + 2 + 1 + 4 + 4 = 12 bytes, the fixed widths that Pack writes.
    /// </summary>
    public int Size {
        get {
            return 12;
        }
    }

    /// <summary>
    /// Not called by this class's Equals, since none of its fields is a list.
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

    public static bool operator == (ItemMessage a, ItemMessage b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (ItemMessage a, ItemMessage b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as ItemMessage);
    }

    public bool Equals (ItemMessage p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Single.Equals counts NaN as equal to NaN, so two messages that both hold a NaN cooldown
        // compare equal.
        return _itemMessageType.Equals(p._itemMessageType) && 
            _itemId.Equals(p._itemId) && 
            _bayId.Equals(p._bayId) && 
            _cooldownVal.Equals(p._cooldownVal) && 
            _cooldownRate.Equals(p._cooldownRate);

    }

    /// <summary>
    /// Mixes the same five fields as Equals, so messages that compare equal hash alike.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _itemMessageType.GetHashCode();
        hash = hash * 23 + _itemId.GetHashCode();
        hash = hash * 23 + _bayId.GetHashCode();
        hash = hash * 23 + _cooldownVal.GetHashCode();
        hash = hash * 23 + _cooldownRate.GetHashCode();

        return hash;
    }
}
}
