using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface{
 /// <summary>
 /// Message with the same layout as ActivateDirectedTask: one event id packed as 8 little-endian
 /// bytes. The two types compare as different because Equals uses an "as" cast to the exact type.
 /// </summary>
 public class DeactivateDirectedTask {
  private ulong _eventId;

  public DeactivateDirectedTask() {
  }

 public DeactivateDirectedTask(ulong eventId) {
  this.eventId = eventId;
 }

 // The deserialization constructors.
 public DeactivateDirectedTask(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public DeactivateDirectedTask(BinaryReader reader) {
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

 public DeactivateDirectedTask Initialize(ulong eventId) {
  this.eventId = eventId;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  // The reader is left undisposed so the caller's stream stays open for later reads.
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
  // The writer is not disposed, because disposing it would close the caller's stream.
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
   // This must match the 8 bytes that Pack writes.
   return 8;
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

 public static bool operator ==(DeactivateDirectedTask a, DeactivateDirectedTask b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(DeactivateDirectedTask a, DeactivateDirectedTask b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as DeactivateDirectedTask);
 }

 public bool Equals(DeactivateDirectedTask p)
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
  // With the one field, the result is 17*23 plus the id's hash.
  result = result * 23 + _eventId.GetHashCode();
  return result;
 }

 #endregion
}
}
