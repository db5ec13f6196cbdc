/*
 * Holds a player's id, a float score and score change, and a team id with an unsigned integer team
 * score. These are packed into a fixed 14-byte little-endian record: byte, single, single, byte,
 * unsigned 32-bit. GameScoreMessage reads this record straight after its tag-mode tag byte.
 * Unpack, Pack and Size must keep the same field order and widths, and equality and hashing
 * compare all five fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class TagScoreMessage
{
    private byte _id;
    private float _score;
    /// <summary>
    /// Sent as its own field beside score; no code here computes one from the other.
    /// </summary>
    private float _scoreDelta;
    private byte _teamID;
    /// <summary>
    /// Unlike the float individual score, this is an unsigned integer and cannot be negative.
    /// </summary>
    private uint _teamScore;
    
    public TagScoreMessage()
    {
    }
    
    public TagScoreMessage(byte id, float score, float scoreDelta, byte teamID, uint teamScore)
    {
        this.id = id;
        this.score = score;
        this.scoreDelta = scoreDelta;
        this.teamID = teamID;
        this.teamScore = teamScore;
    }
    
    public TagScoreMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public TagScoreMessage(BinaryReader reader)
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
    
    public float score
    {
        get {
            return _score;
        }
        set {
            _score = value;
        }
    }
    
    public float scoreDelta
    {
        get {
            return _scoreDelta;
        }
        set {
            _scoreDelta = value;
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
    
    public TagScoreMessage Initialize(byte id, float score, float scoreDelta, byte teamID, uint teamScore)
    {
        this.id = id;
        this.score = score;
        this.scoreDelta = scoreDelta;
        this.teamID = teamID;
        this.teamScore = teamScore;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        // The reader is not disposed, so the caller's stream remains open.
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        // Fields are read back to back with no markers, so a reader that is one byte off misreads
        // every later field.
        this._id = reader.ReadByte();
        this._score = reader.ReadSingle();
        this._scoreDelta = reader.ReadSingle();
        this._teamID = reader.ReadByte();
        // Example: the trailing bytes 0A 00 00 00 give a teamScore of 10.
        this._teamScore = reader.ReadUInt32();
    }
    
    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    /// <summary>
    /// Must write in the exact order Unpack reads.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
        writer.Write(this._id);
        writer.Write(this._score);
        writer.Write(this._scoreDelta);
        writer.Write(this._teamID);
        writer.Write(this._teamScore);
    }
    
    /// <summary>
    /// Sums to 1 + 4 + 4 + 1 + 4 = 14, where the leading 1 is the id byte.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            size += 1;
            // _score is a Single
            size += 4; 
            // _scoreDelta is a Single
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
    /// differing counts. Otherwise every element pair must be equal by Equals.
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
    /// Two nulls compare equal. Otherwise the left side's Equals decides.
    /// </summary>
    public static bool operator ==(TagScoreMessage a, TagScoreMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(TagScoreMessage a, TagScoreMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as TagScoreMessage);
    }
    
    /// <summary>
    /// score and scoreDelta use float.Equals, so NaN matches NaN here.
    /// </summary>
    public bool Equals(TagScoreMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _id.Equals(p._id) &&
            _score.Equals(p._score) &&
            _scoreDelta.Equals(p._scoreDelta) &&
            _teamID.Equals(p._teamID) &&
            _teamScore.Equals(p._teamScore);
    }

    /// <summary>
    /// Starts at 17 and, for each of the five fields in order, multiplies by 23 and adds that
    /// field's hash, wrapping on overflow.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _id.GetHashCode();
        hash = hash * 23 + _score.GetHashCode();
        hash = hash * 23 + _scoreDelta.GetHashCode();
        hash = hash * 23 + _teamID.GetHashCode();
        hash = hash * 23 + _teamScore.GetHashCode();
        return hash;
    }
}
}
