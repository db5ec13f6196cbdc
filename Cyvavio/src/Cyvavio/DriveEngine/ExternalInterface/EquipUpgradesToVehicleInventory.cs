/*
 * Serializes a message made of a one-byte vehicle type id and up to 255 Upgrade entries to and
 * from a binary stream. Unpack reads the id, then a one-byte count, then that many Upgrade
 * records, each parsed by Upgrade's own reader constructor. Pack writes the same layout and hands
 * each entry to Upgrade.Pack. The setter's length limit keeps the count within its byte, and Size
 * predicts the packed length. Equality compares the id and then each entry in order, while the
 * hash uses only the id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class EquipUpgradesToVehicleInventory {
  private byte _vehicleTypeId;
  private Upgrade[] _upgrades;
  
  public EquipUpgradesToVehicleInventory() {}
  public EquipUpgradesToVehicleInventory(byte vehicleTypeId, Upgrade[] upgrades) {
    this.vehicleTypeId = vehicleTypeId;
    this.upgrades = upgrades;
  }
  
  public EquipUpgradesToVehicleInventory(Stream stream)  {
    Unpack(stream);
  }
  
  public EquipUpgradesToVehicleInventory(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public byte  vehicleTypeId {
    get { return _vehicleTypeId; }
    set { _vehicleTypeId = value; }
  }
  
  public Upgrade[]  upgrades {
    get { return _upgrades; }
    // An array's length cannot change after assignment, so this single check keeps the (byte) cast
    // in Pack lossless; null passes the check.
    set { if (value != null && value.LongLength > 255) throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 255.", "value");
      _upgrades = value; }
  }
  
  
  
  public EquipUpgradesToVehicleInventory Initialize(byte vehicleTypeId, Upgrade[] upgrades) {
    this.vehicleTypeId = vehicleTypeId;
    this.upgrades = upgrades;
    return this;
  }
  
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }
  
  public void Unpack(BinaryReader reader) {
    _vehicleTypeId = reader.ReadByte();
    // A one-byte prefix caps the read at 255 entries: bytes 02 03 followed by three Upgrade
    // records give id 2 and a three-element array. Assigning the field directly skips the setter,
    // which is harmless because the prefix already bounds the length.
    Int32 upgradesLength = (Int32)reader.ReadByte();
    _upgrades = new Upgrade[upgradesLength];
    for (int upgradesIndex = 0; upgradesIndex < upgradesLength; upgradesIndex++) {
      _upgrades[upgradesIndex] = new Upgrade(reader);
    }
    
  }
  
  public void Pack (Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }
  
  public void Pack(BinaryWriter writer) {
    writer.Write(_vehicleTypeId);
    if (_upgrades != null) {
      writer.Write((byte)_upgrades.Length);
      for (int upgradesIndex = 0; upgradesIndex < _upgrades.Length; upgradesIndex++) {
        if (_upgrades[upgradesIndex] == null) throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        _upgrades[upgradesIndex].Pack(writer);
      }
    }
    else {
      // A null array packs as count zero, so unpacking that output yields an empty, non-null
      // array.
      writer.Write((byte)0);
    }
  }
  
  public int Size {
    get {
      int size = 0;
      size += 1;
      // upgrades variable-length array
      size += 1;
      if (upgrades != null) {
        // Each entry is counted as 8 bytes, so id plus three upgrades gives 1 + 1 + 3*8 = 26.
        size += upgrades.Length * 8;
      }
      return size;
    }
  }
  
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (object.ReferenceEquals(a1, a2)) return true;
    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;
    if (a1.Count != a2.Count) return false;
    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) return false;
    }
    return true;
  }
  
  public static bool operator ==(EquipUpgradesToVehicleInventory a, EquipUpgradesToVehicleInventory b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(EquipUpgradesToVehicleInventory a, EquipUpgradesToVehicleInventory b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as EquipUpgradesToVehicleInventory);
  }
  
  public bool Equals(EquipUpgradesToVehicleInventory p) {
    if (object.ReferenceEquals(p, null)) return false;
    // A null array and an empty array compare unequal here, even though Pack writes both as a zero
    // count.
    return (
      this._vehicleTypeId.Equals(p._vehicleTypeId) && 
      ArrayEquals(this._upgrades, p._upgrades)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // byte hashes to its own value, so id 2 gives 17*23 + 2 = 393; equal messages share an id and
    // therefore share a hash.
    a = a * 23 + this._vehicleTypeId.GetHashCode();
    return a;
  }
}
}
