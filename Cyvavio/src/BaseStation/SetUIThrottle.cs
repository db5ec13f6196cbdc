/*
 * Carries one player's throttle reading for display and converts it to and from binary. Pack and
 * Unpack are the only wire path: both handle the player byte before the Single, so a packed
 * message read back compares equal to the original.
 */
using System;
using System.IO;
using System.Collections.Generic;



namespace BaseStation {

/// <summary>
/// Throttle display value for one player; wire layout is a player byte followed by a Single, 5
/// bytes.
/// </summary>
public class SetUIThrottle {
    private Byte _playerId;
    private Single _normalizedValue;

    public SetUIThrottle() {
    }

    /// <summary>
    /// Assigns through the properties, which add no checks, so any byte and any Single, NaN
    /// included, are accepted.
    /// </summary>
    public SetUIThrottle(Byte playerId, Single normalizedValue) {
        this.playerId = playerId;
        this.normalizedValue = normalizedValue;
    }

    /// <summary>
    /// Reads five bytes from the stream's current position; if the stream is shorter, the reader
    /// throws EndOfStreamException.
    /// </summary>
    public SetUIThrottle(Stream stream) {
        Unpack(stream);
    }

    public SetUIThrottle(BinaryReader reader) {
        Unpack(reader);
    }

    public Byte playerId {
        get {
            return _playerId;
        }
        set {
            _playerId = value;
        }
    }

    /// <summary>
    /// Not clamped here; whatever Single is set is sent as is.
    /// </summary>
    public Single normalizedValue {
        get {
            return _normalizedValue;
        }
        set {
            _normalizedValue = value;
        }
    }

    
    /// <summary>
    /// Returns the same instance so setup can be chained, as in new SetUIThrottle().Initialize(2,
    /// 0.5f).
    /// </summary>
    public SetUIThrottle Initialize( Byte playerId,   Single normalizedValue) {
        this.playerId = playerId;
        this.normalizedValue = normalizedValue;
        return this;
    }

    public void Unpack(Stream stream) {
        // The reader is not disposed, because disposing it would also close the caller's stream.
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Field order here must match Pack exactly.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _playerId = reader.ReadByte();
        _normalizedValue = reader.ReadSingle();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        writer.Write(_playerId);
        writer.Write(_normalizedValue);
    }

    /// <summary>
    /// 1 byte for the player plus 4 for the Single.
    /// </summary>
    public int Size {
        get {
            return 5;
        }
    }

    /// <summary>
    /// The same list or two nulls are equal and a single null is not; otherwise the counts, then
    /// each element's Equals, decide.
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

    public static bool operator == (SetUIThrottle a, SetUIThrottle b) {
        // Checking the left side for null first keeps a == b from calling Equals on a null
        // reference.
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (SetUIThrottle a, SetUIThrottle b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as SetUIThrottle);
    }

    public bool Equals (SetUIThrottle p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Single.Equals treats NaN as equal to NaN, unlike ==.
        return _playerId.Equals(p._playerId) && 
            _normalizedValue.Equals(p._normalizedValue);

    }

    public override int GetHashCode() {
        int hash = 17;

        // With playerId 2 and value 0f the hash is (17 * 23 + 2) * 23 + 0 = 9039.
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _normalizedValue.GetHashCode();

        return hash;
    }
}
}
