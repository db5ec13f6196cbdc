/*
 * Holds a host pre-game lobby state and turns it into a single byte on the wire. Pack casts the
 * enum to byte, Unpack casts the byte back, and Size reports that one byte. Instances compare and
 * hash by that state only, so two separately built messages with the same state are equal.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetHostState {
  private Cyvavio.DriveEngine.GameService.HostPreGameLobbyState _hostState;
  public SetHostState() {
  }
  public SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState) {
    {
      this.hostState = hostState;
    }
  }
  public SetHostState(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public SetHostState(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState {
    get {
      {
        return _hostState;
      }
    }
    set {
      {
        _hostState = value;
      }
    }
  }
  public SetHostState Initialize(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState) {
    {
      this.hostState = hostState;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  /// <summary>
  /// Reads exactly one byte and does not check that it names a HostPreGameLobbyState member, so an
  /// unexpected byte is kept as a numeric enum value.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    {
      _hostState = ((Cyvavio.DriveEngine.GameService.HostPreGameLobbyState)(reader.ReadByte()));
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      // Narrowing to byte keeps Pack in step with the single ReadByte in Unpack and with Size.
      // Enum values above 255 do not survive the trip.
      writer.Write(((byte)(_hostState)));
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
  public static bool operator == (SetHostState a, SetHostState b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (SetHostState a, SetHostState b) {
    return !(a == b);
  }
  /// <summary>
  /// The as cast turns null, or an object of any other type, into null, which the typed Equals
  /// treats as unequal.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as SetHostState);
  }
  public bool Equals(SetHostState p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_hostState.Equals(p._hostState));
  }
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _hostState.GetHashCode();
      return hash;
    }
  }
}
}
