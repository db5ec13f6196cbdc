/*
 * Carries one 16-bit unsigned value, vehicleId, and converts it to and from a 2-byte little-endian
 * binary form. Unpack reads it through a BinaryReader, and Pack writes it back, so a round trip
 * gives an equal instance. Equality and hashing depend on vehicleId alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class VehicleOnTrack
  {

    //////////// Fields ////////////
    
    private ushort _vehicleId;
    
    //////////// Constructors ////////////
    
    public VehicleOnTrack() {}
    
    public VehicleOnTrack(
      ushort vehicleId)
    {
      this.vehicleId = vehicleId;
    }
    
    /// <summary>
    /// Consumes exactly two bytes from the stream's current position.
    /// </summary>
    public VehicleOnTrack(Stream stream) { Unpack(stream); }
    public VehicleOnTrack(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // vehicleId Property
    public ushort vehicleId
    {
      get { return _vehicleId; }
      set { _vehicleId = value; }
    }
    
    
    //////////// Methods ////////////
    
    public VehicleOnTrack Initialize(
      ushort vehicleId)
    {
      this.vehicleId = vehicleId;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the stream remains open for further reads.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// ReadUInt16 takes two little-endian bytes. If fewer than two remain, it throws
    /// EndOfStreamException.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _vehicleId = reader.ReadUInt16();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // The ushort overload writes two bytes, low byte first. For example, vehicleId 300 is
      // written as 0x2C and then 0x01.
      writer.Write(_vehicleId);
    }
    
    public int Size
    {
      get
      {
        // Two bytes, the width of the single ushort that Pack writes.
        return 2;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (a1 == null || a2 == null) {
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
    /// A null left side equals only a null right side. Otherwise Equals compares vehicleId.
    /// </summary>
    public static bool operator ==(VehicleOnTrack a, VehicleOnTrack b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(VehicleOnTrack a, VehicleOnTrack b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as VehicleOnTrack);
    }

    public bool Equals(VehicleOnTrack p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_vehicleId == p._vehicleId);
    }

    /// <summary>
    /// A ushort hashes to its own value. So vehicleId 300 gives 17*23+300 = 691, and each of the
    /// 65536 values gets its own hash.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _vehicleId.GetHashCode();
        }
        return result;
    }
  }
}
