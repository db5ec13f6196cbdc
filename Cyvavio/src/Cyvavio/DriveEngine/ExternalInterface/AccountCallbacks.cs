/*
 * Four account-related messages are defined here, all using the same Pack, Unpack, Size and
 * equality pattern as the other message types. Each string is written as a one-byte count of its
 * UTF-8 bytes followed by those bytes. That single-byte count is why every string setter rejects
 * values whose UTF-8 encoding exceeds 255 bytes. A null string packs as length 0 and unpacks as an
 * empty string, so null does not survive a round trip. AccountCreatedCallback and
 * AccountPatchedCallback produce identical byte layouts, so the bytes alone cannot distinguish
 * them.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface {


  /// <summary>
  /// Wire layout: userId string, accountName string, coins as eight little-endian bytes, then
  /// accountStatus string. Example: userId "ab", accountName null, and accountStatus "ok" pack to 1
  /// + 2 + 1 + 0 + 8 + 1 + 2 = 15 bytes.
  /// </summary>
  public class SavedAccount {
    private string _userId;

    private string _accountName;

    private ulong _coins;

    private string _accountStatus;

    public SavedAccount() {
    }

    public SavedAccount(string userId, string accountName, ulong coins, string accountStatus) {
      this.userId = userId;
      this.accountName = accountName;
      this.coins = coins;
      this.accountStatus = accountStatus;
    }

    public SavedAccount(Stream stream) {
      Unpack(stream);
    }

    public SavedAccount(BinaryReader reader) {
      Unpack(reader);
    }

    public string userId {
      get {
        return this._userId;
      }
      set {
        // The limit counts UTF-8 bytes, not characters. Example: 128 characters that each encode
        // to two bytes make 256 bytes and are rejected, even though Length is only 128. Null and
        // empty skip the check.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._userId = value;
      }
    }

    public string accountName {
      get {
        return this._accountName;
      }
      set {
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("accountName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._accountName = value;
      }
    }

    public ulong coins {
      get {
        return this._coins;
      }
      set {
        this._coins = value;
      }
    }

    public string accountStatus {
      get {
        return this._accountStatus;
      }
      set {
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("accountStatus string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._accountStatus = value;
      }
    }

    /// <summary>
    /// Assignments run in parameter order. A too-long accountStatus throws after userId,
    /// accountName and coins have already changed.
    /// </summary>
    public SavedAccount Initialize(string userId, string accountName, ulong coins, string accountStatus) {
      this.userId = userId;
      this.accountName = accountName;
      this.coins = coins;
      this.accountStatus = accountStatus;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // ReadBytes returns fewer bytes than requested, without throwing, when the stream ends. A
      // truncated string therefore decodes short, and the following fixed-size read throws
      // EndOfStreamException.
      byte userIdLength = reader.ReadByte();
      byte[] userIdBytes = reader.ReadBytes(userIdLength);
      // GetString on zero bytes returns an empty string, so an account packed with a null userId
      // comes back with "". Equals against the original then fails, because string.Equals(null,
      // "") is false.
      this._userId = Encoding.UTF8.GetString(userIdBytes);
      byte accountNameLength = reader.ReadByte();
      byte[] accountNameBytes = reader.ReadBytes(accountNameLength);
      this._accountName = Encoding.UTF8.GetString(accountNameBytes);
      // Eight bytes, matching the size += 8 in Size.
      this._coins = reader.ReadUInt64();
      byte accountStatusLength = reader.ReadByte();
      byte[] accountStatusBytes = reader.ReadBytes(accountStatusLength);
      this._accountStatus = Encoding.UTF8.GetString(accountStatusBytes);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (this._userId!=null) {
        byte[] userIdBytes = Encoding.UTF8.GetBytes(this._userId);
        // The cast cannot wrap, because both the setter and Unpack keep the encoded length at or
        // below 255.
        writer.Write((byte)userIdBytes.Length);
        writer.Write(userIdBytes);
      }
      else {
        // A null string writes only a zero length byte, just as an empty string does. This is why
        // both unpack as "".
        writer.Write((byte)0);
      }
      if (this._accountName!=null) {
        byte[] accountNameBytes = Encoding.UTF8.GetBytes(this._accountName);
        writer.Write((byte)accountNameBytes.Length);
        writer.Write(accountNameBytes);
      }
      else {
        writer.Write((byte)0);
      }
      // BinaryWriter writes the ulong as eight little-endian bytes, matching ReadUInt64 in Unpack.
      writer.Write(this._coins);
      if (this._accountStatus!=null) {
        byte[] accountStatusBytes = Encoding.UTF8.GetBytes(this._accountStatus);
        writer.Write((byte)accountStatusBytes.Length);
        writer.Write(accountStatusBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// GetByteCount uses the same UTF-8 encoding as Pack's GetBytes, so each string adds exactly
    /// its payload bytes plus one for its length prefix.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // userId
        size++;
        if (this.userId!=null) {
          size += Encoding.UTF8.GetByteCount(this.userId);
        }
        // accountName
        size++;
        if (this.accountName!=null) {
          size += Encoding.UTF8.GetByteCount(this.accountName);
        }
        // coins
        size += 8;
        // accountStatus
        size++;
        if (this.accountStatus!=null) {
          size += Encoding.UTF8.GetByteCount(this.accountStatus);
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(SavedAccount a, SavedAccount b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(SavedAccount a, SavedAccount b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as SavedAccount);
    }

    public bool Equals(SavedAccount p) {
      if (ReferenceEquals(p, null)) return false;
      // string.Equals compares ordinally and treats two nulls as equal.
      return (string.Equals(this._userId, p._userId)) && (string.Equals(this._accountName, p._accountName)) && (this._coins.Equals(p._coins)) && (string.Equals(this._accountStatus, p._accountStatus));
    }

    /// <summary>
    /// Only coins feeds the hash. Accounts with equal coin counts collide whatever their strings
    /// are, which stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._coins.GetHashCode();
      return hash;
    }

  } // end class SavedAccount

  /// <summary>
  /// Wire layout: the success byte, the available byte, then the name as a length-prefixed UTF-8
  /// string.
  /// </summary>
  public class NameAvailabilityCallback {
    private bool _success;

    private bool _available;

    private string _name;

    public NameAvailabilityCallback() {
    }

    public NameAvailabilityCallback(bool success, bool available, string name) {
      this.success = success;
      this.available = available;
      this.name = name;
    }

    public NameAvailabilityCallback(Stream stream) {
      Unpack(stream);
    }

    public NameAvailabilityCallback(BinaryReader reader) {
      Unpack(reader);
    }

    public bool success {
      get {
        return this._success;
      }
      set {
        this._success = value;
      }
    }

    public bool available {
      get {
        return this._available;
      }
      set {
        this._available = value;
      }
    }

    public string name {
      get {
        return this._name;
      }
      set {
        // The same 255-byte UTF-8 cap as the other strings, because the name's length travels in a
        // single byte.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._name = value;
      }
    }

    public NameAvailabilityCallback Initialize(bool success, bool available, string name) {
      this.success = success;
      this.available = available;
      this.name = name;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // ReadBoolean returns true for any nonzero byte, while Pack writes only 0 or 1. Bytes that
      // are re-packed after unpacking can therefore change.
      this._success = reader.ReadBoolean();
      this._available = reader.ReadBoolean();
      byte nameLength = reader.ReadByte();
      byte[] nameBytes = reader.ReadBytes(nameLength);
      // A zero length byte, whether it came from null or empty on the sending side, decodes to "".
      this._name = Encoding.UTF8.GetString(nameBytes);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write(this._success);
      writer.Write(this._available);
      if (this._name!=null) {
        byte[] nameBytes = Encoding.UTF8.GetBytes(this._name);
        writer.Write((byte)nameBytes.Length);
        writer.Write(nameBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Example: name "abc" gives 1 + 1 + 1 + 3 = 6 bytes, and a null name gives 3.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // success
        size++;
        // available
        size++;
        // name
        size++;
        if (this.name!=null) {
          size += Encoding.UTF8.GetByteCount(this.name);
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(NameAvailabilityCallback a, NameAvailabilityCallback b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(NameAvailabilityCallback a, NameAvailabilityCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as NameAvailabilityCallback);
    }

    public bool Equals(NameAvailabilityCallback p) {
      if (ReferenceEquals(p, null)) return false;
      // The name is compared with string.Equals, so a null name and an empty name are not equal.
      return (this._success.Equals(p._success)) && (this._available.Equals(p._available)) && (string.Equals(this._name, p._name));
    }

    /// <summary>
    /// The name is left out of the hash. Callbacks that differ only by name share a hash code,
    /// consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._success.GetHashCode();
      hash = hash * 23 + this._available.GetHashCode();
      return hash;
    }

  } // end class NameAvailabilityCallback

  /// <summary>
  /// Wire layout: userId as a length-prefixed UTF-8 string, one success byte, then errorCode as a
  /// signed two-byte little-endian value.
  /// </summary>
  public class AccountCreatedCallback {
    private string _userId;

    private bool _success;

    private short _errorCode;

    public AccountCreatedCallback() {
    }

    /// <summary>
    /// Assigning through the property applies the 255-byte userId check, which the Stream and
    /// BinaryReader constructors bypass by way of Unpack.
    /// </summary>
    public AccountCreatedCallback(string userId, bool success, short errorCode) {
      this.userId = userId;
      this.success = success;
      this.errorCode = errorCode;
    }

    public AccountCreatedCallback(Stream stream) {
      Unpack(stream);
    }

    public AccountCreatedCallback(BinaryReader reader) {
      Unpack(reader);
    }

    public string userId {
      get {
        return this._userId;
      }
      set {
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._userId = value;
      }
    }

    public bool success {
      get {
        return this._success;
      }
      set {
        this._success = value;
      }
    }

    public short errorCode {
      get {
        return this._errorCode;
      }
      set {
        this._errorCode = value;
      }
    }

    public AccountCreatedCallback Initialize(string userId, bool success, short errorCode) {
      this.userId = userId;
      this.success = success;
      this.errorCode = errorCode;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      byte userIdLength = reader.ReadByte();
      byte[] userIdBytes = reader.ReadBytes(userIdLength);
      this._userId = Encoding.UTF8.GetString(userIdBytes);
      this._success = reader.ReadBoolean();
      // ReadInt16 is signed. Example: the bytes 0xFF 0xFF read as -1, and 0x01 0x00 read as 1.
      this._errorCode = reader.ReadInt16();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (this._userId!=null) {
        byte[] userIdBytes = Encoding.UTF8.GetBytes(this._userId);
        writer.Write((byte)userIdBytes.Length);
        writer.Write(userIdBytes);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(this._success);
      // The short is written as two little-endian bytes, the reverse of ReadInt16 in Unpack.
      writer.Write(this._errorCode);
    }

    /// <summary>
    /// Example: userId "u1" gives 1 + 2 + 1 + 2 = 6 bytes, and a null userId gives 4.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // userId
        size++;
        if (this.userId!=null) {
          size += Encoding.UTF8.GetByteCount(this.userId);
        }
        // success
        size++;
        // errorCode
        size += 2;
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(AccountCreatedCallback a, AccountCreatedCallback b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(AccountCreatedCallback a, AccountCreatedCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as AccountCreatedCallback);
    }

    public bool Equals(AccountCreatedCallback p) {
      if (ReferenceEquals(p, null)) return false;
      return (string.Equals(this._userId, p._userId)) && (this._success.Equals(p._success)) && (this._errorCode.Equals(p._errorCode));
    }

    /// <summary>
    /// userId is left out of the hash, so callbacks with equal success and errorCode collide
    /// whatever their userId is.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._success.GetHashCode();
      hash = hash * 23 + this._errorCode.GetHashCode();
      return hash;
    }

  } // end class AccountCreatedCallback

  /// <summary>
  /// The byte layout is identical to AccountCreatedCallback: a userId string, a success byte, and a
  /// two-byte errorCode. Bytes packed by either type unpack into the other without error, so the
  /// surrounding channel must determine which type is meant.
  /// </summary>
  public class AccountPatchedCallback {
    private string _userId;

    private bool _success;

    private short _errorCode;

    public AccountPatchedCallback() {
    }

    public AccountPatchedCallback(string userId, bool success, short errorCode) {
      this.userId = userId;
      this.success = success;
      this.errorCode = errorCode;
    }

    public AccountPatchedCallback(Stream stream) {
      Unpack(stream);
    }

    public AccountPatchedCallback(BinaryReader reader) {
      Unpack(reader);
    }

    public string userId {
      get {
        return this._userId;
      }
      set {
        // The same 255-byte UTF-8 cap as AccountCreatedCallback.userId, required by the single
        // length byte.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._userId = value;
      }
    }

    public bool success {
      get {
        return this._success;
      }
      set {
        this._success = value;
      }
    }

    public short errorCode {
      get {
        return this._errorCode;
      }
      set {
        this._errorCode = value;
      }
    }

    /// <summary>
    /// Assignments run in order. An over-long userId throws before success and errorCode are
    /// touched.
    /// </summary>
    public AccountPatchedCallback Initialize(string userId, bool success, short errorCode) {
      this.userId = userId;
      this.success = success;
      this.errorCode = errorCode;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      byte userIdLength = reader.ReadByte();
      // A short read at the end of the stream returns fewer bytes, and the ReadBoolean or
      // ReadInt16 that follows then throws EndOfStreamException.
      byte[] userIdBytes = reader.ReadBytes(userIdLength);
      this._userId = Encoding.UTF8.GetString(userIdBytes);
      this._success = reader.ReadBoolean();
      this._errorCode = reader.ReadInt16();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// The field order must stay userId, success, errorCode to mirror Unpack.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (this._userId!=null) {
        byte[] userIdBytes = Encoding.UTF8.GetBytes(this._userId);
        writer.Write((byte)userIdBytes.Length);
        writer.Write(userIdBytes);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(this._success);
      writer.Write(this._errorCode);
    }

    /// <summary>
    /// This gives the same count as AccountCreatedCallback.Size for the same field values.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // userId
        size++;
        if (this.userId!=null) {
          size += Encoding.UTF8.GetByteCount(this.userId);
        }
        // success
        size++;
        // errorCode
        size += 2;
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(AccountPatchedCallback a, AccountPatchedCallback b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(AccountPatchedCallback a, AccountPatchedCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as AccountPatchedCallback);
    }

    public bool Equals(AccountPatchedCallback p) {
      if (ReferenceEquals(p, null)) return false;
      // userId equality is ordinal, and a null userId differs from an empty one.
      return (string.Equals(this._userId, p._userId)) && (this._success.Equals(p._success)) && (this._errorCode.Equals(p._errorCode));
    }

    /// <summary>
    /// userId is left out of the hash, matching the pattern of AccountCreatedCallback.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._success.GetHashCode();
      hash = hash * 23 + this._errorCode.GetHashCode();
      return hash;
    }

  } // end class AccountPatchedCallback

} // end namespace Cyvavio.DriveEngine.ExternalInterface
