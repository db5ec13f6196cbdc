/*
 * Serializes a one-byte vehicle type id and up to 65535 Upgrade entries behind a two-byte
 * little-endian count. Unpack reads the id, then the count, then builds that many Upgrade records
 * from the same reader in order. Pack mirrors that layout through Upgrade.Pack. The setter's limit
 * keeps the ushort count exact. Size estimates the packed length. Equality compares the id and
 * each entry, while the hash covers the id only.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class RemoveUpgradesFromVehicleInventory {
  private byte _vehicleTypeId;
  private Upgrade[] _upgrades;
  
  public RemoveUpgradesFromVehicleInventory() {}
  public RemoveUpgradesFromVehicleInventory(byte vehicleTypeId, Upgrade[] upgrades) {
    this.vehicleTypeId = vehicleTypeId;
    this.upgrades = upgrades;
  }
  
  public RemoveUpgradesFromVehicleInventory(Stream stream)  {
    Unpack(stream);
  }
  
  public RemoveUpgradesFromVehicleInventory(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public byte  vehicleTypeId {
    get { return _vehicleTypeId; }
    set { _vehicleTypeId = value; }
  }
  
  public Upgrade[]  upgrades {
    get { return _upgrades; }
    // An array cannot grow once assigned, so validating at set time is enough to keep Pack's
    // (ushort) cast from wrapping.
    set { if (value != null && value.LongLength > 65535) throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
      _upgrades = value; }
  }
  
  
  
  public RemoveUpgradesFromVehicleInventory Initialize(byte vehicleTypeId, Upgrade[] upgrades) {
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
    // A two-byte prefix allows up to 65535 entries: bytes 04 02 00 plus two Upgrade records give
    // id 4 and two upgrades. The field is assigned directly, and the prefix width already bounds
    // the length.
    Int32 upgradesLength = (Int32)(reader.ReadUInt16());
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
      writer.Write((ushort)_upgrades.Length);
      for (int upgradesIndex = 0; upgradesIndex < _upgrades.Length; upgradesIndex++) {
        // A null entry raises an exception after earlier bytes have already reached the writer, so
        // the stream holds a partial message.
        if (_upgrades[upgradesIndex] == null) throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        _upgrades[upgradesIndex].Pack(writer);
      }
    }
    else {
      // A null array and an empty array both pack as a zero ushort, and both unpack to an empty
      // array.
      writer.Write((ushort)0);
    }
  }
  
  public int Size {
    get {
      int size = 0;
      size += 1;
      // upgrades variable-length array
      size += 2;
      if (upgrades != null) {
        // Each upgrade is counted as 8 bytes, so two upgrades give 1 + 2 + 2*8 = 19.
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
  
  public static bool operator ==(RemoveUpgradesFromVehicleInventory a, RemoveUpgradesFromVehicleInventory b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(RemoveUpgradesFromVehicleInventory a, RemoveUpgradesFromVehicleInventory b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as RemoveUpgradesFromVehicleInventory);
  }
  
  public bool Equals(RemoveUpgradesFromVehicleInventory p) {
    if (object.ReferenceEquals(p, null)) return false;
    // Upgrades are compared pairwise with Equals, and the arrays must match in length; null and
    // empty arrays compare unequal.
    return (
      this._vehicleTypeId.Equals(p._vehicleTypeId) && 
      ArrayEquals(this._upgrades, p._upgrades)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // For id 4 the hash is 17*23 + 4 = 395, and messages that differ only in upgrades collide.
    a = a * 23 + this._vehicleTypeId.GetHashCode();
    return a;
  }
}
}
