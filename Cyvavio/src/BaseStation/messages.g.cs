#pragma warning disable 109, 114, 219, 429, 168, 162
using System.Collections;
using System.Collections.Generic;

namespace BaseStation {
public class SdkLoadLoopingPlaybackSeq
{
  private byte _vehicleId;
  private string _sequenceName;
  private ushort _iterations;

  public SdkLoadLoopingPlaybackSeq() {
  }

  public SdkLoadLoopingPlaybackSeq(byte vehicleId, string sequenceName, ushort iterations) {
    this.vehicleId = vehicleId;
    this.sequenceName = sequenceName;
    this.iterations = iterations;
  }

  public SdkLoadLoopingPlaybackSeq(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkLoadLoopingPlaybackSeq(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte vehicleId {
    get {
      return _vehicleId;
    }
    set {
      _vehicleId = value;
    }
  }

  public string sequenceName {
    get {
      return _sequenceName;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("sequenceName string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _sequenceName = value;
    }
  }

  public ushort iterations {
    get {
      return _iterations;
    }
    set {
      _iterations = value;
    }
  }

  public SdkLoadLoopingPlaybackSeq Initialize(byte vehicleId,  string sequenceName,  ushort iterations) {
    this.vehicleId = vehicleId;
    this.sequenceName = sequenceName;
    this.iterations = iterations;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _vehicleId = reader.ReadByte();
    var sequenceNameLength = reader.ReadByte();
    var sequenceNameBuffer = reader.ReadBytes(sequenceNameLength);
    _sequenceName = System.Text.Encoding.UTF8.GetString(sequenceNameBuffer);
    _iterations = reader.ReadUInt16();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_vehicleId);
    if (_sequenceName != null) {
      byte[] strBuffer = System.Text.Encoding.UTF8.GetBytes(_sequenceName);
      writer.Write((byte)strBuffer.Length);
      writer.Write(strBuffer);
    }
    else {
      writer.Write((byte)0);
    }
    writer.Write(_iterations);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      // variable-length array (null set to zero):
      result += 1;
      if (sequenceName != null) {
      result += System.Text.Encoding.UTF8.GetByteCount(sequenceName);
      }
      result += 2;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkLoadLoopingPlaybackSeq a, SdkLoadLoopingPlaybackSeq b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkLoadLoopingPlaybackSeq a, SdkLoadLoopingPlaybackSeq b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkLoadLoopingPlaybackSeq);
  }

  public bool Equals(SdkLoadLoopingPlaybackSeq p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_vehicleId.Equals(p._vehicleId) || ReferenceEquals(_vehicleId, p._vehicleId)) &&
      (string.Equals(_sequenceName, p._sequenceName)) &&
      (_iterations.Equals(p._iterations) || ReferenceEquals(_iterations, p._iterations)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _iterations.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkRunPlaybackSeq
{
  private byte _vehicleId;
  private short _sequenceToken;

  public SdkRunPlaybackSeq() {
  }

  public SdkRunPlaybackSeq(byte vehicleId, short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
  }

  public SdkRunPlaybackSeq(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkRunPlaybackSeq(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte vehicleId {
    get {
      return _vehicleId;
    }
    set {
      _vehicleId = value;
    }
  }

  public short sequenceToken {
    get {
      return _sequenceToken;
    }
    set {
      _sequenceToken = value;
    }
  }

  public SdkRunPlaybackSeq Initialize(byte vehicleId,  short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _vehicleId = reader.ReadByte();
    _sequenceToken = reader.ReadInt16();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_vehicleId);
    writer.Write(_sequenceToken);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      result += 2;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkRunPlaybackSeq a, SdkRunPlaybackSeq b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkRunPlaybackSeq a, SdkRunPlaybackSeq b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkRunPlaybackSeq);
  }

  public bool Equals(SdkRunPlaybackSeq p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_vehicleId.Equals(p._vehicleId) || ReferenceEquals(_vehicleId, p._vehicleId)) &&
      (_sequenceToken.Equals(p._sequenceToken) || ReferenceEquals(_sequenceToken, p._sequenceToken)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _sequenceToken.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkStopPlaybackSeq
{
  private byte _vehicleId;
  private short _sequenceToken;

  public SdkStopPlaybackSeq() {
  }

  public SdkStopPlaybackSeq(byte vehicleId, short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
  }

  public SdkStopPlaybackSeq(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkStopPlaybackSeq(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte vehicleId {
    get {
      return _vehicleId;
    }
    set {
      _vehicleId = value;
    }
  }

  public short sequenceToken {
    get {
      return _sequenceToken;
    }
    set {
      _sequenceToken = value;
    }
  }

  public SdkStopPlaybackSeq Initialize(byte vehicleId,  short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _vehicleId = reader.ReadByte();
    _sequenceToken = reader.ReadInt16();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_vehicleId);
    writer.Write(_sequenceToken);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      result += 2;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkStopPlaybackSeq a, SdkStopPlaybackSeq b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkStopPlaybackSeq a, SdkStopPlaybackSeq b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkStopPlaybackSeq);
  }

  public bool Equals(SdkStopPlaybackSeq p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_vehicleId.Equals(p._vehicleId) || ReferenceEquals(_vehicleId, p._vehicleId)) &&
      (_sequenceToken.Equals(p._sequenceToken) || ReferenceEquals(_sequenceToken, p._sequenceToken)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _sequenceToken.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkUnloadPlaybackSeq
{
  private byte _vehicleId;
  private short _sequenceToken;

  public SdkUnloadPlaybackSeq() {
  }

  public SdkUnloadPlaybackSeq(byte vehicleId, short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
  }

  public SdkUnloadPlaybackSeq(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkUnloadPlaybackSeq(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte vehicleId {
    get {
      return _vehicleId;
    }
    set {
      _vehicleId = value;
    }
  }

  public short sequenceToken {
    get {
      return _sequenceToken;
    }
    set {
      _sequenceToken = value;
    }
  }

  public SdkUnloadPlaybackSeq Initialize(byte vehicleId,  short sequenceToken) {
    this.vehicleId = vehicleId;
    this.sequenceToken = sequenceToken;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _vehicleId = reader.ReadByte();
    _sequenceToken = reader.ReadInt16();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_vehicleId);
    writer.Write(_sequenceToken);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      result += 2;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkUnloadPlaybackSeq a, SdkUnloadPlaybackSeq b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkUnloadPlaybackSeq a, SdkUnloadPlaybackSeq b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkUnloadPlaybackSeq);
  }

  public bool Equals(SdkUnloadPlaybackSeq p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_vehicleId.Equals(p._vehicleId) || ReferenceEquals(_vehicleId, p._vehicleId)) &&
      (_sequenceToken.Equals(p._sequenceToken) || ReferenceEquals(_sequenceToken, p._sequenceToken)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _sequenceToken.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkPlaybackSeqLoaded
{
  private byte _vehicleId;
  private string _sequenceName;
  private short _sequenceToken;
  private short _iterations;

  public SdkPlaybackSeqLoaded() {
  }

  public SdkPlaybackSeqLoaded(byte vehicleId, string sequenceName, short sequenceToken, short iterations) {
    this.vehicleId = vehicleId;
    this.sequenceName = sequenceName;
    this.sequenceToken = sequenceToken;
    this.iterations = iterations;
  }

  public SdkPlaybackSeqLoaded(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkPlaybackSeqLoaded(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte vehicleId {
    get {
      return _vehicleId;
    }
    set {
      _vehicleId = value;
    }
  }

  public string sequenceName {
    get {
      return _sequenceName;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("sequenceName string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _sequenceName = value;
    }
  }

  public short sequenceToken {
    get {
      return _sequenceToken;
    }
    set {
      _sequenceToken = value;
    }
  }

  public short iterations {
    get {
      return _iterations;
    }
    set {
      _iterations = value;
    }
  }

  public SdkPlaybackSeqLoaded Initialize(byte vehicleId,  string sequenceName,  short sequenceToken,  short iterations) {
    this.vehicleId = vehicleId;
    this.sequenceName = sequenceName;
    this.sequenceToken = sequenceToken;
    this.iterations = iterations;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _vehicleId = reader.ReadByte();
    var sequenceNameLength = reader.ReadByte();
    var sequenceNameBuffer = reader.ReadBytes(sequenceNameLength);
    _sequenceName = System.Text.Encoding.UTF8.GetString(sequenceNameBuffer);
    _sequenceToken = reader.ReadInt16();
    _iterations = reader.ReadInt16();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_vehicleId);
    if (_sequenceName != null) {
      byte[] strBuffer = System.Text.Encoding.UTF8.GetBytes(_sequenceName);
      writer.Write((byte)strBuffer.Length);
      writer.Write(strBuffer);
    }
    else {
      writer.Write((byte)0);
    }
    writer.Write(_sequenceToken);
    writer.Write(_iterations);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      // variable-length array (null set to zero):
      result += 1;
      if (sequenceName != null) {
      result += System.Text.Encoding.UTF8.GetByteCount(sequenceName);
      }
      result += 2;
      result += 2;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkPlaybackSeqLoaded a, SdkPlaybackSeqLoaded b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkPlaybackSeqLoaded a, SdkPlaybackSeqLoaded b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkPlaybackSeqLoaded);
  }

  public bool Equals(SdkPlaybackSeqLoaded p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_vehicleId.Equals(p._vehicleId) || ReferenceEquals(_vehicleId, p._vehicleId)) &&
      (string.Equals(_sequenceName, p._sequenceName)) &&
      (_sequenceToken.Equals(p._sequenceToken) || ReferenceEquals(_sequenceToken, p._sequenceToken)) &&
      (_iterations.Equals(p._iterations) || ReferenceEquals(_iterations, p._iterations)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _vehicleId.GetHashCode();
      hash = hash * 23 + _sequenceToken.GetHashCode();
      hash = hash * 23 + _iterations.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkDataRequest
{
  private ESdkDataRequestType _requestType;

  public SdkDataRequest() {
  }

  public SdkDataRequest(ESdkDataRequestType requestType) {
    this.requestType = requestType;
  }

  public SdkDataRequest(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkDataRequest(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public ESdkDataRequestType requestType {
    get {
      return _requestType;
    }
    set {
      _requestType = value;
    }
  }

  public SdkDataRequest Initialize(ESdkDataRequestType requestType) {
    this.requestType = requestType;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    _requestType = (ESdkDataRequestType)reader.ReadByte();
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write((byte)_requestType);
  }

  public int Size {
    get {
      var result = 0;
      result += 1;
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkDataRequest a, SdkDataRequest b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkDataRequest a, SdkDataRequest b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkDataRequest);
  }

  public bool Equals(SdkDataRequest p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (_requestType.Equals(p._requestType) || ReferenceEquals(_requestType, p._requestType)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      hash = hash * 23 + _requestType.GetHashCode();
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkPlaybackSeqName
{
  private string _sequenceName;

  public SdkPlaybackSeqName() {
  }

  public SdkPlaybackSeqName(string sequenceName) {
    this.sequenceName = sequenceName;
  }

  public SdkPlaybackSeqName(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkPlaybackSeqName(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public string sequenceName {
    get {
      return _sequenceName;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("sequenceName string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _sequenceName = value;
    }
  }

  public SdkPlaybackSeqName Initialize(string sequenceName) {
    this.sequenceName = sequenceName;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    var sequenceNameLength = reader.ReadByte();
    var sequenceNameBuffer = reader.ReadBytes(sequenceNameLength);
    _sequenceName = System.Text.Encoding.UTF8.GetString(sequenceNameBuffer);
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    if (_sequenceName != null) {
      byte[] strBuffer = System.Text.Encoding.UTF8.GetBytes(_sequenceName);
      writer.Write((byte)strBuffer.Length);
      writer.Write(strBuffer);
    }
    else {
      writer.Write((byte)0);
    }
  }

  public int Size {
    get {
      var result = 0;
      // variable-length array (null set to zero):
      result += 1;
      if (sequenceName != null) {
      result += System.Text.Encoding.UTF8.GetByteCount(sequenceName);
      }
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkPlaybackSeqName a, SdkPlaybackSeqName b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkPlaybackSeqName a, SdkPlaybackSeqName b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkPlaybackSeqName);
  }

  public bool Equals(SdkPlaybackSeqName p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (string.Equals(_sequenceName, p._sequenceName)) && 
      true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkControlledVehicles
{
  private byte[] _vehicles;

  public SdkControlledVehicles() {
  }

  public SdkControlledVehicles(byte[] vehicles) {
    this.vehicles = vehicles;
  }

  public SdkControlledVehicles(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkControlledVehicles(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte[] vehicles {
    get {
      return _vehicles;
    }
    set {
      if (value != null && value.LongLength > 255) {
        throw new System.ArgumentException("vehicles variable-length array is too long. Must be less than or equal to 255.", "value");
      }
      _vehicles = value;
    }
  }

  public SdkControlledVehicles Initialize(byte[] vehicles) {
    this.vehicles = vehicles;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    var vehiclesLength = reader.ReadByte();
    _vehicles = new byte[vehiclesLength];
    for (int i = 0; i < vehiclesLength; i++) {
      _vehicles[i] = reader.ReadByte();
    }
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    if (_vehicles != null) {
      writer.Write((byte)_vehicles.Length);
      for (int i_vehicles = 0; i_vehicles < _vehicles.Length; i_vehicles++)
      {
        writer.Write(_vehicles[i_vehicles]);
      }
    }
    else {
      writer.Write((byte)0);
    }
  }

  public int Size {
    get {
      var result = 0;
      // variable-length array (null set to zero):
      result += 1;
      if (vehicles != null) {
      result += vehicles.Length;
      }
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkControlledVehicles a, SdkControlledVehicles b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkControlledVehicles a, SdkControlledVehicles b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkControlledVehicles);
  }

  public bool Equals(SdkControlledVehicles p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (ArrayEquals(_vehicles, p._vehicles)) && true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      return hash;
    }
  }
}
}

namespace BaseStation {
public class SdkInvolvedVehicles
{
  private byte[] _vehicles;

  public SdkInvolvedVehicles() {
  }

  public SdkInvolvedVehicles(byte[] vehicles) {
    this.vehicles = vehicles;
  }

  public SdkInvolvedVehicles(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SdkInvolvedVehicles(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public byte[] vehicles {
    get {
      return _vehicles;
    }
    set {
      if (value != null && value.LongLength > 255) {
        throw new System.ArgumentException("vehicles variable-length array is too long. Must be less than or equal to 255.", "value");
      }
      _vehicles = value;
    }
  }

  public SdkInvolvedVehicles Initialize(byte[] vehicles) {
    this.vehicles = vehicles;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    var vehiclesLength = reader.ReadByte();
    _vehicles = new byte[vehiclesLength];
    for (int i = 0; i < vehiclesLength; i++) {
      _vehicles[i] = reader.ReadByte();
    }
  }

  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    if (_vehicles != null) {
      writer.Write((byte)_vehicles.Length);
      for (int i_vehicles = 0; i_vehicles < _vehicles.Length; i_vehicles++)
      {
        writer.Write(_vehicles[i_vehicles]);
      }
    }
    else {
      writer.Write((byte)0);
    }
  }

  public int Size {
    get {
      var result = 0;
      // variable-length array (null set to zero):
      result += 1;
      if (vehicles != null) {
      result += vehicles.Length;
      }
      return result;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2)) {
      return true;
    }

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
      return false;
    }

    if (a1.Count != a2.Count) {
      return false;
    }

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }

    return true;
  }

  public static bool operator ==(SdkInvolvedVehicles a, SdkInvolvedVehicles b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(SdkInvolvedVehicles a, SdkInvolvedVehicles b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SdkInvolvedVehicles);
  }

  public bool Equals(SdkInvolvedVehicles p) {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
      return false;
    }

    return (ArrayEquals(_vehicles, p._vehicles)) && true;
  }

  public override int GetHashCode() {
    // Overflow is fine, just wrap
    unchecked {
      int hash = 17;
      return hash;
    }
  }
}
}
#pragma warning restore 109, 114, 219, 429, 168, 162
