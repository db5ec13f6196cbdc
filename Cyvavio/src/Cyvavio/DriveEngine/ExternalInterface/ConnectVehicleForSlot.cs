/*
 * Carries a one-byte slotId and a 64-bit vehicleConnectionUUID, encoded as a fixed 9-byte record
 * with the slot first. Construction from values or Initialize fills the fields, while the Stream
 * and BinaryReader constructors decode them through Unpack; Pack is its exact inverse. Equality
 * and hashing compare both fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class ConnectVehicleForSlot {
  
    public ConnectVehicleForSlot() {
    }
    
    /// <summary>
    /// Assigns through the properties; neither checks its value.
    /// </summary>
    public ConnectVehicleForSlot(byte slotId, ulong vehicleConnectionUUID) {
      this.slotId = slotId;
      this.vehicleConnectionUUID = vehicleConnectionUUID;
    }
    
    /// <summary>
    /// Decodes 9 bytes from the current position, throwing EndOfStreamException from BinaryReader
    /// if the stream ends first.
    /// </summary>
    public ConnectVehicleForSlot(Stream stream) {
      Unpack(stream);
    }
    
    public ConnectVehicleForSlot(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private byte _slotId;
    
    public byte slotId {
      get { return _slotId; }
      set {
        _slotId = value;
      }
    }
    
    private ulong _vehicleConnectionUUID;
    
    public ulong vehicleConnectionUUID {
      get { return _vehicleConnectionUUID; }
      set {
        _vehicleConnectionUUID = value;
      }
    }
    
    
    /// <summary>
    /// Overwrites both fields and returns the same instance for chaining.
    /// </summary>
    public ConnectVehicleForSlot Initialize(byte slotId, ulong vehicleConnectionUUID) {
      this.slotId = slotId;
      this.vehicleConnectionUUID = vehicleConnectionUUID;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Order and widths must match Pack: 1 byte slotId, then an 8-byte little-endian
    /// vehicleConnectionUUID.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _slotId = reader.ReadByte();
      _vehicleConnectionUUID = reader.ReadUInt64();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_slotId);
      writer.Write(_vehicleConnectionUUID);
    }
    
    /// <summary>
    /// 1 byte for slotId plus 8 for the ulong gives 9.
    /// </summary>
    public int Size {
      get {
        return 9;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Identical references (or two nulls) are equal; a single null, a count mismatch or an
      // element failing Equals returns false.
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
    /// Null equals only null; any other case defers to the field comparison.
    /// </summary>
    public static bool operator ==(ConnectVehicleForSlot a, ConnectVehicleForSlot b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(ConnectVehicleForSlot a, ConnectVehicleForSlot b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as ConnectVehicleForSlot);
    }
    
    /// <summary>
    /// Both slotId and vehicleConnectionUUID must match for equality.
    /// </summary>
    public bool Equals(ConnectVehicleForSlot p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_slotId.Equals(p._slotId)) && 
        (_vehicleConnectionUUID.Equals(p._vehicleConnectionUUID));
    }
    
    /// <summary>
    /// With slotId 1 and vehicleConnectionUUID 0 the hash is (17*23 + 1)*23 + 0 = 392*23 = 9016.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _slotId.GetHashCode();
      hash = hash*23 + _vehicleConnectionUUID.GetHashCode();
      return hash;
    }
  }

}
