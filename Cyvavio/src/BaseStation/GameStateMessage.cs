/*
 * Carries a game-state type code together with a float value, and converts the pair to and from a
 * fixed 5-byte record: one type byte, then a 4-byte little-endian single. Unpack reads in the
 * order Pack writes, and equality and hashing use the same two fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class GameStateMessage
{
    private GameStateMessageType _gameStateMessageType;
    private float _value;
    
    public GameStateMessage()
    {
    }
    
    public GameStateMessage(GameStateMessageType gameStateMessageType, float value)
    {
        this.gameStateMessageType = gameStateMessageType;
        this.value = value;
    }
    
    public GameStateMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public GameStateMessage(BinaryReader reader)
    {
        Unpack(reader);
    }
    
    public GameStateMessageType gameStateMessageType
    {
        get {
            return _gameStateMessageType;
        }
        set {
            _gameStateMessageType = value;
        }
    }
    
    public float value
    {
        get {
            return _value;
        }
        set {
            _value = value;
        }
    }
    
    public GameStateMessage Initialize(GameStateMessageType gameStateMessageType, float value)
    {
        this.gameStateMessageType = gameStateMessageType;
        this.value = value;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        // Any byte is cast to the enum without a range check, so a value with no named member is
        // kept as it is.
        this._gameStateMessageType = (GameStateMessageType) reader.ReadByte();
        this._value = reader.ReadSingle();
    }
    
    public void Pack(Stream stream)
    {
        // The writer is not disposed, so the caller's stream stays open after packing.
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    public void Pack(BinaryWriter writer)
    {
        // The enum is narrowed to a byte, so only its low 8 bits are written.
        writer.Write((byte) this._gameStateMessageType);
        writer.Write(this._value);
    }
    
    /// <summary>
    /// Always 5, whatever the values, matching the 1 + 4 bytes Pack writes.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            // _gameStateMessageType is a uint8
            size += 1; 
            // _value is a Single
            size += 4; 
            return size;
        }
    }

    /// <summary>
    /// Returns true for the same reference, including both null. Returns false if only one list is
    /// null or the counts differ. Otherwise every pair at the same index must be equal by Equals.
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
    
    public static bool operator ==(GameStateMessage a, GameStateMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(GameStateMessage a, GameStateMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as GameStateMessage);
    }
    
    /// <summary>
    /// Uses float.Equals, under which NaN equals NaN, unlike the == operator on floats.
    /// </summary>
    public bool Equals(GameStateMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _gameStateMessageType.Equals(p._gameStateMessageType) &&
            _value.Equals(p._value);
    }

    /// <summary>
    /// Works out to 8993 + 23 * typeHash + valueHash, because (17 * 23) * 23 = 8993. Overflow wraps
    /// in unchecked arithmetic.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _gameStateMessageType.GetHashCode();
        hash = hash * 23 + _value.GetHashCode();
        return hash;
    }
}
}
