/*
 * Carries a list of unsigned 16-bit reward values, written as a 16-bit count followed by each
 * value as two bytes. The setter caps the array at 65535 entries so the count fits in its 16-bit
 * prefix, and Size predicts the exact byte count that Pack writes. Equality compares the arrays
 * element by element through ArrayEquals, and every instance returns the same hash.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class VirtualRewardsReceivedCallback {

  private ushort[] _rewards;

  public VirtualRewardsReceivedCallback() {
  }

  public VirtualRewardsReceivedCallback(ushort[] rewards) {
    this.rewards = rewards;
  }

  public VirtualRewardsReceivedCallback(System.IO.Stream stream) {
    Unpack(stream);
  }

  public VirtualRewardsReceivedCallback(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public ushort[] rewards {
    get {
      return _rewards;
    }
    set {
      // The cap equals ushort.MaxValue, because Pack writes the length as a ushort. A 65536-entry
      // array would otherwise be written with a count of 0.
      if (value != null && value.LongLength > 65535) {
        throw new System.ArgumentException("rewards variable-length array is too long. Must be less than or equal to 65535.", "value");
      }
      _rewards = value;
    }
  }

  public VirtualRewardsReceivedCallback Initialize(ushort[] rewards) {
    this.rewards = rewards;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // The count is read as an unsigned 16-bit value, so it lies between 0 and 65535 and the array
    // allocation below cannot be negative.
    int count = reader.ReadUInt16();
    // Always allocates a new array, so after Unpack the field is never null; a zero count gives an
    // empty array.
    _rewards = new ushort[count];
    for (int n = 0; n < count; n++) {
      _rewards[n] = reader.ReadUInt16();
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    if (_rewards != null) {
      // The cast keeps the length intact only because the setter limits it to 65535.
      writer.Write((ushort)_rewards.Length);
      for (int n = 0; n < _rewards.Length; n++) {
        writer.Write(_rewards[n]);
      }
    }
    else {
      // A null array is written as a count of 0 and reads back as an empty array, not null.
      writer.Write((ushort)0);
    }
  }

  public int Size {
    get {
      int size = 0;
      size += 2;
      if (rewards != null) {
        // For example, three rewards take 2 bytes for the count plus 3 * 2 = 6 bytes, 8 in total.
        size += rewards.Length * 2;
      }
      return size;
    }
  }

  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
    if (object.ReferenceEquals(a1, a2)) {
      return true;
    }
    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
      return false;
    }
    if (a1.Count != a2.Count) {
      return false;
    }
    for (int i=0; i<a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }

  public static bool operator ==(VirtualRewardsReceivedCallback a, VirtualRewardsReceivedCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(VirtualRewardsReceivedCallback a, VirtualRewardsReceivedCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as VirtualRewardsReceivedCallback);
  }

  public bool Equals(VirtualRewardsReceivedCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    // Compares the arrays by content and not by reference; a null array and an empty one are not
    // equal.
    return ArrayEquals(_rewards, p._rewards);
  }

  public override int GetHashCode() {
    // Returns 17 for every instance, so equal messages always hash alike, but every message lands
    // in the same hash bucket.
    int hash = 17;
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
