/*
 * Holds five byte values and converts them to and from a fixed 5-byte binary form. Unpack reads
 * them through a BinaryReader in field order, and Pack writes them in that same order, so the two
 * are inverses. Equality and hashing cover all five fields, and == and != route through Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// All fields are publicly settable. An instance must not be changed while it serves as a hash
  /// key, because its hash comes from the fields.
  /// </summary>
  public class TagScoreUpdated
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private byte _score;
    private byte _scorePerSecond;
    private byte _teamId;
    private byte _teamScore;
    
    //////////// Constructors ////////////
    
    public TagScoreUpdated() {}
    
    public TagScoreUpdated(
      byte playerId,
      byte score,
      byte scorePerSecond,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.score = score;
      this.scorePerSecond = scorePerSecond;
      this.teamId = teamId;
      this.teamScore = teamScore;
    }
    
    /// <summary>
    /// Consumes exactly five bytes from the stream's current position.
    /// </summary>
    public TagScoreUpdated(Stream stream) { Unpack(stream); }
    public TagScoreUpdated(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // score Property
    public byte score
    {
      get { return _score; }
      set { _score = value; }
    }
    
    
    // scorePerSecond Property
    public byte scorePerSecond
    {
      get { return _scorePerSecond; }
      set { _scorePerSecond = value; }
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
    
    public TagScoreUpdated Initialize(
      byte playerId,
      byte score,
      byte scorePerSecond,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.score = score;
      this.scorePerSecond = scorePerSecond;
      this.teamId = teamId;
      this.teamScore = teamScore;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is left undisposed, so the caller keeps using the same open stream.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// This order is the layout shared with Pack. If the stream runs out partway, ReadByte throws
    /// EndOfStreamException, and earlier fields keep the bytes already read.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _score = reader.ReadByte();
      _scorePerSecond = reader.ReadByte();
      _teamId = reader.ReadByte();
      _teamScore = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes playerId, score, scorePerSecond, teamId and teamScore as one byte each.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_score);
      writer.Write(_scorePerSecond);
      writer.Write(_teamId);
      writer.Write(_teamScore);
    }
    
    /// <summary>
    /// Must match the five single-byte writes in Pack and reads in Unpack.
    /// </summary>
    public int Size
    {
      get
      {
        return 5;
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
    /// Testing a for null first avoids calling Equals through a null reference. Two nulls compare
    /// equal.
    /// </summary>
    public static bool operator ==(TagScoreUpdated a, TagScoreUpdated b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(TagScoreUpdated a, TagScoreUpdated b) {
      return !(a == b);
    }

    /// <summary>
    /// Arguments of another type become null through as and so compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as TagScoreUpdated);
    }

    public bool Equals(TagScoreUpdated p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId) &&
      (_score == p._score) &&
      (_scorePerSecond == p._scorePerSecond) &&
      (_teamId == p._teamId) &&
      (_teamScore == p._teamScore);
    }

    /// <summary>
    /// Each byte hashes to itself. So playerId 1, score 2, scorePerSecond 3, teamId 4 and teamScore
    /// 5 give 392, 9018, 207417, 4770595 and then 109723690. The unchecked block makes larger
    /// products wrap rather than throw.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _score.GetHashCode();
          result = result * 23 + _scorePerSecond.GetHashCode();
          result = result * 23 + _teamId.GetHashCode();
          result = result * 23 + _teamScore.GetHashCode();
        }
        return result;
    }
  }
}
