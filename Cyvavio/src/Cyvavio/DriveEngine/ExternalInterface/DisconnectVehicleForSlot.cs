/*
 * Wraps a single slotId byte as a 1-byte message with pack, unpack, value equality and hashing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class DisconnectVehicleForSlot {
  
    public DisconnectVehicleForSlot() {
    }
    
    /// <summary>
    /// Assigns through the property, which accepts any byte.
    /// </summary>
    public DisconnectVehicleForSlot(byte slotId) {
      this.slotId = slotId;
    }
    
    /// <summary>
    /// Reads the one byte at the stream's position, or BinaryReader throws EndOfStreamException if
    /// none is left.
    /// </summary>
    public DisconnectVehicleForSlot(Stream stream) {
      Unpack(stream);
    }
    
    public DisconnectVehicleForSlot(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private byte _slotId;
    
    public byte slotId {
      get { return _slotId; }
      set {
        _slotId = value;
      }
    }
    
    
    /// <summary>
    /// Overwrites slotId and returns the same instance for chaining.
    /// </summary>
    public DisconnectVehicleForSlot Initialize(byte slotId) {
      this.slotId = slotId;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The payload is just this byte, read in the form Pack writes it.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _slotId = reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_slotId);
    }
    
    /// <summary>
    /// One byte field, so the size is always 1.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Reference-equal or both-null lists are equal; a lone null, differing counts or an element
      // failing Equals gives false.
      if (object.ReferenceEquals(a1, a2))
        return true;
      
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      
      if (a1.Count != a2.Count)
        return false;
      
      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Null equals only null; non-null operands compare slotId through Equals.
    /// </summary>
    public static bool operator ==(DisconnectVehicleForSlot a, DisconnectVehicleForSlot b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(DisconnectVehicleForSlot a, DisconnectVehicleForSlot b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as DisconnectVehicleForSlot);
    }
    
    /// <summary>
    /// Equal exactly when the slotId bytes match.
    /// </summary>
    public bool Equals(DisconnectVehicleForSlot p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_slotId.Equals(p._slotId));
    }
    
    /// <summary>
    /// Byte hashes are the value itself, so slotId 5 gives 17*23 + 5 = 396.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _slotId.GetHashCode();
      return hash;
    }
  }

}
