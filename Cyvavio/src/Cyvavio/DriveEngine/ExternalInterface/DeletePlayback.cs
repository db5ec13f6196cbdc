/*
 * Holds one folder name for a delete-playback message and converts it to and from a binary form: a
 * single length byte followed by the name's UTF-8 bytes. The folder setter caps the encoded length
 * at 255 so that length fits in the byte. Size predicts how many bytes Pack writes, and Unpack
 * reads the same layout back. Equality compares only the folder string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class DeletePlayback {
    private string _folder;
    public string folder {
      get {
        return _folder;
      }
      set {
        // Counts UTF-8 bytes, not characters: 100 characters that take three bytes each encode to
        // 300 bytes and are rejected. Null and empty values skip the check.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("folder string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _folder = value;
      }
    }
    // Constructors
    public DeletePlayback() {}
    public DeletePlayback(string folder) {
      this.folder = folder;
    }
    /// <summary>
    /// The stream and reader constructors go through Unpack, which sets the field directly instead
    /// of going through the setter. A one-byte length cannot exceed 255 anyway.
    /// </summary>
    public DeletePlayback(Stream stream) {
      Unpack(stream);
    }
    public DeletePlayback(BinaryReader reader) {
      Unpack(reader);
    }
    public DeletePlayback Initialize(string folder) {
      this.folder = folder;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      int folderLength = reader.ReadByte();
      byte[] folderBytes = reader.ReadBytes(folderLength);
      this._folder = Encoding.UTF8.GetString(folderBytes);
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// A null folder is written as length 0, which Unpack reads back as an empty string rather than
    /// null.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_folder != null) {
        var folderBytes = Encoding.UTF8.GetBytes(_folder);
        writer.Write((byte)folderBytes.Length);
        writer.Write(folderBytes);
      } else {writer.Write((byte)0);}
    }
    /// <summary>
    /// Matches Pack byte for byte: "drive" gives 1 length byte plus 5 name bytes, so 6.
    /// </summary>
    public int Size { get {
      int size = 0;
      size += 1; // folder size
      if (this.folder != null) {
        size += Encoding.UTF8.GetByteCount(this.folder);
      }
      return size;
    }}
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i<a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    public static bool operator == (DeletePlayback a, DeletePlayback b) {
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator != (DeletePlayback a, DeletePlayback b) {
      return !(a==b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as DeletePlayback);
    }
    public bool Equals(DeletePlayback p) {
      // If parameter is null return false:
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Uses string equality, so two null folders are equal but a null folder never equals an
      // empty one.
      return this._folder == p._folder;
    }
    public override int GetHashCode() {
      unchecked { // Overflow is fine
        int hash = 17;
        return hash;
      }
    }
  } // end DeletePlayback
} // end namespace Cyvavio.DriveEngine.ExternalInterface
