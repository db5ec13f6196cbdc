/*
 * Holds an experiment key and a variation key as UTF-8 strings and serialises them as two
 * length-prefixed byte runs, experiment key first. The property setters reject either string over
 * 255 encoded bytes so each length fits its single prefix byte. PlayerExperimentAssignments reads
 * and writes instances back to back on one stream, so Size, Pack and Unpack here must agree byte
 * for byte.
 */
namespace Cyvavio.DriveEngine.NetworkService {
  using System;
  using System.IO;
  using System.Text;
  using System.Collections.Generic;

  public class ABTestData {
    private string _experimentKey;
    private string _variationKey;
    public ABTestData() {
    }
    /// <summary>
    /// Goes through the setters, so an oversize key throws here. Because experimentKey is set
    /// first, a failure on variationKey leaves the instance partly set.
    /// </summary>
    public ABTestData(string experimentKey, string variationKey) {
      this.experimentKey = experimentKey;
      this.variationKey = variationKey;
    }
    public ABTestData(Stream stream) {
      Unpack(stream);
    }
    public ABTestData(BinaryReader reader) {
      Unpack(reader);
    }
    public string experimentKey {
      get { return _experimentKey; }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("experimentKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _experimentKey = value;
      }
    }
    public string variationKey {
      get { return _variationKey; }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("variationKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _variationKey = value;
      }
    }
    public ABTestData Initialize(string experimentKey, string variationKey) {
      this.experimentKey = experimentKey;
      this.variationKey = variationKey;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the experiment key before the variation key, matching Pack. Each empty or null key
    /// takes only its zero prefix byte and unpacks as "".
    /// </summary>
    public void Unpack(BinaryReader reader) {
      {
        int stringSize = reader.ReadByte();
        byte[] stringBytes = reader.ReadBytes(stringSize);
        _experimentKey = Encoding.UTF8.GetString(stringBytes);
      }
      {
        int stringSize = reader.ReadByte();
        byte[] stringBytes = reader.ReadBytes(stringSize);
        _variationKey = Encoding.UTF8.GetString(stringBytes);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      if (_experimentKey != null) {
        byte[] stringBytes = Encoding.UTF8.GetBytes(_experimentKey);
        // The setter bounds the encoded length to 255, so the cast keeps the true length.
        writer.Write((byte)stringBytes.Length);
        writer.Write(stringBytes);
      }
      else {
        writer.Write((byte)0);
      }
      if (_variationKey != null) {
        byte[] stringBytes = Encoding.UTF8.GetBytes(_variationKey);
        writer.Write((byte)stringBytes.Length);
        writer.Write(stringBytes);
      }
      else {
        // Null and empty both reduce to a single zero byte.
        writer.Write((byte)0);
      }
    }
    public int Size {
      get {
        // Example: keys "exp1" and "B" give 1 + 4 + 1 + 1 = 7 bytes.
        int size = 0;
        size += 1;
        if (experimentKey != null) {
          size += Encoding.UTF8.GetByteCount(experimentKey);
        }
        size += 1;
        if (variationKey != null) {
          size += Encoding.UTF8.GetByteCount(variationKey);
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
    public static bool operator == (ABTestData a, ABTestData b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (ABTestData a, ABTestData b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as ABTestData);
    }
    public bool Equals(ABTestData p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      // Comparison is ordinal, and null and "" count as different even though they pack
      // identically.
      return 
          String.Equals(_experimentKey, p._experimentKey)
           && String.Equals(_variationKey, p._variationKey)
          ;
    }
    public override int GetHashCode() {
      // Returns 17 for all instances, which keeps the hash consistent with Equals.
      int hash = 17;
      return hash;
    }
  }
}
