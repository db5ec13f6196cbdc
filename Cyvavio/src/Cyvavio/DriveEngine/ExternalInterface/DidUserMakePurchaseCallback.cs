/*
 * Carries one boolean, whether a purchase was made, and maps it to and from a one-byte binary
 * form. Pack writes the flag as a single byte and Unpack reads it back, so Size is always 1.
 * Equals and GetHashCode both depend on the flag alone.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class DidUserMakePurchaseCallback {
  private bool       _didMakePurchase;

  // Constructors
  public DidUserMakePurchaseCallback() {}
  public DidUserMakePurchaseCallback(bool didMakePurchase) {
    this.didMakePurchase = didMakePurchase;
  }
  /// <summary>
  /// Reads the flag at once from the stream's current position via Unpack.
  /// </summary>
  public DidUserMakePurchaseCallback(System.IO.Stream stream) { Unpack(stream); }
  public DidUserMakePurchaseCallback(System.IO.BinaryReader reader) { Unpack(reader); }

  public bool didMakePurchase {
    get { return _didMakePurchase; }
    set { _didMakePurchase = value; }
  }

  public DidUserMakePurchaseCallback Initialize(bool didMakePurchase) {
    this.didMakePurchase = didMakePurchase;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    // The reader is left undisposed, so the stream remains open for the caller.
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // ReadBoolean treats any nonzero byte as true, and throws EndOfStreamException if no byte
    // remains.
    _didMakePurchase = reader.ReadBoolean();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_didMakePurchase);
  }

  public int Size {
    get {
      int result = 0;
      result += 1; // didMakePurchase
      return result;
    }
  }
  
  /// <summary>
  /// Lists that are the same reference are equal and a single null list is not. Otherwise the
  /// counts and each item, in order, must match.
  /// </summary>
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
  /// Two null references compare equal; a null on only one side compares unequal.
  /// </summary>
  public static bool operator ==(DidUserMakePurchaseCallback a, DidUserMakePurchaseCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(DidUserMakePurchaseCallback a, DidUserMakePurchaseCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as DidUserMakePurchaseCallback);
  }
  
  public bool Equals(DidUserMakePurchaseCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    return (_didMakePurchase.Equals(p._didMakePurchase));
  }
  
  public override int GetHashCode() {
    int result = 17;
    // The constants 17 and 23 mix in the flag's hash, so true and false give two distinct results.
    result = result * 23 + _didMakePurchase.GetHashCode();
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
