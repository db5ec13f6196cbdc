/*
 * Holds one SKU string and converts it to and from a binary record: one length byte followed by
 * UTF-8 bytes. The setter limits the SKU to 255 encoded bytes so the length fits that byte. Unpack
 * reads the same layout, and Size counts the prefix plus the encoded bytes. A null SKU packs as a
 * zero length and unpacks as an empty string.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class RequestVirtualRewardsForSku {
  private string       _sku;

  // Constructors
  public RequestVirtualRewardsForSku() {}
  /// <summary>
  /// Uses the setter, so the 255-byte limit applies here too.
  /// </summary>
  public RequestVirtualRewardsForSku(string sku) {
    this.sku = sku;
  }
  public RequestVirtualRewardsForSku(System.IO.Stream stream) { Unpack(stream); }
  public RequestVirtualRewardsForSku(System.IO.BinaryReader reader) { Unpack(reader); }

  public string sku {
    get { return _sku; }
    set {
      // Null or empty skip the check. Longer values throw before the field changes.
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        if (length > 255) {
          throw new System.ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
      }
      _sku = value;
    }
  }

  public RequestVirtualRewardsForSku Initialize(string sku) {
    this.sku = sku;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    {  // Field length prefix
      // A one-byte length allows 0 to 255 bytes, and zero gives an empty string.
      int length = reader.ReadByte();
      byte[] bytes = reader.ReadBytes(length);
      _sku = System.Text.Encoding.UTF8.GetString(bytes);
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // Null writes a zero length, which reads back as an empty string.
    if (_sku != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_sku);
      writer.Write((byte)bytes.Length);
      writer.Write(bytes);
    }
    else {
      writer.Write((byte)0);
    }
  }

  public int Size {
    get {
      int result = 0;
      // Example: "A1" gives 1 + 2 = 3 bytes.
      result += 1; // sku (length byte)
      if (sku != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(sku);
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

  public static bool operator ==(RequestVirtualRewardsForSku a, RequestVirtualRewardsForSku b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(RequestVirtualRewardsForSku a, RequestVirtualRewardsForSku b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as RequestVirtualRewardsForSku);
  }
  
  public bool Equals(RequestVirtualRewardsForSku p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    // Null equals only null, so null and the empty string that Unpack returns compare unequal.
    return ((_sku == p._sku) || (_sku != null && p._sku != null && _sku.Equals(p._sku)));
  }
  
  public override int GetHashCode() {
    // The constant hash matches Equals for every pair of equal objects.
    int result = 17;
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
