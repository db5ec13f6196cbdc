/*
 * Reports a vehicle's final rank together with a float display value, packed into a fixed 6-byte
 * record: vehicle id byte, rank byte, then a little-endian single. The constructors and Initialize
 * set the same three fields. Unpack and Pack share the same field order, so bytes written by one
 * are decoded correctly by the other.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class GoalCompletedMessage
{
    private byte _vehicleID;
    private byte _finalRank;
    private float _displayValue;
    
    public GoalCompletedMessage()
    {
    }
    
    public GoalCompletedMessage(byte vehicleID, byte finalRank, float displayValue)
    {
        this.vehicleID = vehicleID;
        this.finalRank = finalRank;
        this.displayValue = displayValue;
    }
    
    public GoalCompletedMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public GoalCompletedMessage(BinaryReader reader)
    {
        Unpack(reader);
    }
    
    public byte vehicleID
    {
        get {
            return _vehicleID;
        }
        set {
            _vehicleID = value;
        }
    }
    
    public byte finalRank
    {
        get {
            return _finalRank;
        }
        set {
            _finalRank = value;
        }
    }
    
    public float displayValue
    {
        get {
            return _displayValue;
        }
        set {
            _displayValue = value;
        }
    }
    
    public GoalCompletedMessage Initialize(byte vehicleID, byte finalRank, float displayValue)
    {
        this.vehicleID = vehicleID;
        this.finalRank = finalRank;
        this.displayValue = displayValue;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        // The reader is not disposed, so the caller's stream stays open.
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        // Example: the bytes 03 01 00 00 80 3F decode to vehicleID 3, finalRank 1 and displayValue
        // 1.0.
        this._vehicleID = reader.ReadByte();
        this._finalRank = reader.ReadByte();
        this._displayValue = reader.ReadSingle();
    }
    
    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    /// <summary>
    /// The record carries no field markers, so any change in order here must be matched in Unpack.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
        writer.Write(this._vehicleID);
        writer.Write(this._finalRank);
        writer.Write(this._displayValue);
    }
    
    /// <summary>
    /// Fixed at 1 + 1 + 4 = 6 bytes, independent of the values.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            // _vehicleID is a UInt8
            size += 1; 
            // _finalRank is a UInt8
            size += 1; 
            // _displayValue is a Single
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
    /// Two nulls are equal. Otherwise the left side's Equals is used.
    /// </summary>
    public static bool operator ==(GoalCompletedMessage a, GoalCompletedMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(GoalCompletedMessage a, GoalCompletedMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as GoalCompletedMessage);
    }
    
    /// <summary>
    /// displayValue is compared with float.Equals, so two NaN values count as equal.
    /// </summary>
    public bool Equals(GoalCompletedMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _vehicleID.Equals(p._vehicleID) &&
            _finalRank.Equals(p._finalRank) &&
            _displayValue.Equals(p._displayValue);
    }

    /// <summary>
    /// Folds the three fields into (((17 * 23 + a) * 23 + b) * 23 + c), wrapping on overflow.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _vehicleID.GetHashCode();
        hash = hash * 23 + _finalRank.GetHashCode();
        hash = hash * 23 + _displayValue.GetHashCode();
        return hash;
    }
}
}
