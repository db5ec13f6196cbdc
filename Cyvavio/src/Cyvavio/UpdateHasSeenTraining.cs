/*
 * Carries a single byte value and converts it to and from exactly one byte. It can be built empty,
 * from a value, or read straight from a stream or reader. Equality and the hash depend only on
 * that byte.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class UpdateHasSeenTraining {

  /// <summary>
  /// No range is enforced; the full byte range 0 to 255 is accepted and sent unchanged.
  /// </summary>
  private byte _value;

  public UpdateHasSeenTraining() {
  }

  public UpdateHasSeenTraining(byte value) {
    this.value = value;
  }

  public UpdateHasSeenTraining(System.IO.Stream stream) {
    Unpack(stream);
  }

  public UpdateHasSeenTraining(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte value {
    get {
      return _value;
    }
    set {
      _value = value;
    }
  }

  public UpdateHasSeenTraining Initialize(byte value) {
    this.value = value;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // ReadByte throws EndOfStreamException on an empty stream, so a message must include its one
    // byte.
    _value = reader.ReadByte();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_value);
  }

  /// <summary>
  /// Fixed at 1 because the only field is written as a single byte.
  /// </summary>
  public int Size {
    get {
      return 1;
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

  public static bool operator ==(UpdateHasSeenTraining a, UpdateHasSeenTraining b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(UpdateHasSeenTraining a, UpdateHasSeenTraining b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as UpdateHasSeenTraining);
  }

  public bool Equals(UpdateHasSeenTraining p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    // Two messages are equal exactly when their bytes match.
    return
      _value.Equals(p._value);
  }

  public override int GetHashCode() {
    int hash = 17;
    // For example, a value of 1 gives 17 * 23 + 1 = 392.
    hash = hash * 23 + _value.GetHashCode();
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
