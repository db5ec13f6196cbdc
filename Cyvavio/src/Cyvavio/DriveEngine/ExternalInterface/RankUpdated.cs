/*
 * Holds three byte values and converts them to and from a fixed 3-byte binary form. Unpack reads
 * playerId, rank and teamRank through a BinaryReader, and Pack writes them in the same order, so a
 * round trip gives an equal instance. Equality, hashing and the == and != operators compare all
 * three fields by value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class RankUpdated
  {

    //////////// Fields ////////////
    
    private byte _playerId;
    private byte _rank;
    private byte _teamRank;
    
    //////////// Constructors ////////////
    
    public RankUpdated() {}
    
    public RankUpdated(
      byte playerId,
      byte rank,
      byte teamRank)
    {
      this.playerId = playerId;
      this.rank = rank;
      this.teamRank = teamRank;
    }
    
    /// <summary>
    /// Consumes exactly three bytes from the stream's current position.
    /// </summary>
    public RankUpdated(Stream stream) { Unpack(stream); }
    public RankUpdated(BinaryReader reader) { Unpack(reader); }
    
    //////////// Properties ////////////
    
    // playerId Property
    public byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    
    // rank Property
    public byte rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    
    
    // teamRank Property
    public byte teamRank
    {
      get { return _teamRank; }
      set { _teamRank = value; }
    }
    
    
    //////////// Methods ////////////
    
    public RankUpdated Initialize(
      byte playerId,
      byte rank,
      byte teamRank)
    {
      this.playerId = playerId;
      this.rank = rank;
      this.teamRank = teamRank;
      return this;
    }
    
    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the caller's stream remains open and positioned after the
      // three bytes.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// This order is the wire layout shared with Pack. A short stream makes ReadByte throw
    /// EndOfStreamException after any earlier fields have already been overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _rank = reader.ReadByte();
      _teamRank = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes one byte per field, three bytes in all.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_rank);
      writer.Write(_teamRank);
    }
    
    /// <summary>
    /// Must equal the three single-byte writes in Pack and reads in Unpack.
    /// </summary>
    public int Size
    {
      get
      {
        return 3;
      }
    }
    
    /// <summary>
    /// Returns true for the same reference or two nulls, and false for one null or differing
    /// counts. Otherwise elements are compared pairwise with the first list's element Equals.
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
    /// A null left operand equals only a null right operand. Otherwise the comparison goes to
    /// Equals.
    /// </summary>
    public static bool operator ==(RankUpdated a, RankUpdated b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(RankUpdated a, RankUpdated b) {
      return !(a == b);
    }

    /// <summary>
    /// The as cast turns arguments of other types into null, which Equals reports as unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as RankUpdated);
    }

    public bool Equals(RankUpdated p) {
      //Check for null
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      return (_playerId == p._playerId) &&
      (_rank == p._rank) &&
      (_teamRank == p._teamRank);
    }

    /// <summary>
    /// Bytes hash to their own value. So playerId 1, rank 2 and teamRank 3 give 392, 9018 and then
    /// 207417.
    /// </summary>
    public override int GetHashCode() {
        int result = 17;
        unchecked {
          result = result * 23 + _playerId.GetHashCode();
          result = result * 23 + _rank.GetHashCode();
          result = result * 23 + _teamRank.GetHashCode();
        }
        return result;
    }
  }
}
