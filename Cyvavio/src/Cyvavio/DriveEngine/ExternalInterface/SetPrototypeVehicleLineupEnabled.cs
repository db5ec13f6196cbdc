/*
 * Carries a single vehicleLineupEnabled flag as a 1-byte message that can be packed, unpacked,
 * compared by value and hashed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class SetPrototypeVehicleLineupEnabled {
  
    public SetPrototypeVehicleLineupEnabled() {
    }
    
    /// <summary>
    /// Assigns through the property, which does nothing beyond storing the flag.
    /// </summary>
    public SetPrototypeVehicleLineupEnabled(bool vehicleLineupEnabled) {
      this.vehicleLineupEnabled = vehicleLineupEnabled;
    }
    
    /// <summary>
    /// Reads one byte at the stream's position, or BinaryReader throws EndOfStreamException if none
    /// is left.
    /// </summary>
    public SetPrototypeVehicleLineupEnabled(Stream stream) {
      Unpack(stream);
    }
    
    public SetPrototypeVehicleLineupEnabled(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private bool _vehicleLineupEnabled;
    
    public bool vehicleLineupEnabled {
      get { return _vehicleLineupEnabled; }
      set {
        _vehicleLineupEnabled = value;
      }
    }
    
    
    /// <summary>
    /// Overwrites the flag and returns this for chaining.
    /// </summary>
    public SetPrototypeVehicleLineupEnabled Initialize(bool vehicleLineupEnabled) {
      this.vehicleLineupEnabled = vehicleLineupEnabled;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader) {
      // ReadBoolean treats any nonzero byte as true, while Pack writes only 1 or 0, so a decoded
      // value may re-encode to a different byte.
      _vehicleLineupEnabled = reader.ReadBoolean();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      // BinaryWriter stores the bool as one byte, 1 for true and 0 for false.
      writer.Write(_vehicleLineupEnabled);
    }
    
    /// <summary>
    /// A bool takes one byte on the wire, so the size is 1.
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
      // Reference-equal or both-null lists are equal; a lone null, unequal counts or an element
      // failing Equals is unequal.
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
    /// Null equals only null; otherwise the flags are compared.
    /// </summary>
    public static bool operator ==(SetPrototypeVehicleLineupEnabled a, SetPrototypeVehicleLineupEnabled b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(SetPrototypeVehicleLineupEnabled a, SetPrototypeVehicleLineupEnabled b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as SetPrototypeVehicleLineupEnabled);
    }
    
    /// <summary>
    /// Equal exactly when both flags hold the same value.
    /// </summary>
    public bool Equals(SetPrototypeVehicleLineupEnabled p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_vehicleLineupEnabled.Equals(p._vehicleLineupEnabled));
    }
    
    public override int GetHashCode() {
      int hash = 17;
      // A bool hashes to 1 for true and 0 for false, so the result is 392 or 391.
      hash = hash*23 + _vehicleLineupEnabled.GetHashCode();
      return hash;
    }
  }

}
