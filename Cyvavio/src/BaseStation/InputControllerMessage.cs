/*
 * Holds one input-controller event: a type byte, a 16-bit value, a float and a flag. It converts
 * the event to and from a fixed 8-byte binary form. Unpack reads and Pack writes the fields in the
 * same order (type byte, UInt16, Single, Boolean) through BinaryReader and BinaryWriter, so the
 * two methods must stay in step with each other and with Size. The stream and reader constructors
 * fill the object by calling Unpack, while the other constructor and Initialize go through the
 * properties. Equality and the hash both use all four fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace BaseStation
{

public class InputControllerMessage {
    /// <summary>
    /// Kept as an enum in memory but sent as a single byte, because Pack casts it to Byte.
    /// </summary>
    private InputControllerMessageType _inputControllerMessageType;
    private UInt16 _shortValue;
    private Single _floatValue1;
    private Boolean _boolValue;

    public InputControllerMessage() {
    }

    public InputControllerMessage(InputControllerMessageType inputControllerMessageType, UInt16 shortValue, Single floatValue1, Boolean boolValue) {
        this.inputControllerMessageType = inputControllerMessageType;
        this.shortValue = shortValue;
        this.floatValue1 = floatValue1;
        this.boolValue = boolValue;
    }

    public InputControllerMessage(Stream stream) {
        Unpack(stream);
    }

    public InputControllerMessage(BinaryReader reader) {
        Unpack(reader);
    }

    public InputControllerMessageType inputControllerMessageType {
        get {
            return _inputControllerMessageType;
        }
        set {
            _inputControllerMessageType = value;
        }
    }

    public UInt16 shortValue {
        get {
            return _shortValue;
        }
        set {
            _shortValue = value;
        }
    }

    public Single floatValue1 {
        get {
            return _floatValue1;
        }
        set {
            _floatValue1 = value;
        }
    }

    public Boolean boolValue {
        get {
            return _boolValue;
        }
        set {
            _boolValue = value;
        }
    }

    
    /// <summary>
    /// Sets every field and returns the same instance, so one object can be refilled and chained
    /// for each outgoing message.
    /// </summary>
    public InputControllerMessage Initialize( InputControllerMessageType inputControllerMessageType,   UInt16 shortValue,   Single floatValue1,   Boolean boolValue) {
        this.inputControllerMessageType = inputControllerMessageType;
        this.shortValue = shortValue;
        this.floatValue1 = floatValue1;
        this.boolValue = boolValue;
        return this;
    }

    /// <summary>
    /// The new BinaryReader is never disposed, so the stream stays open for whatever reads follow.
    /// </summary>
    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
        // Any byte becomes an enum value here, including one with no named member. If the stream
        // ends early, BinaryReader throws EndOfStreamException, and the fields read before that
        // point are already overwritten.
        _inputControllerMessageType = (InputControllerMessageType)reader.ReadByte();
        _shortValue = reader.ReadUInt16();
        _floatValue1 = reader.ReadSingle();
        _boolValue = reader.ReadBoolean();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        // Field order and widths must match Unpack: 1 + 2 + 4 + 1 bytes, which gives the 8
        // returned by Size.
        writer.Write((Byte)_inputControllerMessageType);
        writer.Write(_shortValue);
        writer.Write(_floatValue1);
        writer.Write(_boolValue);
    }

    /// <summary>
    /// A constant, because every field has a fixed width; it must change whenever a field is added
    /// or resized.
    /// </summary>
    public int Size {
        get {
            return 8;
        }
    }

    /// <summary>
    /// Compares lists element by element with Equals. The same instance or two nulls count as
    /// equal, and a single null does not. No field of this class is a list, so Equals never calls
    /// it.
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

    /// <summary>
    /// A null on the left is handled here. A null on the right falls through to Equals, which
    /// returns false for it.
    /// </summary>
    public static bool operator == (InputControllerMessage a, InputControllerMessage b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (InputControllerMessage a, InputControllerMessage b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as InputControllerMessage);
    }

    public bool Equals (InputControllerMessage p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Single.Equals treats two NaN values as equal, unlike ==, so a message holding a NaN
        // float still equals a copy of itself.
        return _inputControllerMessageType.Equals(p._inputControllerMessageType) && 
            _shortValue.Equals(p._shortValue) && 
            _floatValue1.Equals(p._floatValue1) && 
            _boolValue.Equals(p._boolValue);

    }

    /// <summary>
    /// Combines the same four fields as Equals, so messages that compare equal always hash alike.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _inputControllerMessageType.GetHashCode();
        hash = hash * 23 + _shortValue.GetHashCode();
        hash = hash * 23 + _floatValue1.GetHashCode();
        hash = hash * 23 + _boolValue.GetHashCode();

        return hash;
    }
}


}
