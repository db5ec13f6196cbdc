/*
 * Wraps one UTF-8 user id string in a binary record made of a one-byte length followed by the
 * encoded bytes, with ordinal equality. The setter limits the id to 255 encoded bytes to fit that
 * prefix, and Size returns exactly the byte count Pack writes.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
  using System;
  using System.IO;
  using System.Text;
  using System.Collections.Generic;

  public class ProfileNewerThanApplication {
    private string _userId;
    public ProfileNewerThanApplication() {
    }
    public ProfileNewerThanApplication(string userId) {
      this.userId = userId;
    }
    public ProfileNewerThanApplication(Stream stream) {
      Unpack(stream);
    }
    public ProfileNewerThanApplication(BinaryReader reader) {
      Unpack(reader);
    }
    public string userId {
      get { return _userId; }
      set {
        // The limit is counted in UTF-8 bytes: an id of 200 two-byte characters is 400 bytes and
        // throws. Null and empty are accepted.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _userId = value;
      }
    }
    /// <summary>
    /// Returns this for chaining; the length check still runs through the setter.
    /// </summary>
    public ProfileNewerThanApplication Initialize(string userId) {
      this.userId = userId;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      {
        // Reads the length byte, then that many bytes. An id that was null when packed arrives as
        // an empty string.
        int stringSize = reader.ReadByte();
        byte[] stringBytes = reader.ReadBytes(stringSize);
        _userId = Encoding.UTF8.GetString(stringBytes);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      if (_userId != null) {
        byte[] stringBytes = Encoding.UTF8.GetBytes(_userId);
        // The cast keeps the true length because every path that sets _userId holds it to at most
        // 255 bytes.
        writer.Write((byte)stringBytes.Length);
        writer.Write(stringBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }
    public int Size {
      get {
        int size = 0;
        // One byte for the prefix plus the encoded length, so "abc" gives 4 and null gives 1.
        size += 1;
        if (userId != null) {
          size += Encoding.UTF8.GetByteCount(userId);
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
    public static bool operator == (ProfileNewerThanApplication a, ProfileNewerThanApplication b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (ProfileNewerThanApplication a, ProfileNewerThanApplication b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as ProfileNewerThanApplication);
    }
    public bool Equals(ProfileNewerThanApplication p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      return 
          String.Equals(_userId, p._userId)
          ;
    }
    public override int GetHashCode() {
      // Returns a constant 17 for every instance, so equal instances still share it.
      int hash = 17;
      return hash;
    }
  }
}
