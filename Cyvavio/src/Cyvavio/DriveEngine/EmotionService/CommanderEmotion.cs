/*
 * Holds one emotion request tied to a commander id and converts it to and from a fixed binary
 * layout with BinaryReader and BinaryWriter. Pack writes these fields in order: the event as one
 * byte, the commander id as two bytes, the interrupt flag as one byte, a one-byte situation count
 * followed by each EmotionSituation packed in turn, and the callback byte. Unpack reads the same
 * fields in the same order, so the two methods must change together. Size predicts the packed
 * length without writing anything. The equality members compare every field, including the
 * situations element by element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Cyvavio.DriveEngine.EmotionService{
 public class CommanderEmotion {
  private CommanderEmotionEvent _emotionEvent;
  private ushort _commanderId;
  private bool _interruptConversation;
  /// <summary>
  /// Limited to 255 entries by the property setter, because Pack stores the count in a single byte.
  /// </summary>
  private EmotionSituation[] _situationList;
  private byte _callbackId;

  public CommanderEmotion() {
  }

 public CommanderEmotion(CommanderEmotionEvent emotionEvent, ushort commanderId, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
  this.emotionEvent = emotionEvent;
  this.commanderId = commanderId;
  this.interruptConversation = interruptConversation;
  this.situationList = situationList;
  this.callbackId = callbackId;
 }

 // The deserialization constructors.
 public CommanderEmotion(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public CommanderEmotion(BinaryReader reader) {
  Unpack(reader);
 }

 public CommanderEmotionEvent emotionEvent {
  get {
   return _emotionEvent;
  }
  set {
   _emotionEvent = value;
  }
 }

 public ushort commanderId {
  get {
   return _commanderId;
  }
  set {
   _commanderId = value;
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
   // Null is accepted and packs as a count of zero; 256 or more entries would not fit the one-byte
   // count that Pack writes.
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
 /// Goes through the property setters, so the 255-entry limit applies, and returns this so an
 /// existing instance can be refilled and used in one expression.
 /// </summary>
 public CommanderEmotion Initialize(CommanderEmotionEvent emotionEvent, ushort commanderId, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
  this.emotionEvent = emotionEvent;
  this.commanderId = commanderId;
  this.interruptConversation = interruptConversation;
  this.situationList = situationList;
  this.callbackId = callbackId;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  // The reader is not disposed, so the caller's stream stays open after the read.
  BinaryReader reader = new BinaryReader(stream);
  Unpack(reader);
 }

 // Unpack parameters from binary reader.
 public void Unpack(BinaryReader reader)
 {
  _emotionEvent = (CommanderEmotionEvent)reader.ReadByte();
  _commanderId = reader.ReadUInt16();
  _interruptConversation = reader.ReadBoolean();
  // The count is a single byte, so at most 255 situations are read; a count of zero gives an empty
  // array, never null.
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
  // The enum is narrowed to one byte, matching the single byte that Unpack casts back.
  writer.Write((byte)_emotionEvent);
  writer.Write(_commanderId);
  writer.Write(_interruptConversation);
  if (_situationList != null)
  {
   writer.Write((byte)_situationList.Length);
   for (int i = 0; i < _situationList.Length; i++)
   {
    if (_situationList[i] == null)
    {
     // The earlier fields and any entries before the null one have already been written to the
     // writer when this throws.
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
   // One byte for the event, two for the ushort commander id, one for the flag, one for the count,
   // then the situations and the callback byte; two 8-byte situations give 1 + 2 + 1 + 1 + 16 + 1
   // = 22.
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
 /// True when both lists are the same reference, or have equal counts and pairwise equal elements
 /// by Equals; exactly one null gives false.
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

 public static bool operator ==(CommanderEmotion a, CommanderEmotion b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(CommanderEmotion a, CommanderEmotion b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as CommanderEmotion);
 }

 public bool Equals(CommanderEmotion p)
 {
  // If parameter is null, return false.
  if (ReferenceEquals(p, null))
  {
   return false;
  }

  bool eq;

  // Return true if the fields match.
  eq = (_emotionEvent.Equals(p._emotionEvent))
   && (_commanderId.Equals(p._commanderId))
   && (_interruptConversation.Equals(p._interruptConversation))
   && ArrayEquals(_situationList, p._situationList)
   && (_callbackId.Equals(p._callbackId))
   ;

  return eq;
 }

 public override int GetHashCode()
 {
  int result = 17;
  // Only the scalar fields feed the hash, so instances that differ only in their situations share
  // a hash code, which still agrees with Equals.
  result = result * 23 + _emotionEvent.GetHashCode();
  result = result * 23 + _commanderId.GetHashCode();
  result = result * 23 + _interruptConversation.GetHashCode();
  result = result * 23 + _callbackId.GetHashCode();
  return result;
 }

 #endregion
}
}
