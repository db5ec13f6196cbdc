/*
 * Pairs a player id byte with up to 255 ABTestData entries. They are serialised as the id, a count
 * byte, then each entry's own length-prefixed strings in order. Unpack rebuilds the array by
 * constructing one ABTestData per counted entry from the same reader, so each entry's layout
 * decides where the next one starts. Equality compares the id and then the arrays element by
 * element through ArrayEquals.
 */
namespace Cyvavio.DriveEngine.NetworkService {
  using System;
  using System.IO;
  using System.Collections.Generic;

  public class PlayerExperimentAssignments {
    private byte _playerId;
    private ABTestData[] _assignments;
    public PlayerExperimentAssignments() {
    }
    public PlayerExperimentAssignments(byte playerId, ABTestData[] assignments) {
      this.playerId = playerId;
      this.assignments = assignments;
    }
    public PlayerExperimentAssignments(Stream stream) {
      Unpack(stream);
    }
    public PlayerExperimentAssignments(BinaryReader reader) {
      Unpack(reader);
    }
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    public ABTestData[] assignments {
      get { return _assignments; }
      set {
        // The count is written as one byte, so arrays longer than 255 are rejected. Null is
        // allowed and packs as zero entries.
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("assignments variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _assignments = value;
      }
    }
    public PlayerExperimentAssignments Initialize(byte playerId, ABTestData[] assignments) {
      this.playerId = playerId;
      this.assignments = assignments;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      _playerId = reader.ReadByte();
      {
        // A zero count yields an empty array rather than null, so a packed null array returns as
        // empty and no longer equals the original.
        int vectorCount = reader.ReadByte();
        _assignments = new ABTestData[vectorCount];
        for (int i = 0; i < vectorCount; ++i) {
          // Each entry consumes its own bytes from the shared reader, which leaves the reader
          // positioned at the next entry.
          _assignments[i] = new ABTestData(reader);
        }
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_playerId);
      if (_assignments != null)
      {
        writer.Write((byte)_assignments.Length);
        for (int i = 0; i < _assignments.Length; ++i) {
          // The id, the count and any earlier entries are already written when a null entry
          // throws, so the writer holds a partial record.
          if (_assignments[i] == null)
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          _assignments[i].Pack(writer);
        }
      }
      else
      {
        writer.Write((byte)0);
      }
    }
    public int Size {
      get {
        int size = 0;
        // One byte for the player id and one for the count, then each entry's Size: entries of 5
        // and 3 bytes give 2 + 5 + 3 = 10.
        size += 1;
        size += 1;
        if (assignments != null) {
          for (int i = 0; i < assignments.Length; ++i) {
            // Same non-null rule as Pack.
            if (assignments[i] == null)
              throw new InvalidOperationException("Messages may not have null members.");
            size += assignments[i].Size;
          }
        }
        return size;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator == (PlayerExperimentAssignments a, PlayerExperimentAssignments b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (PlayerExperimentAssignments a, PlayerExperimentAssignments b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as PlayerExperimentAssignments);
    }
    public bool Equals(PlayerExperimentAssignments p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      return 
          _playerId.Equals(p._playerId)
           && PlayerExperimentAssignments.ArrayEquals<ABTestData>(_assignments, p._assignments)
          ;
    }
    public override int GetHashCode() {
      int hash = 17;
      // Only the player id is hashed, so instances that are equal by id and entries share a hash.
      hash = hash * 23 + _playerId.GetHashCode();
      return hash;
    }
  }
}
