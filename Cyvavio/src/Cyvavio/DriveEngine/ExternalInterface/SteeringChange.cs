/*
 * Carries a player id byte, a SteeringDecision and a float steering magnitude, and packs them as a
 * fixed 6-byte binary record: one byte, one signed byte, then a 4-byte IEEE float. Unpack reads
 * the same three items in the same order, so Pack followed by Unpack gives back an equal message.
 * Equality and hashing cover all three fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class SteeringChange
  {
    private byte _playerId;
    /// <summary>
    /// Sent as a signed byte, so only SteeringDecision values from -128 to 127 survive a round
    /// trip.
    /// </summary>
    private SteeringDecision _steeringDecision;
    private float _absSteeringValue;
    
    public SteeringChange() {
    }
    
    public SteeringChange(byte playerId, SteeringDecision steeringDecision, float absSteeringValue) {
      this.playerId = playerId;
      this.steeringDecision = steeringDecision;
      this.absSteeringValue = absSteeringValue;
    }
    
    public SteeringChange(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public SteeringChange(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public SteeringDecision steeringDecision {
      get { return _steeringDecision; }
      set { _steeringDecision = value; }
    }
    
    public float absSteeringValue {
      get { return _absSteeringValue; }
      set { _absSteeringValue = value; }
    }
    
    public SteeringChange Initialize(byte playerId, SteeringDecision steeringDecision, float absSteeringValue) {
      this.playerId = playerId;
      this.steeringDecision = steeringDecision;
      this.absSteeringValue = absSteeringValue;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      // Reading with ReadSByte keeps negative decision values negative; any byte becomes a
      // SteeringDecision, even one that no member has.
      _steeringDecision = (SteeringDecision)reader.ReadSByte();
      // Reads four bytes in little-endian IEEE 754 single format, which is the form
      // BinaryWriter.Write(float) produces.
      _absSteeringValue = reader.ReadSingle();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      // The sbyte cast must match the ReadSByte in Unpack.
      writer.Write((sbyte)_steeringDecision);
      writer.Write(_absSteeringValue);
    }
    
    public int Size {
      get {
        // 1 byte for the player id, 1 byte for the decision and 4 bytes for the float.
        return 6;
      }
    }
    
    /// <summary>
    /// The same reference or both null gives true, and one null or a different Count gives false;
    /// otherwise the elements are compared in index order.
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
    
    public static bool operator ==(SteeringChange a, SteeringChange b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(SteeringChange a, SteeringChange b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as SteeringChange);
    }
    
    public bool Equals(SteeringChange p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      if (!_steeringDecision.Equals(p._steeringDecision)) {
        return false;
      }
      // float.Equals treats NaN as equal to NaN, unlike ==, so a message holding NaN still equals
      // its own copy.
      if (!_absSteeringValue.Equals(p._absSteeringValue)) {
        return false;
      }
      return true;
    }
    
    /// <summary>
    /// unchecked lets the running 17-and-23 value wrap on overflow rather than throw.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _playerId.GetHashCode();
        result = result * 23 + _steeringDecision.GetHashCode();
        result = result * 23 + _absSteeringValue.GetHashCode();
        return result;
      }
    }
  }
}
