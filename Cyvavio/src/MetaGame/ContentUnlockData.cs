/*
 * Holds a list of UTF-8 strings and converts it to and from binary: a two-byte unsigned count,
 * then for each string one length byte and its UTF-8 bytes. The setter caps the list at 65535
 * entries so the count fits its UInt16 prefix. Unpack reads the same layout back in order into a
 * fresh array, Size adds up exactly what Pack writes, and equality compares the lists element by
 * element.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MetaGame{

  public class ContentUnlockData {
    private string[] _featureIdentifier;

    public ContentUnlockData() {
    }

    public ContentUnlockData(
      string[] featureIdentifier)
    {
      this.featureIdentifier = featureIdentifier;
    }

    public ContentUnlockData(Stream stream)
    {
      Unpack(stream);
    }

    public ContentUnlockData(BinaryReader reader)
    {
      Unpack(reader);
    }

    public string[] featureIdentifier {
      get { return _featureIdentifier; }
      set {
        // A null array is allowed and packs as a zero count; 65535 is the largest value the UInt16
        // prefix can hold.
        if (value != null && value.LongLength > 65535) {
          throw new ArgumentException("featureIdentifier variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        this._featureIdentifier = value;
      }
    }

    public ContentUnlockData Initialize(
      string[] featureIdentifier)
    {
      this.featureIdentifier = featureIdentifier;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // Reading never yields a null array: a zero count produces an empty array, so a list packed
      // as null comes back empty and no longer matches a null list under ArrayEquals.
      Int32 arrayLength1 = reader.ReadUInt16();
      _featureIdentifier = new string[arrayLength1];
      for (int i1 = 0; i1 < arrayLength1; i1++) {
        int featureIdentifierLength = reader.ReadByte();
        var featureIdentifierBytes = reader.ReadBytes(featureIdentifierLength);
        _featureIdentifier[i1] = System.Text.Encoding.UTF8.GetString(featureIdentifierBytes);
      }
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      if (_featureIdentifier != null) {
        // array featureIdentifier
        writer.Write((UInt16)_featureIdentifier.Length);
        for (int i1 = 0; i1 < _featureIdentifier.Length; i1++) {
          // A null entry writes only a zero length byte and is read back as an empty string.
          if (_featureIdentifier[i1] != null) {
            var featureIdentifierBytes = System.Text.Encoding.UTF8.GetBytes(_featureIdentifier[i1]);
            writer.Write((byte)featureIdentifierBytes.Length);
            writer.Write(featureIdentifierBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }
      }
      else {
        // NULL array featureIdentifier
        writer.Write((UInt16)0);
      }
    }

    public int Size {
      get {
        {
          // For the list "a", "bc" this is 2 + (1 + 1) + (1 + 2) = 7 bytes; each entry costs its
          // length byte even when null.
          int size = 0;
          // featureIdentifier
          // 2 bytes for array length
          size += sizeof(UInt16);
          if (featureIdentifier != null) {
            for (int i1 = 0; i1 < featureIdentifier.Length; i1++) {
              size += sizeof(byte);
              if (featureIdentifier[i1] != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(featureIdentifier[i1]);
              }
            }
          }
          return size;
        }
      }
    }

    /// <summary>
    /// Used by Equals on the string arrays: the same array or two nulls are equal, a null and an
    /// empty array are not, and entries are compared in order.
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
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }

    public static bool operator ==(ContentUnlockData a, ContentUnlockData b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ContentUnlockData a, ContentUnlockData b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ContentUnlockData);
    }

    public bool Equals(ContentUnlockData p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return
        (ArrayEquals<string>(_featureIdentifier, p._featureIdentifier));
    }

    public override int GetHashCode() {
      unchecked {
        // Every instance hashes to 17, which keeps equal objects at equal hashes whatever the
        // array holds.
        int hash = 17;
        return hash;
      }
    }
  } // end class ContentUnlockData

} // end namespace MetaGame
