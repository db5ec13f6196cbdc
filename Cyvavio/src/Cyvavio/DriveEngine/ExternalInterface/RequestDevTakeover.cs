/*
 * Stores one player id byte and converts it to and from a single byte in a binary stream, so Size
 * is 1. The constructors that take a Stream or BinaryReader decode straight away, and value
 * equality and hashing depend only on that byte.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class RequestDevTakeover
  {
    private byte _playerId;
    
    public RequestDevTakeover() {
    }
    
    public RequestDevTakeover(byte playerId) {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Reads one byte at the stream's current position and moves past it; an empty stream throws
    /// EndOfStreamException.
    /// </summary>
    public RequestDevTakeover(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public RequestDevTakeover(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Returns this, so setting the id and using the message can happen in one expression.
    /// </summary>
    public RequestDevTakeover Initialize(byte playerId) {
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
    /// Wraps the stream in a BinaryWriter that is never disposed, which leaves the stream open for
    /// later writes.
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
    
    /// <summary>
    /// The same reference or two nulls gives true, and one null or unequal lengths gives false;
    /// otherwise every pair of elements must be Equals.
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
    
    public static bool operator ==(RequestDevTakeover a, RequestDevTakeover b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(RequestDevTakeover a, RequestDevTakeover b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as RequestDevTakeover);
    }
    
    public bool Equals(RequestDevTakeover p) {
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
        // playerId 3 hashes to 17 * 23 + 3 = 394.
        result = result * 23 + _playerId.GetHashCode();
        return result;
      }
    }
  }
}
