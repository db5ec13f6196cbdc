/*
 * Holds a player id byte and a float value and reads or writes them as a 5-byte binary record, the
 * byte first and then a 4-byte IEEE float. The constructors that take a Stream or BinaryReader
 * decode immediately through Unpack, and equality and hashing compare both fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class ThrottleChange
  {
    private byte _playerId;
    private float _value;
    
    public ThrottleChange() {
    }
    
    public ThrottleChange(byte playerId, float value) {
      this.playerId = playerId;
      this.value = value;
    }
    
    public ThrottleChange(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public ThrottleChange(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Inside the setter, value is the incoming argument, so _value = value stores what the caller
    /// assigned.
    /// </summary>
    public float value {
      get { return _value; }
      set { _value = value; }
    }
    
    public ThrottleChange Initialize(byte playerId, float value) {
      this.playerId = playerId;
      this.value = value;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      // Any 4-byte pattern decodes, including NaN and the infinities, because no range is enforced
      // on the value.
      _value = reader.ReadSingle();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_value);
    }
    
    public int Size {
      get {
        // 1 byte for playerId plus 4 for the float.
        return 5;
      }
    }
    
    /// <summary>
    /// The same reference or both null gives true, and one null or a different Count gives false;
    /// otherwise each element pair must be Equals.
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
    
    public static bool operator ==(ThrottleChange a, ThrottleChange b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    
    public static bool operator !=(ThrottleChange a, ThrottleChange b) {
        return !(a == b);
    }
    
    public override bool Equals(object obj) {
      return Equals(obj as ThrottleChange);
    }
    
    public bool Equals(ThrottleChange p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      if (!_playerId.Equals(p._playerId)) {
        return false;
      }
      // float.Equals counts NaN as equal to NaN, so packed NaN values still compare equal after a
      // round trip.
      if (!_value.Equals(p._value)) {
        return false;
      }
      return true;
    }
    
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _playerId.GetHashCode();
        // For playerId 1 the first step gives 392, and the float's hash is then added to 392 * 23
        // = 9016.
        result = result * 23 + _value.GetHashCode();
        return result;
      }
    }
  }
}
