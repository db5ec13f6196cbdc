/*
 * Holds a ulong mfgId plus six floats (worldX, worldY, worldRot_rad, hitchX, hitchY,
 * trailerAngle_rad) and converts them to and from a fixed 32-byte binary record. Pack and Unpack
 * walk the fields in the same order with no length prefixes or markers, so a reader must already
 * know that a pose starts at the current stream position. The Stream overloads only wrap the
 * stream in a BinaryReader or BinaryWriter and pass it on. Equality, the == operators and the hash
 * cover all seven fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BaseStation {
public class WorldVehiclePose {
  // *** Fields ***

  private ulong _mfgId;
  private float _worldX;
  private float _worldY;
  private float _worldRot_rad;
  private float _hitchX;
  private float _hitchY;
  private float _trailerAngle_rad;

  // *** Constructors ***

  public WorldVehiclePose() {}
  public WorldVehiclePose(
    ulong mfgId,
    float worldX,
    float worldY,
    float worldRot_rad,
    float hitchX,
    float hitchY,
    float trailerAngle_rad)
  {
    this.mfgId = mfgId;
    this.worldX = worldX;
    this.worldY = worldY;
    this.worldRot_rad = worldRot_rad;
    this.hitchX = hitchX;
    this.hitchY = hitchY;
    this.trailerAngle_rad = trailerAngle_rad;
  }

  public WorldVehiclePose(Stream stream) {
    Unpack(stream);
  }

  public WorldVehiclePose(BinaryReader reader) {
    Unpack(reader);
  }

  // *** Properties ***

  public ulong mfgId {
    get { return _mfgId; }
    set { _mfgId = value; }
  }

  public float worldX {
    get { return _worldX; }
    set { _worldX = value; }
  }

  public float worldY {
    get { return _worldY; }
    set { _worldY = value; }
  }

  public float worldRot_rad {
    get { return _worldRot_rad; }
    set { _worldRot_rad = value; }
  }

  public float hitchX {
    get { return _hitchX; }
    set { _hitchX = value; }
  }

  public float hitchY {
    get { return _hitchY; }
    set { _hitchY = value; }
  }

  public float trailerAngle_rad {
    get { return _trailerAngle_rad; }
    set { _trailerAngle_rad = value; }
  }

  // *** Factory Methods ***

  public WorldVehiclePose Initialize(
    ulong mfgId,
    float worldX,
    float worldY,
    float worldRot_rad,
    float hitchX,
    float hitchY,
    float trailerAngle_rad)
  {
    this.mfgId = mfgId;
    this.worldX = worldX;
    this.worldY = worldY;
    this.worldRot_rad = worldRot_rad;
    this.hitchX = hitchX;
    this.hitchY = hitchY;
    this.trailerAngle_rad = trailerAngle_rad;
    return this;
  }

  // *** Serialization Methods ***

  public void Unpack(Stream stream) {
    // The reader is not disposed here, so the underlying stream is left open for the caller.
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    // The field order must match Pack byte for byte, and BinaryReader reads every value in
    // little-endian order.
    _mfgId = reader.ReadUInt64();
    _worldX = reader.ReadSingle();
    _worldY = reader.ReadSingle();
    _worldRot_rad = reader.ReadSingle();
    _hitchX = reader.ReadSingle();
    _hitchY = reader.ReadSingle();
    _trailerAngle_rad = reader.ReadSingle();
  }

  public void Pack(Stream stream) {
    var writer = new BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Writes exactly the 32 bytes that Size reports and that Unpack expects, in the same order.
  /// </summary>
  public void Pack(BinaryWriter writer) {
    writer.Write(_mfgId);
    writer.Write(_worldX);
    writer.Write(_worldY);
    writer.Write(_worldRot_rad);
    writer.Write(_hitchX);
    writer.Write(_hitchY);
    writer.Write(_trailerAngle_rad);
  }

  public Int32 Size {
    get {
        // Fixed at 8 bytes for mfgId plus 6 floats * 4 bytes = 32. Nothing computes this value, so
        // adding a field or changing a field's type means updating it by hand.
        return 32;
    }
  }

  /// <summary>
  /// Element-wise comparison with a1[i].Equals after checking references, nulls and counts, so for
  /// reference types each element of a1 must be non-null.
  /// </summary>
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) ||
        object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
  }

  /// <summary>
  /// Two nulls are equal, and a null left side equals only a null right side; otherwise the typed
  /// Equals decides.
  /// </summary>
  public static bool operator == (WorldVehiclePose a, WorldVehiclePose b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (WorldVehiclePose a, WorldVehiclePose b) {
    return !(a == b);
  }
  
  /// <summary>
  /// The as cast turns a non-pose argument into null, which the typed Equals reports as unequal.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as WorldVehiclePose);
  }

  public bool Equals(WorldVehiclePose p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // Floats use Equals rather than ==, so a NaN field compares equal to a NaN field.
    return (_mfgId == p._mfgId) &&
           (_worldX.Equals(p._worldX)) &&
           (_worldY.Equals(p._worldY)) &&
           (_worldRot_rad.Equals(p._worldRot_rad)) &&
           (_hitchX.Equals(p._hitchX)) &&
           (_hitchY.Equals(p._hitchY)) &&
           (_trailerAngle_rad.Equals(p._trailerAngle_rad));
  }

  public override int GetHashCode() {
    unchecked {
      // Each step is hash * 23 plus the next field's hash, wrapping on overflow under unchecked;
      // starting from 17, the first step gives 391 plus mfgId's hash.
      int hash = 17;
      hash = hash * 23 + _mfgId.GetHashCode();
      hash = hash * 23 + _worldX.GetHashCode();
      hash = hash * 23 + _worldY.GetHashCode();
      hash = hash * 23 + _worldRot_rad.GetHashCode();
      hash = hash * 23 + _hitchX.GetHashCode();
      hash = hash * 23 + _hitchY.GetHashCode();
      hash = hash * 23 + _trailerAngle_rad.GetHashCode();
      return hash;
    }
  }
}
} // end namespace BaseStation
