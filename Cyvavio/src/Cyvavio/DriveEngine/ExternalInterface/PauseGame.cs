/*
 * Represents one player id byte that is sent and received as a one-byte binary record through Pack
 * and Unpack. Since that byte is the only state, Size is 1, and Equals, the operators and
 * GetHashCode all come down to comparing it.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class PauseGame
  {
    private byte _playerId;
    
    public PauseGame() {
    }
    
    public PauseGame(byte playerId) {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Decodes immediately; if the stream has no byte left, ReadByte throws EndOfStreamException
    /// and no instance is produced.
    /// </summary>
    public PauseGame(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public PauseGame(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public PauseGame Initialize(byte playerId) {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Overwrites the field, so an existing instance can be refilled from each new record.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Writes the byte with no header or length prefix, so the reader has to know from elsewhere
    /// which message comes next.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
    }
    
    public int Size {
      get {
        return 1;
      }
    }
    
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
    /// A null on the left equals only null; otherwise the call goes to Equals(PauseGame), which
    /// returns false for a null right side.
    /// </summary>
    public static bool operator ==(PauseGame a, PauseGame b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(PauseGame a, PauseGame b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as PauseGame);
    }
    
    public bool Equals(PauseGame p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      return true;
    }
    
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        // unchecked keeps the multiply from throwing in checked builds; playerId 9 gives 391 + 9 =
        // 400.
        result = result * 23 + _playerId.GetHashCode();
        return result;
      }
    }
  }
}
