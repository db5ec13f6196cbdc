/*
 * Carries a single SteeringDirection and serializes it as one byte, which is the whole record.
 * Pack narrows the enum to a byte and Unpack casts the byte back, so a value round-trips only
 * while it fits in a byte. Equality and hashing depend on the direction alone.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  public class Driving_ChangeLaneMessage {
    public Driving_ChangeLaneMessage() {
    }
    public Driving_ChangeLaneMessage(SteeringDirection direction) {
      this.direction = direction;
    }
    public Driving_ChangeLaneMessage(Stream stream) {
      Unpack(stream);
    }
    public Driving_ChangeLaneMessage(BinaryReader reader) {
      Unpack(reader);
    }
    SteeringDirection _direction;
    public SteeringDirection direction {
      get { return _direction; }
      set {
        _direction = value;
      }
    }
    public Driving_ChangeLaneMessage Initialize(SteeringDirection direction) {
      this.direction = direction;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      // The cast does not validate, so any byte is accepted, including one that names no
      // SteeringDirection member.
      _direction = (SteeringDirection)reader.ReadByte();
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write((byte)_direction);
    }
    public int Size {
      get {
        var size = 0;
        size += 1;
        return size;
      }
    }
    /// <summary>
    /// Compares two lists element by element; the same reference counts as equal, a single null or
    /// a count mismatch as unequal.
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
    /// <summary>
    /// A null left operand is equal only to a null right operand; otherwise Equals decides, and it
    /// returns false for a null right operand.
    /// </summary>
    public static bool operator ==(Driving_ChangeLaneMessage a, Driving_ChangeLaneMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_ChangeLaneMessage a, Driving_ChangeLaneMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_ChangeLaneMessage); }
    public bool Equals(Driving_ChangeLaneMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return (_direction.Equals(p._direction));
    }

    public override int GetHashCode()
    {
      // For a direction whose hash is 1, the result is 17*23+1=392.
      int result = 17;
      result = result * 23 + _direction.GetHashCode();
      return result;
    }
  }
}
