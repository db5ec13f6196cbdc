/*
 * Holds an AddAI message of three values (commanderId, vehicleConnectionUUID and playerType) and
 * converts it to and from a fixed 13-byte binary record. Values come in through the parameter
 * constructor or Initialize, or from bytes through the Stream and BinaryReader constructors, which
 * both defer to Unpack. Pack writes the same fields back in the same order, so one side's Pack
 * output can be read by the other side's Unpack. Equality and hashing use the three field values,
 * not object identity.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
  public class AddAI {
  
    public AddAI() {
    }
    
    /// <summary>
    /// Assigns through the properties, which do no validation, so any values are kept as given.
    /// </summary>
    public AddAI(uint commanderId, ulong vehicleConnectionUUID, GamePlayerType playerType) {
      this.commanderId = commanderId;
      this.vehicleConnectionUUID = vehicleConnectionUUID;
      this.playerType = playerType;
    }
    
    /// <summary>
    /// Decodes at once from the stream's current position; fewer than Size bytes left makes
    /// BinaryReader throw EndOfStreamException.
    /// </summary>
    public AddAI(Stream stream) {
      Unpack(stream);
    }
    
    public AddAI(BinaryReader reader) {
      Unpack(reader);
    
    }
    
    
    private uint _commanderId;
    
    public uint commanderId {
      get { return _commanderId; }
      set {
        _commanderId = value;
      }
    }
    
    private ulong _vehicleConnectionUUID;
    
    public ulong vehicleConnectionUUID {
      get { return _vehicleConnectionUUID; }
      set {
        _vehicleConnectionUUID = value;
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
    /// Overwrites every field and returns the same instance, so one object can be refilled and
    /// chained straight into Pack.
    /// </summary>
    public AddAI Initialize(uint commanderId, ulong vehicleConnectionUUID, GamePlayerType playerType) {
      this.commanderId = commanderId;
      this.vehicleConnectionUUID = vehicleConnectionUUID;
      this.playerType = playerType;
      return this;
    }
    
    /// <summary>
    /// The new BinaryReader is never disposed here, so the caller's stream is not closed by this
    /// call.
    /// </summary>
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Field order must mirror Pack exactly: 4 bytes commanderId, 8 bytes vehicleConnectionUUID,
    /// then 1 byte player type, read little-endian as BinaryReader does.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _commanderId = reader.ReadUInt32();
      _vehicleConnectionUUID = reader.ReadUInt64();
      // The cast keeps any byte value, whether or not GamePlayerType names it.
      _playerType = (GamePlayerType) reader.ReadByte();
    }
    
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(BinaryWriter writer) {
      writer.Write(_commanderId);
      writer.Write(_vehicleConnectionUUID);
      writer.Write((byte)_playerType);
    }
    
    /// <summary>
    /// Fixed wire length, 4 + 8 + 1 = 13 bytes, that must track any change to the fields Pack
    /// writes.
    /// </summary>
    public int Size {
      get {
        return 13;
      }
    }
    
    //
    // Helpers that are useful if the fields are arrays.
    //
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // The same reference, including both null, counts as equal; after that a null on one side, a
      // count mismatch or any element failing Equals gives false. Elements of a1 must be non-null,
      // since Equals is called on them.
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
    /// Two nulls are equal and null against an instance is not; otherwise the field-wise Equals
    /// decides.
    /// </summary>
    public static bool operator ==(AddAI a, AddAI b) {
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    
    public static bool operator !=(AddAI a, AddAI b) {
      return !(a == b);
    }

    /// <summary>
    /// The as-cast yields null for any other type, so such objects compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return this.Equals(obj as AddAI);
    }
    
    public bool Equals(AddAI p) {
      if (object.ReferenceEquals(p, null))
        return false;
        
      return
        (_commanderId.Equals(p._commanderId)) && 
        (_vehicleConnectionUUID.Equals(p._vehicleConnectionUUID)) && 
        (_playerType.Equals(p._playerType));
    }
    
    /// <summary>
    /// Folds the fields as ((17*23 + h1)*23 + h2)*23 + h3, wrapping on overflow in the default
    /// unchecked context; equal fields always give equal hashes, as Equals requires.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash*23 + _commanderId.GetHashCode();
      hash = hash*23 + _vehicleConnectionUUID.GetHashCode();
      hash = hash*23 + _playerType.GetHashCode();
      return hash;
    }
  }

}
