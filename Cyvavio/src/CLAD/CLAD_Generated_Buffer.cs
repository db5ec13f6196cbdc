/*
 * Defines two byte-array message types and an empty one, and each can read itself from a binary
 * stream and write itself back. Buffer8 puts a one-byte count in front of its bytes and Buffer16 a
 * two-byte count, so Pack and Unpack must use the same layout. Size reports exactly the number of
 * bytes Pack writes. Void has no fields: it reads and writes nothing and has size zero. Equality
 * compares the byte arrays element by element, while the hash code is a constant.
 */
#pragma warning disable 162, 219, 414
using System;
using System.IO;
using System.Collections.Generic;

namespace CLAD {

public class Void
{
  public Void() {
    }
  public Void(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public Void(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public void Unpack(System.IO.Stream stream)
  {
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
  }
  public void Pack(System.IO.Stream stream)
  {
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
  }
  public int Size
  {
    get {
      int ret = 0;
      return ret;
    }
  }

};
public class Buffer8
{
  /// <summary>
  /// Holds the payload; it can be null, and null packs the same way as an empty array.
  /// </summary>
  private byte[] _buffer;
  /// A variable-length array of single-byte fields.
  public byte[] buffer {
    get { return _buffer; }
    // The cap of 255 entries keeps the count within the single byte that Pack writes before the
    // data.
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException("buffer variable-length array is too long. Must be less than or equal to 255.", "value"); }; _buffer = value;  }
  }
  public Buffer8() {
    }
  public Buffer8(byte[] buffer)
  {
    this.buffer = buffer;
  }
  public Buffer8(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public Buffer8(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  /// <summary>
  /// Sets the array through the checked setter and returns this instance, so the call can be
  /// chained after construction.
  /// </summary>
  public Buffer8 Initialize(byte[] buffer)
  {
    this.buffer = buffer;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    // The reader is not disposed, so the stream stays open for later reads or writes.
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // Reads a one-byte count (0 to 255) and then that many bytes. ReadByte throws
    // EndOfStreamException if the stream ends early, and a count of zero gives an empty array, not
    // null.
    int buffer_array_length = reader.ReadByte();
    _buffer = new byte[buffer_array_length];
    for (int i = 0; i < buffer_array_length; i++)
    {
      _buffer[i] = reader.ReadByte();
    }
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    // A null array is written as a zero count, so it reads back as an empty array and no longer
    // compares equal to the null original.
    if(_buffer != null)
    {
      writer.Write((byte)buffer.Length);
      for (int i = 0; i < buffer.Length; i++)
      {
        writer.Write(_buffer[i]);
      }
    }
    else {
      writer.Write((byte)0);    
    }
  }
  public int Size
  {
    get {
      // Matches Pack byte for byte: one count byte plus the array length, so three bytes give 1 +
      // 3 = 4.
      int ret = 0;
      ret+=1;
      if(buffer != null)
      {
        ret += buffer.Length;
      }
      return ret;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    // Returns true for the same reference, or for two lists with equal counts whose elements match
    // pairwise under Equals. A single null list is unequal to anything else, including an empty
    // list.
    if (ReferenceEquals(a1,a2))
    return true;

    if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
    return false;

    if (a1.Count != a2.Count)
    return false;

    for (int i = 0; i < a1.Count; ++i)
    {
      if (!a1[i].Equals(a2[i]))
      return false;
    }

    return true;
  }
  public static bool operator ==(Buffer8 a, Buffer8 b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(Buffer8 a, Buffer8 b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as Buffer8);
  }

  public bool Equals(Buffer8 p)
  {
    if (ReferenceEquals(p,null))
    return false;

    return ArrayEquals(_buffer, p._buffer) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      // The hash ignores the array and is 17 for every instance, so equal instances share a hash
      // even though Equals compares the array by content.
      int result = 17;
      return result;
    }
  }

};
/// <summary>
/// Same shape as Buffer8, but a two-byte count raises the limit to 65535 bytes.
/// </summary>
public class Buffer16
{
  private byte[] _buffer;
  /// A variable-length array of single-byte fields.
  public byte[] buffer {
    get { return _buffer; }
    set { if (value != null && value.LongLength > 65535) { throw new System.ArgumentException("buffer variable-length array is too long. Must be less than or equal to 65535.", "value"); }; _buffer = value;  }
  }
  public Buffer16() {
    }
  public Buffer16(byte[] buffer)
  {
    this.buffer = buffer;
  }
  public Buffer16(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public Buffer16(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public Buffer16 Initialize(byte[] buffer)
  {
    this.buffer = buffer;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // ReadUInt16 reads the count little-endian, matching the ushort that BinaryWriter writes in
    // Pack.
    int buffer_array_length = reader.ReadUInt16();
    _buffer = new byte[buffer_array_length];
    for (int i = 0; i < buffer_array_length; i++)
    {
      _buffer[i] = reader.ReadByte();
    }
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    if(_buffer != null)
    {
      writer.Write((ushort)buffer.Length);
      for (int i = 0; i < buffer.Length; i++)
      {
        writer.Write(_buffer[i]);
      }
    }
    else {
      writer.Write((ushort)0);    
    }
  }
  public int Size
  {
    get {
      int ret = 0;
      // Two count bytes plus the data, so 300 bytes give 2 + 300 = 302.
      ret+=2;
      if(buffer != null)
      {
        ret += buffer.Length;
      }
      return ret;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    if (ReferenceEquals(a1,a2))
    return true;

    if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
    return false;

    if (a1.Count != a2.Count)
    return false;

    for (int i = 0; i < a1.Count; ++i)
    {
      if (!a1[i].Equals(a2[i]))
      return false;
    }

    return true;
  }
  public static bool operator ==(Buffer16 a, Buffer16 b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(Buffer16 a, Buffer16 b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as Buffer16);
  }

  public bool Equals(Buffer16 p)
  {
    if (ReferenceEquals(p,null))
    return false;

    return ArrayEquals(_buffer, p._buffer) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      int result = 17;
      return result;
    }
  }

};
} // end of namespace CLAD
#pragma warning restore 162, 219, 414
