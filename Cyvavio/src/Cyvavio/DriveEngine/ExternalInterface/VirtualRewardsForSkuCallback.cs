/*
 * Pairs a SKU string with an array of 16-bit reward values, and converts both to and from a binary
 * layout. The SKU is written as a one-byte length plus UTF-8 bytes, then the rewards as a two-byte
 * count followed by two little-endian bytes per value. The setters cap the SKU at 255 bytes and
 * the array at 65535 elements so each prefix can hold its length. Unpack reads the same order,
 * Size sums the same parts, and Equals compares the SKU text and the rewards element by element.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class VirtualRewardsForSkuCallback {
  private string       _sku;
  private ushort[]     _rewards;

  // Constructors
  public VirtualRewardsForSkuCallback() {}
  /// <summary>
  /// Runs both setters, so a SKU over 255 UTF-8 bytes or more than 65535 rewards throws
  /// ArgumentException.
  /// </summary>
  public VirtualRewardsForSkuCallback(string sku, ushort[] rewards) {
    this.sku = sku;
    this.rewards = rewards;
  }
  public VirtualRewardsForSkuCallback(System.IO.Stream stream) { Unpack(stream); }
  public VirtualRewardsForSkuCallback(System.IO.BinaryReader reader) { Unpack(reader); }

  public string sku {
    get { return _sku; }
    set {
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        if (length > 255) {
          throw new System.ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
      }
      _sku = value;
    }
  }
    
  public ushort[] rewards {
    get { return _rewards; }
    set {
      if (value != null) {
        // LongLength counts elements, not bytes. The limit keeps the count within the two-byte
        // prefix that Pack writes.
        long length = value.LongLength;
        if (length > 65535) {
          throw new System.ArgumentException("rewards variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
      }
      // The array is stored by reference, so later changes the caller makes to it show through
      // here.
      _rewards = value;
    }
  }

  public VirtualRewardsForSkuCallback Initialize(string sku, ushort[] rewards) {
    this.sku = sku;
    this.rewards = rewards;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    {  // Field length prefix
      // The SKU must be read first because it comes before the rewards in the layout.
      int length = reader.ReadByte();
      byte[] bytes = reader.ReadBytes(length);
      _sku = System.Text.Encoding.UTF8.GetString(bytes);
    }
    {  // Variable length array length prefix
      // A count of zero gives an empty array, not null. Each element is then read as two
      // little-endian bytes.
      int length = reader.ReadUInt16();
      _rewards = new ushort[length];
      for (int i = 0; i < length; i++) {
        _rewards[i] = reader.ReadUInt16();
      }
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    if (_sku != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_sku);
      writer.Write((byte)bytes.Length);
      writer.Write(bytes);
    }
    else {
      writer.Write((byte)0);
    }
    // A null array writes a count of zero and reads back as an empty array.
    if (_rewards != null) {
      // The ushort cast keeps the count intact only while the setter's 65535-element limit holds.
      writer.Write((ushort)_rewards.Length);
      for (int i = 0; i < _rewards.Length; i++) {
        writer.Write(_rewards[i]);
      }
    }
    else {
      writer.Write((ushort)0);
    }
  }

  public int Size {
    get {
      int result = 0;
      result += 1; // sku (length byte)
      if (sku != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(sku);
      }
      result += 2; // rewards (length prefix)
      if (rewards != null) {
        // Example: SKU "ab" and rewards {10, 20, 30} give 1 + 2 + 2 + 3 × 2 = 11 bytes.
        result += rewards.Length * 2;
      }
      return result;
    }
  }
  
  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
    if (object.ReferenceEquals(a1, a2))
      return true;
    
    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;
    
    if (a1.Count != a2.Count)
      return false;
    
    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }

  public static bool operator ==(VirtualRewardsForSkuCallback a, VirtualRewardsForSkuCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(VirtualRewardsForSkuCallback a, VirtualRewardsForSkuCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as VirtualRewardsForSkuCallback);
  }
  
  public bool Equals(VirtualRewardsForSkuCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    // Rewards are compared with ArrayEquals, which needs the same length and the same values in
    // the same order. A null array equals only null, so it differs from the empty array that
    // Unpack produces.
    return ((_sku == p._sku) || (_sku != null && p._sku != null && _sku.Equals(p._sku))) && (ArrayEquals(_rewards, p._rewards));
  }
  
  public override int GetHashCode() {
    // Returns 17 for every instance, which keeps equal objects hashing alike.
    int result = 17;
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
