/*
 * Holds an emotion request tied to a vehicle type id and converts it to and from bytes. Pack
 * writes these fields in order: the event as one byte, the vehicle type id as two bytes, the
 * interrupt flag, a one-byte situation count with each EmotionSituation packed after it, and the
 * callback byte. Unpack reads the same order back, so both methods must change together. Size
 * totals the packed length without writing, and the equality members compare every field, with the
 * situations compared element by element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Cyvavio.DriveEngine.EmotionService{
 public class VehicleEmotion {
  private VehicleEmotionEvent _emotionEvent;
  private ushort _vehicleTypeId;
  private bool _interruptConversation;
  /// <summary>
  /// Limited to 255 entries by the setter, because Pack stores the count in a single byte.
  /// </summary>
  private EmotionSituation[] _situationList;
  private byte _callbackId;

  public VehicleEmotion() {
  }

 /// <summary>
 /// Assigns through the setters, so a list of more than 255 entries throws at construction.
 /// </summary>
 public VehicleEmotion(VehicleEmotionEvent emotionEvent, ushort vehicleTypeId, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
  this.emotionEvent = emotionEvent;
  this.vehicleTypeId = vehicleTypeId;
  this.interruptConversation = interruptConversation;
  this.situationList = situationList;
  this.callbackId = callbackId;
 }

 // The deserialization constructors.
 public VehicleEmotion(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public VehicleEmotion(BinaryReader reader) {
  Unpack(reader);
 }

 public VehicleEmotionEvent emotionEvent {
  get {
   return _emotionEvent;
  }
  set {
   _emotionEvent = value;
  }
 }

 public ushort vehicleTypeId {
  get {
   return _vehicleTypeId;
  }
  set {
   _vehicleTypeId = value;
  }
 }

 public bool interruptConversation {
  get {
   return _interruptConversation;
  }
  set {
   _interruptConversation = value;
  }
 }

 public EmotionSituation[] situationList {
  get {
   return _situationList;
  }
  set {
   // Null is allowed and packs as a zero count; 256 or more entries would overflow the one-byte
   // count.
   if (value != null && value.LongLength > 255)
   {
    throw new ArgumentException("situationList variable-length array is too long. Must be less than or equal to 255.", "value");
   }
   _situationList = value;
  }
 }

 public byte callbackId {
  get {
   return _callbackId;
  }
  set {
   _callbackId = value;
  }
 }

 /// <summary>
 /// Uses the setters, so the limit applies, and returns this so an existing instance can be
 /// refilled and used in one expression.
 /// </summary>
 public VehicleEmotion Initialize(VehicleEmotionEvent emotionEvent, ushort vehicleTypeId, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
  this.emotionEvent = emotionEvent;
  this.vehicleTypeId = vehicleTypeId;
  this.interruptConversation = interruptConversation;
  this.situationList = situationList;
  this.callbackId = callbackId;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  // The reader is left undisposed, so the caller's stream remains open.
  BinaryReader reader = new BinaryReader(stream);
  Unpack(reader);
 }

 // Unpack parameters from binary reader.
 public void Unpack(BinaryReader reader)
 {
  _emotionEvent = (VehicleEmotionEvent)reader.ReadByte();
  _vehicleTypeId = reader.ReadUInt16();
  _interruptConversation = reader.ReadBoolean();
  // The single count byte caps the list at 255; zero gives an empty array rather than null.
  int situationListLength = reader.ReadByte();
  _situationList = new EmotionSituation[situationListLength];
  for (int i = 0; i < situationListLength; i++)
   _situationList[i] = new EmotionSituation(reader);
  _callbackId = reader.ReadByte();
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
  writer.Write((byte)_emotionEvent);
  // Written as two bytes, matching the ReadUInt16 in Unpack.
  writer.Write(_vehicleTypeId);
  writer.Write(_interruptConversation);
  if (_situationList != null)
  {
   writer.Write((byte)_situationList.Length);
   for (int i = 0; i < _situationList.Length; i++)
   {
    if (_situationList[i] == null)
    {
     // The event, id, flag, count and earlier entries have already been written to the writer when
     // this throws.
     throw new InvalidOperationException("Arrays in messages may not have null entries.");
    }
    _situationList[i].Pack(writer);
   }
  }
  else
  {
   // A null list is written as a zero count, so it reads back as an empty array.
   writer.Write((byte)0);
  }
  writer.Write(_callbackId);
 }

 // Get the number of bytes when serialized
 public int Size {
  get {
   int size = 0;
   // One byte for the event, two for the vehicle type id, one for the flag, one for the count,
   // then the situations and the callback byte; with no situations the size is 1 + 2 + 1 + 1 + 1 =
   // 6.
   size += 1;
   size += 2;
   size += 1;
   size += 1;
   if (situationList != null)
   {
    for (int i = 0; i < situationList.Length; ++i)
    {
     if (situationList[i] == null)
     {
      throw new InvalidOperationException("Messages may not have null members.");
     }
     size += situationList[i].Size;
    }
   }
   size += 1;
   return size;
  }
 }

 #region Equality members

 /// <summary>
 /// Same reference, or equal counts with pairwise Equals, gives true; exactly one null gives false.
 /// </summary>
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

 public static bool operator ==(VehicleEmotion a, VehicleEmotion b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(VehicleEmotion a, VehicleEmotion b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as VehicleEmotion);
 }

 public bool Equals(VehicleEmotion p)
 {
  // If parameter is null, return false.
  if (ReferenceEquals(p, null))
  {
   return false;
  }

  bool eq;

  // Return true if the fields match.
  eq = (_emotionEvent.Equals(p._emotionEvent))
   && (_vehicleTypeId.Equals(p._vehicleTypeId))
   && (_interruptConversation.Equals(p._interruptConversation))
   && ArrayEquals(_situationList, p._situationList)
   && (_callbackId.Equals(p._callbackId))
   ;

  return eq;
 }

 public override int GetHashCode()
 {
  int result = 17;
  // The hash mixes only the scalar fields, so the situations never change it, and equal instances
  // still hash alike.
  result = result * 23 + _emotionEvent.GetHashCode();
  result = result * 23 + _vehicleTypeId.GetHashCode();
  result = result * 23 + _interruptConversation.GetHashCode();
  result = result * 23 + _callbackId.GetHashCode();
  return result;
 }

 #endregion
}
}
