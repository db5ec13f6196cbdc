/*
 * Wraps a single gamePlayerId byte as a 1-byte message that can be packed to a stream, unpacked
 * from one, compared by value and hashed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class MovePlayerToNextTeam {
  
    public MovePlayerToNextTeam() {
    }
    
    /// <summary>
    /// Assigns through the property, which takes any byte value.
    /// </summary>
    public MovePlayerToNextTeam(byte gamePlayerId) {
      this.gamePlayerId = gamePlayerId;
    }
    
    /// <summary>
    /// Reads one byte at the stream's position; BinaryReader throws EndOfStreamException if the
    /// stream is exhausted.
    /// </summary>
    public MovePlayerToNextTeam(Stream stream) {
      Unpack(stream);
    }
    
    public MovePlayerToNextTeam(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private byte _gamePlayerId;
    
    public byte gamePlayerId {
      get { return _gamePlayerId; }
      set {
        _gamePlayerId = value;
      }
    }
    
    
    /// <summary>
    /// Overwrites gamePlayerId and returns this for chaining.
    /// </summary>
    public MovePlayerToNextTeam Initialize(byte gamePlayerId) {
      this.gamePlayerId = gamePlayerId;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The full payload is this one byte, matching what Pack writes.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _gamePlayerId = reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_gamePlayerId);
    }
    
    /// <summary>
    /// One byte field, so the size stays fixed at 1.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Reference-equal or both-null lists are equal; a lone null, differing counts or an element
      // failing Equals is unequal.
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
    /// Null equals only null; otherwise Equals compares gamePlayerId.
    /// </summary>
    public static bool operator ==(MovePlayerToNextTeam a, MovePlayerToNextTeam b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(MovePlayerToNextTeam a, MovePlayerToNextTeam b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as MovePlayerToNextTeam);
    }
    
    /// <summary>
    /// Equal exactly when the gamePlayerId bytes match.
    /// </summary>
    public bool Equals(MovePlayerToNextTeam p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_gamePlayerId.Equals(p._gamePlayerId));
    }
    
    /// <summary>
    /// Byte hashes are their value, so gamePlayerId 7 yields 17*23 + 7 = 398.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _gamePlayerId.GetHashCode();
      return hash;
    }
  }

}
