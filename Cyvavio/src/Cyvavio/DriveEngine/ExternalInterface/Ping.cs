/*
 * Holds a counter, a millisecond timestamp and a response flag, and packs them into a fixed
 * 13-byte little-endian record in that order. Unpack reads the same three fields in the same
 * order, so changing the order in one method without the other misreads every field. The Stream
 * overloads wrap the stream in a new reader or writer and forward to the overloads that do the
 * work. Equality and hashing cover all three fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class Ping  {

  private uint _counter;

  public uint counter {
    get { return _counter; }
    set { _counter = value; }
  }
  private double _timeSent_ms;

  public double timeSent_ms {
    get { return _timeSent_ms; }
    set { _timeSent_ms = value; }
  }
  private bool _isResponse;

  public bool isResponse {
    get { return _isResponse; }
    set { _isResponse = value; }
  }

  public Ping() {
  }

  /// <summary>
  /// Assigns through the properties, which take any value, so every counter, timestamp and flag is
  /// accepted as given.
  /// </summary>
  public Ping(
    uint counter,
    double timeSent_ms,
    bool isResponse
  ) {
    this.counter = counter;
    this.timeSent_ms = timeSent_ms;
    this.isResponse = isResponse;
  }

  public Ping(System.IO.Stream stream) {
    Unpack(stream);
  }

  public Ping(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public Ping Initialize(
    uint counter,
    double timeSent_ms,
    bool isResponse
  ) {
    this.counter = counter;
    this.timeSent_ms = timeSent_ms;
    this.isResponse = isResponse;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// The order must match Pack: a 4-byte uint, an 8-byte double, then one byte read as a bool,
  /// where any nonzero byte reads as true.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    _counter = reader.ReadUInt32();
    _timeSent_ms = reader.ReadDouble();
    _isResponse = reader.ReadBoolean();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// BinaryWriter writes the bool as one byte, 1 for true and 0 for false.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_counter);
    writer.Write(_timeSent_ms);
    writer.Write(_isResponse);
  }

  /// <summary>
  /// 4 bytes for the counter, 8 for the double and 1 for the bool: 4 + 8 + 1 = 13, fixed whatever
  /// the values are.
  /// </summary>
  public int Size {
    get {
      return 13;
    }
  }

  /// <summary>
  /// Returns true for one shared list or two nulls and false for one null or unequal counts;
  /// otherwise it compares position by position with Equals.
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



  public static bool operator ==(Ping a, Ping b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(Ping a, Ping b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as Ping);
  }

  /// <summary>
  /// double.Equals treats NaN as equal to NaN, unlike ==, so two pings with NaN timestamps still
  /// compare equal.
  /// </summary>
  public bool Equals(Ping p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    return _counter.Equals(p._counter) && _timeSent_ms.Equals(p._timeSent_ms) && _isResponse.Equals(p._isResponse);
  }

  /// <summary>
  /// Each field is folded in as hash * 23 + fieldHash, and unchecked lets the running value wrap
  /// rather than throw. A uint hashes to its value, so counter 0 gives 17 * 23 + 0 = 391 after the
  /// first step.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      hash = hash * 23 + _counter.GetHashCode();
      hash = hash * 23 + _timeSent_ms.GetHashCode();
      hash = hash * 23 + _isResponse.GetHashCode();
      return hash;
    }
  }
}
}
