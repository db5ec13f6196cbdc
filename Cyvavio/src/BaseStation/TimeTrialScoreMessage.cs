/*
 * Holds one player's id, total time, lap count, team id and a float team score, packed into a
 * fixed 14-byte little-endian record: byte, single, signed 32-bit, byte, single. GameScoreMessage
 * reads this record right after its time-trial tag byte. Unpack and Pack share one field order,
 * Size adds up the same widths, and equality and hashing cover every field.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class TimeTrialScoreMessage
{
    private byte _id;
    private float _totalTime;
    /// <summary>
    /// Signed 32-bit, written as four bytes, so a negative count is sent unchanged.
    /// </summary>
    private int _numLaps;
    private byte _teamID;
    /// <summary>
    /// A float here, whereas the race and tag payloads carry an unsigned integer team score.
    /// </summary>
    private float _teamScore;
    
    public TimeTrialScoreMessage()
    {
    }
    
    public TimeTrialScoreMessage(byte id, float totalTime, int numLaps, byte teamID, float teamScore)
    {
        this.id = id;
        this.totalTime = totalTime;
        this.numLaps = numLaps;
        this.teamID = teamID;
        this.teamScore = teamScore;
    }
    
    public TimeTrialScoreMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public TimeTrialScoreMessage(BinaryReader reader)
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
    
    public float totalTime
    {
        get {
            return _totalTime;
        }
        set {
            _totalTime = value;
        }
    }
    
    public int numLaps
    {
        get {
            return _numLaps;
        }
        set {
            _numLaps = value;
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
    
    public float teamScore
    {
        get {
            return _teamScore;
        }
        set {
            _teamScore = value;
        }
    }
    
    public TimeTrialScoreMessage Initialize(byte id, float totalTime, int numLaps, byte teamID, float teamScore)
    {
        this.id = id;
        this.totalTime = totalTime;
        this.numLaps = numLaps;
        this.teamID = teamID;
        this.teamScore = teamScore;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        // The reader is left undisposed, so the stream stays open afterwards.
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        this._id = reader.ReadByte();
        this._totalTime = reader.ReadSingle();
        // Reads four bytes. Example: 03 00 00 00 gives 3 laps, and FF FF FF FF gives -1.
        this._numLaps = reader.ReadInt32();
        this._teamID = reader.ReadByte();
        this._teamScore = reader.ReadSingle();
    }
    
    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    /// <summary>
    /// Writes in the same order Unpack reads, with no separators between fields.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
        writer.Write(this._id);
        writer.Write(this._totalTime);
        writer.Write(this._numLaps);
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
            // _totalTime is a Single
            size += 4; 
            // _numLaps is a Int32
            size += 4; 
            // _teamID is a UInt8
            size += 1; 
            // _teamScore is a Single
            size += 4; 
            return size;
        }
    }

    /// <summary>
    /// Returns true for the same reference, including both null. Returns false for a single null or
    /// differing counts. Otherwise each element pair must match by Equals.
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
    /// Null on both sides compares equal. Otherwise the left operand's Equals runs.
    /// </summary>
    public static bool operator ==(TimeTrialScoreMessage a, TimeTrialScoreMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(TimeTrialScoreMessage a, TimeTrialScoreMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as TimeTrialScoreMessage);
    }
    
    /// <summary>
    /// totalTime and teamScore use float.Equals, so NaN equals NaN, while the other fields compare
    /// as integers.
    /// </summary>
    public bool Equals(TimeTrialScoreMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _id.Equals(p._id) &&
            _totalTime.Equals(p._totalTime) &&
            _numLaps.Equals(p._numLaps) &&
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
        hash = hash * 23 + _totalTime.GetHashCode();
        hash = hash * 23 + _numLaps.GetHashCode();
        hash = hash * 23 + _teamID.GetHashCode();
        hash = hash * 23 + _teamScore.GetHashCode();
        return hash;
    }
}
}
