/*
 * Pairs a player id byte with a kill-count byte and packs them as a 2-byte binary record, player
 * id first. Unpack reads them back in the same order, and equality and hashing use both fields, so
 * two messages match only when the player and the count both agree.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class RageModeKillCountUpdated
  {
    private byte _playerId;
    /// <summary>
    /// A single byte, so kill counts range from 0 to 255.
    /// </summary>
    private byte _killCount;
    
    public RageModeKillCountUpdated() {
    }
    
    public RageModeKillCountUpdated(byte playerId, byte killCount) {
      this.playerId = playerId;
      this.killCount = killCount;
    }
    
    public RageModeKillCountUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public RageModeKillCountUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public byte killCount {
      get { return _killCount; }
      set { _killCount = value; }
    }
    
    /// <summary>
    /// Overwrites both fields and returns this, so one instance can be refilled and passed on.
    /// </summary>
    public RageModeKillCountUpdated Initialize(byte playerId, byte killCount) {
      this.playerId = playerId;
      this.killCount = killCount;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The order matters: swapping these reads would put the kill count into playerId for every
    /// record that Pack produced.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _killCount = reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_killCount);
    }
    
    public int Size {
      get {
        // One byte for playerId plus one for killCount.
        return 2;
      }
    }
    
    /// <summary>
    /// Returns true for the same list or two nulls and false for one null or differing counts;
    /// otherwise it compares the elements pairwise with Equals.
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
    
    public static bool operator ==(RageModeKillCountUpdated a, RageModeKillCountUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(RageModeKillCountUpdated a, RageModeKillCountUpdated b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as RageModeKillCountUpdated);
    }
    
    public bool Equals(RageModeKillCountUpdated p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      if (!_killCount.Equals(p._killCount)) {
        return false;
      }
      return true;
    }
    
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _playerId.GetHashCode();
        // For playerId 1 and killCount 2 this gives 17 * 23 + 1 = 392, then 392 * 23 + 2 = 9018.
        result = result * 23 + _killCount.GetHashCode();
        return result;
      }
    }
  }
}
