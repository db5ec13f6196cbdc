/*
 * Carries a commander id, a slot id and a GamePlayerType, and moves them to and from a fixed
 * 6-byte binary record. Pack writes the commander id as four bytes, then the slot id, then the
 * player type narrowed to a byte. Unpack reads them back in the same order, so reordering either
 * side shifts every later field. Size reports the fixed length, and equality and hashing compare
 * all three fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetSlotAI {
  private uint _commanderId;
  private byte _slotId;
  private GamePlayerType _playerType;
  public SetSlotAI() {
  }
  public SetSlotAI(uint commanderId, byte slotId, GamePlayerType playerType) {
    {
      this.commanderId = commanderId;
      this.slotId = slotId;
      this.playerType = playerType;
    }
  }
  public SetSlotAI(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public SetSlotAI(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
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
  public GamePlayerType playerType {
    get {
      {
        return _playerType;
      }
    }
    set {
      {
        _playerType = value;
      }
    }
  }
  /// <summary>
  /// Overwrites all three fields on this instance and returns it, so an existing message can be
  /// refilled in one call.
  /// </summary>
  public SetSlotAI Initialize(uint commanderId, byte slotId, GamePlayerType playerType) {
    {
      this.commanderId = commanderId;
      this.slotId = slotId;
      this.playerType = playerType;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader) {
    {
      _commanderId = reader.ReadUInt32();
      _slotId = reader.ReadByte();
      // The byte is cast to GamePlayerType without a range check, so any value from 0 to 255 is
      // accepted.
      _playerType = ((GamePlayerType)(reader.ReadByte()));
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(_commanderId);
      writer.Write(_slotId);
      // Only one byte of the player type is written, matching the single ReadByte in Unpack.
      // Values above 255 would not round-trip.
      writer.Write(((byte)(_playerType)));
    }
  }
  public int Size {
    get {
      {
        // 4 bytes for the uint commander id, 1 for the slot id and 1 for the narrowed player type
        // make 6.
        return 4 + 1 + 1;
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
  public static bool operator == (SetSlotAI a, SetSlotAI b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (SetSlotAI a, SetSlotAI b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SetSlotAI);
  }
  public bool Equals(SetSlotAI p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_commanderId.Equals(p._commanderId)) && (_slotId.Equals(p._slotId)) && (_playerType.Equals(p._playerType));
  }
  public override int GetHashCode() {
    unchecked {
      // Folds the fields in the same order that Equals compares them, multiplying by 23 at each
      // step, so equal messages hash alike.
      int hash = 17;
      hash = hash * 23 + _commanderId.GetHashCode();
      hash = hash * 23 + _slotId.GetHashCode();
      hash = hash * 23 + _playerType.GetHashCode();
      return hash;
    }
  }
}
}
