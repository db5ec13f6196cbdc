/*
 * Defines a task event message made of one primary event and up to 255 modifiers, with binary Pack
 * and Unpack for each part. DirectedTaskPrimaryEvent and DirectedTaskEventModifier each encode as
 * a one-byte type and a two-byte little-endian value, three bytes in all. DirectedTaskEvent writes
 * its primary event, then a one-byte modifier count, then each modifier in order. Unpack reads in
 * the same order, so Pack and Unpack must stay in step across all three classes. Equality is field
 * by field, with the modifier arrays compared element by element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DirectedTaskPrimaryEvent {
    private DirectedTaskPrimaryType _primaryType;
    private ushort _primaryData;

    public DirectedTaskPrimaryEvent() {
    }

    public DirectedTaskPrimaryEvent(DirectedTaskPrimaryType primaryType, ushort primaryData) {
        this.primaryType = primaryType;
        this.primaryData = primaryData;
    }

    public DirectedTaskPrimaryEvent(Stream stream) {
        Unpack(stream);
    }

    public DirectedTaskPrimaryEvent(BinaryReader reader) {
        Unpack(reader);
    }

    public DirectedTaskPrimaryType primaryType {
        get {
            return _primaryType;
        }
        set {
            _primaryType = value;
        }
    }

    public ushort primaryData {
        get {
            return _primaryData;
        }
        set {
            _primaryData = value;
        }
    }

    public DirectedTaskPrimaryEvent Initialize(DirectedTaskPrimaryType primaryType, ushort primaryData) {
        this.primaryType = primaryType;
        this.primaryData = primaryData;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Reads a byte for the type, then a little-endian ushort for the data. The cast accepts any
    /// byte, even one the enum does not name.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _primaryType = (DirectedTaskPrimaryType)reader.ReadByte();
        _primaryData = reader.ReadUInt16();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    /// <summary>
    /// Type 5 with data 300 is written as the bytes 05 2C 01: the type byte, then the low and high
    /// bytes of the ushort.
    /// </summary>
    public void Pack(BinaryWriter writer) {
        writer.Write((byte)_primaryType);
        writer.Write(_primaryData);
    }

    /// <summary>
    /// One type byte plus two data bytes, matching Pack.
    /// </summary>
    public int Size {
        get {
            return 3;
        }
    }
    #region Equality

    /// <summary>
    /// Lists are equal when both are null or are the same reference, or when their counts match and
    /// each pair of elements is equal by Equals.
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

    public static bool operator==(DirectedTaskPrimaryEvent a, DirectedTaskPrimaryEvent b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        } else {
            return a.Equals(b);
        }
    }

    public static bool operator!=(DirectedTaskPrimaryEvent a, DirectedTaskPrimaryEvent b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        return Equals(obj as DirectedTaskPrimaryEvent);
    }

    public bool Equals(DirectedTaskPrimaryEvent p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }
        return (_primaryType.Equals(p._primaryType) && _primaryData.Equals(p._primaryData));
    }

    /// <summary>
    /// Uses the same two fields as Equals, so events that are equal always hash alike.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _primaryType.GetHashCode();
        hash = hash * 23 + _primaryData.GetHashCode();
        return hash;
    }

    #endregion
}

public class DirectedTaskEventModifier {
    private DirectedTaskSecondaryType _secondaryType;
    private ushort _secondaryData;

    public DirectedTaskEventModifier() {
    }

    public DirectedTaskEventModifier(DirectedTaskSecondaryType secondaryType, ushort secondaryData) {
        this.secondaryType = secondaryType;
        this.secondaryData = secondaryData;
    }

    public DirectedTaskEventModifier(Stream stream) {
        Unpack(stream);
    }

    public DirectedTaskEventModifier(BinaryReader reader) {
        Unpack(reader);
    }

    public DirectedTaskSecondaryType secondaryType {
        get {
            return _secondaryType;
        }
        set {
            _secondaryType = value;
        }
    }

    public ushort secondaryData {
        get {
            return _secondaryData;
        }
        set {
            _secondaryData = value;
        }
    }

    public DirectedTaskEventModifier Initialize(DirectedTaskSecondaryType secondaryType, ushort secondaryData) {
        this.secondaryType = secondaryType;
        this.secondaryData = secondaryData;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Uses the same layout as the primary event: a type byte, then a little-endian ushort.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _secondaryType = (DirectedTaskSecondaryType)reader.ReadByte();
        _secondaryData = reader.ReadUInt16();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        writer.Write((byte)_secondaryType);
        writer.Write(_secondaryData);
    }

    /// <summary>
    /// Fixed at three bytes. DirectedTaskEvent.Size relies on this when it multiplies the modifier
    /// count by 3.
    /// </summary>
    public int Size {
        get {
            return 3;
        }
    }
    #region Equality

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

    public static bool operator==(DirectedTaskEventModifier a, DirectedTaskEventModifier b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        } else {
            return a.Equals(b);
        }
    }

    public static bool operator!=(DirectedTaskEventModifier a, DirectedTaskEventModifier b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        return Equals(obj as DirectedTaskEventModifier);
    }

    public bool Equals(DirectedTaskEventModifier p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }
        return (_secondaryType.Equals(p._secondaryType) && _secondaryData.Equals(p._secondaryData));
    }

    public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _secondaryType.GetHashCode();
        hash = hash * 23 + _secondaryData.GetHashCode();
        return hash;
    }

    #endregion
}

public class DirectedTaskEvent {
    private DirectedTaskPrimaryEvent _primaryEvent;
    /// <summary>
    /// May be null; Pack treats a null array like an empty one.
    /// </summary>
    private DirectedTaskEventModifier[] _modifiers;

    /// <summary>
    /// Starts with a default primary event so Pack, Size and Equals have one to use; modifiers stay
    /// null.
    /// </summary>
    public DirectedTaskEvent() {
        primaryEvent = new DirectedTaskPrimaryEvent();
    }

    public DirectedTaskEvent(DirectedTaskPrimaryEvent primaryEvent, DirectedTaskEventModifier[] modifiers) {
        this.primaryEvent = primaryEvent;
        this.modifiers = modifiers;
    }

    public DirectedTaskEvent(Stream stream) {
        Unpack(stream);
    }

    public DirectedTaskEvent(BinaryReader reader) {
        Unpack(reader);
    }

    public DirectedTaskPrimaryEvent primaryEvent {
        get {
            return _primaryEvent;
        }
        set {
            // Null is rejected here because Pack, Size, Equals and GetHashCode all call into the
            // primary event without a null check.
            if (value == null) {
                throw new ArgumentNullException("primaryEvent cannot be null.", "value");
            }
            _primaryEvent = value;
        }
    }

    public DirectedTaskEventModifier[] modifiers {
        get {
            return _modifiers;
        }
        set {
            // The count is stored in one byte, so 255 is the most that can be written. Without
            // this check, 256 modifiers would wrap to a count of 0 in Pack.
            if (value != null && value.LongLength > 255) {
                throw new ArgumentException("modifiers variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _modifiers = value;
        }
    }

    public DirectedTaskEvent Initialize(DirectedTaskPrimaryEvent primaryEvent, DirectedTaskEventModifier[] modifiers) {
        this.primaryEvent = primaryEvent;
        this.modifiers = modifiers;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Assigns the fields directly instead of going through the setters. The one-byte count cannot
    /// exceed 255, so the modifier limit still holds. The result is always a non-null array, which
    /// is empty when the count is 0.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _primaryEvent = new DirectedTaskPrimaryEvent(reader);
        int modifiersLength = reader.ReadByte();
        _modifiers = new DirectedTaskEventModifier[modifiersLength];
        for (int i = 0; i < modifiersLength; i++) {
            _modifiers[i] = new DirectedTaskEventModifier(reader);
        }
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        _primaryEvent.Pack(writer);
        // A null array is written as a count of 0, so it reads back as an empty array, not as
        // null.
        if (_modifiers != null) {
            writer.Write((byte)_modifiers.Length);
            for (int i = 0; i < _modifiers.Length; i++) {
                // Each entry is checked as it is reached, so an exception can leave the primary
                // event and earlier modifiers already written to the stream.
                if (_modifiers[i] == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                _modifiers[i].Pack(writer);
            }
        } else {
            writer.Write((byte)0);
        }
    }

    /// <summary>
    /// Adds the primary event's bytes, one count byte and three bytes per modifier. Two modifiers
    /// give 3 + 1 + 6 = 10; no modifiers or a null array give 4.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            size += primaryEvent.Size;
            size += 1;
            if (modifiers != null) size += modifiers.Length * 3;
            return size;
        }
    }
    #region Equality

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

    public static bool operator==(DirectedTaskEvent a, DirectedTaskEvent b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        } else {
            return a.Equals(b);
        }
    }

    public static bool operator!=(DirectedTaskEvent a, DirectedTaskEvent b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        return Equals(obj as DirectedTaskEvent);
    }

    public bool Equals(DirectedTaskEvent p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }
        // Modifier arrays are compared element by element, so a null array and an empty one are
        // not equal.
        return (_primaryEvent.Equals(p._primaryEvent) && ArrayEquals(_modifiers, p._modifiers));
    }

    /// <summary>
    /// Only the primary event is hashed, so events that differ just in their modifiers share a
    /// hash. This still agrees with Equals.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _primaryEvent.GetHashCode();
        return hash;
    }

    #endregion
}
