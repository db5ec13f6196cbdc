/*
 * Keeps a single player id byte and exchanges it with a binary stream as a one-byte record through
 * Pack and Unpack. Equals, == and the hash code all derive from that byte, so instances act as
 * values.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class ResumeGame
  {
    private byte _playerId;
    
    public ResumeGame() {
    }
    
    public ResumeGame(byte playerId) {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Decodes on construction; if no byte is left in the stream, ReadByte throws
    /// EndOfStreamException.
    /// </summary>
    public ResumeGame(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public ResumeGame(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Sets the id through the property and hands back this for chaining.
    /// </summary>
    public ResumeGame Initialize(byte playerId) {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Must stay the mirror of Pack, reading exactly one byte for the one byte written.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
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
    /// Two nulls count as equal, but a null left side against a real instance does not; otherwise
    /// Equals(ResumeGame) decides.
    /// </summary>
    public static bool operator ==(ResumeGame a, ResumeGame b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(ResumeGame a, ResumeGame b) {
        return !(a == b);
    }
    
    /// <summary>
    /// The as cast yields null for any other type, which the typed overload reports as unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as ResumeGame);
    }
    
    public bool Equals(ResumeGame p) {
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
        // With playerId 255 the result is 391 + 255 = 646.
        result = result * 23 + _playerId.GetHashCode();
        return result;
      }
    }
  }
}
