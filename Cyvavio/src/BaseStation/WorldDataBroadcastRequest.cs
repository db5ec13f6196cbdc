/*
 * Holds one ushort interval and moves it to and from a stream as exactly two bytes. Equality and
 * hashing use that value alone. An instance can be built empty, from a value, or straight from a
 * reader. Initialize sets the value on an existing instance and returns that instance, so the call
 * can be chained. Pack and Unpack must agree on the two-byte layout that Size reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BaseStation {
/// <summary>
/// Sets the broadcast interval in milliseconds; its two-byte payload also appears inside
/// WorldDataRequest.
/// </summary>
public class WorldDataBroadcastRequest {
  // *** Fields ***

  private ushort _interval_ms;

  // *** Constructors ***

  public WorldDataBroadcastRequest() {}
  public WorldDataBroadcastRequest(ushort interval_ms)
  {
    this.interval_ms = interval_ms;
  }

  public WorldDataBroadcastRequest(Stream stream) {
    Unpack(stream);
  }

  public WorldDataBroadcastRequest(BinaryReader reader) {
    Unpack(reader);
  }

  // *** Properties ***

  public ushort interval_ms {
    get { return _interval_ms; }
    set { _interval_ms = value; }
  }

  // *** Factory Methods ***

  public WorldDataBroadcastRequest Initialize(ushort interval_ms)
  {
    this.interval_ms = interval_ms;
    return this;
  }

  // *** Serialization Methods ***

  public void Unpack(Stream stream) {
    // The reader is neither kept nor disposed, so the caller's stream stays open, two bytes
    // further on. If fewer than two bytes remain, ReadUInt16 throws EndOfStreamException.
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    // Little-endian ushort, so the interval ranges from 0 to 65535 ms.
    _interval_ms = reader.ReadUInt16();
  }

  public void Pack(Stream stream) {
    var writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    // Writes two bytes, low byte first: an interval of 1000 ms (0x03E8) goes out as 0xE8 and then
    // 0x03.
    writer.Write(_interval_ms);
  }

  /// <summary>
  /// Fixed at 2, because Pack always writes one ushort and nothing else.
  /// </summary>
  public Int32 Size {
    get {
        // Interval in milliseconds
        return 2;
    }
  }

  /// <summary>
  /// Returns true for the same list or for two nulls, and false if only one is null or the counts
  /// differ. Otherwise it compares element by element with Equals. For example, [1,2] against
  /// [1,2,3] fails at the count check before any element is looked at.
  /// </summary>
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) ||
        object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
  }

  /// <summary>
  /// Checks the left side for null first, so null == null is true. A null right side reaches
  /// Equals, which returns false.
  /// </summary>
  public static bool operator == (WorldDataBroadcastRequest a, WorldDataBroadcastRequest b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (WorldDataBroadcastRequest a, WorldDataBroadcastRequest b) {
    return !(a == b);
  }
  
  /// <summary>
  /// The as cast turns any other type into null, so comparing with a different class returns false.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as WorldDataBroadcastRequest);
  }

  public bool Equals(WorldDataBroadcastRequest p) {
    if (object.ReferenceEquals(p, null))
      return false;

    return (_interval_ms == p._interval_ms);
  }

  /// <summary>
  /// Starts at 17 and multiplies by 23. ushort.GetHashCode returns the value itself, so 1000 ms
  /// hashes to 17*23 + 1000 = 1391.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _interval_ms.GetHashCode();
      return hash;
    }
  }
}
} // end namespace BaseStation
