/*
 * Carries a list of directory names and converts it to and from a binary form: a count byte, then
 * for each name a length byte followed by its UTF-8 bytes. The directoryNames setter caps the
 * array at 255 entries so the count fits in one byte. Pack and Size walk the array in the same
 * order, so Size equals the number of bytes Pack writes. Unpack reads the layout back into a new
 * array, and two lists are equal when their arrays match element by element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class PlaybackList {
    private string[] _directoryNames;
    public string[] directoryNames {
      get {
        return _directoryNames;
      }
      set {
        // Null is allowed and packs as an empty list. Only the number of entries is limited here.
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("directoryNames variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _directoryNames = value;
      }
    }
    // Constructors
    public PlaybackList() {}
    public PlaybackList(string[] directoryNames) {
      this.directoryNames = directoryNames;
    }
    public PlaybackList(Stream stream) {
      Unpack(stream);
    }
    public PlaybackList(BinaryReader reader) {
      Unpack(reader);
    }
    public PlaybackList Initialize(string[] directoryNames) {
      this.directoryNames = directoryNames;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      int directoryNamesLength = reader.ReadByte();
      // A fresh array replaces any previous one and is sized from the count byte, so it holds 0 to
      // 255 names.
      this._directoryNames = new string[directoryNamesLength];
      for (int i = 0; i < directoryNamesLength; i++) {
        int directoryNamesLength2 = reader.ReadByte();
        byte[] directoryNamesBytes = reader.ReadBytes(directoryNamesLength2);
        this._directoryNames[i] = Encoding.UTF8.GetString(directoryNamesBytes);
      }
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// For example, {"a", "bc"} is written as 2, then 1 and 'a', then 2 followed by 'b' and 'c'. A
    /// null array and an empty array both produce the single byte 0. A null entry produces a zero
    /// length that unpacks as an empty string.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_directoryNames != null) {
        writer.Write((byte)_directoryNames.Length);
        for (int i = 0; i < _directoryNames.Length; i++) {
          if (_directoryNames[i] != null) {
            var directoryNamesBytes = Encoding.UTF8.GetBytes(_directoryNames[i]);
            writer.Write((byte)directoryNamesBytes.Length);
            writer.Write(directoryNamesBytes);
          } else {
            writer.Write((byte)0);
          }
        }
      } else {
        writer.Write((byte)0);
      }
    }
    public int Size { get {
      int size = 0;
      // The count byte is always present, then each entry adds one length byte plus its UTF-8
      // bytes; for {"a", "bc"} that is 1 + 2 + 3 = 6.
      size += 1; // directoryNames size
      if (this.directoryNames != null) {
        for (int directoryNamesIndex = 0; directoryNamesIndex < this.directoryNames.Length; directoryNamesIndex++) {
          size += 1; // directoryNames size
          if (this.directoryNames[directoryNamesIndex] != null) {
            size += Encoding.UTF8.GetByteCount(this.directoryNames[directoryNamesIndex]);
          }
        } // end for (int directoryNamesIndex = 0;
      } // end if (this.directoryNames != null) {
      return size;
    }}
    /// <summary>
    /// Returns true when both arguments are the same reference, including both null. Returns false
    /// if only one is null or the counts differ; otherwise it compares entries in order with
    /// Equals.
    /// </summary>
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
    public static bool operator == (PlaybackList a, PlaybackList b) {
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator != (PlaybackList a, PlaybackList b) {
      return !(a==b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as PlaybackList);
    }
    public bool Equals(PlaybackList p) {
      // If parameter is null return false:
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return ArrayEquals(this._directoryNames,p._directoryNames);
    }
    public override int GetHashCode() {
      unchecked { // Overflow is fine
        int hash = 17;
        return hash;
      }
    }
  } // end PlaybackList
} // end namespace Cyvavio.DriveEngine.ExternalInterface
