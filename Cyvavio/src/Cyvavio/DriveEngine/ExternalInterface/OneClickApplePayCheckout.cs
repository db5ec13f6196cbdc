/*
 * Carries one SKU string and converts it to and from a binary record made of one length byte and
 * the string's UTF-8 bytes. The setter rejects anything over 255 UTF-8 bytes so the length fits
 * that byte. Pack writes null as a zero length, and Unpack then yields an empty string. Size
 * predicts the packed byte count from the same parts.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class OneClickApplePayCheckout {
  private string       _sku;

  // Constructors
  public OneClickApplePayCheckout() {}
  /// <summary>
  /// Runs the setter, so an SKU over 255 UTF-8 bytes throws ArgumentException.
  /// </summary>
  public OneClickApplePayCheckout(string sku) {
    this.sku = sku;
  }
  public OneClickApplePayCheckout(System.IO.Stream stream) { Unpack(stream); }
  public OneClickApplePayCheckout(System.IO.BinaryReader reader) { Unpack(reader); }

  public string sku {
    get { return _sku; }
    set {
      // The limit is on encoded bytes: 200 characters that each take two bytes in UTF-8 exceed it.
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        if (length > 255) {
          throw new System.ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
      }
      _sku = value;
    }
  }

  public OneClickApplePayCheckout Initialize(string sku) {
    this.sku = sku;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    {  // Field length prefix
      // The length is one unsigned byte, and the decoded string is empty when it is zero.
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
    // Writes the length byte before the bytes; Unpack expects exactly this order.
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
      // Example: "sku-01" gives 1 + 6 = 7 bytes.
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

  public static bool operator ==(OneClickApplePayCheckout a, OneClickApplePayCheckout b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(OneClickApplePayCheckout a, OneClickApplePayCheckout b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as OneClickApplePayCheckout);
  }
  
  public bool Equals(OneClickApplePayCheckout p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    // Null matches only null, and otherwise the contents must be equal.
    return ((_sku == p._sku) || (_sku != null && p._sku != null && _sku.Equals(p._sku)));
  }
  
  public override int GetHashCode() {
    // Returns 17 for every instance, which is consistent with Equals.
    int result = 17;
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
