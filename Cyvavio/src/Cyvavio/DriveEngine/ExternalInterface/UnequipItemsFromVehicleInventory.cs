/*
 * Serializes a one-byte vehicle type id and up to 255 Item entries behind a one-byte count. Unpack
 * reads the id, then the count, then constructs each Item from the same reader. Pack writes the
 * same sequence through Item.Pack. The items setter keeps the array at or below 255 entries so the
 * count byte is exact. Size estimates the packed length. Equality checks the id and the items,
 * while the hash uses the id only.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class UnequipItemsFromVehicleInventory {
  private byte _vehicleTypeId;
  private Item[] _items;
  
  public UnequipItemsFromVehicleInventory() {}
  public UnequipItemsFromVehicleInventory(byte vehicleTypeId, Item[] items) {
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
  }
  
  public UnequipItemsFromVehicleInventory(Stream stream)  {
    Unpack(stream);
  }
  
  public UnequipItemsFromVehicleInventory(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public byte  vehicleTypeId {
    get { return _vehicleTypeId; }
    set { _vehicleTypeId = value; }
  }
  
  public Item[]  items {
    get { return _items; }
    // An array's length is fixed once it is assigned, so rejecting anything over 255 here keeps
    // the (byte) cast in Pack from wrapping.
    set { if (value != null && value.LongLength > 255) throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 255.", "value");
      _items = value; }
  }
  
  
  
  public UnequipItemsFromVehicleInventory Initialize(byte vehicleTypeId, Item[] items) {
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
    return this;
  }
  
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }
  
  public void Unpack(BinaryReader reader) {
    _vehicleTypeId = reader.ReadByte();
    // A single count byte limits the list to 255 items: bytes 05 01 plus one Item record give id 5
    // and one item.
    Int32 itemsLength = (Int32)reader.ReadByte();
    _items = new Item[itemsLength];
    for (int itemsIndex = 0; itemsIndex < itemsLength; itemsIndex++) {
      _items[itemsIndex] = new Item(reader);
    }
    
  }
  
  public void Pack (Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }
  
  public void Pack(BinaryWriter writer) {
    writer.Write(_vehicleTypeId);
    if (_items != null) {
      writer.Write((byte)_items.Length);
      for (int itemsIndex = 0; itemsIndex < _items.Length; itemsIndex++) {
        // Packing throws at the first null item, leaving the id, the count and any earlier items
        // already written.
        if (_items[itemsIndex] == null) throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        _items[itemsIndex].Pack(writer);
      }
    }
    else {
      // A null array packs as a zero count byte and unpacks to an empty array.
      writer.Write((byte)0);
    }
  }
  
  public int Size {
    get {
      int size = 0;
      size += 1;
      // items variable-length array
      size += 1;
      if (items != null) {
        // Each item is counted as 8 bytes, so one item gives 1 + 1 + 8 = 10.
        size += items.Length * 8;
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
  
  public static bool operator ==(UnequipItemsFromVehicleInventory a, UnequipItemsFromVehicleInventory b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(UnequipItemsFromVehicleInventory a, UnequipItemsFromVehicleInventory b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as UnequipItemsFromVehicleInventory);
  }
  
  public bool Equals(UnequipItemsFromVehicleInventory p) {
    if (object.ReferenceEquals(p, null)) return false;
    // A null array and an empty array are treated as different here, although their packed bytes
    // are identical.
    return (
      this._vehicleTypeId.Equals(p._vehicleTypeId) && 
      ArrayEquals(this._items, p._items)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // For id 5 the hash is 17*23 + 5 = 396, regardless of the items.
    a = a * 23 + this._vehicleTypeId.GetHashCode();
    return a;
  }
}
}
