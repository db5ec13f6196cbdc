/*
 * Holds a per-player curve: two float arrays and one more float, keyed by a one-byte player id. It
 * converts the curve to and from a length-prefixed binary form. Pack writes the id, then each
 * array as a one-byte count followed by 4-byte floats, then the final float. Unpack reads the same
 * sequence, and Size adds the same widths. The setters cap each array at 255 entries so its count
 * fits in one byte. Equality compares the arrays by content, while the hash uses only the id and
 * the final float.
 */
using System;
using System.IO;
using System.Collections.Generic;



namespace BaseStation {

public class SpeedCurveGenerated {
    private Byte _playerId;
    /// <summary>
    /// The horizontal and vertical arrays are counted and packed separately, and nothing here
    /// requires their lengths to match.
    /// </summary>
    private Single[] _horzCoord;
    private Single[] _vertCoord;
    private Single _dangerThrottle;

    public SpeedCurveGenerated() {
    }

    public SpeedCurveGenerated(Byte playerId, Single[] horzCoord, Single[] vertCoord, Single dangerThrottle) {
        this.playerId = playerId;
        this.horzCoord = horzCoord;
        this.vertCoord = vertCoord;
        this.dangerThrottle = dangerThrottle;
    }

    public SpeedCurveGenerated(Stream stream) {
        Unpack(stream);
    }

    public SpeedCurveGenerated(BinaryReader reader) {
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

    public Single[] horzCoord {
        get {
            return _horzCoord;
        }
        set {
            // 255 is the largest count one byte can hold. A null array passes this check and is
            // packed as an empty array.
            if (value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("horzCoord variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _horzCoord = value;
        }
    }

    public Single[] vertCoord {
        get {
            return _vertCoord;
        }
        set {
            if (value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("vertCoord variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _vertCoord = value;
        }
    }

    public Single dangerThrottle {
        get {
            return _dangerThrottle;
        }
        set {
            _dangerThrottle = value;
        }
    }

    
    /// <summary>
    /// Goes through the setters, so both length limits apply. It returns the same instance for
    /// chaining.
    /// </summary>
    public SpeedCurveGenerated Initialize( Byte playerId,   Single[] horzCoord,   Single[] vertCoord,   Single dangerThrottle) {
        this.playerId = playerId;
        this.horzCoord = horzCoord;
        this.vertCoord = vertCoord;
        this.dangerThrottle = dangerThrottle;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Each count byte is read before its array is allocated, so a count of 0 yields an empty array
    /// rather than null. The fields are set directly, skipping the setters.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _playerId = reader.ReadByte();
        Int32 horzCoordLength = reader.ReadByte();
        _horzCoord = new Single[horzCoordLength];
        for (int i_horzCoord = 0; i_horzCoord < horzCoordLength; i_horzCoord++) {
            _horzCoord[i_horzCoord] = reader.ReadSingle();
        }
        Int32 vertCoordLength = reader.ReadByte();
        _vertCoord = new Single[vertCoordLength];
        for (int i_vertCoord = 0; i_vertCoord < vertCoordLength; i_vertCoord++) {
            _vertCoord[i_vertCoord] = reader.ReadSingle();
        }
        // Read last, after both arrays, because Pack writes it last.
        _dangerThrottle = reader.ReadSingle();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    /// <summary>
    /// Writes the id, the horizontal count and values, the vertical count and values, and then the
    /// final float. Unpack depends on this exact sequence.
    /// </summary>
    public void Pack(BinaryWriter writer) {
        writer.Write(_playerId);
        if (_horzCoord != null) {
            writer.Write((Byte)_horzCoord.Length);
            for (int i_horzCoord = 0; i_horzCoord < _horzCoord.Length; i_horzCoord++) {
                writer.Write(_horzCoord[i_horzCoord]);
            }
        } else {
            // A null array is sent as count 0 and comes back from Unpack as an empty array, which
            // ArrayEquals does not treat as equal to null.
            writer.Write((Byte)0);
        }
        if (_vertCoord != null) {
            writer.Write((Byte)_vertCoord.Length);
            for (int i_vertCoord = 0; i_vertCoord < _vertCoord.Length; i_vertCoord++) {
                writer.Write(_vertCoord[i_vertCoord]);
            }
        } else {
            writer.Write((Byte)0);
        }
        writer.Write(_dangerThrottle);
    }

    /// <summary>
    /// One byte for the id, one for each count, four per float and four for the trailing float.
    /// With 3 horizontal and 3 vertical points: 1 + 1 + 12 + 1 + 12 + 4 = 31.
    /// </summary>
    public int Size {
        get {
            int s = 0;
            s++;
            s++;
            if (horzCoord != null) {
                s += horzCoord.Length * 4;
            }
            s++;
            if (vertCoord != null) {
                s += vertCoord.Length * 4;
            }
            s += 4;
            return s;
        }
    }

    /// <summary>
    /// The same instance or two nulls count as equal, and a single null does not. Otherwise the
    /// counts must match and each element must pass Equals.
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

    public static bool operator == (SpeedCurveGenerated a, SpeedCurveGenerated b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (SpeedCurveGenerated a, SpeedCurveGenerated b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as SpeedCurveGenerated);
    }

    public bool Equals (SpeedCurveGenerated p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Arrays are compared element by element with Single.Equals, under which NaN equals NaN.
        return  _playerId.Equals(p._playerId) && 
                ArrayEquals(_horzCoord, p._horzCoord) && 
                ArrayEquals(_vertCoord, p._vertCoord) && 
                _dangerThrottle.Equals(p._dangerThrottle);

    }

    /// <summary>
    /// Leaves the arrays out, so curves that differ only in their points share a hash. This still
    /// agrees with Equals, which also requires the id and the final float to match.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _dangerThrottle.GetHashCode();

        return hash;
    }
}
}
