/*
 * Holds five byte values and converts them to and from a fixed 5-byte binary form. Unpack reads
 * the bytes in field order through a BinaryReader, and Pack writes them back in the same order, so
 * packing an instance and unpacking the result gives an equal instance. Equality and hashing
 * compare all five fields by value. The == and != operators go through Equals, so two separate
 * instances with the same bytes compare equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// Every field has a public setter, so the class is mutable. An instance used as a dictionary or
  /// set key must not change after it is inserted, or its hash will no longer match its bucket.
  /// </summary>
  public class BattleScoreUpdated
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private byte _killerId;
    private byte _score;
    private byte _teamId;
    private byte _teamScore;
    
    //////////// Constructors ////////////
    
    public BattleScoreUpdated() {}
    
    /// <summary>
    /// Assigns through the properties, so the result equals an instance created empty and filled by
    /// Initialize with the same five bytes.
    /// </summary>
    public BattleScoreUpdated(
      byte playerId,
      byte killerId,
      byte score,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.killerId = killerId;
      this.score = score;
      this.teamId = teamId;
      this.teamScore = teamScore;
    }
    
    /// <summary>
    /// Consumes exactly Size bytes (5) from the stream's current position and leaves the position
    /// just after them.
    /// </summary>
    public BattleScoreUpdated(Stream stream) { Unpack(stream); }
    public BattleScoreUpdated(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // killerId Property
    public byte killerId
    {
      get { return _killerId; }
      set { _killerId = value; }
    }
    
    
    // score Property
    public byte score
    {
      get { return _score; }
      set { _score = value; }
    }
    
    
    // teamId Property
    public byte teamId
    {
      get { return _teamId; }
      set { _teamId = value; }
    }
    
    
    // teamScore Property
    public byte teamScore
    {
      get { return _teamScore; }
      set { _teamScore = value; }
    }
    
    
    //////////// Methods ////////////
    
    public BattleScoreUpdated Initialize(
      byte playerId,
      byte killerId,
      byte score,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.killerId = killerId;
      this.score = score;
      this.teamId = teamId;
      this.teamScore = teamScore;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the caller's stream stays open and can hold further records
      // after this one.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The read order must match Pack's write order; swapping two lines would put one field's byte
    /// into another without any error. If fewer than five bytes remain, ReadByte throws
    /// EndOfStreamException, and any fields read before that keep their new values.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _killerId = reader.ReadByte();
      _score = reader.ReadByte();
      _teamId = reader.ReadByte();
      _teamScore = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes one byte per field, five in all, in the same order Unpack reads them: playerId,
    /// killerId, score, teamId, teamScore.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_killerId);
      writer.Write(_score);
      writer.Write(_teamId);
      writer.Write(_teamScore);
    }
    
    /// <summary>
    /// A constant byte count that must match what Pack writes and Unpack reads. It has to be
    /// updated with them whenever a field is added or a field's type changes.
    /// </summary>
    public int Size
    {
      get
      {
        return 5;
      }
    }
    
    /// <summary>
    /// Returns true for the same list or for two nulls, and false when only one is null or the
    /// counts differ. Otherwise it compares elements pairwise using the first list's element
    /// Equals.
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
    /// A null left side equals only a null right side. Otherwise Equals decides, and it returns
    /// false when the right side is null.
    /// </summary>
    public static bool operator ==(BattleScoreUpdated a, BattleScoreUpdated b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(BattleScoreUpdated a, BattleScoreUpdated b) {
      return !(a == b);
    }

    /// <summary>
    /// Any argument that is not a BattleScoreUpdated becomes null through the as cast and so
    /// compares unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as BattleScoreUpdated);
    }

    public bool Equals(BattleScoreUpdated p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId) &&
      (_killerId == p._killerId) &&
      (_score == p._score) &&
      (_teamId == p._teamId) &&
      (_teamScore == p._teamScore);
    }

    /// <summary>
    /// A byte hashes to its own value. So playerId 1, killerId 2, score 3, teamId 4 and teamScore 5
    /// give 392, 9018, 207417, 4770595 and finally 109723690. The unchecked block lets larger
    /// intermediate products wrap around instead of throwing in a checked build.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _killerId.GetHashCode();
          result = result * 23 + _score.GetHashCode();
          result = result * 23 + _teamId.GetHashCode();
          result = result * 23 + _teamScore.GetHashCode();
        }
        return result;
    }
  }
}
