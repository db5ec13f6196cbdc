/*
 * Wraps one text value and turns it into a byte count followed by that many UTF-8 bytes, then
 * reads the same layout back. The setter rejects text over 255 encoded bytes, which keeps the
 * count inside its one-byte prefix. Stream-based Pack and Unpack build a BinaryWriter or
 * BinaryReader and hand off to the overloads that read or write the bytes. Equality compares the
 * text, and the hash is a constant.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class KeyboardTextUpdated  {

  private string _keyboardText;

  public string keyboardText {
    get { return _keyboardText; }
    // The limit is on encoded bytes: 86 characters that each take three UTF-8 bytes come to 258
    // bytes and throw, while 255 ASCII characters pass. Null and empty are always accepted.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("keyboardText string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _keyboardText = value; }
  }

  public KeyboardTextUpdated() {
  }

  public KeyboardTextUpdated(
    string keyboardText
  ) {
    this.keyboardText = keyboardText;
  }

  public KeyboardTextUpdated(System.IO.Stream stream) {
    Unpack(stream);
  }

  public KeyboardTextUpdated(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public KeyboardTextUpdated Initialize(
    string keyboardText
  ) {
    this.keyboardText = keyboardText;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// The count byte is read first and decides how many bytes follow. Decoding an empty byte array
  /// gives "", so the field is never null after Unpack.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    int keyboardText_length = (int)reader.ReadByte();
    byte[] keyboardText_bytes = reader.ReadBytes(keyboardText_length);
        _keyboardText = System.Text.Encoding.UTF8.GetString(keyboardText_bytes);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// A null text and an empty text both produce the single byte 0, so null does not survive a round
  /// trip; it returns as "".
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    if (_keyboardText != null) {
      byte[] keyboardText_bytes = Encoding.UTF8.GetBytes(_keyboardText);
      writer.Write((byte)keyboardText_bytes.Length);
      writer.Write(keyboardText_bytes);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// Mirrors Pack byte for byte: "hello" takes 1 + 5 = 6 bytes, and an empty or null text takes
  /// just the prefix byte, 1.
  /// </summary>
  public int Size {
    get {
      var a = 0;
      a += 1;
      if (keyboardText != null) { a += System.Text.Encoding.UTF8.GetByteCount(keyboardText); }
      return a;
    }
  }

  /// <summary>
  /// Same-reference lists, including two nulls, are equal; one null, a count mismatch or any pair
  /// whose Equals is false makes them unequal.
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



  public static bool operator ==(KeyboardTextUpdated a, KeyboardTextUpdated b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(KeyboardTextUpdated a, KeyboardTextUpdated b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as KeyboardTextUpdated);
  }

  /// <summary>
  /// Null and "" count as different text here.
  /// </summary>
  public bool Equals(KeyboardTextUpdated p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    return string.Equals(_keyboardText, p._keyboardText);
  }

  /// <summary>
  /// A fixed 17 for every instance, so it never disagrees with Equals however the text differs.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      return hash;
    }
  }
}
}
