/*
 * Holds a single player id byte and reads or writes it as a one-byte binary record, which is why
 * Size returns 1. Value equality and hashing both rest on that byte alone, so two instances with
 * the same id are interchangeable as keys.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class ExitGame
  {
    private byte _playerId;
    
    public ExitGame() {
    }
    
    public ExitGame(byte playerId) {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Consumes exactly one byte; if the stream is exhausted, ReadByte throws EndOfStreamException.
    /// </summary>
    public ExitGame(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public ExitGame(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Returns the same instance so that a reused message can be reset and handed on in one
    /// expression.
    /// </summary>
    public ExitGame Initialize(byte playerId) {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
    }
    
    /// <summary>
    /// The new BinaryWriter is never disposed, so the caller's stream stays open after the byte is
    /// written.
    /// </summary>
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
    
    public static bool operator ==(ExitGame a, ExitGame b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(ExitGame a, ExitGame b) {
        return !(a == b);
    }
    
    /// <summary>
    /// Any object that is not an ExitGame becomes null through the as cast and compares unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as ExitGame);
    }
    
    public bool Equals(ExitGame p) {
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
        // byte.GetHashCode is the byte itself, so playerId 5 hashes to 17 * 23 + 5 = 396.
        result = result * 23 + _playerId.GetHashCode();
        return result;
      }
    }
  }
}
