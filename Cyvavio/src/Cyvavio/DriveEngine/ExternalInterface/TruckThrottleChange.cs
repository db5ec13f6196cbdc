/*
 * Pairs a player id byte with an acceleration flag and exchanges them with a binary stream as a
 * 2-byte record. Pack writes the flag as one byte after the id, Unpack reads them back in that
 * order, and equality and hashing depend on both fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class TruckThrottleChange
  {
    private byte _playerId;
    /// <summary>
    /// Stored as one byte on the wire, because BinaryWriter writes 1 for true and 0 for false.
    /// </summary>
    private bool _isAccelerating;
    
    public TruckThrottleChange() {
    }
    
    public TruckThrottleChange(byte playerId, bool isAccelerating) {
      this.playerId = playerId;
      this.isAccelerating = isAccelerating;
    }
    
    public TruckThrottleChange(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public TruckThrottleChange(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public bool isAccelerating {
      get { return _isAccelerating; }
      set { _isAccelerating = value; }
    }
    
    /// <summary>
    /// Resets both fields and returns this, so a single instance can be refilled and reused.
    /// </summary>
    public TruckThrottleChange Initialize(byte playerId, bool isAccelerating) {
      this.playerId = playerId;
      this.isAccelerating = isAccelerating;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      // ReadBoolean turns any nonzero byte into true, so the bytes 0x01 and 0xFF both decode as
      // accelerating.
      _isAccelerating = reader.ReadBoolean();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_isAccelerating);
    }
    
    public int Size {
      get {
        // One byte for the id and one for the flag.
        return 2;
      }
    }
    
    /// <summary>
    /// The same reference or two nulls gives true, and one null or unequal counts gives false;
    /// otherwise the elements are compared pairwise with Equals.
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
    /// A null left side equals only null; otherwise Equals(TruckThrottleChange) decides, and it
    /// rejects a null right side.
    /// </summary>
    public static bool operator ==(TruckThrottleChange a, TruckThrottleChange b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(TruckThrottleChange a, TruckThrottleChange b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as TruckThrottleChange);
    }
    
    public bool Equals(TruckThrottleChange p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      if (!_isAccelerating.Equals(p._isAccelerating)) {
        return false;
      }
      return true;
    }
    
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _playerId.GetHashCode();
        // bool.GetHashCode is 1 for true and 0 for false, so playerId 2 with accelerating set
        // gives (17 * 23 + 2) * 23 + 1 = 9040.
        result = result * 23 + _isAccelerating.GetHashCode();
        return result;
      }
    }
  }
}
