/*
 * Carries a function name and an argument string and serializes them back to back, each as one
 * count byte followed by that many UTF-8 bytes, name first. Each setter caps its own string at 255
 * encoded bytes so each count fits its prefix byte. Unpack fills the fields directly in the same
 * order Pack writes them, so the two must change together. The Stream overloads only wrap the
 * stream and forward to the reader and writer overloads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class RunDebugConsoleFuncMessage  {

  private string _funcName;

  public string funcName {
    get { return _funcName; }
    // Counts UTF-8 bytes, not characters; null and empty always pass, and anything over 255 bytes
    // throws ArgumentException before the field changes.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("funcName string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _funcName = value; }
  }
  private string _funcArgs;

  public string funcArgs {
    get { return _funcArgs; }
    // Checked on its own with the same 255-byte cap, so name and arguments together can hold up to
    // 510 bytes of text.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("funcArgs string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _funcArgs = value; }
  }

  public RunDebugConsoleFuncMessage() {
  }

  /// <summary>
  /// Goes through the setters, so an over-long name throws before funcArgs is assigned.
  /// </summary>
  public RunDebugConsoleFuncMessage(
    string funcName,
    string funcArgs
  ) {
    this.funcName = funcName;
    this.funcArgs = funcArgs;
  }

  public RunDebugConsoleFuncMessage(System.IO.Stream stream) {
    Unpack(stream);
  }

  public RunDebugConsoleFuncMessage(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  /// <summary>
  /// Returns the same instance so calls can be chained; if funcArgs throws, funcName has already
  /// been replaced.
  /// </summary>
  public RunDebugConsoleFuncMessage Initialize(
    string funcName,
    string funcArgs
  ) {
    this.funcName = funcName;
    this.funcArgs = funcArgs;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads the name's count byte and bytes, then the arguments' count byte directly after them. An
  /// empty count yields "", so neither field is null after Unpack.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    int funcName_length = (int)reader.ReadByte();
    byte[] funcName_bytes = reader.ReadBytes(funcName_length);
        _funcName = System.Text.Encoding.UTF8.GetString(funcName_bytes);
    int funcArgs_length = (int)reader.ReadByte();
    byte[] funcArgs_bytes = reader.ReadBytes(funcArgs_length);
        _funcArgs = System.Text.Encoding.UTF8.GetString(funcArgs_bytes);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Writes the name block, then the arguments block; a null string writes only a zero count, the
  /// same bytes an empty one produces.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    if (_funcName != null) {
      byte[] funcName_bytes = Encoding.UTF8.GetBytes(_funcName);
      writer.Write((byte)funcName_bytes.Length);
      writer.Write(funcName_bytes);
    }
    else {
      writer.Write((byte)0);
    }
    if (_funcArgs != null) {
      byte[] funcArgs_bytes = Encoding.UTF8.GetBytes(_funcArgs);
      writer.Write((byte)funcArgs_bytes.Length);
      writer.Write(funcArgs_bytes);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// Adds a prefix byte and the UTF-8 byte count for each string, matching Pack: name "reset" with
  /// empty arguments gives 1 + 5 + 1 + 0 = 7.
  /// </summary>
  public int Size {
    get {
      var a = 0;
      a += 1;
      if (funcName != null) { a += System.Text.Encoding.UTF8.GetByteCount(funcName); }
      a += 1;
      if (funcArgs != null) { a += System.Text.Encoding.UTF8.GetByteCount(funcArgs); }
      return a;
    }
  }

  /// <summary>
  /// Same list or two nulls give true; one null, different counts or any unequal pair give false.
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



  public static bool operator ==(RunDebugConsoleFuncMessage a, RunDebugConsoleFuncMessage b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(RunDebugConsoleFuncMessage a, RunDebugConsoleFuncMessage b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as RunDebugConsoleFuncMessage);
  }

  public bool Equals(RunDebugConsoleFuncMessage p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    // Both strings must match, and null does not equal "".
    return string.Equals(_funcName, p._funcName) && string.Equals(_funcArgs, p._funcArgs);
  }

  /// <summary>
  /// Every instance hashes to 17, so equal messages always agree and no field is read.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      return hash;
    }
  }
}
}
