/*
 * Carries a target speed, an acceleration value and an in-use flag, serialized as a nine-byte
 * record: two four-byte floats followed by a one-byte flag. Pack and Unpack handle the fields in
 * that same order, and Size adds up the same widths, so all three must be changed together.
 * Equality requires every field to match, and the hash combines them in field order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  public class Driving_SetSpeedMessage {
    public Driving_SetSpeedMessage() {
    }
    public Driving_SetSpeedMessage(Single speedScalar, Single accelScalar, bool isActivelyUsed) {
      this.speedScalar = speedScalar;
      this.accelScalar = accelScalar;
      this.isActivelyUsed = isActivelyUsed;
    }
    public Driving_SetSpeedMessage(Stream stream) {
      Unpack(stream);
    }
    public Driving_SetSpeedMessage(BinaryReader reader) {
      Unpack(reader);
    }
    Single _speedScalar;
    public Single speedScalar {
      get { return _speedScalar; }
      set {
        _speedScalar = value;
      }
    }
    Single _accelScalar;
    public Single accelScalar {
      get { return _accelScalar; }
      set {
        _accelScalar = value;
      }
    }
    bool _isActivelyUsed;
    public bool isActivelyUsed {
      get { return _isActivelyUsed; }
      set {
        _isActivelyUsed = value;
      }
    }
    public Driving_SetSpeedMessage Initialize(Single speedScalar, Single accelScalar, bool isActivelyUsed) {
      this.speedScalar = speedScalar;
      this.accelScalar = accelScalar;
      this.isActivelyUsed = isActivelyUsed;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the two floats before the flag, mirroring Pack; if the stream ends before the ninth
    /// byte, BinaryReader throws EndOfStreamException after the earlier fields are already
    /// assigned.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _speedScalar = reader.ReadSingle();
      _accelScalar = reader.ReadSingle();
      _isActivelyUsed = reader.ReadBoolean();
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_speedScalar);
      writer.Write(_accelScalar);
      writer.Write(_isActivelyUsed);
    }
    /// <summary>
    /// 4 + 4 + 1 = 9 bytes.
    /// </summary>
    public int Size {
      get {
        var size = 0;
        size += 4;
        size += 4;
        size += 1;
        return size;
      }
    }
    /// <summary>
    /// Lists are equal on the same reference and unequal when exactly one is null or the counts
    /// differ; otherwise pairwise Equals decides, and a null element in the first list throws.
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
    public static bool operator ==(Driving_SetSpeedMessage a, Driving_SetSpeedMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_SetSpeedMessage a, Driving_SetSpeedMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_SetSpeedMessage); }
    public bool Equals(Driving_SetSpeedMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Compares the floats with Single.Equals, so NaN matches NaN here.
      return (_speedScalar.Equals(p._speedScalar)) && (_accelScalar.Equals(p._accelScalar)) && (_isActivelyUsed.Equals(p._isActivelyUsed));
    }

    public override int GetHashCode()
    {
      // With speed 0, accel 0 and the flag true: 17*23+0=391, 391*23+0=8993, 8993*23+1=206840.
      int result = 17;
      result = result * 23 + _speedScalar.GetHashCode();
      result = result * 23 + _accelScalar.GetHashCode();
      result = result * 23 + _isActivelyUsed.GetHashCode();
      return result;
    }
  }
}
