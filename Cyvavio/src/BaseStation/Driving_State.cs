/*
 * Holds a car's speed, acceleration and lane and converts them to and from a fixed binary layout,
 * with value equality and hashing over all three fields. Unpack and Pack touch the fields in the
 * same order, so a packed instance unpacks into an equal one. The stream overloads wrap the stream
 * in a new reader or writer and delegate.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  /// <summary>
  /// Reported car state: speed and accel as floats and lane as an unsigned 16-bit value, 10 bytes.
  /// </summary>
  public class Driving_State {
    public Driving_State() {
    }
    public Driving_State(Single speed, Single accel, UInt16 lane) {
      this.speed = speed;
      this.accel = accel;
      this.lane = lane;
    }
    public Driving_State(Stream stream) {
      Unpack(stream);
    }
    public Driving_State(BinaryReader reader) {
      Unpack(reader);
    }
    Single _speed;
    public Single speed {
      get { return _speed; }
      set {
        _speed = value;
      }
    }
    Single _accel;
    public Single accel {
      get { return _accel; }
      set {
        _accel = value;
      }
    }
    UInt16 _lane;
    public UInt16 lane {
      get { return _lane; }
      set {
        _lane = value;
      }
    }
    public Driving_State Initialize(Single speed, Single accel, UInt16 lane) {
      this.speed = speed;
      this.accel = accel;
      this.lane = lane;
      return this;
    }
    public void Unpack(Stream stream) {
      // The reader is never disposed, so the stream stays open; a short stream throws
      // EndOfStreamException partway, after earlier fields were already overwritten.
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      _speed = reader.ReadSingle();
      _accel = reader.ReadSingle();
      // Lane is little-endian UInt16, range 0-65535.
      _lane = reader.ReadUInt16();
    }
    public void Pack(Stream stream) {
      // The writer is neither flushed nor disposed here, so the stream stays open after packing.
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_speed);
      writer.Write(_accel);
      writer.Write(_lane);
    }
    /// <summary>
    /// 4 + 4 + 2 = 10 bytes.
    /// </summary>
    public int Size {
      get {
        var size = 0;
        size += 4;
        size += 4;
        size += 2;
        return size;
      }
    }
    /// <summary>
    /// Two nulls or the same instance count as equal, one null does not, and a count mismatch
    /// returns before any element is compared; a null element in a1 throws.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1,a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }
    public static bool operator ==(Driving_State a, Driving_State b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_State a, Driving_State b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_State); }
    public bool Equals(Driving_State p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // All three fields must match; float fields compare exactly.
      return (_speed.Equals(p._speed)) && (_accel.Equals(p._accel)) && (_lane.Equals(p._lane));
    }

    /// <summary>
    /// Computes ((17*23+h(speed))*23+h(accel))*23+h(lane), so equal instances hash alike; overflow
    /// wraps in the default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _speed.GetHashCode();
      result = result * 23 + _accel.GetHashCode();
      result = result * 23 + _lane.GetHashCode();
      return result;
    }
  }
}
