/*
 * Pairs a one-byte source and a one-byte target with a BsMessageContents payload, and converts the
 * whole envelope to and from a binary stream. Pack writes source, target, then the payload; Unpack
 * reads them back in that same order, so the two must stay aligned. Equality and hashing cover all
 * three parts.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation.Clad {
  public class BsMessage {
    public BsMessage() {
      msg = new BsMessageContents();
    }
    public BsMessage(byte source, byte target, BsMessageContents msg) {
      this.source = source;
      this.target = target;
      this.msg = msg;
    }
    public BsMessage(Stream stream) {
      Unpack(stream);
    }
    public BsMessage(BinaryReader reader) {
      Unpack(reader);
    }
    byte _source;
    public byte source {
      get { return _source; }
      set {
        _source = value;
      }
    }
    byte _target;
    public byte target {
      get { return _target; }
      set {
        _target = value;
      }
    }
    /// <summary>
    /// Kept non-null by the setter and the default constructor, because Pack, Size, Equals and
    /// GetHashCode dereference it without a check.
    /// </summary>
    BsMessageContents _msg;
    public BsMessageContents msg {
      get { return _msg; }
      set {
        if (value == null) { throw new ArgumentNullException("msg cannot be null.", "value"); }
        _msg = value;
      }
    }
    public BsMessage Initialize(byte source, byte target, BsMessageContents msg) {
      this.source = source;
      this.target = target;
      this.msg = msg;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Assigns the backing fields directly, so the payload is whatever BsMessageContents reads from
    /// the same reader right after the two address bytes.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _source = reader.ReadByte();
      _target = reader.ReadByte();
      _msg = new BsMessageContents(reader);
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_source);
      writer.Write(_target);
      _msg.Pack(writer);
    }
    /// <summary>
    /// Two bytes for source and target plus the payload's own size; a payload of 5 bytes gives 7.
    /// </summary>
    public int Size {
      get {
        var size = 0;
        size += 1;
        size += 1;
        size += msg.Size;
        return size;
      }
    }
    /// <summary>
    /// Lists are equal when they are the same reference; one null or a count mismatch makes them
    /// unequal; otherwise each pair is compared with the first list's element's Equals.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1,a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }
    public static bool operator ==(BsMessage a, BsMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(BsMessage a, BsMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as BsMessage); }
    public bool Equals(BsMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return (_source.Equals(p._source)) && (_target.Equals(p._target)) && (_msg.Equals(p._msg));
    }

    public override int GetHashCode()
    {
      // Seed 17, multiplier 23: with source 1 and target 2 the running value is 17*23+1=392, then
      // 392*23+2=9018, before the payload's hash is folded in.
      int result = 17;
      result = result * 23 + _source.GetHashCode();
      result = result * 23 + _target.GetHashCode();
      result = result * 23 + _msg.GetHashCode();
      return result;
    }
  }
}
