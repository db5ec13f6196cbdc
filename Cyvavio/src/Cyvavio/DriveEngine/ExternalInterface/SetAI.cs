/*
 * Holds a SetAI message of commanderId, gamePlayerId and playerType, encoded as a fixed 6-byte
 * record in that order. Values come from the parameter constructor or Initialize, or are decoded
 * by Unpack, which the Stream and BinaryReader constructors call; Pack writes them back in the
 * same sequence. Equality and hashing use all three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class SetAI {
  
    public SetAI() {
    }
    
    /// <summary>
    /// Assigns through the properties, none of which validates its value.
    /// </summary>
    public SetAI(uint commanderId, byte gamePlayerId, GamePlayerType playerType) {
      this.commanderId = commanderId;
      this.gamePlayerId = gamePlayerId;
      this.playerType = playerType;
    }
    
    /// <summary>
    /// Decodes 6 bytes from the current position; if fewer remain BinaryReader throws
    /// EndOfStreamException.
    /// </summary>
    public SetAI(Stream stream) {
      Unpack(stream);
    }
    
    public SetAI(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private uint _commanderId;
    
    public uint commanderId {
      get { return _commanderId; }
      set {
        _commanderId = value;
      }
    }
    
    private byte _gamePlayerId;
    
    public byte gamePlayerId {
      get { return _gamePlayerId; }
      set {
        _gamePlayerId = value;
      }
    }
    
    private GamePlayerType _playerType;
    
    public GamePlayerType playerType {
      get { return _playerType; }
      set {
        _playerType = value;
      }
    }
    
    
    /// <summary>
    /// Refills every field and returns the same instance, so it can be chained into Pack.
    /// </summary>
    public SetAI Initialize(uint commanderId, byte gamePlayerId, GamePlayerType playerType) {
      this.commanderId = commanderId;
      this.gamePlayerId = gamePlayerId;
      this.playerType = playerType;
      return this;
    }
    
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Must mirror Pack: a 4-byte little-endian commanderId, 1 byte gamePlayerId, then 1 byte
    /// player type.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _commanderId = reader.ReadUInt32();
      _gamePlayerId = reader.ReadByte();
      // The cast keeps any byte value, named in GamePlayerType or not.
      _playerType = (GamePlayerType) reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_commanderId);
      writer.Write(_gamePlayerId);
      writer.Write((byte)_playerType);
    }
    
    /// <summary>
    /// 4 bytes for the uint plus one byte each for gamePlayerId and playerType gives 6.
    /// </summary>
    public int Size {
      get {
        return 6;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Same reference or both null is equal; one null, a count mismatch or any element failing
      // Equals gives false.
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
    /// Null equals only null; otherwise all three fields are compared.
    /// </summary>
    public static bool operator ==(SetAI a, SetAI b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(SetAI a, SetAI b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return this.Equals(obj as SetAI);
    }
    
    /// <summary>
    /// Every field must match; a null argument is never equal.
    /// </summary>
    public bool Equals(SetAI p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_commanderId.Equals(p._commanderId)) && 
        (_gamePlayerId.Equals(p._gamePlayerId)) && 
        (_playerType.Equals(p._playerType));
    }
    
    /// <summary>
    /// Folds the fields as ((17*23 + h1)*23 + h2)*23 + h3, wrapping on overflow in the default
    /// unchecked context, so equal fields always hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _commanderId.GetHashCode();
      hash = hash*23 + _gamePlayerId.GetHashCode();
      hash = hash*23 + _playerType.GetHashCode();
      return hash;
    }
  }

}
