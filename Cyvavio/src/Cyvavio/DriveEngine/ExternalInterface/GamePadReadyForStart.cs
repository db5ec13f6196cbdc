/*
 * Wraps one player id byte as a message that Pack and Unpack turn into and out of exactly one byte
 * of a binary stream. The Stream and BinaryReader constructors decode on creation, and Equals, ==,
 * != and GetHashCode all compare that single field.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class GamePadReadyForStart
  {
    private byte _playerId;
    
    public GamePadReadyForStart() {
    }
    
    public GamePadReadyForStart(byte playerId) {
      this.playerId = playerId;
    }
    
    public GamePadReadyForStart(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    /// <summary>
    /// Reads from the reader's current position, so several messages can be decoded back to back
    /// from one reader.
    /// </summary>
    public GamePadReadyForStart(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Sets the id through the property and returns this, which lets callers chain onto a reused
    /// instance.
    /// </summary>
    public GamePadReadyForStart Initialize(byte playerId) {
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
    /// Creates a fresh BinaryWriter on each call and leaves it undisposed, so the stream remains
    /// usable afterwards.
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
    /// Lists that are the same reference or both null are equal; otherwise the lengths must match
    /// and then each pair of elements must match by Equals.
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
    
    public static bool operator ==(GamePadReadyForStart a, GamePadReadyForStart b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(GamePadReadyForStart a, GamePadReadyForStart b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as GamePadReadyForStart);
    }
    
    public bool Equals(GamePadReadyForStart p) {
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
        // Player id 0 hashes to 391 and player id 200 to 591, since a byte's hash is its value.
        result = result * 23 + _playerId.GetHashCode();
        return result;
      }
    }
  }
}
