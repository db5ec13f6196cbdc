/*
 * Stores a name string, a ulong id, eight floats, a byte id and a bool, and serialises them with
 * BinaryReader and BinaryWriter in one fixed order. The name is the only variable-length part,
 * written as a single length byte followed by its UTF-8 bytes. That is why the setter caps it at
 * 255 encoded bytes and why Size has to count its encoded length rather than its characters. Pack
 * and Unpack must list the fields in the same order, and Size must add up the same widths, or
 * anything reading the next value from the same stream will be out of step. Equality compares
 * every field, while the hash leaves the name out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace BaseStation {


public class WorldVehicleData {
  // *** Fields ***

  private string _vehicleTypeName;
  private ulong _mfgId;
  private float _length;
  private float _halfWidth;
  private float _offsetFromRear;
  private float _height;
  private float _trailerLength;
  private float _trailerHitchOffsetFromTrailerFront;
  private float _trailerHitchOffsetFromVehicleRear;
  private float _oneOverTrailerHitchToRearAxle_minv;
  private byte _vehicleId;
  private bool _hasTrailer;

  // *** Constructors ***

  public WorldVehicleData() {}
  /// <summary>
  /// Assigns through the properties so the name length check applies here too, whereas Unpack
  /// writes the backing fields directly.
  /// </summary>
  public WorldVehicleData(
    string vehicleTypeName,
    ulong mfgId,
    float length,
    float halfWidth,
    float offsetFromRear,
    float height,
    float trailerLength,
    float trailerHitchOffsetFromTrailerFront,
    float trailerHitchOffsetFromVehicleRear,
    float oneOverTrailerHitchToRearAxle_minv,
    byte vehicleId,
    bool hasTrailer)
  {
    this.vehicleTypeName = vehicleTypeName;
    this.mfgId = mfgId;
    this.length = length;
    this.halfWidth = halfWidth;
    this.offsetFromRear = offsetFromRear;
    this.height = height;
    this.trailerLength = trailerLength;
    this.trailerHitchOffsetFromTrailerFront = trailerHitchOffsetFromTrailerFront;
    this.trailerHitchOffsetFromVehicleRear = trailerHitchOffsetFromVehicleRear;
    this.oneOverTrailerHitchToRearAxle_minv = oneOverTrailerHitchToRearAxle_minv;
    this.vehicleId = vehicleId;
    this.hasTrailer = hasTrailer;
  }

  public WorldVehicleData(Stream stream) {
    Unpack(stream);
  }

  public WorldVehicleData(BinaryReader reader) {
    Unpack(reader);
  }

  // *** Properties ***

  public string vehicleTypeName {
    get { return _vehicleTypeName; }
    set { 
      // The limit counts UTF-8 bytes, not characters, because Pack stores the length in one byte.
      // 255 ASCII characters pass, but 128 two-byte characters encode to 256 bytes and throw. Null
      // and empty names skip the check.
      if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("vehicleTypeName string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _vehicleTypeName = value; 
    }
  }

  public ulong mfgId {
    get { return _mfgId; }
    set { _mfgId = value; }
  }

  public float length {
    get { return _length; }
    set { _length = value; }
  }

  public float halfWidth {
    get { return _halfWidth; }
    set { _halfWidth = value; }
  }

  public float offsetFromRear {
    get { return _offsetFromRear; }
    set { _offsetFromRear = value; }
  }

  public float height {
    get { return _height; }
    set { _height = value; }
  }

  public float trailerLength {
    get { return _trailerLength; }
    set { _trailerLength = value; }
  }

  public float trailerHitchOffsetFromTrailerFront {
    get { return _trailerHitchOffsetFromTrailerFront; }
    set { _trailerHitchOffsetFromTrailerFront = value; }
  }

  public float trailerHitchOffsetFromVehicleRear {
    get { return _trailerHitchOffsetFromVehicleRear; }
    set { _trailerHitchOffsetFromVehicleRear = value; }
  }

  public float oneOverTrailerHitchToRearAxle_minv {
    get { return _oneOverTrailerHitchToRearAxle_minv; }
    set { _oneOverTrailerHitchToRearAxle_minv = value; }
  }

  public byte vehicleId {
    get { return _vehicleId; }
    set { _vehicleId = value; }
  }

  public bool hasTrailer {
    get { return _hasTrailer; }
    set { _hasTrailer = value; }
  }

  // *** Factory Methods ***

  public WorldVehicleData Initialize(
    string vehicleTypeName,
    ulong mfgId,
    float length,
    float halfWidth,
    float offsetFromRear,
    float height,
    float trailerLength,
    float trailerHitchOffsetFromTrailerFront,
    float trailerHitchOffsetFromVehicleRear,
    float oneOverTrailerHitchToRearAxle_minv,
    byte vehicleId,
    bool hasTrailer)
  {
    // Runs the same property checks as the full constructor and returns this, so the call can be
    // chained on a new or reused instance.
    this.vehicleTypeName = vehicleTypeName;
    this.mfgId = mfgId;
    this.length = length;
    this.halfWidth = halfWidth;
    this.offsetFromRear = offsetFromRear;
    this.height = height;
    this.trailerLength = trailerLength;
    this.trailerHitchOffsetFromTrailerFront = trailerHitchOffsetFromTrailerFront;
    this.trailerHitchOffsetFromVehicleRear = trailerHitchOffsetFromVehicleRear;
    this.oneOverTrailerHitchToRearAxle_minv = oneOverTrailerHitchToRearAxle_minv;
    this.vehicleId = vehicleId;
    this.hasTrailer = hasTrailer;
    return this;
  }

  // *** Serialization Methods ***

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    // Reads the length byte and then that many bytes. At end of stream ReadBytes returns a shorter
    // array instead of throwing, and the following ReadUInt64 then throws EndOfStreamException.
    byte __vehicleTypeName_length = reader.ReadByte();
    byte[] __vehicleTypeName_bytes = reader.ReadBytes(__vehicleTypeName_length);
    // A zero length yields an empty string, so a name that was null when packed comes back as ""
    // rather than null.
    _vehicleTypeName = Encoding.UTF8.GetString(__vehicleTypeName_bytes);
    _mfgId = reader.ReadUInt64();
    _length = reader.ReadSingle();
    _halfWidth = reader.ReadSingle();
    _offsetFromRear = reader.ReadSingle();
    _height = reader.ReadSingle();
    _trailerLength = reader.ReadSingle();
    _trailerHitchOffsetFromTrailerFront = reader.ReadSingle();
    _trailerHitchOffsetFromVehicleRear = reader.ReadSingle();
    _oneOverTrailerHitchToRearAxle_minv = reader.ReadSingle();
    _vehicleId = reader.ReadByte();
    // ReadBoolean treats any nonzero byte as true, which covers the 1 or 0 that Write(bool) emits.
    _hasTrailer = reader.ReadBoolean();
  }

  public void Pack(Stream stream) {
    var writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    // A null name is written as a lone zero length byte, which is the same output as an empty
    // name.
    if (_vehicleTypeName != null) {
      byte[] __vehicleTypeName_bytes = Encoding.UTF8.GetBytes(_vehicleTypeName);
      // The length prefix is a single byte, written before the raw UTF-8 bytes so Unpack knows how
      // many bytes to read.
      writer.Write((byte)__vehicleTypeName_bytes.Length);
      writer.Write(__vehicleTypeName_bytes);
    }
    else {
      writer.Write((byte)0);
    }
    // The remaining fields follow in Unpack's order at fixed widths: 8 bytes for the ulong, 4 per
    // float, and 1 each for the byte and the bool.
    writer.Write(_mfgId);
    writer.Write(_length);
    writer.Write(_halfWidth);
    writer.Write(_offsetFromRear);
    writer.Write(_height);
    writer.Write(_trailerLength);
    writer.Write(_trailerHitchOffsetFromTrailerFront);
    writer.Write(_trailerHitchOffsetFromVehicleRear);
    writer.Write(_oneOverTrailerHitchToRearAxle_minv);
    writer.Write(_vehicleId);
    writer.Write(_hasTrailer);
  }

  /// <summary>
  /// Example: the name "Truck" encodes to 5 bytes, so Size is 1 + 5 + 8 + 8 * 4 + 1 + 1 = 48; a
  /// null or empty name gives 43.
  /// </summary>
  public Int32 Size {
    get {
        // Vehicle type name
        Int32 __size = 0;
        __size += 1;
        if (vehicleTypeName != null) {
          __size += Encoding.UTF8.GetByteCount(vehicleTypeName); // string bytes
        }

        // mfg id
        __size += 8;

        // length
        __size += 4;

        // half width
        __size += 4;

        // offset from rear
        __size += 4;

        // height
        __size += 4;

        // trailer length
        __size += 4;

        // trailer hitch offset from trailer front
        __size += 4;

        // trailer hitch offset from vehicle rear
        __size += 4;

        // one over trailer hitch to rear axle
        __size += 4;

        // vehicle ID
        __size += 1;

        // has trailer
        __size += 1;

        return __size;
    }
  }

  /// <summary>
  /// Element-wise comparison with a1[i].Equals after checking references, nulls and counts; two
  /// null lists are equal, and one null list is not.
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
  public static bool operator == (WorldVehicleData a, WorldVehicleData b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (WorldVehicleData a, WorldVehicleData b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return Equals(obj as WorldVehicleData);
  }

  public bool Equals(WorldVehicleData p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // Floats are compared with Equals rather than ==, so two NaN values count as equal.
    // string.Equals treats two null names as equal but null and "" as different.
    return (string.Equals(_vehicleTypeName, p._vehicleTypeName)) &&
           (_mfgId == p._mfgId) &&
           (_length.Equals(p._length)) &&
           (_halfWidth.Equals(p._halfWidth)) &&
           (_offsetFromRear.Equals(p._offsetFromRear)) &&
           (_height.Equals(p._height)) &&
           (_trailerLength.Equals(p._trailerLength)) &&
           (_trailerHitchOffsetFromTrailerFront.Equals(p._trailerHitchOffsetFromTrailerFront)) &&
           (_trailerHitchOffsetFromVehicleRear.Equals(p._trailerHitchOffsetFromVehicleRear)) &&
           (_oneOverTrailerHitchToRearAxle_minv.Equals(p._oneOverTrailerHitchToRearAxle_minv)) &&
           (_vehicleId == p._vehicleId) &&
           (_hasTrailer == p._hasTrailer);
  }

  /// <summary>
  /// The name is not hashed, so objects that differ only in name share a hash. That stays
  /// consistent with Equals, which is the stricter of the two.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      // Each step is hash * 23 plus the next field's hash, wrapping on overflow under unchecked;
      // the first step gives 391 plus mfgId's hash.
      int hash = 17;
      hash = hash * 23 + _mfgId.GetHashCode();
      hash = hash * 23 + _length.GetHashCode();
      hash = hash * 23 + _halfWidth.GetHashCode();
      hash = hash * 23 + _offsetFromRear.GetHashCode();
      hash = hash * 23 + _height.GetHashCode();
      hash = hash * 23 + _trailerLength.GetHashCode();
      hash = hash * 23 + _trailerHitchOffsetFromTrailerFront.GetHashCode();
      hash = hash * 23 + _trailerHitchOffsetFromVehicleRear.GetHashCode();
      hash = hash * 23 + _oneOverTrailerHitchToRearAxle_minv.GetHashCode();
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _hasTrailer.GetHashCode();
      return hash;
    }
  }
}
} // end namespace BaseStation
