/*
 * Wraps a single gamePlayerId byte as a 1-byte message that can be packed to a stream, unpacked
 * from one, compared by value and hashed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class DisconnectVehicleForPlayer {
  
    public DisconnectVehicleForPlayer() {
    }
    
    /// <summary>
    /// Assigns through the property, which accepts every byte value.
    /// </summary>
    public DisconnectVehicleForPlayer(byte gamePlayerId) {
      this.gamePlayerId = gamePlayerId;
    }
    
    /// <summary>
    /// Reads one byte from the stream; an empty remaining stream makes BinaryReader throw
    /// EndOfStreamException.
    /// </summary>
    public DisconnectVehicleForPlayer(Stream stream) {
      Unpack(stream);
    }
    
    public DisconnectVehicleForPlayer(BinaryReader reader) {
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
    /// Returns this so an existing instance can be refilled and packed in one chain.
    /// </summary>
    public DisconnectVehicleForPlayer Initialize(byte gamePlayerId) {
      this.gamePlayerId = gamePlayerId;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// The whole payload is this one byte, matching Pack.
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
    /// A single byte field, so the size is fixed at 1.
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
      // Same reference or both null is equal; one null, unequal counts or any element failing
      // Equals is unequal.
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
    /// Null equals only null; otherwise the byte comparison in Equals decides.
    /// </summary>
    public static bool operator ==(DisconnectVehicleForPlayer a, DisconnectVehicleForPlayer b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(DisconnectVehicleForPlayer a, DisconnectVehicleForPlayer b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as DisconnectVehicleForPlayer);
    }
    
    /// <summary>
    /// Equal exactly when the gamePlayerId bytes match.
    /// </summary>
    public bool Equals(DisconnectVehicleForPlayer p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_gamePlayerId.Equals(p._gamePlayerId));
    }
    
    /// <summary>
    /// Byte hashes equal their value, so gamePlayerId 4 hashes to 17*23 + 4 = 395.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _gamePlayerId.GetHashCode();
      return hash;
    }
  }

}
