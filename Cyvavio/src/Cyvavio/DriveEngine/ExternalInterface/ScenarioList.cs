/*
 * Carries a list of scenario file names and converts it to and from a binary form: a count byte,
 * then for each name a length byte and its UTF-8 bytes. The filenames setter limits the array to
 * 255 entries. Pack itself rejects any single name whose UTF-8 form exceeds 255 bytes, since that
 * length must fit in one byte. Size sums the same pieces Pack writes, and Unpack rebuilds a new
 * array from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class ScenarioList {
    private string[] _filenames;
    public string[] filenames {
      get {
        return _filenames;
      }
      set {
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("filenames variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _filenames = value;
      }
    }
    // Constructors
    public ScenarioList() {}
    public ScenarioList(string[] filenames) {
      this.filenames = filenames;
    }
    public ScenarioList(Stream stream) {
      Unpack(stream);
    }
    public ScenarioList(BinaryReader reader) {
      Unpack(reader);
    }
    public ScenarioList Initialize(string[] filenames) {
      this.filenames = filenames;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      int filenamesLength = reader.ReadByte();
      // The count byte limits the new array to 0 to 255 names, each decoded in order through its
      // own length byte.
      this._filenames = new string[filenamesLength];
      for (int i = 0; i < filenamesLength; i++) {
        int filenamesLength2 = reader.ReadByte();
        byte[] filenamesBytes = reader.ReadBytes(filenamesLength2);
        this._filenames[i] = Encoding.UTF8.GetString(filenamesBytes);
      }
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      if (_filenames != null) {
        writer.Write((byte)_filenames.Length);
        for (int i = 0; i < _filenames.Length; i++) {
          if (_filenames[i] != null) {
            var filenamesBytes = Encoding.UTF8.GetBytes(_filenames[i]);
            // This check runs for each entry after the earlier bytes are written. On failure, the
            // writer already holds the count byte and every preceding entry.
            if (filenamesBytes.Length > 255) {
              throw new InvalidOperationException("filenames entry is too long. Its UTF-8 form must be less than or equal to 255 bytes.");
            }
            writer.Write((byte)filenamesBytes.Length);
            writer.Write(filenamesBytes);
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
      size += 1; // filenames size
      if (this.filenames != null) {
        for (int filenamesIndex = 0; filenamesIndex < this.filenames.Length; filenamesIndex++) {
          // Each entry costs one length byte even when null, plus its UTF-8 bytes: two names of 3
          // and 4 bytes give 1 + 4 + 5 = 10.
          size += 1; // filenames size
          if (this.filenames[filenamesIndex] != null) {
            size += Encoding.UTF8.GetByteCount(this.filenames[filenamesIndex]);
          }
        } // end for (int filenamesIndex = 0;
      } // end if (this.filenames != null) {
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
    public static bool operator == (ScenarioList a, ScenarioList b) {
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator != (ScenarioList a, ScenarioList b) {
      return !(a==b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as ScenarioList);
    }
    /// <summary>
    /// Compares the arrays with ArrayEquals, so two lists whose arrays are both null are equal, and
    /// a null array never equals an empty one.
    /// </summary>
    public bool Equals(ScenarioList p) {
      // If parameter is null return false:
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return ArrayEquals(this._filenames,p._filenames);
    }
    public override int GetHashCode() {
      unchecked { // Overflow is fine
        int hash = 17;
        return hash;
      }
    }
  } // end ScenarioList
} // end namespace Cyvavio.DriveEngine.ExternalInterface
