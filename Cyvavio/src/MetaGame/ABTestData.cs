/*
 * Holds a pair of UTF-8 keys and converts it to and from a compact binary form. Each key is
 * written as one length byte followed by its UTF-8 bytes, experiment key first. The property
 * setters enforce the 255-byte limit that a one-byte prefix can carry, while Unpack fills the
 * fields directly from the reader. Size returns the exact byte count Pack will write, and equality
 * compares both keys by ordinal string value.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MetaGame{

  public class ABTestData {
    private string _experimentKey;
    private string _variationKey;

    public ABTestData() {
    }

    public ABTestData(
      string experimentKey,
      string variationKey)
    {
      this.experimentKey = experimentKey;
      this.variationKey = variationKey;
    }

    public ABTestData(Stream stream)
    {
      Unpack(stream);
    }

    public ABTestData(BinaryReader reader)
    {
      Unpack(reader);
    }

    public string experimentKey {
      get { return _experimentKey; }
      set {
        // Null and empty values skip the check; both are later packed as a zero length byte. The
        // limit is in UTF-8 bytes, not characters, so 100 characters of 3 bytes each (300 bytes)
        // are rejected.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("experimentKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._experimentKey = value;
      }
    }
    public string variationKey {
      get { return _variationKey; }
      set {
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("variationKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._variationKey = value;
      }
    }

    /// <summary>
    /// Goes through the setters, so unlike Unpack it applies the length checks, and returns this so
    /// a reused instance can be filled and passed on in one expression.
    /// </summary>
    public ABTestData Initialize(
      string experimentKey,
      string variationKey)
    {
      this.experimentKey = experimentKey;
      this.variationKey = variationKey;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // ReadByte throws at end of stream, while ReadBytes can return fewer bytes than asked. The
      // fields are assigned directly, so the result is never null: a zero length becomes an empty
      // string.
      int experimentKeyLength = reader.ReadByte();
      var experimentKeyBytes = reader.ReadBytes(experimentKeyLength);
      _experimentKey = System.Text.Encoding.UTF8.GetString(experimentKeyBytes);
      int variationKeyLength = reader.ReadByte();
      var variationKeyBytes = reader.ReadBytes(variationKeyLength);
      _variationKey = System.Text.Encoding.UTF8.GetString(variationKeyBytes);
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // A null key writes only the zero length byte, so after a round trip through Unpack it comes
      // back as an empty string rather than null.
      if (_experimentKey != null) {
        var experimentKeyBytes = System.Text.Encoding.UTF8.GetBytes(_experimentKey);
        writer.Write((byte)experimentKeyBytes.Length);
        writer.Write(experimentKeyBytes);
      }
      else {
        writer.Write((byte)0);
      }
      if (_variationKey != null) {
        var variationKeyBytes = System.Text.Encoding.UTF8.GetBytes(_variationKey);
        writer.Write((byte)variationKeyBytes.Length);
        writer.Write(variationKeyBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    public int Size {
      get {
        {
          // Mirrors Pack byte for byte: for keys "exp" and "B" it gives 1 + 3 + 1 + 1 = 6, and a
          // null key still costs its one length byte.
          int size = 0;
          // experimentKey
          size += sizeof(byte);
          if (experimentKey != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(experimentKey);
          }
          // variationKey
          size += sizeof(byte);
          if (variationKey != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(variationKey);
          }
          return size;
        }
      }
    }

    /// <summary>
    /// The same list, or two nulls, counts as equal; otherwise the counts must match and each pair
    /// is compared in order with the element's Equals.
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

    public static bool operator ==(ABTestData a, ABTestData b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ABTestData a, ABTestData b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ABTestData);
    }

    public bool Equals(ABTestData p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // A null key, for example on an object built with the parameterless constructor, is equal
      // only to another null key.
      return
        (String.Equals(_experimentKey, p._experimentKey)) &&
        (String.Equals(_variationKey, p._variationKey));
    }

    public override int GetHashCode() {
      unchecked {
        // Every instance hashes to 17, which stays consistent with Equals since equal objects
        // always share a hash.
        int hash = 17;
        return hash;
      }
    }
  } // end class ABTestData

} // end namespace MetaGame
