/*
 * Carries one name string and converts it to and from a length-prefixed UTF-8 record: one byte
 * giving the byte count, then that many bytes. The setter caps the encoded name at 255 bytes so
 * the count always fits in the single prefix byte. Unpack writes the field directly and skips the
 * setter, but a one-byte count can never ask for more than 255 bytes. The Stream overloads wrap
 * the stream and forward to the reader and writer overloads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class GetDebugConsoleVarMessage  {

  private string _varName;

  public string varName {
    get { return _varName; }
    // Null and empty skip the check. Any other value is measured in UTF-8 bytes, not characters,
    // so 128 two-byte characters (256 bytes) throw even though the string has only 128 characters.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("varName string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _varName = value; }
  }

  public GetDebugConsoleVarMessage() {
  }

  public GetDebugConsoleVarMessage(
    string varName
  ) {
    this.varName = varName;
  }

  public GetDebugConsoleVarMessage(System.IO.Stream stream) {
    Unpack(stream);
  }

  public GetDebugConsoleVarMessage(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public GetDebugConsoleVarMessage Initialize(
    string varName
  ) {
    this.varName = varName;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads the count byte, then that many bytes, and decodes them as UTF-8; a zero count gives an
  /// empty string, never null.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    int varName_length = (int)reader.ReadByte();
    byte[] varName_bytes = reader.ReadBytes(varName_length);
        _varName = System.Text.Encoding.UTF8.GetString(varName_bytes);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Null writes a lone zero count, the same bytes an empty string produces, so a null name comes
  /// back from Unpack as an empty string.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    if (_varName != null) {
      byte[] varName_bytes = Encoding.UTF8.GetBytes(_varName);
      writer.Write((byte)varName_bytes.Length);
      writer.Write(varName_bytes);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// One prefix byte plus the UTF-8 byte count, matching what Pack writes: "speed" gives 1 + 5 = 6,
  /// and null gives 1.
  /// </summary>
  public int Size {
    get {
      var a = 0;
      a += 1;
      if (varName != null) { a += System.Text.Encoding.UTF8.GetByteCount(varName); }
      return a;
    }
  }

  /// <summary>
  /// True for the same list or two nulls, false for one null or different counts, otherwise element
  /// by element with each element's Equals.
  /// </summary>
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (System.Object.ReferenceEquals(a1, a2))
      return true;
    if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
      return false;
    if (a1.Count != a2.Count)
      return false;
    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
  }



  public static bool operator ==(GetDebugConsoleVarMessage a, GetDebugConsoleVarMessage b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(GetDebugConsoleVarMessage a, GetDebugConsoleVarMessage b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as GetDebugConsoleVarMessage);
  }

  public bool Equals(GetDebugConsoleVarMessage p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    // string.Equals tells null apart from empty, even though Pack writes the two identically.
    return string.Equals(_varName, p._varName);
  }

  /// <summary>
  /// Returns 17 for every instance without reading the name, so any two equal messages trivially
  /// share a hash.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      return hash;
    }
  }
}
}
