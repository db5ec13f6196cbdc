/*
 * Carries a SteeringDirection and serializes it as one byte. Pack narrows the enum to a byte,
 * Unpack casts the byte back without checking it, and Size reports that single byte. Equality and
 * hashing depend only on the direction.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  public class Driving_SteeringMessage {
    public Driving_SteeringMessage() {
    }
    public Driving_SteeringMessage(SteeringDirection direction) {
      this.direction = direction;
    }
    public Driving_SteeringMessage(Stream stream) {
      Unpack(stream);
    }
    public Driving_SteeringMessage(BinaryReader reader) {
      Unpack(reader);
    }
    SteeringDirection _direction;
    public SteeringDirection direction {
      get { return _direction; }
      set {
        _direction = value;
      }
    }
    public Driving_SteeringMessage Initialize(SteeringDirection direction) {
      this.direction = direction;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Any byte value becomes a SteeringDirection, even one with no named member; reading past the
    /// end of the stream throws EndOfStreamException.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _direction = (SteeringDirection)reader.ReadByte();
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes one byte, the enum value narrowed to byte, which is the single byte Size reports.
    /// </summary>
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
    /// Same-reference lists are equal; one null, or differing counts, makes them unequal; otherwise
    /// each element pair must satisfy Equals.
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
    /// The null left operand is handled here because calling Equals on it would throw; a non-null
    /// left operand defers to Equals.
    /// </summary>
    public static bool operator ==(Driving_SteeringMessage a, Driving_SteeringMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_SteeringMessage a, Driving_SteeringMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_SteeringMessage); }
    public bool Equals(Driving_SteeringMessage p)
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
      int result = 17;
      result = result * 23 + _direction.GetHashCode();
      return result;
    }
  }
}
