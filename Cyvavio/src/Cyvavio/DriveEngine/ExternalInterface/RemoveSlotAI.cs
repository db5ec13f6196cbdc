/*
 * Holds one slot id byte and moves it to and from a one-byte binary record. Pack and Unpack touch
 * only that byte, so Size is a constant 1, and two instances are equal exactly when their slot ids
 * match.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class RemoveSlotAI {
  private byte _slotId;
  public RemoveSlotAI() {
  }
  public RemoveSlotAI(byte slotId) {
    {
      this.slotId = slotId;
    }
  }
  public RemoveSlotAI(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public RemoveSlotAI(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public byte slotId {
    get {
      {
        return _slotId;
      }
    }
    set {
      {
        _slotId = value;
      }
    }
  }
  /// <summary>
  /// Replaces the slot id on this instance and returns the same object, so an existing message can
  /// be refilled and passed on in one expression.
  /// </summary>
  public RemoveSlotAI Initialize(byte slotId) {
    {
      this.slotId = slotId;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    // The reader is left undisposed so the stream stays open for later reads.
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader) {
    {
      _slotId = reader.ReadByte();
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(_slotId);
    }
  }
  public int Size {
    get {
      {
        return 1;
      }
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
    for (int i = 0; i < a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }
  /// <summary>
  /// A null left side equals only a null right side. Otherwise Equals decides, and it returns false
  /// for a null argument, so null never equals a real instance.
  /// </summary>
  public static bool operator == (RemoveSlotAI a, RemoveSlotAI b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (RemoveSlotAI a, RemoveSlotAI b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as RemoveSlotAI);
  }
  public bool Equals(RemoveSlotAI p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_slotId.Equals(p._slotId));
  }
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _slotId.GetHashCode();
      return hash;
    }
  }
}
}
