/*
 * Holds one byte flag and converts it to and from a one-byte binary record. The Stream overloads
 * of Pack and Unpack wrap the stream in a new BinaryWriter or BinaryReader and forward to the
 * overloads that do the byte work, so both paths give the same layout. Equality and hashing both
 * read only that byte.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class DeviceConnectedAck  {

  private byte _successful;

  public byte successful {
    get { return _successful; }
    set { _successful = value; }
  }

  public DeviceConnectedAck() {
  }

  public DeviceConnectedAck(
    byte successful
  ) {
    this.successful = successful;
  }

  /// <summary>
  /// Reads one byte from the stream's current position, so the stream must already sit at the start
  /// of this record.
  /// </summary>
  public DeviceConnectedAck(System.IO.Stream stream) {
    Unpack(stream);
  }

  public DeviceConnectedAck(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public DeviceConnectedAck Initialize(
    byte successful
  ) {
    this.successful = successful;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _successful = reader.ReadByte();
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_successful);
  }

  /// <summary>
  /// Fixed at 1, the single byte Pack writes, whatever the flag's value.
  /// </summary>
  public int Size {
    get {
      return 1;
    }
  }

  /// <summary>
  /// Two references to the same list, including two nulls, are equal; otherwise a null on either
  /// side, a different Count or any unequal pair gives false. Elements use their own Equals, so a
  /// null element in a1 would throw.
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



  /// <summary>
  /// The null check on the left operand means Equals is only called on a real instance; null ==
  /// null gives true.
  /// </summary>
  public static bool operator ==(DeviceConnectedAck a, DeviceConnectedAck b) {
    if (System.Object.ReferenceEquals(a, null))
      return System.Object.ReferenceEquals(b, null);
    return a.Equals(b);
  }

  public static bool operator !=(DeviceConnectedAck a, DeviceConnectedAck b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as DeviceConnectedAck);
  }

  public bool Equals(DeviceConnectedAck p) {
    if (System.Object.ReferenceEquals(p, null))
      return false;
    return _successful.Equals(p._successful);
  }

  /// <summary>
  /// Unchecked lets the multiply-and-add wrap instead of throwing; a byte's hash is its value, so a
  /// flag of 1 gives 17 * 23 + 1 = 392.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 17;
      hash = hash * 23 + _successful.GetHashCode();
      return hash;
    }
  }
}
}
