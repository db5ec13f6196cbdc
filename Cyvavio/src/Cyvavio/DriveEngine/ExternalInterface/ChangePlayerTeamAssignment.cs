/*
 * Carries two one-byte values, gamePlayerId and teamId, and encodes them as exactly 2 bytes in
 * that order. Instances are filled by the constructors or Initialize, or decoded by Unpack, which
 * the Stream and BinaryReader constructors call; Pack writes the bytes back. Equality and hashing
 * depend on both bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class ChangePlayerTeamAssignment {
  
    public ChangePlayerTeamAssignment() {
    }
    
    public ChangePlayerTeamAssignment(byte gamePlayerId, byte teamId) {
      this.gamePlayerId = gamePlayerId;
      this.teamId = teamId;
    }
    
    /// <summary>
    /// Reads both bytes from the stream's current position; a stream with fewer than 2 bytes left
    /// makes BinaryReader throw EndOfStreamException.
    /// </summary>
    public ChangePlayerTeamAssignment(Stream stream) {
      Unpack(stream);
    }
    
    public ChangePlayerTeamAssignment(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private byte _gamePlayerId;
    
    public byte gamePlayerId {
      get { return _gamePlayerId; }
      set {
        _gamePlayerId = value;
      }
    }
    
    private byte _teamId;
    
    public byte teamId {
      get { return _teamId; }
      set {
        _teamId = value;
      }
    }
    
    
    /// <summary>
    /// Returns this so a reused instance can be refilled and packed in one expression.
    /// </summary>
    public ChangePlayerTeamAssignment Initialize(byte gamePlayerId, byte teamId) {
      this.gamePlayerId = gamePlayerId;
      this.teamId = teamId;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Must read in the same order Pack writes: gamePlayerId first, then teamId.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _gamePlayerId = reader.ReadByte();
      _teamId = reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_gamePlayerId);
      writer.Write(_teamId);
    }
    
    /// <summary>
    /// One byte per field, so 1 + 1 = 2.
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
      // Reference-equal lists (both null too) are equal; one null, differing counts or any element
      // failing Equals makes them unequal.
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
    /// Null equals only null; otherwise Equals compares the two bytes.
    /// </summary>
    public static bool operator ==(ChangePlayerTeamAssignment a, ChangePlayerTeamAssignment b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(ChangePlayerTeamAssignment a, ChangePlayerTeamAssignment b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as ChangePlayerTeamAssignment);
    }
    
    /// <summary>
    /// Both bytes must match; a null argument is never equal.
    /// </summary>
    public bool Equals(ChangePlayerTeamAssignment p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_gamePlayerId.Equals(p._gamePlayerId)) && 
        (_teamId.Equals(p._teamId));
    }
    
    /// <summary>
    /// Byte hashes are their own values, so gamePlayerId 2 and teamId 3 give (17*23 + 2)*23 + 3 =
    /// 393*23 + 3 = 9042.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _gamePlayerId.GetHashCode();
      hash = hash*23 + _teamId.GetHashCode();
      return hash;
    }
  }

}
