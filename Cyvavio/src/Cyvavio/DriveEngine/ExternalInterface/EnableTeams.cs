/*
 * Defines PlayerTeam, a 2-byte pairing of playerId and teamId, and EnableTeams, a message carrying
 * up to 255 such pairings. EnableTeams writes a one-byte count followed by each entry's own Pack
 * output, and on reading uses the count to size the array before decoding that many entries
 * through the PlayerTeam reader constructor. The 255 cap in the teamAssignments setter is what
 * lets the count fit in one byte. Equality walks the arrays entry by entry using PlayerTeam's
 * field-wise Equals.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// One entry of the EnableTeams list; its fixed 2-byte layout is the per-entry size
  /// EnableTeams.Size counts on.
  /// </summary>
  public class PlayerTeam {
  
    public PlayerTeam() {
    }
    
    public PlayerTeam(byte playerId, byte teamId) {
      this.playerId = playerId;
      this.teamId = teamId;
    }
    
    /// <summary>
    /// Reads 2 bytes from the current position; BinaryReader throws EndOfStreamException if fewer
    /// remain.
    /// </summary>
    public PlayerTeam(Stream stream) {
      Unpack(stream);
    }
    
    public PlayerTeam(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private byte _playerId;
    
    public byte playerId {
      get { return _playerId; }
      set {
        _playerId = value;
      }
    }
    
    private byte _teamId;
    
    public byte teamId {
      get { return _teamId; }
      set {
        _teamId = value;
      }
    }
    
    
    public PlayerTeam Initialize(byte playerId, byte teamId) {
      this.playerId = playerId;
      this.teamId = teamId;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Order must match Pack: playerId first, then teamId.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _playerId = reader.ReadByte();
      _teamId = reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_teamId);
    }
    
    /// <summary>
    /// Two one-byte fields; EnableTeams.Size multiplies entries by this same 2, so both must change
    /// together.
    /// </summary>
    public int Size {
      get {
        return 2;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Reference-equal or both-null lists are equal; one null, differing counts or an element
      // failing Equals returns false.
      if (object.ReferenceEquals(a1, a2))
        return true;
      
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      
      if (a1.Count != a2.Count)
        return false;
      
      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Null equals only null; otherwise both bytes are compared.
    /// </summary>
    public static bool operator ==(PlayerTeam a, PlayerTeam b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(PlayerTeam a, PlayerTeam b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as PlayerTeam);
    }
    
    /// <summary>
    /// Used by EnableTeams through ArrayEquals, so entry equality there means matching playerId and
    /// teamId.
    /// </summary>
    public bool Equals(PlayerTeam p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_playerId.Equals(p._playerId)) && 
        (_teamId.Equals(p._teamId));
    }
    
    /// <summary>
    /// For playerId 1 and teamId 2 the hash is (17*23 + 1)*23 + 2 = 392*23 + 2 = 9018.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _playerId.GetHashCode();
      hash = hash*23 + _teamId.GetHashCode();
      return hash;
    }
  }

  public class EnableTeams {
  
    public EnableTeams() {
    }
    
    /// <summary>
    /// Goes through the setter, so an array longer than 255 throws ArgumentException here.
    /// </summary>
    public EnableTeams(PlayerTeam[] teamAssignments) {
      this.teamAssignments = teamAssignments;
    }
    
    public EnableTeams(Stream stream) {
      Unpack(stream);
    }
    
    public EnableTeams(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private PlayerTeam[] _teamAssignments;
    
    public PlayerTeam[] teamAssignments {
      get { return _teamAssignments; }
      set {
        // LongLength keeps the check correct for any array length; null is allowed and packs as an
        // empty list.
        if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("teamAssignments variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _teamAssignments = value;
      }
    }
    
    
    public EnableTeams Initialize(PlayerTeam[] teamAssignments) {
      this.teamAssignments = teamAssignments;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads the count byte (0 to 255), allocates exactly that many slots and decodes each entry
    /// from the next 2 bytes; the field is set directly, skipping the setter, since a byte count
    /// cannot exceed 255.
    /// </summary>
    public void Unpack(BinaryReader reader) {
    int cyvavio_teamAssignments_length = reader.ReadByte();
    _teamAssignments = new PlayerTeam[cyvavio_teamAssignments_length];
    for (int cyvavio_i = 0; cyvavio_i < cyvavio_teamAssignments_length; cyvavio_i++) {
      _teamAssignments[cyvavio_i] = new PlayerTeam(reader);
    }
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      if (_teamAssignments != null) {
        // The byte cast loses nothing because the setter caps the length at 255.
        writer.Write((byte)_teamAssignments.Length);
        for (int cyvavio_i = 0; cyvavio_i < _teamAssignments.Length; cyvavio_i++) {
          // Checked while writing, so the count and all earlier entries are already in the writer
          // when this throws.
          if (_teamAssignments[cyvavio_i] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _teamAssignments[cyvavio_i].Pack(writer);
        }
      }
      else {
        // A null array is written as count 0, so it unpacks as an empty array, not null.
        writer.Write((byte)0);
      }
    }
    
    /// <summary>
    /// One count byte plus 2 bytes per entry; for 3 entries that is 1 + 3*2 = 7, and a null array
    /// counts as 0 entries.
    /// </summary>
    public int Size {
      get {
        int size = 0;
          size += 1;
        if (teamAssignments != null) {
          size += teamAssignments.Length * 2;
        }
        return size;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Called by Equals below, so a null array and an empty array compare unequal, while two
      // arrays with equal entries in the same order compare equal.
      if (object.ReferenceEquals(a1, a2))
        return true;
      
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      
      if (a1.Count != a2.Count)
        return false;
      
      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Null equals only null; otherwise Equals compares the entry arrays.
    /// </summary>
    public static bool operator ==(EnableTeams a, EnableTeams b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(EnableTeams a, EnableTeams b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as EnableTeams);
    }
    
    /// <summary>
    /// Compares entries in order, so two messages holding the same pairs in a different order are
    /// unequal.
    /// </summary>
    public bool Equals(EnableTeams p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        ArrayEquals(_teamAssignments, p._teamAssignments);
    }
    
    /// <summary>
    /// Every instance hashes to 17 whatever its entries, which still gives equal messages equal
    /// hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

}
