using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface{
 /// <summary>
 /// Message carrying one event id. Its wire form is exactly 8 bytes: the id as a little-endian
 /// unsigned 64-bit integer.
 /// </summary>
 public class ActivateDirectedTask {
  private ulong _eventId;

  public ActivateDirectedTask() {
  }

 public ActivateDirectedTask(ulong eventId) {
  this.eventId = eventId;
 }

 // The deserialization constructors.
 public ActivateDirectedTask(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public ActivateDirectedTask(BinaryReader reader) {
  Unpack(reader);
 }

 public ulong eventId {
  get {
   return _eventId;
  }
  set {
   _eventId = value;
  }
 }

 public ActivateDirectedTask Initialize(ulong eventId) {
  this.eventId = eventId;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  // The reader is not disposed, because disposing a BinaryReader closes the stream under it. The
  // caller keeps ownership of the stream.
  BinaryReader reader = new BinaryReader(stream);
  Unpack(reader);
 }

 // Unpack parameters from binary reader.
 public void Unpack(BinaryReader reader)
 {
  // This throws EndOfStreamException if fewer than 8 bytes remain.
  _eventId = reader.ReadUInt64();
 }

 // Pack parameters into binary stream.
 public void Pack(Stream stream)
 {
  // The writer is left undisposed so the caller's stream stays open. BinaryWriter buffers nothing
  // for a stream, so the bytes are already written when this returns.
  BinaryWriter writer = new BinaryWriter(stream);
  Pack(writer);
 }

 // Pack parameters into binary writer.
 public void Pack(BinaryWriter writer)
 {
  writer.Write(_eventId);
 }

 // Get the number of bytes when serialized
 public int Size {
  get {
   // This must stay equal to the bytes Pack writes. Callers size buffers from it.
   return 8;
  }
 }

 #region Equality members

 /// <summary>
 /// Compares the lists element by element with Equals. Two null lists compare equal, and one null
 /// list never matches a non-null one.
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

 public static bool operator ==(ActivateDirectedTask a, ActivateDirectedTask b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(ActivateDirectedTask a, ActivateDirectedTask b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as ActivateDirectedTask);
 }

 public bool Equals(ActivateDirectedTask p)
 {
  // If parameter is null, return false.
  if (ReferenceEquals(p, null))
  {
   return false;
  }

  bool eq;

  // Return true if the fields match.
  eq = (_eventId.Equals(p._eventId))
   ;

  return eq;
 }

 public override int GetHashCode()
 {
  int result = 17;
  // This is the same formula that the equality check uses. With the one field, the result is 17*23
  // plus the id's hash.
  result = result * 23 + _eventId.GetHashCode();
  return result;
 }

 #endregion
}
}
