/*
 * Carries a variable name and a proposed value as two strings and serializes them in that order,
 * each as a count byte and its UTF-8 bytes. The setters bound each string at 255 encoded bytes so
 * its count fits one byte. Pack and Unpack walk the two fields in the same order; the Stream
 * versions build a writer or reader and delegate. Equality compares both strings, while the hash
 * is a constant.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetDebugConsoleVarMessage  {

  private string _varName;

  public string varName {
    get { return _varName; }
    // The limit applies to UTF-8 bytes: 85 characters of three bytes each (255 bytes) pass, and 86
    // (258 bytes) throw. Null and empty skip the check.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("varName string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _varName = value; }
  }
  private string _tryValue;

  public string tryValue {
    get { return _tryValue; }
    // Bounded separately from varName, so each string can use the full 255 bytes.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("tryValue string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _tryValue = value; }
  }

  public SetDebugConsoleVarMessage() {
  }

  /// <summary>
  /// Assigns through the setters, so an over-long varName throws before tryValue is touched.
  /// </summary>
  public SetDebugConsoleVarMessage(
    string varName,
    string tryValue
  ) {
    this.varName = varName;
    this.tryValue = tryValue;
  }

  public SetDebugConsoleVarMessage(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SetDebugConsoleVarMessage(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  /// <summary>
  /// Returns this for chaining; a throw from the tryValue setter leaves the new varName in place
  /// alongside the old tryValue.
  /// </summary>
  public SetDebugConsoleVarMessage Initialize(
    string varName,
    string tryValue
  ) {
    this.varName = varName;
    this.tryValue = tryValue;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// The second count byte sits right after the name's bytes, so a wrong name count shifts where
  /// tryValue is read from.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    int varName_length = (int)reader.ReadByte();
    byte[] varName_bytes = reader.ReadBytes(varName_length);
        _varName = System.Text.Encoding.UTF8.GetString(varName_bytes);
    int tryValue_length = (int)reader.ReadByte();
    byte[] tryValue_bytes = reader.ReadBytes(tryValue_length);
        _tryValue = System.Text.Encoding.UTF8.GetString(tryValue_bytes);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Null fields write just a zero count, matching an empty string, so both come back from Unpack
  /// as "".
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
    if (_tryValue != null) {
      byte[] tryValue_bytes = Encoding.UTF8.GetBytes(_tryValue);
      writer.Write((byte)tryValue_bytes.Length);
      writer.Write(tryValue_bytes);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// One count byte plus the encoded length for each string: varName "gain" and tryValue "0.5" give
  /// 1 + 4 + 1 + 3 = 9.
  /// </summary>
  public int Size {
    get {
      var a = 0;
      a += 1;
      if (varName != null) { a += System.Text.Encoding.UTF8.GetByteCount(varName); }
      a += 1;
      if (tryValue != null) { a += System.Text.Encoding.UTF8.GetByteCount(tryValue); }
      return a;
    }
  }

  /// <summary>
  /// Reference-equal lists, including two nulls, are equal; a single null or a count mismatch is
  /// not; otherwise elements are compared in order.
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



  public static bool operator ==(SetDebugConsoleVarMessage a, SetDebugConsoleVarMessage b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(SetDebugConsoleVarMessage a, SetDebugConsoleVarMessage b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SetDebugConsoleVarMessage);
  }

  public bool Equals(SetDebugConsoleVarMessage p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    // Null and "" are different here even though both pack to a zero count.
    return string.Equals(_varName, p._varName) && string.Equals(_tryValue, p._tryValue);
  }

  /// <summary>
  /// A constant 17 that ignores both strings, which always stays consistent with Equals.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      return hash;
    }
  }
}
}
