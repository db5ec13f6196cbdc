/*
 * Carries a single identifier string and maps it to and from a binary form: a one-byte length
 * followed by the string's UTF-8 bytes. The setter caps the string at 255 UTF-8 bytes so the
 * length fits the prefix. Unpack reads the same layout, and Size adds the prefix byte to the
 * encoded length.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class FunnelIdUpdated {
  private string       _funnelId;

  // Constructors
  public FunnelIdUpdated() {}
  /// <summary>
  /// Uses the setter, so an identifier over 255 UTF-8 bytes throws ArgumentException.
  /// </summary>
  public FunnelIdUpdated(string funnelId) {
    this.funnelId = funnelId;
  }
  /// <summary>
  /// Reads the identifier right away through Unpack.
  /// </summary>
  public FunnelIdUpdated(System.IO.Stream stream) { Unpack(stream); }
  public FunnelIdUpdated(System.IO.BinaryReader reader) { Unpack(reader); }

  public string funnelId {
    get { return _funnelId; }
    set {
      // Null or empty values skip the limit check and are stored as given.
      if (!string.IsNullOrEmpty(value)) {
        int length = System.Text.Encoding.UTF8.GetByteCount(value);
        if (length > 255) {
          throw new System.ArgumentException("funnelId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
      }
      _funnelId = value;
    }
  }

  public FunnelIdUpdated Initialize(string funnelId) {
    this.funnelId = funnelId;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    {  // Field length prefix
      // A zero length byte decodes to an empty string, never to null.
      int length = reader.ReadByte();
      byte[] bytes = reader.ReadBytes(length);
      _funnelId = System.Text.Encoding.UTF8.GetString(bytes);
    }
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // Null writes a lone zero byte, so it reads back as an empty string.
    if (_funnelId != null) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_funnelId);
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
      // Example: "ab12" packs to 1 + 4 = 5 bytes, and null packs to 1 byte.
      result += 1; // funnelId (length byte)
      if (funnelId != null) {
        result += System.Text.Encoding.UTF8.GetByteCount(funnelId);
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

  public static bool operator ==(FunnelIdUpdated a, FunnelIdUpdated b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  
  public static bool operator !=(FunnelIdUpdated a, FunnelIdUpdated b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as FunnelIdUpdated);
  }
  
  public bool Equals(FunnelIdUpdated p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    
    // True when both are null, or when both are non-null with equal content. Null never equals the
    // empty string.
    return ((_funnelId == p._funnelId) || (_funnelId != null && p._funnelId != null && _funnelId.Equals(p._funnelId)));
  }
  
  public override int GetHashCode() {
    // Every instance hashes to 17, which stays consistent with Equals because equal objects always
    // get equal hashes.
    int result = 17;
    return result;
  }
}

} // end namespace Cyvavio.DriveEngine.ExternalInterface
