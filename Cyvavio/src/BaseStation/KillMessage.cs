/*
 * Holds one player's kill count and converts it to and from a fixed two-byte binary form, player
 * byte first and count second. Pack and Unpack mirror each other, and equality and hashing compare
 * both fields by value.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Kill count for one player; two bytes on the wire, player then count.
/// </summary>
public class KillMessage {
    private Byte _playerId;
    private Byte _numKills;

    /// <summary>
    /// Leaves both fields at zero; call Initialize or Unpack afterward to fill them.
    /// </summary>
    public KillMessage() {
    }

    public KillMessage(Byte playerId, Byte numKills) {
        this.playerId = playerId;
        this.numKills = numKills;
    }

    public KillMessage(Stream stream) {
        Unpack(stream);
    }

    public KillMessage(BinaryReader reader) {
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
    /// A single byte, so counts go from 0 to 255.
    /// </summary>
    public Byte numKills {
        get {
            return _numKills;
        }
        set {
            _numKills = value;
        }
    }

    
    /// <summary>
    /// Sets both fields and returns the same instance, so creation and setup can be chained in one
    /// expression.
    /// </summary>
    public KillMessage Initialize( Byte playerId,   Byte numKills) {
        this.playerId = playerId;
        this.numKills = numKills;
        return this;
    }

    /// <summary>
    /// Each call wraps the stream in a new BinaryReader and reads exactly two bytes from the
    /// stream's current position.
    /// </summary>
    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Field order here must match Pack exactly.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _playerId = reader.ReadByte();
        _numKills = reader.ReadByte();
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    /// <summary>
    /// Writes the two bytes in the order Unpack reads them; a Byte needs no length prefix or
    /// byte-order handling.
    /// </summary>
    public void Pack(BinaryWriter writer) {
        writer.Write(_playerId);
        writer.Write(_numKills);
    }

    /// <summary>
    /// One byte for the player, one for the count.
    /// </summary>
    public int Size {
        get {
            return 2;
        }
    }

    /// <summary>
    /// Compares element by element with Equals. The same list, or two nulls, match. One null or
    /// differing counts do not match. Two empty lists match because the loop never runs.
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
    /// The null left side is handled here because calling Equals on it would throw; two nulls are
    /// equal, and null against non-null is not.
    /// </summary>
    public static bool operator == (KillMessage a, KillMessage b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (KillMessage a, KillMessage b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as KillMessage);
    }

    public bool Equals (KillMessage p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        return _playerId.Equals(p._playerId) && 
            _numKills.Equals(p._numKills);

    }

    /// <summary>
    /// Combines the fields with a multiply-by-23-and-add scheme. For player 3 with 5 kills: 17*23+3
    /// = 394, then 394*23+5 = 9067.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _numKills.GetHashCode();

        return hash;
    }
}


}
