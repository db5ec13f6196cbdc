/*
 * Wraps a single game player id byte and serializes it as a one-byte record. Pack and Unpack touch
 * only that byte, Size is fixed at 1, and equality and hashing depend only on the id.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class RemoveAI {
  private byte _gamePlayerId;
  public RemoveAI() {
  }
  public RemoveAI(byte gamePlayerId) {
    {
      this.gamePlayerId = gamePlayerId;
    }
  }
  public RemoveAI(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public RemoveAI(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public byte gamePlayerId {
    get {
      {
        return _gamePlayerId;
      }
    }
    set {
      {
        _gamePlayerId = value;
      }
    }
  }
  public RemoveAI Initialize(byte gamePlayerId) {
    {
      this.gamePlayerId = gamePlayerId;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  /// <summary>
  /// Consumes exactly one byte. At end of stream BinaryReader throws and the field keeps its
  /// previous value.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    {
      _gamePlayerId = reader.ReadByte();
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(_gamePlayerId);
    }
  }
  public int Size {
    get {
      {
        return 1;
      }
    }
  }
  /// <summary>
  /// Returns true for the same reference, including two nulls, and false if only one is null or the
  /// counts differ. Otherwise it compares pairs in order, and the first unequal pair decides.
  /// Elements of a1 are called through Equals, so a null element there throws rather than
  /// comparing.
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
    for (int i = 0; i < a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }
  public static bool operator == (RemoveAI a, RemoveAI b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (RemoveAI a, RemoveAI b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as RemoveAI);
  }
  public bool Equals(RemoveAI p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_gamePlayerId.Equals(p._gamePlayerId));
  }
  public override int GetHashCode() {
    unchecked {
      // With factors 17 and 23, an id of 5 gives 17 * 23 + 5 = 396. The unchecked block lets
      // larger inputs wrap instead of throwing.
      int hash = 17;
      hash = hash * 23 + _gamePlayerId.GetHashCode();
      return hash;
    }
  }
}
}
