/*
 * Holds one racer's id and score with a team id and team score, packed into a fixed 10-byte record
 * in field order: byte, unsigned 32-bit, byte, unsigned 32-bit, all little-endian.
 * GameScoreMessage reads and writes it as the payload following its race tag. Unpack, Pack and
 * Size must agree on this layout, and equality and hashing cover all four fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class RaceScoreMessage
{
    private byte _id;
    /// <summary>
    /// Unsigned, so a score ranges from 0 to 4,294,967,295 and cannot be negative.
    /// </summary>
    private uint _score;
    private byte _teamID;
    /// <summary>
    /// Also unsigned 32-bit, held separately from the individual score; nothing here derives one
    /// from the other.
    /// </summary>
    private uint _teamScore;
    
    public RaceScoreMessage()
    {
    }
    
    public RaceScoreMessage(byte id, uint score, byte teamID, uint teamScore)
    {
        this.id = id;
        this.score = score;
        this.teamID = teamID;
        this.teamScore = teamScore;
    }
    
    public RaceScoreMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public RaceScoreMessage(BinaryReader reader)
    {
        Unpack(reader);
    }
    
    public byte id
    {
        get {
            return _id;
        }
        set {
            _id = value;
        }
    }
    
    public uint score
    {
        get {
            return _score;
        }
        set {
            _score = value;
        }
    }
    
    public byte teamID
    {
        get {
            return _teamID;
        }
        set {
            _teamID = value;
        }
    }
    
    public uint teamScore
    {
        get {
            return _teamScore;
        }
        set {
            _teamScore = value;
        }
    }
    
    public RaceScoreMessage Initialize(byte id, uint score, byte teamID, uint teamScore)
    {
        this.id = id;
        this.score = score;
        this.teamID = teamID;
        this.teamScore = teamScore;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        // The reader is left undisposed, so the stream stays open for the caller.
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        this._id = reader.ReadByte();
        // Example: the bytes E8 03 00 00 give a score of 1000.
        this._score = reader.ReadUInt32();
        this._teamID = reader.ReadByte();
        this._teamScore = reader.ReadUInt32();
    }
    
    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    /// <summary>
    /// Writes the same order Unpack reads: id, score, teamID, teamScore.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
        writer.Write(this._id);
        writer.Write(this._score);
        writer.Write(this._teamID);
        writer.Write(this._teamScore);
    }
    
    /// <summary>
    /// Sums to 1 + 4 + 1 + 4 = 10, where the leading 1 is the id byte.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            size += 1;
            // _score is a UInt32
            size += 4; 
            // _teamID is a UInt8
            size += 1; 
            // _teamScore is a UInt32
            size += 4; 
            return size;
        }
    }

    /// <summary>
    /// Returns true for the same reference, including both null. Returns false for a single null or
    /// a count mismatch. Otherwise each pair is compared with Equals.
    /// </summary>
    public static bool ArrayEquals<T> (IList<T> a1, IList<T> a2)
    {
        if (object.ReferenceEquals (a1, a2))
            return true;
        
        if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null))
            return false;
        
        if (a1.Count != a2.Count)
            return false;
        
        for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals (a2[i]))
                return false;
        }
        return true;
    }
    
    /// <summary>
    /// Null on both sides is equal. Otherwise the left operand's Equals runs.
    /// </summary>
    public static bool operator ==(RaceScoreMessage a, RaceScoreMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(RaceScoreMessage a, RaceScoreMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as RaceScoreMessage);
    }
    
    /// <summary>
    /// All four fields must match; these are integer comparisons, so no float rules apply.
    /// </summary>
    public bool Equals(RaceScoreMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _id.Equals(p._id) &&
            _score.Equals(p._score) &&
            _teamID.Equals(p._teamID) &&
            _teamScore.Equals(p._teamScore);
    }

    /// <summary>
    /// Starts at 17 and, for each field, multiplies by 23 and adds that field's hash, wrapping on
    /// overflow.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _id.GetHashCode();
        hash = hash * 23 + _score.GetHashCode();
        hash = hash * 23 + _teamID.GetHashCode();
        hash = hash * 23 + _teamScore.GetHashCode();
        return hash;
    }
}
}
