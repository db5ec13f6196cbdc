/*
 * Holds four byte values and converts them to and from a fixed 4-byte binary form. Unpack reads
 * the bytes through a BinaryReader in field order, and Pack writes them in that same order, so a
 * packed instance unpacks to an equal one. Equals, GetHashCode and the == and != operators all
 * compare the four fields by value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// All fields have public setters. Changing one after the instance has been stored as a hash key
  /// changes its hash.
  /// </summary>
  public class RaceScoreUpdated
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private byte _lap;
    private byte _teamId;
    private byte _teamScore;
    
    //////////// Constructors ////////////
    
    public RaceScoreUpdated() {}
    
    public RaceScoreUpdated(
      byte playerId,
      byte lap,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.lap = lap;
      this.teamId = teamId;
      this.teamScore = teamScore;
    }
    
    /// <summary>
    /// Consumes exactly four bytes from the stream's current position.
    /// </summary>
    public RaceScoreUpdated(Stream stream) { Unpack(stream); }
    public RaceScoreUpdated(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // lap Property
    public byte lap
    {
      get { return _lap; }
      set { _lap = value; }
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
    
    public RaceScoreUpdated Initialize(
      byte playerId,
      byte lap,
      byte teamId,
      byte teamScore)
    {
      this.playerId = playerId;
      this.lap = lap;
      this.teamId = teamId;
      this.teamScore = teamScore;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // Leaves the reader undisposed, so the stream stays open for later reads.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The field order here is the wire layout and must match Pack. If fewer than four bytes
    /// remain, ReadByte throws EndOfStreamException, and the fields already read stay overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _lap = reader.ReadByte();
      _teamId = reader.ReadByte();
      _teamScore = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes playerId, lap, teamId and teamScore as one byte each, four bytes in all.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_lap);
      writer.Write(_teamId);
      writer.Write(_teamScore);
    }
    
    /// <summary>
    /// A constant that must match the four single-byte writes in Pack.
    /// </summary>
    public int Size
    {
      get
      {
        return 4;
      }
    }
    
    /// <summary>
    /// Identical or both-null lists are equal. Otherwise both must be non-null with equal counts
    /// and pairwise-equal elements, compared by the first list's element Equals.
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
    /// Checking a for null first avoids calling Equals on a null reference. Two nulls compare
    /// equal.
    /// </summary>
    public static bool operator ==(RaceScoreUpdated a, RaceScoreUpdated b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(RaceScoreUpdated a, RaceScoreUpdated b) {
      return !(a == b);
    }

    /// <summary>
    /// Any argument that is not a RaceScoreUpdated becomes null through as and returns false.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as RaceScoreUpdated);
    }

    public bool Equals(RaceScoreUpdated p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId) &&
      (_lap == p._lap) &&
      (_teamId == p._teamId) &&
      (_teamScore == p._teamScore);
    }

    /// <summary>
    /// Each byte hashes to itself. So playerId 1, lap 2, teamId 3 and teamScore 4 give 392, 9018,
    /// 207417 and then 4770595.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _lap.GetHashCode();
          result = result * 23 + _teamId.GetHashCode();
          result = result * 23 + _teamScore.GetHashCode();
        }
        return result;
    }
  }
}
