/*
 * Carries three identifiers (a 64-bit vehicle connection id, a 32-bit commander id and a one-byte
 * game player id) and converts them to and from a fixed 13-byte binary record. Values arrive
 * through a constructor, Initialize, the setters or Unpack. Pack writes the fields in declaration
 * order and Unpack reads them back in that same order, so the two must change together. Size
 * reports the record length, and equality and hashing compare all three fields by value.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class AddDrone {
  private ulong _vehicleConnectionUUID;
  private uint _commanderId;
  private byte _gamePlayerId;
  /// <summary>
  /// Leaves all three fields at zero until Initialize, the setters or Unpack fill them.
  /// </summary>
  public AddDrone() {
  }
  public AddDrone(ulong vehicleConnectionUUID, uint commanderId, byte gamePlayerId) {
    {
      this.vehicleConnectionUUID = vehicleConnectionUUID;
      this.commanderId = commanderId;
      this.gamePlayerId = gamePlayerId;
    }
  }
  public AddDrone(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public AddDrone(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public ulong vehicleConnectionUUID {
    get {
      {
        return _vehicleConnectionUUID;
      }
    }
    set {
      {
        _vehicleConnectionUUID = value;
      }
    }
  }
  public uint commanderId {
    get {
      {
        return _commanderId;
      }
    }
    set {
      {
        _commanderId = value;
      }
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
  /// <summary>
  /// Overwrites every field of this instance and returns it, so one object can be refilled and
  /// chained, as in new AddDrone().Initialize(1, 2, 3).
  /// </summary>
  public AddDrone Initialize(ulong vehicleConnectionUUID, uint commanderId, byte gamePlayerId) {
    {
      this.vehicleConnectionUUID = vehicleConnectionUUID;
      this.commanderId = commanderId;
      this.gamePlayerId = gamePlayerId;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    // The reader is not disposed, which leaves the stream open for whatever follows this record.
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  /// <summary>
  /// Reads 8, then 4, then 1 bytes in Pack's order. If the stream ends early, BinaryReader throws,
  /// and fields already read keep their new values.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    {
      _vehicleConnectionUUID = reader.ReadUInt64();
      _commanderId = reader.ReadUInt32();
      _gamePlayerId = reader.ReadByte();
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(_vehicleConnectionUUID);
      writer.Write(_commanderId);
      writer.Write(_gamePlayerId);
    }
  }
  public int Size {
    get {
      {
        // 8 bytes for the ulong, 4 for the uint and 1 for the byte make 13, matching what Pack
        // writes.
        return 8 + 4 + 1;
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
  public static bool operator == (AddDrone a, AddDrone b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (AddDrone a, AddDrone b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as AddDrone);
  }
  public bool Equals(AddDrone p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_vehicleConnectionUUID.Equals(p._vehicleConnectionUUID)) && (_commanderId.Equals(p._commanderId)) && (_gamePlayerId.Equals(p._gamePlayerId));
  }
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleConnectionUUID.GetHashCode();
      hash = hash * 23 + _commanderId.GetHashCode();
      hash = hash * 23 + _gamePlayerId.GetHashCode();
      return hash;
    }
  }
}
}
