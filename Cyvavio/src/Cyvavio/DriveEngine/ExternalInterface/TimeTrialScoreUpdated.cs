/*
 * Holds a mix of byte and float values and converts them to and from a fixed 11-byte binary form.
 * The layout is playerId at offset 0, totalTime at 1–4, numLaps at 5, teamId at 6 and teamScore at
 * 7–10, with no padding. Unpack reads and Pack writes in that order, so a round trip reproduces
 * the same bits. Equality and hashing cover all five fields, and float fields are compared with
 * float.Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class TimeTrialScoreUpdated
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private float _totalTime;
    private byte _numLaps;
    private byte _teamId;
    private float _teamScore;
    
    //////////// Constructors ////////////
    
    public TimeTrialScoreUpdated() {}
    
    public TimeTrialScoreUpdated(
      byte playerId,
      float totalTime,
      byte numLaps,
      byte teamId,
      float teamScore)
    {
      this.playerId = playerId;
      this.totalTime = totalTime;
      this.numLaps = numLaps;
      this.teamId = teamId;
      this.teamScore = teamScore;
    }
    
    /// <summary>
    /// Consumes exactly 11 bytes from the stream's current position.
    /// </summary>
    public TimeTrialScoreUpdated(Stream stream) { Unpack(stream); }
    public TimeTrialScoreUpdated(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // totalTime Property
    public float totalTime
    {
      get { return _totalTime; }
      set { _totalTime = value; }
    }
    
    
    // numLaps Property
    public byte numLaps
    {
      get { return _numLaps; }
      set { _numLaps = value; }
    }
    
    
    // teamId Property
    public byte teamId
    {
      get { return _teamId; }
      set { _teamId = value; }
    }
    
    
    // teamScore Property
    public float teamScore
    {
      get { return _teamScore; }
      set { _teamScore = value; }
    }
    
    
    //////////// Methods ////////////
    
    public TimeTrialScoreUpdated Initialize(
      byte playerId,
      float totalTime,
      byte numLaps,
      byte teamId,
      float teamScore)
    {
      this.playerId = playerId;
      this.totalTime = totalTime;
      this.numLaps = numLaps;
      this.teamId = teamId;
      this.teamScore = teamScore;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the caller's stream stays open and positioned after the
      // record.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// ReadSingle takes four little-endian IEEE 754 bytes, so each float field shifts every later
    /// offset by four. If the stream ends early, EndOfStreamException is thrown, and fields already
    /// read remain overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _totalTime = reader.ReadSingle();
      _numLaps = reader.ReadByte();
      _teamId = reader.ReadByte();
      _teamScore = reader.ReadSingle();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      // The field is a float, so the 4-byte Write overload is used. Writing a double would emit 8
      // bytes and break the layout.
      writer.Write(_totalTime);
      writer.Write(_numLaps);
      writer.Write(_teamId);
      // teamScore is also a float, so this writes four bytes, matching the ReadSingle in Unpack.
      writer.Write(_teamScore);
    }
    
    public int Size
    {
      get
      {
        // 1 (playerId) + 4 (totalTime) + 1 (numLaps) + 1 (teamId) + 4 (teamScore) = 11.
        return 11;
      }
    }
    
    /// <summary>
    /// Identical or both-null lists are equal, and one null or a count mismatch is unequal.
    /// Otherwise the elements are compared pairwise with the first list's element Equals.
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

    /// <summary>
    /// Two nulls are equal and a single null is unequal. Non-null pairs are compared field by field
    /// through Equals.
    /// </summary>
    public static bool operator ==(TimeTrialScoreUpdated a, TimeTrialScoreUpdated b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(TimeTrialScoreUpdated a, TimeTrialScoreUpdated b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as TimeTrialScoreUpdated);
    }

    /// <summary>
    /// For the float fields, float.Equals treats NaN as equal to NaN, unlike ==. An instance
    /// holding NaN therefore still equals itself, and the result stays consistent with GetHashCode.
    /// </summary>
    public bool Equals(TimeTrialScoreUpdated p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId) &&
      (_totalTime.Equals(p._totalTime)) &&
      (_numLaps == p._numLaps) &&
      (_teamId == p._teamId) &&
      (_teamScore.Equals(p._teamScore));
    }

    /// <summary>
    /// The same 17/23 fold as the byte-only types, with each float contributing its own
    /// GetHashCode. The unchecked block lets the products wrap.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _totalTime.GetHashCode();
          result = result * 23 + _numLaps.GetHashCode();
          result = result * 23 + _teamId.GetHashCode();
          result = result * 23 + _teamScore.GetHashCode();
        }
        return result;
    }
  }
}
