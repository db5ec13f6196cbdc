/*
 * Holds the placement of one track piece (seven floats for shape, position and rotation, two
 * height layers, two enum codes and a reversed flag) and converts it to and from a fixed binary
 * layout. The constructors and Initialize set the values through the properties, while Unpack and
 * Pack work on the backing fields directly. The Stream overloads wrap the stream in a new
 * BinaryReader or BinaryWriter and hand off to the reader or writer overloads. Equality, the
 * operators and GetHashCode all cover the same twelve fields, so equal objects hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BaseStation {
/// <summary>
/// Placement message for one track piece, fixed at 39 bytes.
/// </summary>
public class WorldTrackPieceData {
  // *** Fields ***

  private float _centerOfRotation;
  private float _length;
  private float _width;
  private float _minFlatDistance;
  private float _worldX;
  private float _worldY;
  private float _worldRot;
  /// <summary>
  /// Each height layer is a uint, so it takes four bytes on the wire.
  /// </summary>
  private uint _heightLayerStart;
  private uint _heightLayerEnd;
  private EWorldTrackPieceType _trackPieceType;
  private EWorldIntersectionCode _intersectionCode;
  private bool _isReversed;

  // *** Constructors ***

  public WorldTrackPieceData() {}
  public WorldTrackPieceData(
    float centerOfRotation,
    float length,
    float width,
    float minFlatDistance,
    float worldX,
    float worldY,
    float worldRot,
    uint heightLayerStart,
    uint heightLayerEnd,
    EWorldTrackPieceType trackPieceType,
    EWorldIntersectionCode intersectionCode,
    bool isReversed)
  {
    // The property setters do no checks, so any float, including NaN or a negative length, is
    // stored as given.
    this.centerOfRotation = centerOfRotation;
    this.length = length;
    this.width = width;
    this.minFlatDistance = minFlatDistance;
    this.worldX = worldX;
    this.worldY = worldY;
    this.worldRot = worldRot;
    this.heightLayerStart = heightLayerStart;
    this.heightLayerEnd = heightLayerEnd;
    this.trackPieceType = trackPieceType;
    this.intersectionCode = intersectionCode;
    this.isReversed = isReversed;
  }

  /// <summary>
  /// This needs 39 readable bytes; a stream that ends sooner makes BinaryReader throw
  /// EndOfStreamException.
  /// </summary>
  public WorldTrackPieceData(Stream stream) {
    Unpack(stream);
  }

  public WorldTrackPieceData(BinaryReader reader) {
    Unpack(reader);
  }

  // *** Properties ***

  public float centerOfRotation {
    get { return _centerOfRotation; }
    set { _centerOfRotation = value; }
  }

  public float length {
    get { return _length; }
    set { _length = value; }
  }

  public float width {
    get { return _width; }
    set { _width = value; }
  }

  public float minFlatDistance {
    get { return _minFlatDistance; }
    set { _minFlatDistance = value; }
  }

  public float worldX {
    get { return _worldX; }
    set { _worldX = value; }
  }

  public float worldY {
    get { return _worldY; }
    set { _worldY = value; }
  }

  public float worldRot {
    get { return _worldRot; }
    set { _worldRot = value; }
  }

  public uint heightLayerStart {
    get { return _heightLayerStart; }
    set { _heightLayerStart = value; }
  }

  public uint heightLayerEnd {
    get { return _heightLayerEnd; }
    set { _heightLayerEnd = value; }
  }

  public EWorldTrackPieceType trackPieceType {
    get { return _trackPieceType; }
    set { _trackPieceType = value; }
  }

  public EWorldIntersectionCode intersectionCode {
    get { return _intersectionCode; }
    set { _intersectionCode = value; }
  }

  public bool isReversed {
    get { return _isReversed; }
    set { _isReversed = value; }
  }

  // *** Factory Methods ***

  public WorldTrackPieceData Initialize(
    float centerOfRotation,
    float length,
    float width,
    float minFlatDistance,
    float worldX,
    float worldY,
    float worldRot,
    uint heightLayerStart,
    uint heightLayerEnd,
    EWorldTrackPieceType trackPieceType,
    EWorldIntersectionCode intersectionCode,
    bool isReversed)
  {
    this.centerOfRotation = centerOfRotation;
    this.length = length;
    this.width = width;
    this.minFlatDistance = minFlatDistance;
    this.worldX = worldX;
    this.worldY = worldY;
    this.worldRot = worldRot;
    this.heightLayerStart = heightLayerStart;
    this.heightLayerEnd = heightLayerEnd;
    this.trackPieceType = trackPieceType;
    this.intersectionCode = intersectionCode;
    this.isReversed = isReversed;
    return this;
  }

  // *** Serialization Methods ***

  public void Unpack(Stream stream) {
    // The reader is never disposed, so the stream stays open and the caller can keep reading after
    // this message.
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Fields are overwritten one at a time as they are read, so if a read throws partway, the
  /// earlier fields already hold new values and the rest keep their old ones.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _centerOfRotation = reader.ReadSingle();
    _length = reader.ReadSingle();
    _width = reader.ReadSingle();
    _minFlatDistance = reader.ReadSingle();
    _worldX = reader.ReadSingle();
    _worldY = reader.ReadSingle();
    _worldRot = reader.ReadSingle();
    _heightLayerStart = reader.ReadUInt32();
    _heightLayerEnd = reader.ReadUInt32();
    // The enum values are sent as single bytes, so only values 0–255 survive; an unknown byte
    // still casts without error.
    _trackPieceType = (EWorldTrackPieceType)reader.ReadByte();
    _intersectionCode = (EWorldIntersectionCode)reader.ReadByte();
    // This read order is the wire format and must match Pack field for field.
    _isReversed = reader.ReadBoolean();
  }

  public void Pack(Stream stream) {
    // The writer is never disposed, so the caller keeps the stream open for later messages.
    var writer = new BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// BinaryWriter writes each float and uint as four little-endian bytes and the bool as one byte,
  /// 1 or 0, giving the 39 bytes that Size reports.
  /// </summary>
  public void Pack(BinaryWriter writer) {
    writer.Write(_centerOfRotation);
    writer.Write(_length);
    writer.Write(_width);
    writer.Write(_minFlatDistance);
    writer.Write(_worldX);
    writer.Write(_worldY);
    writer.Write(_worldRot);
    writer.Write(_heightLayerStart);
    writer.Write(_heightLayerEnd);
    // The cast truncates any enum value above 255, so that value would read back differently.
    writer.Write((byte)_trackPieceType);
    writer.Write((byte)_intersectionCode);
    writer.Write(_isReversed);
  }

  /// <summary>
  /// Size is a constant because every field has a fixed width, whatever the values are.
  /// </summary>
  public Int32 Size {
    get {
        // 7 floats × 4 + 2 uints × 4 + 3 single bytes = 28 + 8 + 3 = 39.
        return 39;
    }
  }

  /// <summary>
  /// Two references to the same list, or two nulls, count as equal; one null, or a different Count,
  /// does not. After that, items are compared in order with Equals called on the first list's item,
  /// so that item must not be null.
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
  /// A null left side equals only a null right side; otherwise the comparison goes to the typed
  /// Equals, which returns false for a null right side.
  /// </summary>
  public static bool operator == (WorldTrackPieceData a, WorldTrackPieceData b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (WorldTrackPieceData a, WorldTrackPieceData b) {
    return !(a == b);
  }
  
  /// <summary>
  /// The `as` cast turns null or an object of another type into null, which the typed Equals then
  /// rejects.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as WorldTrackPieceData);
  }

  public bool Equals(WorldTrackPieceData p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // Float Equals treats NaN as equal to NaN and 0.0 as equal to -0.0.
    return (_centerOfRotation.Equals(p._centerOfRotation)) &&
           (_length.Equals(p._length)) &&
           (_width.Equals(p._width)) &&
           (_minFlatDistance.Equals(p._minFlatDistance)) &&
           (_worldX.Equals(p._worldX)) &&
           (_worldY.Equals(p._worldY)) &&
           (_worldRot.Equals(p._worldRot)) &&
           (_heightLayerStart == p._heightLayerStart) &&
           (_heightLayerEnd == p._heightLayerEnd) &&
           (_trackPieceType.Equals(p._trackPieceType)) &&
           (_intersectionCode.Equals(p._intersectionCode)) &&
           (_isReversed == p._isReversed);
  }

  /// <summary>
  /// Each step multiplies by 23 and adds the next field's hash, starting from 17, so the field
  /// order changes the result; unchecked lets the product wrap around instead of throwing.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _centerOfRotation.GetHashCode();
      hash = hash * 23 + _length.GetHashCode();
      hash = hash * 23 + _width.GetHashCode();
      hash = hash * 23 + _minFlatDistance.GetHashCode();
      hash = hash * 23 + _worldX.GetHashCode();
      hash = hash * 23 + _worldY.GetHashCode();
      hash = hash * 23 + _worldRot.GetHashCode();
      hash = hash * 23 + _heightLayerStart.GetHashCode();
      hash = hash * 23 + _heightLayerEnd.GetHashCode();
      hash = hash * 23 + _trackPieceType.GetHashCode();
      hash = hash * 23 + _intersectionCode.GetHashCode();
      hash = hash * 23 + _isReversed.GetHashCode();
      return hash;
    }
  }
}
} // end namespace BaseStation
