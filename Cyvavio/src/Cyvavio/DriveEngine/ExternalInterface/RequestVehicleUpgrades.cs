/*
 * Packs and unpacks a single 32-bit unsigned vehicle type id as four little-endian bytes.
 * Constructing from a Stream or BinaryReader calls Unpack immediately, and the Stream overloads
 * simply wrap the stream in a reader or writer before delegating. Equality, the operators and the
 * hash all reduce to comparing or hashing that one id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class RequestVehicleUpgrades {
  private uint _vehicleTypeId;
  
  /// <summary>
  /// With no argument the id is 0.
  /// </summary>
  public RequestVehicleUpgrades() {_vehicleTypeId = 0;}
  public RequestVehicleUpgrades(uint vehicleTypeId) {
    this.vehicleTypeId = vehicleTypeId;
  }
  
  public RequestVehicleUpgrades(Stream stream)  {
    Unpack(stream);
  }
  
  public RequestVehicleUpgrades(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public uint  vehicleTypeId {
    get { return _vehicleTypeId; }
    set { _vehicleTypeId = value; }
  }
  
  
  
  public RequestVehicleUpgrades Initialize(uint vehicleTypeId) {
    this.vehicleTypeId = vehicleTypeId;
    return this;
  }
  
  public void Unpack(Stream stream) {
    // A new reader is created on each call and never disposed, so the underlying stream stays open
    // and its position moves forward by four bytes.
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }
  
  public void Unpack(BinaryReader reader) {
    _vehicleTypeId = reader.ReadUInt32();
    
  }
  
  public void Pack (Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }
  
  public void Pack(BinaryWriter writer) {
    writer.Write(_vehicleTypeId);
  }
  
  public int Size {
    get {
      int size = 0;
      // The packed form is always four bytes, one uint and nothing else.
      size += 4;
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
  
  /// <summary>
  /// Two null references compare equal, and a null on only one side compares unequal, because
  /// Equals rejects a null argument.
  /// </summary>
  public static bool operator ==(RequestVehicleUpgrades a, RequestVehicleUpgrades b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(RequestVehicleUpgrades a, RequestVehicleUpgrades b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as RequestVehicleUpgrades);
  }
  
  public bool Equals(RequestVehicleUpgrades p) {
    if (object.ReferenceEquals(p, null)) return false;
    return (
      this._vehicleTypeId.Equals(p._vehicleTypeId)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // For id 3 the hash is 17*23 + 3 = 394.
    a = a * 23 + this._vehicleTypeId.GetHashCode();
    return a;
  }
}
}
