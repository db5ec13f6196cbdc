/*
 * Defines five message types that turn small records about track detection, track discovery
 * errors, a phase result, a throttle setting and a speed curve into compact little-endian byte
 * layouts and back. Each type has the same shape: constructors and an Initialize method that fill
 * values through the property setters, an Unpack pair that reads from a stream or BinaryReader, a
 * Pack pair that writes the same fields in the same order, a Size property that predicts the
 * packed byte count, and value equality over its fields. Pack and Unpack are only compatible when
 * both sides keep the exact field order shown, because no field carries a name or tag.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
// __Packed supporting class__
public class TrackDetectionComplete  
{
  // Properties
  private int[] _roadPieceIds;
  /// <summary>
  /// Packed as a single byte, so only enum values that fit in 0 to 255 survive a round trip.
  /// </summary>
  private BaseStation.Gen1TrackCode _gen1Code;
  private bool _trackHasErrors;
  private string _trackVisualizationString;
  /// <summary>
  /// Leaves every field at its default; packing this instance writes a zero-length array, a zero
  /// enum byte, false and a zero-length string, which is 4 bytes.
  /// </summary>
  public TrackDetectionComplete() { 
  }

  /// <summary>
  /// Assigns through the properties rather than the fields, so the 255-element and 255-byte limits
  /// are checked here and an oversized argument throws ArgumentException.
  /// </summary>
  public TrackDetectionComplete(int[] roadPieceIds, BaseStation.Gen1TrackCode gen1Code, bool trackHasErrors, string trackVisualizationString)
  {
    this.roadPieceIds = roadPieceIds;
    this.gen1Code = gen1Code;
    this.trackHasErrors = trackHasErrors;
    this.trackVisualizationString = trackVisualizationString;
  }
  /// <summary>
  /// Reads all fields at once from the current stream position, leaving the stream positioned just
  /// after this message.
  /// </summary>
  public TrackDetectionComplete(System.IO.Stream stream) { Unpack(stream); }
  public TrackDetectionComplete(System.IO.BinaryReader reader) { Unpack(reader); }

  public int[] roadPieceIds
  {
    get { return _roadPieceIds; }
    // The limit exists because Pack writes the element count as one byte; allowing 256 elements
    // would wrap the count to 0 and break decoding of every later field.
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException(@"roadPieceIds variable-length array is too long. Must be less than or equal to 255.", "value"); } _roadPieceIds = value; }
  }
  public BaseStation.Gen1TrackCode gen1Code
  {
    get { return _gen1Code; }
    set {  _gen1Code = value; }
  }
  public bool trackHasErrors
  {
    get { return _trackHasErrors; }
    set {  _trackHasErrors = value; }
  }
  public string trackVisualizationString
  {
    get { return _trackVisualizationString; }
    // Checks the UTF-8 byte count rather than the character count, since Pack prefixes the encoded
    // bytes with a single length byte; a 200-character string of 2-byte characters needs 400 bytes
    // and is rejected.
    set { if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException(@"trackVisualizationString string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _trackVisualizationString = value;  }
  }

  /// <summary>
  /// Same validation as the four-argument constructor, but it reuses an existing instance and
  /// returns it so a call can be chained.
  /// </summary>
  public TrackDetectionComplete Initialize(int[] roadPieceIds, BaseStation.Gen1TrackCode gen1Code, bool trackHasErrors, string trackVisualizationString)
  {
    this.roadPieceIds = roadPieceIds;
    this.gen1Code = gen1Code;
    this.trackHasErrors = trackHasErrors;
    this.trackVisualizationString = trackVisualizationString;
    return this;
  }

  // Deserializer
  public void Unpack(System.IO.Stream stream)
  {
    // Wrap in a BinaryReader
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    // The reader wrapper is not disposed, so the underlying stream stays open and closing it
    // remains the caller's job.
    Unpack(reader);
  }

  /// <summary>
  /// Fields are read in exactly the order Pack writes them: count byte and 4-byte ints, enum byte,
  /// bool byte, then length byte and UTF-8 bytes.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader)
  {
    var roadPieceIdsLen = reader.ReadByte();
    // A null array is never produced here; a count of 0 yields an empty array.
    _roadPieceIds = new int[roadPieceIdsLen];
    for (int i = 0; i < roadPieceIdsLen; i++)
    {
    _roadPieceIds[i] = reader.ReadInt32();
    }
    // Any byte value is cast to the enum, including values that are not named members.
    _gen1Code = (BaseStation.Gen1TrackCode)reader.ReadByte();
    _trackHasErrors = reader.ReadBoolean();
    var trackVisualizationStringLen = reader.ReadByte();
    byte[] bytes1 = reader.ReadBytes(trackVisualizationStringLen);
    // A zero length decodes to an empty string rather than null, so a message packed with a null
    // string comes back unequal to the original under Equals.
    _trackVisualizationString = System.Text.Encoding.UTF8.GetString(bytes1);
  }

  // serialize
  public void Pack(System.IO.Stream stream)
  {
    // Wrap in a BinaryWriter
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    // As with Unpack, the writer is left undisposed so the caller's stream is not closed.
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer)
  {
    // The property setter keeps Length at most 255, so the byte cast here never loses bits for
    // values set through the public API.
    if (_roadPieceIds != null)
    {
      writer.Write((byte)_roadPieceIds.Length);
      for (int i = 0; i < _roadPieceIds.Length; i++)
      {
      writer.Write(_roadPieceIds[i]);
      }
    }
    else
    {
      // Null is encoded the same as an empty array, so a receiver cannot tell the two apart.
      writer.Write((byte)0);
    }
    writer.Write((byte)_gen1Code);
    writer.Write(_trackHasErrors);
    // A null string is written as length 0, matching an empty string on the wire.
    if (_trackVisualizationString != null)
    {
      byte[] bytes1 = System.Text.Encoding.UTF8.GetBytes(_trackVisualizationString);
      writer.Write((byte)bytes1.Length);
      writer.Write(bytes1);
    }
    else
    {
      writer.Write((byte)0);
    }
  }

  // get byte count
  public int Size
  {
    // Counts one length byte per variable field plus their contents; for three road pieces and the
    // text "ab" it gives 1 + 3*4 + 1 + 1 + 1 + 2 = 18 bytes.
    get
    {
      int size = 0;
      ++size;
      if (roadPieceIds != null)
      {
        size += roadPieceIds.Length * 4;
      }
      ++size; // gen1Code
      ++size; // trackHasErrors
      ++size;
      if (trackVisualizationString != null)
      {
        size += System.Text.Encoding.UTF8.GetByteCount(trackVisualizationString);
      }
      return size;
    }
  }

  /// <summary>
  /// Compares element by element with Equals, so two null lists are equal but a null list and an
  /// empty one are not; for floats NaN equals NaN under Equals.
  /// </summary>
  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
  {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++)
    {
    if (!a1[i].Equals(a2[i])) {
      return false;
    }
    }
    return true;
  }

  /// <summary>
  /// Handles a null left side here because calling a.Equals on null would throw; two nulls compare
  /// equal.
  /// </summary>
  public static bool operator==(TrackDetectionComplete a, TrackDetectionComplete b) {
    if (object.ReferenceEquals(a, null))
      return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  public static bool operator!=(TrackDetectionComplete a, TrackDetectionComplete b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as TrackDetectionComplete);
  }
  /// <summary>
  /// A reference to a different type arrives here as null through the cast in the object overload
  /// and compares unequal.
  /// </summary>
  public bool Equals(TrackDetectionComplete p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // Arrays are compared by content and strings by value, so two separately unpacked copies of
    // the same bytes compare equal.
    return ArrayEquals(this._roadPieceIds, p._roadPieceIds) && this._gen1Code.Equals(p._gen1Code) && this._trackHasErrors.Equals(p._trackHasErrors) && string.Equals(this._trackVisualizationString, p._trackVisualizationString);
  }

  /// <summary>
  /// Uses only the enum and bool; the array and string are left out, which still keeps equal
  /// objects hashing equally but makes messages differing only in those fields collide.
  /// </summary>
  public override int GetHashCode() {
    int ret = 17;
    ret = ret * 23 + _gen1Code.GetHashCode();
    ret = ret * 23 + _trackHasErrors.GetHashCode();
    return ret;
  }
} // end class TrackDetectionComplete
} // end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
// __Packed supporting class__
public class TrackDiscoveryError  
{
  // Properties
  private BaseStation.TrackDiscoveryErrorMessageType _errorCode;
  /// <summary>
  /// Leaves the error code at the enum's zero value.
  /// </summary>
  public TrackDiscoveryError() { 
  }

  public TrackDiscoveryError(BaseStation.TrackDiscoveryErrorMessageType errorCode)
  {
    this.errorCode = errorCode;
  }
  public TrackDiscoveryError(System.IO.Stream stream) { Unpack(stream); }
  public TrackDiscoveryError(System.IO.BinaryReader reader) { Unpack(reader); }

  public BaseStation.TrackDiscoveryErrorMessageType errorCode
  {
    get { return _errorCode; }
    set {  _errorCode = value; }
  }

  public TrackDiscoveryError Initialize(BaseStation.TrackDiscoveryErrorMessageType errorCode)
  {
    this.errorCode = errorCode;
    return this;
  }

  // Deserializer
  public void Unpack(System.IO.Stream stream)
  {
    // Wrap in a BinaryReader
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader)
  {
    // Any byte, named or not, is accepted as an error code.
    _errorCode = (BaseStation.TrackDiscoveryErrorMessageType)reader.ReadByte();
  }

  // serialize
  public void Pack(System.IO.Stream stream)
  {
    // Wrap in a BinaryWriter
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer)
  {
    // The enum is narrowed to one byte, matching the single byte Unpack reads.
    writer.Write((byte)_errorCode);
  }

  // get byte count
  public int Size
  {
    // Always 1, since the message is just the error code byte.
    get
    {
      int size = 0;
      ++size;
      return size;
    }
  }

  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
  {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++)
    {
    if (!a1[i].Equals(a2[i])) {
      return false;
    }
    }
    return true;
  }

  public static bool operator==(TrackDiscoveryError a, TrackDiscoveryError b) {
    if (object.ReferenceEquals(a, null))
      return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  public static bool operator!=(TrackDiscoveryError a, TrackDiscoveryError b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as TrackDiscoveryError);
  }
  public bool Equals(TrackDiscoveryError p) {
    if (object.ReferenceEquals(p, null))
      return false;

    return this._errorCode.Equals(p._errorCode);
  }

  /// <summary>
  /// Hash and equality both depend only on the error code, so they stay consistent with each other.
  /// </summary>
  public override int GetHashCode() {
    int ret = 17;
    ret = ret * 23 + _errorCode.GetHashCode();
    return ret;
  }
} // end class TrackDiscoveryError
} // end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
// __Packed supporting class__
public class CrashCoursePhaseSuccess  
{
  // Properties
  private bool _shouldTransition;
  public CrashCoursePhaseSuccess() { 
  }

  public CrashCoursePhaseSuccess(bool shouldTransition)
  {
    this.shouldTransition = shouldTransition;
  }
  public CrashCoursePhaseSuccess(System.IO.Stream stream) { Unpack(stream); }
  public CrashCoursePhaseSuccess(System.IO.BinaryReader reader) { Unpack(reader); }

  public bool shouldTransition
  {
    get { return _shouldTransition; }
    set {  _shouldTransition = value; }
  }

  public CrashCoursePhaseSuccess Initialize(bool shouldTransition)
  {
    this.shouldTransition = shouldTransition;
    return this;
  }

  // Deserializer
  public void Unpack(System.IO.Stream stream)
  {
    // Wrap in a BinaryReader
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader)
  {
    // BinaryReader treats any nonzero byte as true.
    _shouldTransition = reader.ReadBoolean();
  }

  // serialize
  public void Pack(System.IO.Stream stream)
  {
    // Wrap in a BinaryWriter
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer)
  {
    // BinaryWriter stores the bool as one byte, 1 for true and 0 for false, which the Size count
    // of 1 relies on.
    writer.Write(_shouldTransition);
  }

  // get byte count
  public int Size
  {
    get
    {
      int size = 0;
      ++size; // shouldTransition
      return size;
    }
  }

  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
  {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++)
    {
    if (!a1[i].Equals(a2[i])) {
      return false;
    }
    }
    return true;
  }

  public static bool operator==(CrashCoursePhaseSuccess a, CrashCoursePhaseSuccess b) {
    if (object.ReferenceEquals(a, null))
      return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  public static bool operator!=(CrashCoursePhaseSuccess a, CrashCoursePhaseSuccess b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as CrashCoursePhaseSuccess);
  }
  public bool Equals(CrashCoursePhaseSuccess p) {
    if (object.ReferenceEquals(p, null))
      return false;

    return this._shouldTransition.Equals(p._shouldTransition);
  }

  public override int GetHashCode() {
    int ret = 17;
    ret = ret * 23 + _shouldTransition.GetHashCode();
    return ret;
  }
} // end class CrashCoursePhaseSuccess
} // end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
// __Packed supporting class__
public class SetUIThrottle  
{
  // Properties
  private byte _playerId;
  private float _normalizedValue;
  public SetUIThrottle() { 
  }

  public SetUIThrottle(byte playerId, float normalizedValue)
  {
    this.playerId = playerId;
    this.normalizedValue = normalizedValue;
  }
  public SetUIThrottle(System.IO.Stream stream) { Unpack(stream); }
  public SetUIThrottle(System.IO.BinaryReader reader) { Unpack(reader); }

  public byte playerId
  {
    get { return _playerId; }
    set {  _playerId = value; }
  }
  public float normalizedValue
  {
    get { return _normalizedValue; }
    set {  _normalizedValue = value; }
  }

  public SetUIThrottle Initialize(byte playerId, float normalizedValue)
  {
    this.playerId = playerId;
    this.normalizedValue = normalizedValue;
    return this;
  }

  // Deserializer
  public void Unpack(System.IO.Stream stream)
  {
    // Wrap in a BinaryReader
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads the player byte before the 4-byte float, mirroring the order in Pack.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader)
  {
    _playerId = reader.ReadByte();
    _normalizedValue = reader.ReadSingle();
  }

  // serialize
  public void Pack(System.IO.Stream stream)
  {
    // Wrap in a BinaryWriter
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// The float is written as 4 little-endian bytes, so the whole message is 5 bytes, as Size
  /// reports.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer)
  {
    writer.Write(_playerId);
    writer.Write(_normalizedValue);
  }

  // get byte count
  public int Size
  {
    get
    {
      int size = 0;
      ++size; // playerId
      size += 4; // normalizedValue
      return size;
    }
  }

  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
  {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++)
    {
    if (!a1[i].Equals(a2[i])) {
      return false;
    }
    }
    return true;
  }

  public static bool operator==(SetUIThrottle a, SetUIThrottle b) {
    if (object.ReferenceEquals(a, null))
      return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  public static bool operator!=(SetUIThrottle a, SetUIThrottle b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SetUIThrottle);
  }
  public bool Equals(SetUIThrottle p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // float.Equals treats NaN as equal to NaN, unlike the == operator, so a NaN throttle still
    // compares equal to itself.
    return this._playerId.Equals(p._playerId) && this._normalizedValue.Equals(p._normalizedValue);
  }

  public override int GetHashCode() {
    int ret = 17;
    ret = ret * 23 + _playerId.GetHashCode();
    ret = ret * 23 + _normalizedValue.GetHashCode();
    return ret;
  }
} // end class SetUIThrottle
} // end namespace Cyvavio.DriveEngine.ExternalInterface
namespace Cyvavio.DriveEngine.ExternalInterface {
// __Packed supporting class__
public class SpeedCurveGenerated  
{
  // Properties
  private byte _playerId;
  private float[] _horzCoords;
  private float[] _vertCoords;
  private float _dangerThrottle;
  public SpeedCurveGenerated() { 
  }

  public SpeedCurveGenerated(byte playerId, float[] horzCoords, float[] vertCoords, float dangerThrottle)
  {
    this.playerId = playerId;
    this.horzCoords = horzCoords;
    this.vertCoords = vertCoords;
    this.dangerThrottle = dangerThrottle;
  }
  public SpeedCurveGenerated(System.IO.Stream stream) { Unpack(stream); }
  public SpeedCurveGenerated(System.IO.BinaryReader reader) { Unpack(reader); }

  public byte playerId
  {
    get { return _playerId; }
    set {  _playerId = value; }
  }
  public float[] horzCoords
  {
    get { return _horzCoords; }
    // Same one-byte count limit as the other array setter; the two arrays are checked
    // independently, so nothing here requires them to have the same length.
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException(@"horzCoords variable-length array is too long. Must be less than or equal to 255.", "value"); } _horzCoords = value; }
  }
  public float[] vertCoords
  {
    get { return _vertCoords; }
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException(@"vertCoords variable-length array is too long. Must be less than or equal to 255.", "value"); } _vertCoords = value; }
  }
  public float dangerThrottle
  {
    get { return _dangerThrottle; }
    set {  _dangerThrottle = value; }
  }

  public SpeedCurveGenerated Initialize(byte playerId, float[] horzCoords, float[] vertCoords, float dangerThrottle)
  {
    this.playerId = playerId;
    this.horzCoords = horzCoords;
    this.vertCoords = vertCoords;
    this.dangerThrottle = dangerThrottle;
    return this;
  }

  // Deserializer
  public void Unpack(System.IO.Stream stream)
  {
    // Wrap in a BinaryReader
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Order matters: player byte, then each array as a count byte followed by 4-byte floats, then
  /// the trailing float.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader)
  {
    _playerId = reader.ReadByte();
    var horzCoordsLen = reader.ReadByte();
    _horzCoords = new float[horzCoordsLen];
    for (int i = 0; i < horzCoordsLen; i++)
    {
    _horzCoords[i] = reader.ReadSingle();
    }
    var vertCoordsLen = reader.ReadByte();
    _vertCoords = new float[vertCoordsLen];
    for (int i = 0; i < vertCoordsLen; i++)
    {
    _vertCoords[i] = reader.ReadSingle();
    }
    // Read last because Pack writes it after both arrays; reading it earlier would take bytes that
    // belong to the arrays.
    _dangerThrottle = reader.ReadSingle();
  }

  // serialize
  public void Pack(System.IO.Stream stream)
  {
    // Wrap in a BinaryWriter
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Null arrays are written as count 0 and come back from Unpack as empty arrays.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer)
  {
    writer.Write(_playerId);
    if (_horzCoords != null)
    {
      writer.Write((byte)_horzCoords.Length);
      for (int i = 0; i < _horzCoords.Length; i++)
      {
      writer.Write(_horzCoords[i]);
      }
    }
    else
    {
      writer.Write((byte)0);
    }
    if (_vertCoords != null)
    {
      writer.Write((byte)_vertCoords.Length);
      for (int i = 0; i < _vertCoords.Length; i++)
      {
      writer.Write(_vertCoords[i]);
      }
    }
    else
    {
      writer.Write((byte)0);
    }
    writer.Write(_dangerThrottle);
  }

  // get byte count
  public int Size
  {
    // For two horizontal and two vertical points: 1 + 1 + 2*4 + 1 + 2*4 + 4 = 23 bytes.
    get
    {
      int size = 0;
      ++size; // playerId
      ++size;
      if (horzCoords != null)
      {
        size += horzCoords.Length * 4;
      }
      ++size;
      if (vertCoords != null)
      {
        size += vertCoords.Length * 4;
      }
      size += 4; // dangerThrottle
      return size;
    }
  }

  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
  {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++)
    {
    if (!a1[i].Equals(a2[i])) {
      return false;
    }
    }
    return true;
  }

  public static bool operator==(SpeedCurveGenerated a, SpeedCurveGenerated b) {
    if (object.ReferenceEquals(a, null))
      return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  public static bool operator!=(SpeedCurveGenerated a, SpeedCurveGenerated b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SpeedCurveGenerated);
  }
  public bool Equals(SpeedCurveGenerated p) {
    if (object.ReferenceEquals(p, null))
      return false;

    // Both arrays must match element by element, so reordering the points makes messages unequal.
    return this._playerId.Equals(p._playerId) && ArrayEquals(this._horzCoords, p._horzCoords) && ArrayEquals(this._vertCoords, p._vertCoords) && this._dangerThrottle.Equals(p._dangerThrottle);
  }

  /// <summary>
  /// Only the player and danger throttle feed the hash; the coordinate arrays are left out, which
  /// keeps the hash consistent with Equals.
  /// </summary>
  public override int GetHashCode() {
    int ret = 17;
    ret = ret * 23 + _playerId.GetHashCode();
    ret = ret * 23 + _dangerThrottle.GetHashCode();
    return ret;
  }
} // end class SpeedCurveGenerated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
