/*
 * Carries a single byte, playerId, and converts it to and from a 1-byte binary form. Unpack reads
 * that byte through a BinaryReader and Pack writes it back, so a round trip yields an equal
 * instance. Equality and hashing compare that byte alone, and == and != delegate to Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class PromptUserStartGameTriggered
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    
    //////////// Constructors ////////////
    
    public PromptUserStartGameTriggered() {}
    
    public PromptUserStartGameTriggered(
      byte playerId)
    {
      this.playerId = playerId;
    }
    
    /// <summary>
    /// Consumes one byte from the stream's current position.
    /// </summary>
    public PromptUserStartGameTriggered(Stream stream) { Unpack(stream); }
    public PromptUserStartGameTriggered(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    //////////// Methods ////////////
    
    public PromptUserStartGameTriggered Initialize(
      byte playerId)
    {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the caller's stream stays open for whatever follows.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// If the stream has no byte left, this throws EndOfStreamException and playerId keeps its
    /// previous value.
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
    /// Must stay equal to the number of bytes Pack writes.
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
    /// Two nulls are equal and a single null is unequal. Non-null pairs are compared by playerId
    /// through Equals.
    /// </summary>
    public static bool operator ==(PromptUserStartGameTriggered a, PromptUserStartGameTriggered b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(PromptUserStartGameTriggered a, PromptUserStartGameTriggered b) {
      return !(a == b);
    }

    /// <summary>
    /// A null argument, or one of another type, becomes null through the as cast and yields false.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as PromptUserStartGameTriggered);
    }

    public bool Equals(PromptUserStartGameTriggered p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId);
    }

    /// <summary>
    /// playerId 5 hashes to 17*23+5 = 396. Every value from 0 to 255 maps to a distinct hash in the
    /// range 391 to 646.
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
