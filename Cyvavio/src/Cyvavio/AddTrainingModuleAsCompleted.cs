/*
 * Defines a message that carries one unsigned 32-bit training module ID and converts it to and
 * from exactly four bytes with BinaryReader and BinaryWriter. The message can be built empty, from
 * an ID, or straight from a stream or reader, which fills the field by reading. Pack and Unpack
 * must be paired on the same byte layout. Two instances are equal, and hash alike, exactly when
 * their IDs match.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class AddTrainingModuleAsCompleted {

  private uint _trainingModuleID;

  public AddTrainingModuleAsCompleted() {
  }

  public AddTrainingModuleAsCompleted(uint trainingModuleID) {
    this.trainingModuleID = trainingModuleID;
  }

  public AddTrainingModuleAsCompleted(System.IO.Stream stream) {
    Unpack(stream);
  }

  public AddTrainingModuleAsCompleted(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public uint trainingModuleID {
    get {
      return _trainingModuleID;
    }
    set {
      _trainingModuleID = value;
    }
  }

  /// <summary>
  /// Sets the ID and returns the same instance, so a default-constructed message can be filled and
  /// passed on in one expression.
  /// </summary>
  public AddTrainingModuleAsCompleted Initialize(uint trainingModuleID) {
    this.trainingModuleID = trainingModuleID;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // Reads four bytes in little-endian order, the same order BinaryWriter uses in Pack. A stream
    // with fewer than four bytes left makes ReadUInt32 throw EndOfStreamException.
    _trainingModuleID = reader.ReadUInt32();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_trainingModuleID);
  }

  /// <summary>
  /// Fixed at 4 because the only field is a uint, written as four bytes.
  /// </summary>
  public int Size {
    get {
      return 4;
    }
  }

  /// <summary>
  /// Returns true for the same list or both null, false if exactly one is null or the counts
  /// differ, and otherwise compares elements pairwise with the first list's Equals.
  /// </summary>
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

  /// <summary>
  /// The null check comes first so that comparing a null left side does not call Equals on null;
  /// null == null is true.
  /// </summary>
  public static bool operator ==(AddTrainingModuleAsCompleted a, AddTrainingModuleAsCompleted b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(AddTrainingModuleAsCompleted a, AddTrainingModuleAsCompleted b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AddTrainingModuleAsCompleted);
  }

  public bool Equals(AddTrainingModuleAsCompleted p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return
      _trainingModuleID.Equals(p._trainingModuleID);
  }

  /// <summary>
  /// For example, an ID of 5 gives 17 * 23 + 5 = 396.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _trainingModuleID.GetHashCode();
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
