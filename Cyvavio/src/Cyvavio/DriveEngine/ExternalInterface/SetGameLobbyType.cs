/*
 * Wraps a game lobby type and carries it in a one-byte binary record. Pack narrows the enum to a
 * byte and Unpack widens that byte back to the enum. Size is therefore fixed at 1, and equality
 * and hashing depend only on the lobby type.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetGameLobbyType {
  private Cyvavio.DriveEngine.GameService.GameLobbyType _lobbyType;
  public SetGameLobbyType() {
  }
  public SetGameLobbyType(Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType) {
    {
      this.lobbyType = lobbyType;
    }
  }
  public SetGameLobbyType(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public SetGameLobbyType(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType {
    get {
      {
        return _lobbyType;
      }
    }
    set {
      {
        _lobbyType = value;
      }
    }
  }
  /// <summary>
  /// Sets the lobby type on this instance and returns it, so an existing object can be reused and
  /// the call chained.
  /// </summary>
  public SetGameLobbyType Initialize(Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType) {
    {
      this.lobbyType = lobbyType;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader) {
    {
      // The cast keeps whatever byte arrives, including values the enum does not name. An
      // exhausted stream makes ReadByte throw before the field changes.
      _lobbyType = ((Cyvavio.DriveEngine.GameService.GameLobbyType)(reader.ReadByte()));
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(((byte)(_lobbyType)));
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
  /// Null on the left equals only null on the right. Any other pair goes to Equals, which compares
  /// the two lobby types.
  /// </summary>
  public static bool operator == (SetGameLobbyType a, SetGameLobbyType b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (SetGameLobbyType a, SetGameLobbyType b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SetGameLobbyType);
  }
  public bool Equals(SetGameLobbyType p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_lobbyType.Equals(p._lobbyType));
  }
  /// <summary>
  /// Mixes the lobby type into a base of 17 with factor 23, so equal messages always hash alike, as
  /// Equals requires.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _lobbyType.GetHashCode();
      return hash;
    }
  }
}
}
