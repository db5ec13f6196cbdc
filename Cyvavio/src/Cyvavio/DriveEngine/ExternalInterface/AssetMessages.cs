/*
 * Defines five message types that each carry a few fields and convert them to and from a binary
 * layout through matching Pack and Unpack pairs. Strings go on the wire as a one-byte length
 * followed by UTF-8 bytes, enums as a single byte, and numbers in BinaryWriter's little-endian
 * form, in the order the fields are declared. Each string setter rejects values over 255 UTF-8
 * bytes so the length fits its prefix byte, while Unpack fills the backing fields directly without
 * going through the setters. Size gives the byte count Pack will write. Each class has value
 * equality over all its fields, with a hash built from the non-string fields only.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Carries a project name with an update mode and a response code. On the wire this is the name's
  /// UTF-8 bytes plus three single bytes.
  /// </summary>
  public class AssetsUpdated {
    public AssetsUpdated() {
    }
    /// <summary>
    /// Assigns through the property setters, so an over-long projectName throws ArgumentException
    /// here just as it would on direct assignment.
    /// </summary>
    public AssetsUpdated( string projectName, Cyvavio.DriveEngine.AssetService.UpdateMode updateMode, Cyvavio.DriveEngine.AssetService.ResponseCode responseCode ) {
      this.projectName = projectName;
      this.updateMode = updateMode;
      this.responseCode = responseCode;
    }

    /// <summary>
    /// Fills the fields from the stream's current position, which must be the start of a packed
    /// AssetsUpdated.
    /// </summary>
    public AssetsUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }

    public AssetsUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private string _projectName;
    public string projectName
    {
      get {
        return this._projectName;
      }
      set {
        // The limit is in UTF-8 bytes, not characters. A 200-character ASCII name is 200 bytes and
        // passes, while 100 characters that take three bytes each come to 300 and throw.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("projectName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._projectName = value;
      }
    }

    private Cyvavio.DriveEngine.AssetService.UpdateMode _updateMode;

    public Cyvavio.DriveEngine.AssetService.UpdateMode updateMode
    {
      get {
        return this._updateMode;
      }
      set {
        this._updateMode = value;
      }
    }

    private Cyvavio.DriveEngine.AssetService.ResponseCode _responseCode;

    public Cyvavio.DriveEngine.AssetService.ResponseCode responseCode
    {
      get {
        return this._responseCode;
      }
      set {
        this._responseCode = value;
      }
    }

    /// <summary>
    /// Returns this so a reused instance can be refilled and passed on in one expression.
    /// projectName is assigned first, so if it is too long the call throws before either enum
    /// changes.
    /// </summary>
    public AssetsUpdated Initialize( string projectName, Cyvavio.DriveEngine.AssetService.UpdateMode updateMode, Cyvavio.DriveEngine.AssetService.ResponseCode responseCode ) {
      this.projectName = projectName;
      this.updateMode = updateMode;
      this.responseCode = responseCode;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      // Creates a fresh reader per call. Reading advances the stream itself, so several messages
      // laid end to end can be read by calling Unpack once for each.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
      {
        // Reads the length prefix first. If the stream is already at its end, ReadByte throws
        // EndOfStreamException.
        byte size = reader.ReadByte();
        _projectName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      // Both enums are cast straight from the byte read, so whatever number is on the wire becomes
      // the enum value. The two bytes come in the same order Pack writes them.
      _updateMode = (Cyvavio.DriveEngine.AssetService.UpdateMode)reader.ReadByte();
      _responseCode = (Cyvavio.DriveEngine.AssetService.ResponseCode)reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream) {
      // The new writer is not disposed, so the caller's stream is left open after packing.
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // A null name is written as a single zero byte, the same as an empty name. Unpack reads
      // either back as an empty string.
      if (this._projectName != null) {
        byte[] data0 = System.Text.Encoding.UTF8.GetBytes(this._projectName);
        writer.Write((byte)data0.Length);
        writer.Write(data0);
      }
      else {
        writer.Write((byte)0);
      }
      // Each enum is narrowed to one byte, mirroring the two ReadByte calls in Unpack.
      writer.Write((byte)_updateMode);
      writer.Write((byte)_responseCode);
    }

    public int Size
    {
      get {
        // Counts the name's prefix and bytes, then one byte for each enum. A projectName of "demo"
        // gives 1 + 4 + 1 + 1 = 7.
        int ret = 0;
        ret += 1;
        if (projectName != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(projectName);
        ret += 1;
        ret += 1;
        return ret;
      }
    }

    /// <summary>
    /// Compares two lists element by element with Equals. The same reference (including both null)
    /// is equal, one null is not, and lists of different counts are not. Otherwise the first
    /// mismatching index decides: separate lists [1, 2] and [1, 2] are equal, while [1, 2] and [2,
    /// 1] are not.
    /// </summary>
    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i) 
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    // Object overrides
    public static bool operator ==( AssetsUpdated a, AssetsUpdated b ) {
      // Tests a for null before calling Equals, so null == null is true and null == x is false
      // without dereferencing a.
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals( b );
    }
    
    public static bool operator !=( AssetsUpdated a, AssetsUpdated b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      // An object of any other type becomes null through as, and Equals then returns false.
      return Equals( obj as AssetsUpdated );
    }
    
    public bool Equals( AssetsUpdated p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      // Strings compare ordinally, with two nulls equal but null and empty different. The enums
      // compare by underlying value.
      return   string.Equals(_projectName, p._projectName)
        && _updateMode.Equals(p._updateMode)
        && _responseCode.Equals(p._responseCode)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // Leaves projectName out. Equal objects still hash alike, because Equals also requires
        // both enums to match.
        hash = hash * 23 + _updateMode.GetHashCode();
        hash = hash * 23 + _responseCode.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Pairs a project name with a one-byte percentage. The setter stores any byte from 0 to 255 as
  /// given.
  /// </summary>
  public class DownloadProgress {
    public DownloadProgress() {
    }
    public DownloadProgress( string projectName, byte percentageComplete ) {
      this.projectName = projectName;
      this.percentageComplete = percentageComplete;
    }

    public DownloadProgress(System.IO.Stream stream) {
      Unpack(stream);
    }

    public DownloadProgress(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private string _projectName;
    public string projectName
    {
      get {
        return this._projectName;
      }
      set {
        // The same 255-byte UTF-8 limit as the other string fields, keeping the length within
        // Pack's one-byte prefix.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("projectName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._projectName = value;
      }
    }

    private byte _percentageComplete;

    public byte percentageComplete
    {
      get {
        return this._percentageComplete;
      }
      set {
        this._percentageComplete = value;
      }
    }

    public DownloadProgress Initialize( string projectName, byte percentageComplete ) {
      this.projectName = projectName;
      this.percentageComplete = percentageComplete;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
      {
        byte size = reader.ReadByte();
        // Reads exactly the prefixed number of bytes and decodes them as UTF-8. A zero prefix
        // gives an empty string.
        _projectName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      // The percentage is the final byte, so a packed DownloadProgress ends right after it.
      _percentageComplete = reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // The length byte and the bytes after it must stay together in this order, because Unpack
      // reads the prefix first to know how far the name runs.
      if (this._projectName != null) {
        byte[] data0 = System.Text.Encoding.UTF8.GetBytes(this._projectName);
        writer.Write((byte)data0.Length);
        writer.Write(data0);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_percentageComplete);
    }

    public int Size
    {
      get {
        // Name prefix, name bytes, then the percentage byte. A null projectName gives 1 + 0 + 1 =
        // 2, and "abc" gives 1 + 3 + 1 = 5.
        int ret = 0;
        ret += 1;
        if (projectName != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(projectName);
        ret += 1;
        return ret;
      }
    }

    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i) 
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    // Object overrides
    public static bool operator ==( DownloadProgress a, DownloadProgress b ) {
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals( b );
    }
    
    public static bool operator !=( DownloadProgress a, DownloadProgress b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      return Equals( obj as DownloadProgress );
    }
    
    public bool Equals( DownloadProgress p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      return   string.Equals(_projectName, p._projectName)
        && _percentageComplete.Equals(p._percentageComplete)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // With percentageComplete 50 the hash is 17 * 23 + 50 = 441, since a byte hashes to its
        // own value.
        hash = hash * 23 + _percentageComplete.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Carries one unsigned 64-bit count and nothing else, so its packed form is always eight bytes.
  /// </summary>
  public class RamsProjectCount {
    public RamsProjectCount() {
    }
    public RamsProjectCount( ulong count ) {
      this.count = count;
    }

    public RamsProjectCount(System.IO.Stream stream) {
      Unpack(stream);
    }

    public RamsProjectCount(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private ulong _count;

    public ulong count
    {
      get {
        return this._count;
      }
      set {
        this._count = value;
      }
    }

    public RamsProjectCount Initialize( ulong count ) {
      this.count = count;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
      // ReadUInt64 consumes eight bytes in little-endian order and throws EndOfStreamException if
      // fewer remain.
      _count = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // The field's type picks the Write(ulong) overload. Changing the field to another integer
      // type would change the wire width, and Unpack and Size would have to follow.
      writer.Write(_count);
    }

    public int Size
    {
      get {
        int ret = 0;
        // A ulong is always eight bytes, matching the single write in Pack.
        ret += 8;
        return ret;
      }
    }

    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i) 
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    // Object overrides
    public static bool operator ==( RamsProjectCount a, RamsProjectCount b ) {
      // Tests a for null before calling Equals, so two null references compare equal and a null
      // never dereferences.
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals( b );
    }
    
    public static bool operator !=( RamsProjectCount a, RamsProjectCount b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      return Equals( obj as RamsProjectCount );
    }
    
    public bool Equals( RamsProjectCount p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      return   _count.Equals(p._count)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // The 64-bit count is folded into an int by its own GetHashCode, so different counts can
        // share a hash even though Equals tells them apart.
        hash = hash * 23 + _count.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Reports one project's state as thirteen fields in a fixed order: three length-prefixed strings
  /// followed by ten fixed-width values.
  /// </summary>
  public class RamsProjectStatus {
    public RamsProjectStatus() {
    }
    /// <summary>
    /// Assigns in declaration order through the setters, so a too-long name, displayName or strain
    /// throws ArgumentException and no object is returned.
    /// </summary>
    public RamsProjectStatus( string name, string displayName, string strain, long revision, long pendingRevision, Cyvavio.DriveEngine.AssetService.RamsProjectState state, Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus updateStatus, long lastError, bool hasMissingAssets, long sizeOfRemoteAssets, long sizeOfSharedRemoteAssets, long sizeOfMissingAssets, byte downloadPercentage ) {
      this.name = name;
      this.displayName = displayName;
      this.strain = strain;
      this.revision = revision;
      this.pendingRevision = pendingRevision;
      this.state = state;
      this.updateStatus = updateStatus;
      this.lastError = lastError;
      this.hasMissingAssets = hasMissingAssets;
      this.sizeOfRemoteAssets = sizeOfRemoteAssets;
      this.sizeOfSharedRemoteAssets = sizeOfSharedRemoteAssets;
      this.sizeOfMissingAssets = sizeOfMissingAssets;
      this.downloadPercentage = downloadPercentage;
    }

    public RamsProjectStatus(System.IO.Stream stream) {
      Unpack(stream);
    }

    public RamsProjectStatus(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private string _name;
    public string name
    {
      get {
        return this._name;
      }
      set {
        // Each of the three string setters applies the same 255-byte UTF-8 limit. A name of 85
        // three-byte characters is exactly 255 and passes, while 86 would be 258 and throws.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._name = value;
      }
    }

    private string _displayName;
    public string displayName
    {
      get {
        return this._displayName;
      }
      set {
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("displayName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._displayName = value;
      }
    }

    private string _strain;
    public string strain
    {
      get {
        return this._strain;
      }
      set {
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("strain string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._strain = value;
      }
    }

    private long _revision;

    public long revision
    {
      get {
        return this._revision;
      }
      set {
        this._revision = value;
      }
    }

    private long _pendingRevision;

    public long pendingRevision
    {
      get {
        return this._pendingRevision;
      }
      set {
        this._pendingRevision = value;
      }
    }

    private Cyvavio.DriveEngine.AssetService.RamsProjectState _state;

    public Cyvavio.DriveEngine.AssetService.RamsProjectState state
    {
      get {
        return this._state;
      }
      set {
        this._state = value;
      }
    }

    private Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus _updateStatus;

    public Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus updateStatus
    {
      get {
        return this._updateStatus;
      }
      set {
        this._updateStatus = value;
      }
    }

    private long _lastError;

    public long lastError
    {
      get {
        return this._lastError;
      }
      set {
        this._lastError = value;
      }
    }

    private bool _hasMissingAssets;

    public bool hasMissingAssets
    {
      get {
        return this._hasMissingAssets;
      }
      set {
        this._hasMissingAssets = value;
      }
    }

    private long _sizeOfRemoteAssets;

    public long sizeOfRemoteAssets
    {
      get {
        return this._sizeOfRemoteAssets;
      }
      set {
        this._sizeOfRemoteAssets = value;
      }
    }

    private long _sizeOfSharedRemoteAssets;

    public long sizeOfSharedRemoteAssets
    {
      get {
        return this._sizeOfSharedRemoteAssets;
      }
      set {
        this._sizeOfSharedRemoteAssets = value;
      }
    }

    private long _sizeOfMissingAssets;

    public long sizeOfMissingAssets
    {
      get {
        return this._sizeOfMissingAssets;
      }
      set {
        this._sizeOfMissingAssets = value;
      }
    }

    private byte _downloadPercentage;

    public byte downloadPercentage
    {
      get {
        return this._downloadPercentage;
      }
      set {
        this._downloadPercentage = value;
      }
    }

    /// <summary>
    /// A failure here leaves the existing instance partly updated. For example, a too-long strain
    /// throws after name and displayName already hold their new values, and every later field keeps
    /// its old value.
    /// </summary>
    public RamsProjectStatus Initialize( string name, string displayName, string strain, long revision, long pendingRevision, Cyvavio.DriveEngine.AssetService.RamsProjectState state, Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus updateStatus, long lastError, bool hasMissingAssets, long sizeOfRemoteAssets, long sizeOfSharedRemoteAssets, long sizeOfMissingAssets, byte downloadPercentage ) {
      this.name = name;
      this.displayName = displayName;
      this.strain = strain;
      this.revision = revision;
      this.pendingRevision = pendingRevision;
      this.state = state;
      this.updateStatus = updateStatus;
      this.lastError = lastError;
      this.hasMissingAssets = hasMissingAssets;
      this.sizeOfRemoteAssets = sizeOfRemoteAssets;
      this.sizeOfSharedRemoteAssets = sizeOfSharedRemoteAssets;
      this.sizeOfMissingAssets = sizeOfMissingAssets;
      this.downloadPercentage = downloadPercentage;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Each braced block reads one string with its own length prefix. The braces let every block
    /// reuse the local name size.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      {
        byte size = reader.ReadByte();
        _name = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      {
        byte size = reader.ReadByte();
        _displayName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      {
        byte size = reader.ReadByte();
        _strain = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      // The fixed-width fields follow in the order Pack writes them: two longs, two enum bytes, a
      // long, a bool byte, three longs and a final byte. Reading any of them out of order shifts
      // every field after it.
      _revision = reader.ReadInt64();
      _pendingRevision = reader.ReadInt64();
      // Both enums are cast from single bytes with no lookup, so an undefined number on the wire
      // simply becomes that enum value.
      _state = (Cyvavio.DriveEngine.AssetService.RamsProjectState)reader.ReadByte();
      _updateStatus = (Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus)reader.ReadByte();
      _lastError = reader.ReadInt64();
      // ReadBoolean consumes one byte and yields true for any nonzero value.
      _hasMissingAssets = reader.ReadBoolean();
      _sizeOfRemoteAssets = reader.ReadInt64();
      _sizeOfSharedRemoteAssets = reader.ReadInt64();
      _sizeOfMissingAssets = reader.ReadInt64();
      _downloadPercentage = reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // Each string is encoded on its own and written as its byte count followed by its bytes,
      // while null writes a lone zero. The setters keep each count within 255, so the byte cast
      // keeps the full length.
      if (this._name != null) {
        byte[] data1 = System.Text.Encoding.UTF8.GetBytes(this._name);
        writer.Write((byte)data1.Length);
        writer.Write(data1);
      }
      else {
        writer.Write((byte)0);
      }
      if (this._displayName != null) {
        byte[] data2 = System.Text.Encoding.UTF8.GetBytes(this._displayName);
        writer.Write((byte)data2.Length);
        writer.Write(data2);
      }
      else {
        writer.Write((byte)0);
      }
      if (this._strain != null) {
        byte[] data3 = System.Text.Encoding.UTF8.GetBytes(this._strain);
        writer.Write((byte)data3.Length);
        writer.Write(data3);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_revision);
      writer.Write(_pendingRevision);
      // The two enums are narrowed to one byte each, matching the single ReadByte for each in
      // Unpack.
      writer.Write((byte)_state);
      writer.Write((byte)_updateStatus);
      writer.Write(_lastError);
      // BinaryWriter writes a bool as one byte, 1 or 0, matching ReadBoolean and the single byte
      // counted in Size.
      writer.Write(_hasMissingAssets);
      writer.Write(_sizeOfRemoteAssets);
      writer.Write(_sizeOfSharedRemoteAssets);
      writer.Write(_sizeOfMissingAssets);
      writer.Write(_downloadPercentage);
    }

    public int Size
    {
      get {
        // The fixed part is 3 prefix bytes plus 8 + 8 + 1 + 1 + 8 + 1 + 8 + 8 + 8 + 1 = 52, so 55
        // bytes before any string content. With name "ab", displayName null and strain "" the
        // total is 57.
        int ret = 0;
        ret += 1;
        if (name != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(name);
        ret += 1;
        if (displayName != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(displayName);
        ret += 1;
        if (strain != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(strain);
        // These additions follow Pack's field order one for one. A field added to Pack and Unpack
        // needs its width added here too, or Size will no longer match the bytes written.
        ret += 8;
        ret += 8;
        ret += 1;
        ret += 1;
        ret += 8;
        ret += 1;
        ret += 8;
        ret += 8;
        ret += 8;
        ret += 1;
        return ret;
      }
    }

    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i) 
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    // Object overrides
    public static bool operator ==( RamsProjectStatus a, RamsProjectStatus b ) {
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals( b );
    }
    
    public static bool operator !=( RamsProjectStatus a, RamsProjectStatus b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      return Equals( obj as RamsProjectStatus );
    }
    
    public bool Equals( RamsProjectStatus p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      // Every field must match. The strings compare ordinally, with null and empty treated as
      // different values.
      return   string.Equals(_name, p._name)
        && string.Equals(_displayName, p._displayName)
        && string.Equals(_strain, p._strain)
        && _revision.Equals(p._revision)
        && _pendingRevision.Equals(p._pendingRevision)
        && _state.Equals(p._state)
        && _updateStatus.Equals(p._updateStatus)
        && _lastError.Equals(p._lastError)
        && _hasMissingAssets.Equals(p._hasMissingAssets)
        && _sizeOfRemoteAssets.Equals(p._sizeOfRemoteAssets)
        && _sizeOfSharedRemoteAssets.Equals(p._sizeOfSharedRemoteAssets)
        && _sizeOfMissingAssets.Equals(p._sizeOfMissingAssets)
        && _downloadPercentage.Equals(p._downloadPercentage)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // Hashes the ten fixed-width fields and leaves out the three strings. This stays
        // consistent with Equals, which requires all ten of those fields to match.
        hash = hash * 23 + _revision.GetHashCode();
        hash = hash * 23 + _pendingRevision.GetHashCode();
        hash = hash * 23 + _state.GetHashCode();
        hash = hash * 23 + _updateStatus.GetHashCode();
        hash = hash * 23 + _lastError.GetHashCode();
        hash = hash * 23 + _hasMissingAssets.GetHashCode();
        hash = hash * 23 + _sizeOfRemoteAssets.GetHashCode();
        hash = hash * 23 + _sizeOfSharedRemoteAssets.GetHashCode();
        hash = hash * 23 + _sizeOfMissingAssets.GetHashCode();
        hash = hash * 23 + _downloadPercentage.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Carries a single unsigned 32-bit memory figure, so the packed form is always four bytes.
  /// </summary>
  public class SendAppMemoryUsage {
    public SendAppMemoryUsage() {
    }
    public SendAppMemoryUsage( uint memoryUsageMB ) {
      this.memoryUsageMB = memoryUsageMB;
    }

    public SendAppMemoryUsage(System.IO.Stream stream) {
      Unpack(stream);
    }

    public SendAppMemoryUsage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private uint _memoryUsageMB;

    public uint memoryUsageMB
    {
      get {
        return this._memoryUsageMB;
      }
      set {
        this._memoryUsageMB = value;
      }
    }

    public SendAppMemoryUsage Initialize( uint memoryUsageMB ) {
      this.memoryUsageMB = memoryUsageMB;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
      // ReadUInt32 consumes four bytes in little-endian order and throws EndOfStreamException if
      // fewer remain.
      _memoryUsageMB = reader.ReadUInt32();
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // The uint overload writes exactly four bytes, the count Size reports and Unpack reads back.
      writer.Write(_memoryUsageMB);
    }

    public int Size
    {
      get {
        int ret = 0;
        ret += 4;
        return ret;
      }
    }

    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i) 
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    // Object overrides
    public static bool operator ==( SendAppMemoryUsage a, SendAppMemoryUsage b ) {
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      // Reached only when a is non-null, so any null comparison is settled by Equals returning
      // false.
      return a.Equals( b );
    }
    
    public static bool operator !=( SendAppMemoryUsage a, SendAppMemoryUsage b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      return Equals( obj as SendAppMemoryUsage );
    }
    
    public bool Equals( SendAppMemoryUsage p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      return   _memoryUsageMB.Equals(p._memoryUsageMB)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // A uint hashes to its own bits as an int, so a usage of 300 gives 17 * 23 + 300 = 691.
        hash = hash * 23 + _memoryUsageMB.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.ExternalInterface
