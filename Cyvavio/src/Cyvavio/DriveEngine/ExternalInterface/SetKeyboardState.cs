/*
 * Packs a keyboard display state, an optional initial text and a character limit into one record:
 * the state as a single byte, the text as a count byte plus UTF-8 bytes, then the limit as a
 * 4-byte little-endian int. Unpack reads these three in the same order, so the text's length
 * decides where the limit starts. The setter keeps the text within 255 encoded bytes so its count
 * fits one byte. The Stream overloads wrap the stream and forward.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetKeyboardState  {

  private KeyboardDisplayState _state;

  public KeyboardDisplayState state {
    get { return _state; }
    set { _state = value; }
  }
  private string _initialText;

  public string initialText {
    get { return _initialText; }
    // Measured in UTF-8 bytes; null and empty pass, and over 255 bytes throws.
    set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        throw new System.ArgumentException("initialText string is too long. Must decode to less than or equal to 255 bytes.", "value");
    _initialText = value; }
  }
  private int _characterLimit;

  /// <summary>
  /// Any int, including a negative one, is stored and packed as given.
  /// </summary>
  public int characterLimit {
    get { return _characterLimit; }
    set { _characterLimit = value; }
  }

  public SetKeyboardState() {
  }

  public SetKeyboardState(
    KeyboardDisplayState state,
    string initialText,
    int characterLimit
  ) {
    this.state = state;
    this.initialText = initialText;
    this.characterLimit = characterLimit;
  }

  public SetKeyboardState(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SetKeyboardState(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  /// <summary>
  /// Returns this for chaining; if initialText throws, state is already replaced and characterLimit
  /// is not.
  /// </summary>
  public SetKeyboardState Initialize(
    KeyboardDisplayState state,
    string initialText,
    int characterLimit
  ) {
    this.state = state;
    this.initialText = initialText;
    this.characterLimit = characterLimit;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // A plain cast from one byte, so a byte with no matching KeyboardDisplayState member still
    // becomes a value of that type without an error.
    _state = (KeyboardDisplayState)reader.ReadByte();
    int initialText_length = (int)reader.ReadByte();
    byte[] initialText_bytes = reader.ReadBytes(initialText_length);
        _initialText = System.Text.Encoding.UTF8.GetString(initialText_bytes);
    // Read only after the text bytes, so a text count that doesn't match the text misplaces this
    // read.
    _characterLimit = reader.ReadInt32();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // The state goes out as one byte, matching the single byte Unpack reads.
    writer.Write((byte)_state);
    if (_initialText != null) {
      byte[] initialText_bytes = Encoding.UTF8.GetBytes(_initialText);
      writer.Write((byte)initialText_bytes.Length);
      writer.Write(initialText_bytes);
    }
    else {
      writer.Write((byte)0);
    }
    // Written last, so its offset depends on the text: with "hi" the limit starts at byte 1 + 1 +
    // 2 = 4.
    writer.Write(_characterLimit);
  }

  /// <summary>
  /// State byte, text count byte, text bytes, then 4 for the limit: "hi" gives 1 + 1 + 2 + 4 = 8,
  /// and null text gives 6.
  /// </summary>
  public int Size {
    get {
      var a = 0;
      a += 1;
      a += 1;
      if (initialText != null) { a += System.Text.Encoding.UTF8.GetByteCount(initialText); }
      a += 4;
      return a;
    }
  }

  /// <summary>
  /// Same list or two nulls are equal; one null or differing counts are not; otherwise it compares
  /// element by element with Equals.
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



  public static bool operator ==(SetKeyboardState a, SetKeyboardState b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(SetKeyboardState a, SetKeyboardState b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SetKeyboardState);
  }

  public bool Equals(SetKeyboardState p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    // All three fields must match, and a null text differs from "".
    return _state.Equals(p._state) && string.Equals(_initialText, p._initialText) && _characterLimit.Equals(p._characterLimit);
  }

  /// <summary>
  /// Folds in state and characterLimit but not initialText, so messages that differ only in text
  /// share a hash while Equals still tells them apart.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      hash = hash * 23 + _state.GetHashCode();
      hash = hash * 23 + _characterLimit.GetHashCode();
      return hash;
    }
  }
}
}
