/*
 * Holds a typed key and value pair and converts it to and from bytes. Pack writes the type as one
 * byte, then each string as a one-byte length followed by its UTF-8 bytes, and Unpack reads them
 * back in the same order. The setters keep each string within 255 UTF-8 bytes so its length fits
 * the prefix byte. Size predicts the packed length, and the containing emotion messages add it up
 * for each entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.EmotionService{
 public class EmotionSituation {
  private EmotionSituationType _SituationType;
  private string _Key;
  private string _Value;

  public EmotionSituation() {
  }

 public EmotionSituation(EmotionSituationType SituationType, string Key, string Value) {
  this.SituationType = SituationType;
  this.Key = Key;
  this.Value = Value;
 }

 // The deserialization constructors.
 public EmotionSituation(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public EmotionSituation(BinaryReader reader) {
  Unpack(reader);
 }

 public EmotionSituationType SituationType {
  get {
   return _SituationType;
  }
  set {
   _SituationType = value;
  }
 }

 public string Key {
  get {
   return _Key;
  }
  set {
   // The limit counts UTF-8 bytes, not characters: "héllo" is five characters but six bytes,
   // because é takes two.
   if (!string.IsNullOrEmpty(value)
     && Encoding.UTF8.GetByteCount(value) > 255)
   {
    throw new ArgumentException("Key string is too long. Must decode to less than or equal to 255 bytes.", "value");
   }
   _Key = value;
  }
 }

 public string Value {
  get {
   return _Value;
  }
  set {
   if (!string.IsNullOrEmpty(value)
     && Encoding.UTF8.GetByteCount(value) > 255)
   {
    throw new ArgumentException("Value string is too long. Must decode to less than or equal to 255 bytes.", "value");
   }
   _Value = value;
  }
 }

 /// <summary>
 /// Uses the setters, so the byte limits apply, and returns this for chaining.
 /// </summary>
 public EmotionSituation Initialize(EmotionSituationType SituationType, string Key, string Value) {
  this.SituationType = SituationType;
  this.Key = Key;
  this.Value = Value;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  BinaryReader reader = new BinaryReader(stream);
  Unpack(reader);
 }

 // Unpack parameters from binary reader.
 public void Unpack(BinaryReader reader)
 {
  _SituationType = (EmotionSituationType)reader.ReadByte();
  // Reading bypasses the setters, but a one-byte length can never exceed the 255-byte limit.
  int KeyLength = reader.ReadByte();
  byte[] KeyArray = reader.ReadBytes(KeyLength);
  // A zero length decodes to an empty string, so a null Key written by Pack comes back as "", and
  // string.Equals treats "" and null as different.
  _Key = Encoding.UTF8.GetString(KeyArray);
  int ValueLength = reader.ReadByte();
  byte[] ValueArray = reader.ReadBytes(ValueLength);
  _Value = Encoding.UTF8.GetString(ValueArray);
 }

 // Pack parameters into binary stream.
 public void Pack(Stream stream)
 {
  BinaryWriter writer = new BinaryWriter(stream);
  Pack(writer);
 }

 // Pack parameters into binary writer.
 public void Pack(BinaryWriter writer)
 {
  writer.Write((byte)_SituationType);
  if (_Key != null)
  {
   byte[] KeyArray = Encoding.UTF8.GetBytes(_Key);
   // The byte cast holds because the Key setter limits the encoded length to 255.
   writer.Write((byte)KeyArray.Length);
   writer.Write(KeyArray);
  }
  else {
   writer.Write((byte)0);
  }
  if (_Value != null)
  {
   byte[] ValueArray = Encoding.UTF8.GetBytes(_Value);
   writer.Write((byte)ValueArray.Length);
   writer.Write(ValueArray);
  }
  else {
   writer.Write((byte)0);
  }
 }

 // Get the number of bytes when serialized
 public int Size {
  get {
   // One byte for the type and one length byte per string; Key "ab" and Value "xyz" give 1 + 1 + 2
   // + 1 + 3 = 8.
   int size = 0;
   size += 1;
   size += 1;
   if (Key != null)
    size += Encoding.UTF8.GetByteCount(Key);
   size += 1;
   if (Value != null)
    size += Encoding.UTF8.GetByteCount(Value);
   return size;
  }
 }

 #region Equality members

 public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
 {
  if (ReferenceEquals(a1, a2))
   return true;

  if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
   return false;

  if (a1.Count != a2.Count)
   return false;

  for (int i = 0; i < a1.Count; ++i)
  {
   if (!a1[i].Equals(a2[i]))
    return false;
  }

  return true;
 }

 public static bool operator ==(EmotionSituation a, EmotionSituation b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(EmotionSituation a, EmotionSituation b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as EmotionSituation);
 }

 public bool Equals(EmotionSituation p)
 {
  // If parameter is null, return false.
  if (ReferenceEquals(p, null))
  {
   return false;
  }

  bool eq;

  // Return true if the fields match.
  eq = (_SituationType.Equals(p._SituationType))
   && (string.Equals(_Key, p._Key))
   && (string.Equals(_Value, p._Value))
   ;

  return eq;
 }

 public override int GetHashCode()
 {
  int result = 17;
  // Only the type feeds the hash, so pairs with the same type but different strings share a hash
  // code while staying consistent with Equals.
  result = result * 23 + _SituationType.GetHashCode();
  return result;
 }

 #endregion
}
}
