/*
 * Carries one byte, playerId, and converts it to and from a 1-byte binary form. Unpack reads it
 * through a BinaryReader, and Pack writes it back, so a round trip yields an equal instance.
 * Equality and hashing depend on that byte alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class Rumble
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    
    //////////// Constructors ////////////
    
    public Rumble() {}
    
    public Rumble(
      byte playerId)
    {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Consumes one byte from the stream's current position.
    /// </summary>
    public Rumble(Stream stream) { Unpack(stream); }
    public Rumble(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    //////////// Methods ////////////
    
    public Rumble Initialize(
      byte playerId)
    {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the stream stays open afterwards.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Throws EndOfStreamException if the stream is exhausted, leaving playerId unchanged.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
    }
    
    /// <summary>
    /// Must stay equal to the single byte Pack writes.
    /// </summary>
    public int Size
    {
      get
      {
        return 1;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (a1 == null || a2 == null) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Two nulls are equal and a single null is unequal. Otherwise the result is Equals on
    /// playerId.
    /// </summary>
    public static bool operator ==(Rumble a, Rumble b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(Rumble a, Rumble b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as Rumble);
    }

    public bool Equals(Rumble p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId);
    }

    /// <summary>
    /// playerId 0 hashes to 17*23 = 391 and playerId 255 to 646. Each of the 256 values gets its
    /// own hash.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
        }
        return result;
    }
  }
}
