/*
 * Defines three small wire records: a byte array with a two-byte length prefix, a lone player
 * byte, and a profile record that combines a player byte, a profile byte array, a device string
 * and a player type. Each follows one contract. Constructors and Initialize go through
 * length-checked setters, Unpack fills fields directly from a BinaryReader in the order Pack
 * writes them, and Size reports the byte count Pack emits. Arrays with a 16-bit prefix hold up to
 * 65535 bytes, strings up to 255 UTF-8 bytes, and null values pack the same as empty ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Cyvavio.DriveEngine.NetworkService {
public class Buffer16 {
public Buffer16() {
}
public Buffer16(
byte[] buffer)
{
this.buffer = buffer;
}

public Buffer16(Stream stream) {
Unpack(stream);
}

public Buffer16(BinaryReader reader) {
Unpack(reader);
}

private byte[] _buffer;
/// <summary>
/// The 65535 cap matches the ushort count Pack writes, so the (ushort) cast there cannot wrap.
/// </summary>
public byte[] buffer { get { return _buffer; } set { if (value != null && value.LongLength > 65535) { throw new ArgumentException("buffer variable-length array is too long. Must be less than or equal to 65535.", "value"); } _buffer = value; } }
public Buffer16 Initialize(
byte[] buffer)
{
this.buffer = buffer;
return this;
}

public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

/// <summary>
/// Reads a two-byte little-endian count, then that many single bytes; a zero count gives an empty
/// array, not null, and a stream that ends early throws EndOfStreamException from ReadByte.
/// </summary>
public void Unpack(BinaryReader reader) {
{
int __count = reader.ReadUInt16();
_buffer = new byte[__count];
for (uint i = 0; i < __count; ++i) {
byte __val;
__val = reader.ReadByte();
_buffer[i] = __val;
}
}
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

public void Pack(BinaryWriter writer) {
{
if (_buffer != null) {
writer.Write((ushort)_buffer.Length);
for (uint i = 0; i < _buffer.Length; ++i) {
var __item = _buffer[i];
writer.Write(__item);
}
} else {
// Null packs as a zero count, which looks the same on the wire as an empty array.
writer.Write((ushort)0);
}
}
}

/// <summary>
/// Two count bytes plus one byte per element: a 10-byte buffer packs to 12 bytes, a null one to 2.
/// </summary>
public int Size {
get {
int __size = 0;
__size += 2; if (buffer != null) {
__size += buffer.Length * sizeof(byte);
}
return __size;
}
}
public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;
    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;
    if (a1.Count != a2.Count)
      return false;
    for (int i = 0; i < a1.Count; ++i) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
}

public static bool operator ==(Buffer16 a, Buffer16 b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(Buffer16 a, Buffer16 b) {
return !(a == b);
}

public override bool Equals(object obj) {
return Equals(obj as Buffer16);
}

public bool Equals(Buffer16 p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
return ArrayEquals(_buffer, p._buffer);
}

/// <summary>
/// Returns 17 for every instance because the array is not mixed in; this still agrees with Equals,
/// and hash-based collections then separate instances only through Equals.
/// </summary>
public override int GetHashCode() {
    int result = 17;
    return result;
}
}

public class PlayerId {
public PlayerId() {
}
public PlayerId(
byte playerId)
{
this.playerId = playerId;
}

public PlayerId(Stream stream) {
Unpack(stream);
}

public PlayerId(BinaryReader reader) {
Unpack(reader);
}

private byte _playerId;
public byte playerId { get { return _playerId; } set { _playerId = value; } }
public PlayerId Initialize(
byte playerId)
{
this.playerId = playerId;
return this;
}

public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

public void Unpack(BinaryReader reader) {
_playerId = reader.ReadByte();
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

public void Pack(BinaryWriter writer) {
writer.Write(_playerId);
}

/// <summary>
/// Fixed at 1 because the record is the one player byte.
/// </summary>
public int Size {
get {
int __size = 0;
__size += 1;
return __size;
}
}
public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;
    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;
    if (a1.Count != a2.Count)
      return false;
    for (int i = 0; i < a1.Count; ++i) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
}

public static bool operator ==(PlayerId a, PlayerId b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(PlayerId a, PlayerId b) {
return !(a == b);
}

public override bool Equals(object obj) {
return Equals(obj as PlayerId);
}

public bool Equals(PlayerId p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
return _playerId.Equals(p._playerId);
}

public override int GetHashCode() {
    int result = 17;
    // Byte hashes equal their value, so player 5 hashes to 17 * 23 + 5 = 396.
    result = result * 23 + _playerId.GetHashCode();
    return result;
}
}

public class PlayerProfileInfo {
public PlayerProfileInfo() {
}
public PlayerProfileInfo(
byte playerId, 
byte[] profileBuffer, 
string deviceId, 
GamePlayerType playerType)
{
this.playerId = playerId;
this.profileBuffer = profileBuffer;
this.deviceId = deviceId;
this.playerType = playerType;
}

public PlayerProfileInfo(Stream stream) {
Unpack(stream);
}

public PlayerProfileInfo(BinaryReader reader) {
Unpack(reader);
}

private byte _playerId;
public byte playerId { get { return _playerId; } set { _playerId = value; } }
private byte[] _profileBuffer;
/// <summary>
/// Capped at 65535 to fit the ushort count written by Pack.
/// </summary>
public byte[] profileBuffer { get { return _profileBuffer; } set { if (value != null && value.LongLength > 65535) { throw new ArgumentException("profileBuffer variable-length array is too long. Must be less than or equal to 65535.", "value"); } _profileBuffer = value; } }

private string _deviceId;
/// <summary>
/// Limited to 255 UTF-8 bytes for the one-byte length prefix; null and empty values pass unchecked.
/// </summary>
public string deviceId { get { return _deviceId; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("deviceId string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _deviceId = value; } }
private GamePlayerType _playerType;
public GamePlayerType playerType { get { return _playerType; } set { _playerType = value; } }
public PlayerProfileInfo Initialize(
byte playerId, 
byte[] profileBuffer, 
string deviceId, 
GamePlayerType playerType)
{
this.playerId = playerId;
this.profileBuffer = profileBuffer;
this.deviceId = deviceId;
this.playerType = playerType;
return this;
}

public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

/// <summary>
/// Layout in order: player byte, ushort count plus profile bytes, one-byte length plus UTF-8 device
/// string, then the player-type byte; Pack must keep the same order.
/// </summary>
public void Unpack(BinaryReader reader) {
_playerId = reader.ReadByte();
{
int __count = reader.ReadUInt16();
_profileBuffer = new byte[__count];
for (uint i = 0; i < __count; ++i) {
byte __val;
__val = reader.ReadByte();
_profileBuffer[i] = __val;
}
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
// A zero length gives an empty string, so a deviceId that was null comes back non-null after a
// round trip.
_deviceId = Encoding.UTF8.GetString(__bytes);
}
// Cast from the final byte without checking that it is a defined GamePlayerType.
_playerType = (GamePlayerType)reader.ReadByte();
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

public void Pack(BinaryWriter writer) {
writer.Write(_playerId);
{
if (_profileBuffer != null) {
writer.Write((ushort)_profileBuffer.Length);
for (uint i = 0; i < _profileBuffer.Length; ++i) {
var __item = _profileBuffer[i];
writer.Write(__item);
}
} else {
writer.Write((ushort)0);
}
}
{
if (_deviceId != null) {
var __bytes = Encoding.UTF8.GetBytes(_deviceId);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
writer.Write((byte)_playerType);
}

/// <summary>
/// With a null profile and device string the size is 1 + 2 + 1 + 1 = 5; a 100-byte profile and the
/// device string "abcdefgh" bring it to 5 + 100 + 8 = 113.
/// </summary>
public int Size {
get {
int __size = 0;
__size += 1;
__size += 2; if (profileBuffer != null) {
__size += profileBuffer.Length * sizeof(byte);
}
__size += 1; if (deviceId != null) {
__size += Encoding.UTF8.GetByteCount(deviceId);
}
__size += 1; // _playerType
return __size;
}
}
public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;
    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;
    if (a1.Count != a2.Count)
      return false;
    for (int i = 0; i < a1.Count; ++i) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
}

public static bool operator ==(PlayerProfileInfo a, PlayerProfileInfo b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(PlayerProfileInfo a, PlayerProfileInfo b) {
return !(a == b);
}

public override bool Equals(object obj) {
return Equals(obj as PlayerProfileInfo);
}

public bool Equals(PlayerProfileInfo p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
// The profile array is compared element by element through ArrayEquals, and the device string
// ordinally, with null and empty counted as different.
return _playerId.Equals(p._playerId) && 
ArrayEquals(_profileBuffer, p._profileBuffer) && 
string.Equals(_deviceId, p._deviceId) && 
_playerType.Equals(p._playerType);
}

/// <summary>
/// Mixes only playerId and playerType; leaving out the buffer and the string still gives equal
/// objects equal hashes.
/// </summary>
public override int GetHashCode() {
    int result = 17;
    result = result * 23 + _playerId.GetHashCode();
    result = result * 23 + _playerType.GetHashCode();
    return result;
}
}
} // end namespace Cyvavio.DriveEngine.NetworkService
