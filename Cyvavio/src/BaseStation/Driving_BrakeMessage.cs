/*
 * Carries a braking flag and a deceleration value, and serializes them as a fixed five-byte
 * record: one byte for the flag, then the four bytes BinaryWriter writes for a float. Unpack reads
 * the fields in the same order Pack writes them, so reordering either side breaks the other.
 * Equality compares both fields and hashing combines them.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation {
  public class Driving_BrakeMessage {
    public Driving_BrakeMessage() {
    }
    public Driving_BrakeMessage(bool braking, Single decelerationScalar) {
      this.braking = braking;
      this.decelerationScalar = decelerationScalar;
    }
    public Driving_BrakeMessage(Stream stream) {
      Unpack(stream);
    }
    public Driving_BrakeMessage(BinaryReader reader) {
      Unpack(reader);
    }
    bool _braking;
    public bool braking {
      get { return _braking; }
      set {
        _braking = value;
      }
    }
    Single _decelerationScalar;
    public Single decelerationScalar {
      get { return _decelerationScalar; }
      set {
        _decelerationScalar = value;
      }
    }
    public Driving_BrakeMessage Initialize(bool braking, Single decelerationScalar) {
      this.braking = braking;
      this.decelerationScalar = decelerationScalar;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads exactly five bytes; if the stream ends early BinaryReader throws EndOfStreamException,
    /// and _braking may already have been assigned.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _braking = reader.ReadBoolean();
      _decelerationScalar = reader.ReadSingle();
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_braking);
      writer.Write(_decelerationScalar);
    }
    /// <summary>
    /// Fixed at 1 + 4 = 5 bytes, matching what Pack writes; any field added to Pack has to be added
    /// here too.
    /// </summary>
    public int Size {
      get {
        var size = 0;
        size += 1;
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
    public static bool operator ==(Driving_BrakeMessage a, Driving_BrakeMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(Driving_BrakeMessage a, Driving_BrakeMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as Driving_BrakeMessage); }
    public bool Equals(Driving_BrakeMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Single.Equals treats two NaN values as equal, unlike the == operator, so two messages
      // holding NaN deceleration compare equal.
      return (_braking.Equals(p._braking)) && (_decelerationScalar.Equals(p._decelerationScalar));
    }

    public override int GetHashCode()
    {
      // With braking true and deceleration 0, the result is 17*23+1=392, then 392*23+0=9016.
      int result = 17;
      result = result * 23 + _braking.GetHashCode();
      result = result * 23 + _decelerationScalar.GetHashCode();
      return result;
    }
  }
}
