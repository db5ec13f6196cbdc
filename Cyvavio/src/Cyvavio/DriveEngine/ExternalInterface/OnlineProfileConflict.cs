/*
 * Holds a pair of UTF-8 strings, a user id and a remote etag, and serialises each as a one-byte
 * length followed by its bytes. The setters cap each string at 255 encoded bytes so the length
 * fits the byte prefix. Unpack writes the fields directly, but a byte prefix can never exceed 255
 * anyway. Size predicts exactly what Pack writes, and equality compares the strings ordinally.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
  using System;
  using System.IO;
  using System.Text;
  using System.Collections.Generic;

  public class OnlineProfileConflict {
    private string _userId;
    private string _remoteEtag;
    public OnlineProfileConflict() {
    }
    public OnlineProfileConflict(string userId, string remoteEtag) {
      this.userId = userId;
      this.remoteEtag = remoteEtag;
    }
    public OnlineProfileConflict(Stream stream) {
      Unpack(stream);
    }
    public OnlineProfileConflict(BinaryReader reader) {
      Unpack(reader);
    }
    public string userId {
      get { return _userId; }
      set {
        // The limit counts encoded bytes, not characters: 100 characters of three bytes each come
        // to 300 bytes and are rejected. Null and empty strings pass.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _userId = value;
      }
    }
    public string remoteEtag {
      get { return _remoteEtag; }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("remoteEtag string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _remoteEtag = value;
      }
    }
    public OnlineProfileConflict Initialize(string userId, string remoteEtag) {
      this.userId = userId;
      this.remoteEtag = remoteEtag;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      {
        // The prefix byte gives 0 to 255 bytes. A zero prefix yields an empty string, never null,
        // so a null userId that is packed and unpacked comes back as "".
        int stringSize = reader.ReadByte();
        byte[] stringBytes = reader.ReadBytes(stringSize);
        _userId = Encoding.UTF8.GetString(stringBytes);
      }
      {
        int stringSize = reader.ReadByte();
        byte[] stringBytes = reader.ReadBytes(stringSize);
        _remoteEtag = Encoding.UTF8.GetString(stringBytes);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      if (_userId != null) {
        byte[] stringBytes = Encoding.UTF8.GetBytes(_userId);
        // The setter keeps the byte count at or below 255, so this cast keeps the true length.
        writer.Write((byte)stringBytes.Length);
        writer.Write(stringBytes);
      }
      else {
        // Null is written as length 0, the same bytes as an empty string.
        writer.Write((byte)0);
      }
      if (_remoteEtag != null) {
        byte[] stringBytes = Encoding.UTF8.GetBytes(_remoteEtag);
        writer.Write((byte)stringBytes.Length);
        writer.Write(stringBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }
    public int Size {
      get {
        // One prefix byte per string plus its encoded length; for userId "ab" and a null
        // remoteEtag, 1 + 2 + 1 + 0 = 4.
        int size = 0;
        size += 1;
        if (userId != null) {
          size += Encoding.UTF8.GetByteCount(userId);
        }
        size += 1;
        if (remoteEtag != null) {
          size += Encoding.UTF8.GetByteCount(remoteEtag);
        }
        return size;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator == (OnlineProfileConflict a, OnlineProfileConflict b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (OnlineProfileConflict a, OnlineProfileConflict b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as OnlineProfileConflict);
    }
    public bool Equals(OnlineProfileConflict p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      // Because null and "" differ here, an instance with null fields does not equal its own
      // unpacked copy.
      return 
          String.Equals(_userId, p._userId)
           && String.Equals(_remoteEtag, p._remoteEtag)
          ;
    }
    public override int GetHashCode() {
      // Every instance returns 17, so equal instances always agree on the hash, and the strings
      // take no part in it.
      int hash = 17;
      return hash;
    }
  }
}
