/*
 * Holds a player byte, a bay-type byte, a 16-bit item id and a BayAction, and moves them to and
 * from a binary stream as a fixed 5-byte record. The stream and reader constructors fill the
 * fields through Unpack, and Pack writes them back in the same order, so a packed message unpacks
 * to an equal one. Equality and hashing cover all four fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class BayActionMessage
  {
    private byte _playerId;
    private byte _bayType;
    private ushort _itemId;
    /// <summary>
    /// Travels as one byte, so only BayAction values from 0 to 255 come back unchanged after Pack
    /// and Unpack.
    /// </summary>
    private BayAction _bayAction;
    
    public BayActionMessage() {
    }
    
    public BayActionMessage(byte playerId, byte bayType, ushort itemId, BayAction bayAction) {
      this.playerId = playerId;
      this.bayType = bayType;
      this.itemId = itemId;
      this.bayAction = bayAction;
    }
    
    public BayActionMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public BayActionMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public byte bayType {
      get { return _bayType; }
      set { _bayType = value; }
    }
    
    public ushort itemId {
      get { return _itemId; }
      set { _itemId = value; }
    }
    
    public BayAction bayAction {
      get { return _bayAction; }
      set { _bayAction = value; }
    }
    
    public BayActionMessage Initialize(byte playerId, byte bayType, ushort itemId, BayAction bayAction) {
      this.playerId = playerId;
      this.bayType = bayType;
      this.itemId = itemId;
      this.bayAction = bayAction;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _bayType = reader.ReadByte();
      // BinaryReader reads the low byte first, so the bytes 0x2C 0x01 give itemId 300.
      _itemId = reader.ReadUInt16();
      // Any byte is accepted here, even one that matches no declared BayAction member.
      _bayAction = (BayAction)reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_bayType);
      writer.Write(_itemId);
      writer.Write((byte)_bayAction);
    }
    
    public int Size {
      get {
        // 1 + 1 + 2 + 1 bytes, matching the four writes in Pack, so it has to change whenever the
        // layout changes.
        return 5;
      }
    }
    
    /// <summary>
    /// The same list or two nulls gives true, and one null gives false; after that the counts must
    /// match and the elements are compared pairwise with Equals.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    
    /// <summary>
    /// Two nulls are equal, and a null on the left equals nothing else; otherwise the typed Equals
    /// decides.
    /// </summary>
    public static bool operator ==(BayActionMessage a, BayActionMessage b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(BayActionMessage a, BayActionMessage b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as BayActionMessage);
    }
    
    public bool Equals(BayActionMessage p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      if (!_bayType.Equals(p._bayType)) {
        return false;
      }
      if (!_itemId.Equals(p._itemId)) {
        return false;
      }
      if (!_bayAction.Equals(p._bayAction)) {
        return false;
      }
      return true;
    }
    
    /// <summary>
    /// For playerId 1, bayType 2 and itemId 300 the running value goes 392, 9018, 207714 before the
    /// action's hash is added; unchecked lets later products wrap instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _playerId.GetHashCode();
        result = result * 23 + _bayType.GetHashCode();
        result = result * 23 + _itemId.GetHashCode();
        result = result * 23 + _bayAction.GetHashCode();
        return result;
      }
    }
  }
}
