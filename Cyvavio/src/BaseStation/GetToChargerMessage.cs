/*
 * Represents a charger event for one vehicle and serializes it as 3 bytes: a little-endian 16-bit
 * vehicle id followed by a one-byte event code. Unpack reads the fields in the same order Pack
 * writes them, and Equals and GetHashCode compare the same two fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class GetToChargerMessage
{
    private short _vehicleId;
    private GetToChargerEvent _chargerEvent;
    
    public GetToChargerMessage()
    {
    }
    
    public GetToChargerMessage(short vehicleId, GetToChargerEvent chargerEvent)
    {
        this.vehicleId = vehicleId;
        this.chargerEvent = chargerEvent;
    }
    
    public GetToChargerMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public GetToChargerMessage(BinaryReader reader)
    {
        Unpack(reader);
    }
    
    public short vehicleId
    {
        get {
            return _vehicleId;
        }
        set {
            _vehicleId = value;
        }
    }
    
    public GetToChargerEvent chargerEvent
    {
        get {
            return _chargerEvent;
        }
        set {
            _chargerEvent = value;
        }
    }
    
    public GetToChargerMessage Initialize(short vehicleId, GetToChargerEvent chargerEvent)
    {
        this.vehicleId = vehicleId;
        this.chargerEvent = chargerEvent;
        return this;
    }
    
    public void Unpack(Stream stream)
    {
        // The reader is left undisposed, so the stream remains open for the caller.
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
        // Example: the bytes 02 01 05 give vehicleId 258 (0x0102) and event code 5.
        this._vehicleId = reader.ReadInt16();
        // The byte is cast to the enum without checking that it names a defined member.
        this._chargerEvent = (GetToChargerEvent) reader.ReadByte();
    }
    
    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }
    
    public void Pack(BinaryWriter writer)
    {
        writer.Write(this._vehicleId);
        // The event is narrowed to one byte, so only its low 8 bits reach the stream.
        writer.Write((byte) this._chargerEvent);
    }
    
    /// <summary>
    /// Always 3: 2 bytes for the id plus 1 for the event.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            // _vehicleId is a Int16
            size += 2; 
            // _chargerEvent is a Int8
            size += 1; 
            return size;
        }
    }

    /// <summary>
    /// Returns true for the same reference, including both null. Returns false for a single null or
    /// differing counts. Otherwise each element pair is compared with Equals.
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
    /// Null on both sides is equal. Otherwise the left operand's Equals decides.
    /// </summary>
    public static bool operator ==(GetToChargerMessage a, GetToChargerMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(GetToChargerMessage a, GetToChargerMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as GetToChargerMessage);
    }
    
    public bool Equals(GetToChargerMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _vehicleId.Equals(p._vehicleId) &&
            _chargerEvent.Equals(p._chargerEvent);
    }

    /// <summary>
    /// Equals 8993 + 23 * idHash + eventHash, wrapping on overflow.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _vehicleId.GetHashCode();
        hash = hash * 23 + _chargerEvent.GetHashCode();
        return hash;
    }
}
}
