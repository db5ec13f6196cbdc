/*
 * Holds a success flag, a 16-bit error code and an error message, and converts them to and from a
 * binary layout. Pack writes the fields in declaration order: one byte for the flag, two
 * little-endian bytes for the code, then a two-byte length and the message's UTF-8 bytes. Unpack
 * reads back the same order, and Size reports how many bytes Pack writes. The message setter caps
 * the text at 65535 UTF-8 bytes so the length fits its prefix, while Unpack fills the fields
 * directly. Equality compares all three fields by value.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class ApplePayCompletedCallback {
  private bool       _success;
  private short      _errorCode;
  private string     _errorMessage;

  // Constructors
  public ApplePayCompletedCallback() {}
  /// <summary>
  /// Assigns through the properties, so a message longer than 65535 UTF-8 bytes throws
  /// ArgumentException here.
  /// </summary>
  public ApplePayCompletedCallback(bool success, short errorCode, string errorMessage) {
    this.success = success;
    this.errorCode = errorCode;
    this.errorMessage = errorMessage;
  }
  /// <summary>
  /// Both reading constructors fill the fields with Unpack, so the stream must be positioned at the
  /// start of a packed record.
  /// </summary>
  public ApplePayCompletedCallback(System.IO.Stream stream) { Unpack(stream); }
  public ApplePayCompletedCallback(System.IO.BinaryReader reader) { Unpack(reader); }

  public bool success {
    get { return _success; }
    set { _success = value; }
  }
    
  public short errorCode {
    get { return _errorCode; }
    set { _errorCode = value; }
  }
    
  public string errorMessage {
    get { return _errorMessage; }
    set {
      // Null and empty skip the check. The limit counts UTF-8 bytes, not characters, so 40000
      // copies of é (80000 bytes) fail.
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        if (length > 65535) {
          throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 65535 bytes.", "value");
        }
      }
      _errorMessage = value;
    }
  }

  /// <summary>
  /// Applies the same checks as the constructor, but reuses this instance and returns it so calls
  /// can be chained.
  /// </summary>
  public ApplePayCompletedCallback Initialize(bool success, short errorCode, string errorMessage) {
    this.success = success;
    this.errorCode = errorCode;
    this.errorMessage = errorMessage;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    // The reader is not disposed, so the caller's stream stays open for further reads.
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _success = reader.ReadBoolean();
    _errorCode = reader.ReadInt16();
    {  // Field length prefix
      // The prefix is unsigned, so lengths run from 0 to 65535, and a zero length yields an empty
      // string, not null. If the stream ends early, ReadBytes returns fewer bytes and the message
      // is decoded from those.
      int length = reader.ReadUInt16();
      byte[] bytes = reader.ReadBytes(length);
      _errorMessage = System.Text.Encoding.UTF8.GetString(bytes);
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_success);
    writer.Write(_errorCode);
    // A null message is written as a zero length, so after a round trip it comes back as an empty
    // string, which Equals does not treat as equal to null.
    if (_errorMessage != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
      // The cast keeps the length intact only while the setter's 65535-byte limit holds.
      writer.Write((ushort)bytes.Length);
      writer.Write(bytes);
    }
    else {
      writer.Write((ushort)0);
    }
  }

  public int Size {
    get {
      int result = 0;
      result += 1; // success
      result += 2; // errorCode
      // Example: success true, code 5 and message "abc" give 1 + 2 + 2 + 3 = 8 bytes, matching
      // what Pack writes.
      result += 2; // errorMessage (length prefix)
      if (errorMessage != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(errorMessage);
      }
      return result;
    }
  }
  
  /// <summary>
  /// Returns true for the same list, or for two lists of equal count whose items are pairwise Equal
  /// in order. A null list equals only another null, and {1,2} against {2,1} is false.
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
  /// A null on the left is handled here so that Equals is never called on null. Two nulls compare
  /// equal.
  /// </summary>
  public static bool operator ==(ApplePayCompletedCallback a, ApplePayCompletedCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(ApplePayCompletedCallback a, ApplePayCompletedCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    // The as cast yields null for any other type, and the typed overload answers null with false.
    return Equals(obj as ApplePayCompletedCallback);
  }
  
  public bool Equals(ApplePayCompletedCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    return (_success.Equals(p._success)) && (_errorCode.Equals(p._errorCode)) && ((_errorMessage == p._errorMessage) || (_errorMessage != null && p._errorMessage != null && _errorMessage.Equals(p._errorMessage)));
  }
  
  public override int GetHashCode() {
    int result = 17;
    // Only the flag and the code are hashed. Equal objects still hash alike because Equals
    // compares both of these fields.
    result = result * 23 + _success.GetHashCode();
    result = result * 23 + _errorCode.GetHashCode();
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
