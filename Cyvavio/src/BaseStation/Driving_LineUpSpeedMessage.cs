/*
 * Wraps one float speed and serializes it as four bytes, which is the whole record. Unpack and
 * Pack read and write the same single field, and equality and hashing depend on it alone.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  public class Driving_LineUpSpeedMessage {
    public Driving_LineUpSpeedMessage() {
    }
    public Driving_LineUpSpeedMessage(Single speed) {
      this.speed = speed;
    }
    public Driving_LineUpSpeedMessage(Stream stream) {
      Unpack(stream);
    }
    public Driving_LineUpSpeedMessage(BinaryReader reader) {
      Unpack(reader);
    }
    Single _speed;
    public Single speed {
      get { return _speed; }
      set {
        _speed = value;
      }
    }
    public Driving_LineUpSpeedMessage Initialize(Single speed) {
      this.speed = speed;
      return this;
    }
    /// <summary>
    /// Wraps the stream in a new BinaryReader on each call and delegates, so the stream's position
    /// advances by four bytes.
    /// </summary>
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      _speed = reader.ReadSingle();
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_speed);
    }
    public int Size {
      get {
        var size = 0;
        // Four bytes for the single float, matching Pack.
        size += 4;
        return size;
      }
    }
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
    /// <summary>
    /// A null left side equals only a null right side; a non-null left side defers to Equals, which
    /// rejects a null right side.
    /// </summary>
    public static bool operator ==(Driving_LineUpSpeedMessage a, Driving_LineUpSpeedMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_LineUpSpeedMessage a, Driving_LineUpSpeedMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_LineUpSpeedMessage); }
    public bool Equals(Driving_LineUpSpeedMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Single.Equals counts NaN as equal to NaN, so two NaN speeds compare equal even though NaN
      // == NaN is false.
      return (_speed.Equals(p._speed));
    }

    public override int GetHashCode()
    {
      // For speed 0 the result is 17*23+0=391.
      int result = 17;
      result = result * 23 + _speed.GetHashCode();
      return result;
    }
  }
}
