/*
 * Holds an sku string and six path strings and converts them to and from a compact binary layout.
 * Each setter caps its string at 255 UTF-8 bytes, so the length fits in the single prefix byte
 * that Pack writes before the string's bytes. Unpack reads the seven strings back in the same
 * fixed order and assigns the private fields directly, and Size predicts how many bytes Pack will
 * emit. Equality compares all seven strings by ordinal value. The hash is a constant, so it stays
 * consistent with that comparison.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace BaseStation {
public class PlatformBase {
  // Default constructor.
  public PlatformBase() {
    
  }
  // Constructor initializes with arguments.
  public PlatformBase(string sku, string filesPath, string cachePath, string externalPath, string internalPath, string resourcesPath, string bundlePath) {
    // Assignment goes through the property setters so each length check runs; an over-long
    // argument throws ArgumentException from inside the constructor.
    this.sku = sku;
    this.filesPath = filesPath;
    this.cachePath = cachePath;
    this.externalPath = externalPath;
    this.internalPath = internalPath;
    this.resourcesPath = resourcesPath;
    this.bundlePath = bundlePath;
  }
  // Deserialization constructor. (Reads data from byte stream.)
    public PlatformBase( Stream stream ) {
      // Reads the seven length-prefixed strings starting at the stream's current position, in the
      // same order that Pack writes them.
      Unpack( stream );
    }
  
    public PlatformBase( BinaryReader reader ) {
      Unpack( reader );
    }
  private string _sku;
  public string sku { 
    get { 
      return _sku; 
    } 
    set {
      // The limit counts UTF-8 bytes, not characters: 128 characters that each encode to 2 bytes
      // make 256 bytes and are rejected, while 255 ASCII characters pass. Null and empty values
      // skip the check.
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _sku = value;
    } 
  }
  private string _filesPath;
  public string filesPath { 
    get { 
      return _filesPath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "filesPath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _filesPath = value;
    } 
  }
  private string _cachePath;
  public string cachePath { 
    get { 
      return _cachePath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "cachePath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _cachePath = value;
    } 
  }
  private string _externalPath;
  public string externalPath { 
    get { 
      return _externalPath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "externalPath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _externalPath = value;
    } 
  }
  private string _internalPath;
  public string internalPath { 
    get { 
      return _internalPath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "internalPath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _internalPath = value;
    } 
  }
  private string _resourcesPath;
  public string resourcesPath { 
    get { 
      return _resourcesPath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "resourcesPath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _resourcesPath = value;
    } 
  }
  private string _bundlePath;
  public string bundlePath { 
    get { 
      return _bundlePath; 
    } 
    set {
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "bundlePath string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _bundlePath = value;
    } 
  }
  // Initializes an existing PlatformBase instance.
  public PlatformBase Initialize(string sku, string filesPath, string cachePath, string externalPath, string internalPath, string resourcesPath, string bundlePath) {
    // Fields are set in parameter order, so if a later argument is too long the setter throws and
    // the earlier fields keep their new values.
    this.sku = sku;
    this.filesPath = filesPath;
    this.cachePath = cachePath;
    this.externalPath = externalPath;
    this.internalPath = internalPath;
    this.resourcesPath = resourcesPath;
    this.bundlePath = bundlePath;
    return this;
  }
  // Deserializes a PlatformBase instance from a byte stream.
  public void Unpack(Stream stream) {
    // A new reader is created on each call and is never disposed, so the stream is not closed
    // here.
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
  public void Unpack(BinaryReader reader) {
    {
      // The prefix byte gives a length of 0 to 255. A length of 0 decodes to an empty string, so a
      // field that Pack wrote as null comes back as "" rather than null.
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _sku = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _filesPath = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _cachePath = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _externalPath = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _internalPath = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _resourcesPath = Encoding.UTF8.GetString( bytes );
    }
    {
      int count = (int)(reader.ReadByte());
      byte[] bytes = reader.ReadBytes( count );
      _bundlePath = Encoding.UTF8.GetString( bytes );
    }
  }
  // Serializes a PlatformBase instance into a byte stream.
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    // Null is written as a zero length, which is the same bytes Pack writes for an empty string.
    if ( _sku != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _sku );
      // Casting the length to a byte relies on the 255-byte cap: the setters enforce it, and
      // Unpack can never read more than 255 bytes.
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _filesPath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _filesPath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _cachePath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _cachePath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _externalPath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _externalPath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _internalPath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _internalPath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _resourcesPath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _resourcesPath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
    if ( _bundlePath != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _bundlePath );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
  } // Pack()
  public int Size {
    get {
      int size = 0;
      // Each string costs one prefix byte plus its UTF-8 length. With every field null Size is 7;
      // setting only sku to "ab" makes it 9.
      ++size;  // sku byte count
      if ( sku != null ) {
        size += Encoding.UTF8.GetByteCount( sku );
      }
      ++size;  // filesPath byte count
      if ( filesPath != null ) {
        size += Encoding.UTF8.GetByteCount( filesPath );
      }
      ++size;  // cachePath byte count
      if ( cachePath != null ) {
        size += Encoding.UTF8.GetByteCount( cachePath );
      }
      ++size;  // externalPath byte count
      if ( externalPath != null ) {
        size += Encoding.UTF8.GetByteCount( externalPath );
      }
      ++size;  // internalPath byte count
      if ( internalPath != null ) {
        size += Encoding.UTF8.GetByteCount( internalPath );
      }
      ++size;  // resourcesPath byte count
      if ( resourcesPath != null ) {
        size += Encoding.UTF8.GetByteCount( resourcesPath );
      }
      ++size;  // bundlePath byte count
      if ( bundlePath != null ) {
        size += Encoding.UTF8.GetByteCount( bundlePath );
      }
      return size;
    }
  }
    /// <summary>
    /// Returns true for the same list or for two nulls, and false if exactly one is null or the
    /// counts differ. Otherwise it compares element by element with Equals on the a1 element, so a
    /// null element in a1 throws.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
  /// <summary>
  /// A null left side is equal only to a null right side; otherwise the instance Equals decides,
  /// and that returns false for a null argument.
  /// </summary>
  public static bool operator == (PlatformBase a, PlatformBase b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (PlatformBase a, PlatformBase b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as PlatformBase);
  }

  public bool Equals(PlatformBase p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // string.Equals compares ordinally, and it treats null and "" as different values.
    return string.Equals(_sku, p._sku) && string.Equals(_filesPath, p._filesPath) && string.Equals(_cachePath, p._cachePath) && string.Equals(_externalPath, p._externalPath) && string.Equals(_internalPath, p._internalPath) && string.Equals(_resourcesPath, p._resourcesPath) && string.Equals(_bundlePath, p._bundlePath) && true;
  }
  public override int GetHashCode() {
    // Every instance returns 17, which keeps equal instances on equal hashes without reading any
    // field.
    int hash = 17;
    return hash;
  }
} // end PlatformBase

} // end namespace BaseStation
