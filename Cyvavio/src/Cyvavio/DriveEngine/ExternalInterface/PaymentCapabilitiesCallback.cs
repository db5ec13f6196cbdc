/*
 * Carries one boolean, whether the platform payment method is supported, and maps it to and from a
 * single byte. Pack writes the flag, Unpack reads it, and Size is always 1. Equality and hashing
 * use only this flag.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class PaymentCapabilitiesCallback {
  private bool       _isApplePaySupported;

  // Constructors
  public PaymentCapabilitiesCallback() {}
  public PaymentCapabilitiesCallback(bool isApplePaySupported) {
    this.isApplePaySupported = isApplePaySupported;
  }
  /// <summary>
  /// Fills the flag by reading one byte from the reader's current position.
  /// </summary>
  public PaymentCapabilitiesCallback(System.IO.Stream stream) { Unpack(stream); }
  public PaymentCapabilitiesCallback(System.IO.BinaryReader reader) { Unpack(reader); }

  public bool isApplePaySupported {
    get { return _isApplePaySupported; }
    set { _isApplePaySupported = value; }
  }

  public PaymentCapabilitiesCallback Initialize(bool isApplePaySupported) {
    this.isApplePaySupported = isApplePaySupported;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    // The reader is not disposed, so the stream remains open afterward.
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // Any nonzero byte reads as true. An exhausted stream throws EndOfStreamException.
    _isApplePaySupported = reader.ReadBoolean();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // BinaryWriter writes the bool as one byte, 1 or 0.
    writer.Write(_isApplePaySupported);
  }

  public int Size {
    get {
      int result = 0;
      result += 1; // isApplePaySupported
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

  /// <summary>
  /// A null left operand equals only a null right operand.
  /// </summary>
  public static bool operator ==(PaymentCapabilitiesCallback a, PaymentCapabilitiesCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(PaymentCapabilitiesCallback a, PaymentCapabilitiesCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as PaymentCapabilitiesCallback);
  }
  
  public bool Equals(PaymentCapabilitiesCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    return (_isApplePaySupported.Equals(p._isApplePaySupported));
  }
  
  public override int GetHashCode() {
    int result = 17;
    result = result * 23 + _isApplePaySupported.GetHashCode();
    // true and false give two different hashes, in line with Equals.
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
