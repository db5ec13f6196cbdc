/*
 * Holds a success flag, an error message and a URL, and converts them to and from a binary layout.
 * The flag takes one byte. The message is written after a one-byte length, so its setter caps it
 * at 255 UTF-8 bytes, and the URL after a two-byte length, capped at 65535. Pack and Unpack must
 * keep this order and these prefix widths, and Size sums the same parts. Equality compares all
 * three fields, while the hash uses only the flag.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class FetchCartUrlCallback {
  private bool       _success;
  private string     _errorMessage;
  private string     _url;

  // Constructors
  public FetchCartUrlCallback() {}
  /// <summary>
  /// Goes through the setters, so an oversized message or URL makes the constructor throw
  /// ArgumentException.
  /// </summary>
  public FetchCartUrlCallback(bool success, string errorMessage, string url) {
    this.success = success;
    this.errorMessage = errorMessage;
    this.url = url;
  }
  public FetchCartUrlCallback(System.IO.Stream stream) { Unpack(stream); }
  public FetchCartUrlCallback(System.IO.BinaryReader reader) { Unpack(reader); }

  public bool success {
    get { return _success; }
    set { _success = value; }
  }
    
  public string errorMessage {
    get { return _errorMessage; }
    set {
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        // 255 is the largest value that the one-byte prefix written by Pack can carry.
        if (length > 255) {
          throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
      }
      _errorMessage = value;
    }
  }
    
  public string url {
    get { return _url; }
    set {
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        // 65535 matches the two-byte prefix used for this field, which is wider than the message's
        // prefix.
        if (length > 65535) {
          throw new System.ArgumentException("url string is too long. Must decode to less than or equal to 65535 bytes.", "value");
        }
      }
      _url = value;
    }
  }

  /// <summary>
  /// If the URL check throws, success and errorMessage have already been changed on this instance.
  /// </summary>
  public FetchCartUrlCallback Initialize(bool success, string errorMessage, string url) {
    this.success = success;
    this.errorMessage = errorMessage;
    this.url = url;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _success = reader.ReadBoolean();
    {  // Field length prefix
      // The message length is a single byte from 0 to 255. Reading it at any other width would
      // shift every later field.
      int length = reader.ReadByte();
      byte[] bytes = reader.ReadBytes(length);
      _errorMessage = System.Text.Encoding.UTF8.GetString(bytes);
    }
    {  // Field length prefix
      // The URL length is two little-endian bytes read as unsigned.
      int length = reader.ReadUInt16();
      byte[] bytes = reader.ReadBytes(length);
      _url = System.Text.Encoding.UTF8.GetString(bytes);
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_success);
    // Null and empty both write a zero length, and Unpack turns either one into an empty string.
    if (_errorMessage != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
      // The byte cast is lossless only while the setter's 255-byte limit holds.
      writer.Write((byte)bytes.Length);
      writer.Write(bytes);
    }
    else {
      writer.Write((byte)0);
    }
    if (_url != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_url);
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
      // Example: success false, message "x" and URL null give 1 + 1 + 1 + 2 = 5 bytes.
      result += 1; // errorMessage (length byte)
      if (errorMessage != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(errorMessage);
      }
      result += 2; // url (length prefix)
      if (url != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(url);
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

  public static bool operator ==(FetchCartUrlCallback a, FetchCartUrlCallback b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(FetchCartUrlCallback a, FetchCartUrlCallback b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as FetchCartUrlCallback);
  }
  
  public bool Equals(FetchCartUrlCallback p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    // Strings compare by content, and null equals only null, so a null and an empty string differ.
    return (_success.Equals(p._success)) && ((_errorMessage == p._errorMessage) || (_errorMessage != null && p._errorMessage != null && _errorMessage.Equals(p._errorMessage))) && ((_url == p._url) || (_url != null && p._url != null && _url.Equals(p._url)));
  }
  
  public override int GetHashCode() {
    int result = 17;
    // Only the flag is hashed, so objects that differ just in message or URL share a hash, and
    // Equals still tells them apart.
    result = result * 23 + _success.GetHashCode();
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
