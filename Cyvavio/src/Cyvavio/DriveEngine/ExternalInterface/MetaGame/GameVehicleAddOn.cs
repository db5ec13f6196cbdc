/*
 * Holds one vehicle add-on's catalogue entry (id, buy and sell prices, level, slot usage, style,
 * display strings and a list of eligible vehicle bytes) and converts it to and from a compact
 * binary layout. Values arrive in one of two ways. The constructors and Initialize route through
 * the property setters and their 255-byte limits, while Unpack fills the backing fields straight
 * from a BinaryReader. Pack writes the fields in the same order that Unpack reads them, and Size
 * predicts the byte count Pack will produce, so all three must be changed together. Equality
 * compares every field, while the hash uses only the numeric and enum fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame {
public class GameVehicleAddOn {
public GameVehicleAddOn() {
}
/// <summary>
/// Assigns through the properties rather than the fields, so an oversized string or array throws
/// ArgumentException here just as it would from a setter.
/// </summary>
public GameVehicleAddOn(
ushort id, 
uint price, 
uint sellPrice, 
byte level, 
byte numSlotsUsed, 
byte addOnStyle, 
string name, 
string localizedNameKey, 
InteractionStyle interactionStyle, 
string image, 
string icon, 
string schematic, 
string description, 
string localizedDescriptionKey, 
byte[] eligibleVehicles)
{
this.id = id;
this.price = price;
this.sellPrice = sellPrice;
this.level = level;
this.numSlotsUsed = numSlotsUsed;
this.addOnStyle = addOnStyle;
this.name = name;
this.localizedNameKey = localizedNameKey;
this.interactionStyle = interactionStyle;
this.image = image;
this.icon = icon;
this.schematic = schematic;
this.description = description;
this.localizedDescriptionKey = localizedDescriptionKey;
this.eligibleVehicles = eligibleVehicles;
}

/// <summary>
/// Reads the whole record starting at the stream's current position; Unpack describes the layout
/// and how a short stream is handled.
/// </summary>
public GameVehicleAddOn(Stream stream) {
Unpack(stream);
}

public GameVehicleAddOn(BinaryReader reader) {
Unpack(reader);
}

private ushort _id;
public ushort id { get { return _id; } set { _id = value; } }
private uint _price;
public uint price { get { return _price; } set { _price = value; } }
private uint _sellPrice;
public uint sellPrice { get { return _sellPrice; } set { _sellPrice = value; } }
private byte _level;
public byte level { get { return _level; } set { _level = value; } }
private byte _numSlotsUsed;
public byte numSlotsUsed { get { return _numSlotsUsed; } set { _numSlotsUsed = value; } }
private byte _addOnStyle;
public byte addOnStyle { get { return _addOnStyle; } set { _addOnStyle = value; } }

private string _name;
/// <summary>
/// The limit counts UTF-8 bytes, not characters, because Pack stores the length in one byte; 100
/// characters that each encode to 3 bytes give 300 bytes and are rejected. Null and empty values
/// skip the check.
/// </summary>
public string name { get { return _name; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _name = value; } }

private string _localizedNameKey;
/// <summary>
/// Same 255-byte UTF-8 limit as name, repeated by each string property below for the same one-byte
/// length prefix.
/// </summary>
public string localizedNameKey { get { return _localizedNameKey; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("localizedNameKey string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _localizedNameKey = value; } }
private InteractionStyle _interactionStyle;
public InteractionStyle interactionStyle { get { return _interactionStyle; } set { _interactionStyle = value; } }

private string _image;
public string image { get { return _image; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("image string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _image = value; } }

private string _icon;
public string icon { get { return _icon; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("icon string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _icon = value; } }

private string _schematic;
public string schematic { get { return _schematic; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("schematic string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _schematic = value; } }

private string _description;
public string description { get { return _description; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("description string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _description = value; } }

private string _localizedDescriptionKey;
public string localizedDescriptionKey { get { return _localizedDescriptionKey; } set { if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) { throw new ArgumentException("localizedDescriptionKey string is too long. Must decode to less than or equal to 255 bytes.", "value"); } _localizedDescriptionKey = value; } }

private byte[] _eligibleVehicles;
/// <summary>
/// The 255-element cap matches the single count byte Pack writes before the array; null is accepted
/// and packs as an empty list.
/// </summary>
public byte[] eligibleVehicles { get { return _eligibleVehicles; } set { if (value != null && value.LongLength > 255) { throw new ArgumentException("eligibleVehicles variable-length array is too long. Must be less than or equal to 255.", "value"); } _eligibleVehicles = value; } }
/// <summary>
/// Reassigns every field through the setters and returns this so calls can be chained; assignments
/// run in order, so a setter that throws leaves the earlier fields already changed.
/// </summary>
public GameVehicleAddOn Initialize(
ushort id, 
uint price, 
uint sellPrice, 
byte level, 
byte numSlotsUsed, 
byte addOnStyle, 
string name, 
string localizedNameKey, 
InteractionStyle interactionStyle, 
string image, 
string icon, 
string schematic, 
string description, 
string localizedDescriptionKey, 
byte[] eligibleVehicles)
{
this.id = id;
this.price = price;
this.sellPrice = sellPrice;
this.level = level;
this.numSlotsUsed = numSlotsUsed;
this.addOnStyle = addOnStyle;
this.name = name;
this.localizedNameKey = localizedNameKey;
this.interactionStyle = interactionStyle;
this.image = image;
this.icon = icon;
this.schematic = schematic;
this.description = description;
this.localizedDescriptionKey = localizedDescriptionKey;
this.eligibleVehicles = eligibleVehicles;
return this;
}

/// <summary>
/// Wraps the stream in a new BinaryReader on each call, so reading starts wherever the stream's
/// position currently is.
/// </summary>
public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

/// <summary>
/// Reads fields in exactly the order Pack writes them, with multi-byte integers little-endian as
/// BinaryReader defines. It assigns the backing fields directly and skips the setters, which cannot
/// matter for lengths because a one-byte prefix never exceeds 255.
/// </summary>
public void Unpack(BinaryReader reader) {
_id = reader.ReadUInt16();
_price = reader.ReadUInt32();
_sellPrice = reader.ReadUInt32();
_level = reader.ReadByte();
_numSlotsUsed = reader.ReadByte();
_addOnStyle = reader.ReadByte();
{
// Each string is a one-byte length followed by that many UTF-8 bytes; a zero length yields an
// empty string, never null. ReadBytes returns fewer bytes than asked if the stream ends early.
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_name = Encoding.UTF8.GetString(__bytes);
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_localizedNameKey = Encoding.UTF8.GetString(__bytes);
}
// The enum is stored as one byte and cast back without checking that it names a defined member.
_interactionStyle = (InteractionStyle)reader.ReadByte();
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_image = Encoding.UTF8.GetString(__bytes);
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_icon = Encoding.UTF8.GetString(__bytes);
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_schematic = Encoding.UTF8.GetString(__bytes);
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_description = Encoding.UTF8.GetString(__bytes);
}
{
int __count = reader.ReadByte();
var __bytes = reader.ReadBytes(__count);
_localizedDescriptionKey = Encoding.UTF8.GetString(__bytes);
}
{
// The eligible-vehicle list is a one-byte count then one byte per entry; a count of zero gives an
// empty array rather than null, and a missing byte throws EndOfStreamException.
int __count = reader.ReadByte();
_eligibleVehicles = new byte[__count];
for (uint i = 0; i < __count; ++i) {
byte __val;
__val = reader.ReadByte();
_eligibleVehicles[i] = __val;
}
}
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

/// <summary>
/// Emits the fixed-width numbers first, then the length-prefixed strings, the enum byte and the
/// array, mirroring Unpack's order.
/// </summary>
public void Pack(BinaryWriter writer) {
writer.Write(_id);
writer.Write(_price);
writer.Write(_sellPrice);
writer.Write(_level);
writer.Write(_numSlotsUsed);
writer.Write(_addOnStyle);
{
// A null string writes only a zero length and reads back as an empty string. The (byte) cast
// cannot wrap, because the setter has held the encoded length to 255.
if (_name != null) {
var __bytes = Encoding.UTF8.GetBytes(_name);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
if (_localizedNameKey != null) {
var __bytes = Encoding.UTF8.GetBytes(_localizedNameKey);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
writer.Write((byte)_interactionStyle);
{
if (_image != null) {
var __bytes = Encoding.UTF8.GetBytes(_image);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
if (_icon != null) {
var __bytes = Encoding.UTF8.GetBytes(_icon);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
if (_schematic != null) {
var __bytes = Encoding.UTF8.GetBytes(_schematic);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
if (_description != null) {
var __bytes = Encoding.UTF8.GetBytes(_description);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
if (_localizedDescriptionKey != null) {
var __bytes = Encoding.UTF8.GetBytes(_localizedDescriptionKey);
writer.Write((byte)__bytes.Length);
writer.Write(__bytes);
} else {
writer.Write((byte)0);
}
}
{
// Null writes a zero count, which Unpack turns into an empty array.
if (_eligibleVehicles != null) {
writer.Write((byte)_eligibleVehicles.Length);
for (uint i = 0; i < _eligibleVehicles.Length; ++i) {
var __item = _eligibleVehicles[i];
writer.Write(__item);
}
} else {
writer.Write((byte)0);
}
}
}

/// <summary>
/// Adds the fixed widths (2+4+4+1+1+1 = 13), one length byte for each of the seven strings, the
/// enum byte, the array count byte and the variable payloads. With every string and the array null
/// or empty the result is 22; name "Turbo" plus three eligible vehicles gives 22 + 5 + 3 = 30.
/// </summary>
public int Size {
get {
int __size = 0;
__size += 2;
__size += 4;
__size += 4;
__size += 1;
__size += 1;
__size += 1;
__size += 1; if (name != null) {
__size += Encoding.UTF8.GetByteCount(name);
}
__size += 1; if (localizedNameKey != null) {
__size += Encoding.UTF8.GetByteCount(localizedNameKey);
}
__size += 1; // _interactionStyle
__size += 1; if (image != null) {
__size += Encoding.UTF8.GetByteCount(image);
}
__size += 1; if (icon != null) {
__size += Encoding.UTF8.GetByteCount(icon);
}
__size += 1; if (schematic != null) {
__size += Encoding.UTF8.GetByteCount(schematic);
}
__size += 1; if (description != null) {
__size += Encoding.UTF8.GetByteCount(description);
}
__size += 1; if (localizedDescriptionKey != null) {
__size += Encoding.UTF8.GetByteCount(localizedDescriptionKey);
}
__size += 1; if (eligibleVehicles != null) {
__size += eligibleVehicles.Length * sizeof(byte);
}
return __size;
}
}
/// <summary>
/// Two null references count as equal and one null as unequal; otherwise it compares lengths, then
/// each element with Equals, stopping at the first mismatch.
/// </summary>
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

/// <summary>
/// A null left operand is handled here; a null right operand reaches Equals(GameVehicleAddOn),
/// which returns false.
/// </summary>
public static bool operator ==(GameVehicleAddOn a, GameVehicleAddOn b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(GameVehicleAddOn a, GameVehicleAddOn b) {
return !(a == b);
}

/// <summary>
/// An argument of any other type becomes null through the as cast and so compares unequal.
/// </summary>
public override bool Equals(object obj) {
return Equals(obj as GameVehicleAddOn);
}

public bool Equals(GameVehicleAddOn p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
// string.Equals compares ordinally and treats null and empty as different, so a field that was
// null before a Pack and Unpack round trip compares unequal afterwards.
return _id.Equals(p._id) && 
_price.Equals(p._price) && 
_sellPrice.Equals(p._sellPrice) && 
_level.Equals(p._level) && 
_numSlotsUsed.Equals(p._numSlotsUsed) && 
_addOnStyle.Equals(p._addOnStyle) && 
string.Equals(_name, p._name) && 
string.Equals(_localizedNameKey, p._localizedNameKey) && 
_interactionStyle.Equals(p._interactionStyle) && 
string.Equals(_image, p._image) && 
string.Equals(_icon, p._icon) && 
string.Equals(_schematic, p._schematic) && 
string.Equals(_description, p._description) && 
string.Equals(_localizedDescriptionKey, p._localizedDescriptionKey) && 
ArrayEquals(_eligibleVehicles, p._eligibleVehicles);
}

/// <summary>
/// Mixes only the numeric and enum fields with the 17/23 multiply-add pattern. Objects that are
/// equal under Equals share these fields and so share a hash, even though the strings and the array
/// are left out.
/// </summary>
public override int GetHashCode() {
    int result = 17;
    result = result * 23 + _id.GetHashCode();
    result = result * 23 + _price.GetHashCode();
    result = result * 23 + _sellPrice.GetHashCode();
    result = result * 23 + _level.GetHashCode();
    result = result * 23 + _numSlotsUsed.GetHashCode();
    result = result * 23 + _addOnStyle.GetHashCode();
    result = result * 23 + _interactionStyle.GetHashCode();
    return result;
}
}
} // end namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
