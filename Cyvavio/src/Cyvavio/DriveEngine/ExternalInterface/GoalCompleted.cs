/*
 * Holds one message made of two byte fields and a float, and converts it to and from a fixed
 * binary layout. Values come in through the constructors, Initialize or the properties. Pack
 * writes playerId, finalRank and then displayValue, and Unpack reads them back in that same order,
 * so both methods must stay in step with each other and with Size. Equality and hashing compare
 * all three fields by value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// Goal-completed message with player id, final rank and a float display value.
  /// </summary>
  public class GoalCompleted
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private byte _finalRank;
    private float _displayValue;
    
    //////////// Constructors ////////////
    
    public GoalCompleted() {}
    
    public GoalCompleted(
      byte playerId,
      byte finalRank,
      float displayValue)
    {
      this.playerId = playerId;
      this.finalRank = finalRank;
      this.displayValue = displayValue;
    }
    
    public GoalCompleted(Stream stream) { Unpack(stream); }
    /// <summary>
    /// Reads six bytes from the reader's current position, leaving it just past this message.
    /// </summary>
    public GoalCompleted(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // finalRank Property
    public byte finalRank
    {
      get { return _finalRank; }
      set { _finalRank = value; }
    }
    
    
    // displayValue Property
    public float displayValue
    {
      get { return _displayValue; }
      set { _displayValue = value; }
    }
    
    
    //////////// Methods ////////////
    
    public GoalCompleted Initialize(
      byte playerId,
      byte finalRank,
      float displayValue)
    {
      this.playerId = playerId;
      this.finalRank = finalRank;
      this.displayValue = displayValue;
      // Returning this lets an existing instance be refilled and used in one expression.
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _finalRank = reader.ReadByte();
      // displayValue is read last as a 4-byte float after the two byte fields.
      _displayValue = reader.ReadSingle();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Changing the write order here without changing Unpack would make each side read the other's
    /// bytes as the wrong fields.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_finalRank);
      // The field is a float, so it occupies exactly 4 bytes.
      writer.Write(_displayValue);
    }
    
    public int Size
    {
      get
      {
        // The size is 6 bytes: 1 + 1 + 4.
        return 6;
      }
    }
    
    /// <summary>
    /// Two references to the same list, including two nulls, count as equal. A single null is
    /// unequal, and otherwise the counts and then each pair of elements must match.
    /// </summary>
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

    public static bool operator ==(GoalCompleted a, GoalCompleted b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      // A non-null left side is compared through Equals, which handles a null right side.
      return a.Equals(b);
    }

    public static bool operator !=(GoalCompleted a, GoalCompleted b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      // The as cast yields null for any other type, so such objects are never equal.
      return Equals(obj as GoalCompleted);
    }

    public bool Equals(GoalCompleted p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      // float.Equals treats NaN as equal to NaN, unlike ==, so a message holding NaN still equals
      // itself.
      return (_playerId == p._playerId) &&
      (_finalRank == p._finalRank) &&
      (_displayValue.Equals(p._displayValue));
    }

    public override int GetHashCode() {
        int result = 17;
        unchecked {
          // The three fields are hashed in the same order as they are compared.
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _finalRank.GetHashCode();
          result = result * 23 + _displayValue.GetHashCode();
        }
        // For example, with playerId 1, finalRank 2 and displayValue 0: 17*23+1=392,
        // 392*23+2=9018, and 9018*23+0=207414.
        return result;
    }
  }
}
