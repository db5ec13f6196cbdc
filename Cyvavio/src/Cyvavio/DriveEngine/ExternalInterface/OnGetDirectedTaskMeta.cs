/*
 * Holds a list of DirectedTaskMeta entries and converts it to and from bytes as a two-byte count
 * followed by each entry packed by its own Pack. Unpack reads the count and builds each entry with
 * DirectedTaskMeta's reader constructor, in the same order. The setter caps the list at 65535
 * entries so the count fits an unsigned 16-bit value. Size adds the two count bytes to each
 * entry's own Size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface{
 public class OnGetDirectedTaskMeta {
  private DirectedTaskMeta[] _taskMetas;

  public OnGetDirectedTaskMeta() {
  }

 public OnGetDirectedTaskMeta(DirectedTaskMeta[] taskMetas) {
  this.taskMetas = taskMetas;
 }

 // The deserialization constructors.
 public OnGetDirectedTaskMeta(Stream stream) {
  Unpack(stream);
 }

 // The deserialization constructors.
 public OnGetDirectedTaskMeta(BinaryReader reader) {
  Unpack(reader);
 }

 public DirectedTaskMeta[] taskMetas {
  get {
   return _taskMetas;
  }
  set {
   // The limit matches the ushort count that Pack writes; null is accepted and packs as zero.
   if (value != null && value.LongLength > 65535)
   {
    throw new ArgumentException("taskMetas variable-length array is too long. Must be less than or equal to 65535.", "value");
   }
   _taskMetas = value;
  }
 }

 /// <summary>
 /// Uses the setter, so the 65535-entry limit applies, and returns this for chaining.
 /// </summary>
 public OnGetDirectedTaskMeta Initialize(DirectedTaskMeta[] taskMetas) {
  this.taskMetas = taskMetas;
  return this;
 }

 // Unpack parameters from binary stream.
 public void Unpack(Stream stream)
 {
  // The reader is not disposed, so the caller's stream stays open.
  BinaryReader reader = new BinaryReader(stream);
  Unpack(reader);
 }

 // Unpack parameters from binary reader.
 public void Unpack(BinaryReader reader)
 {
  // The count ranges from 0 to 65535; zero gives an empty array, never null.
  int taskMetasLength = reader.ReadUInt16();
  _taskMetas = new DirectedTaskMeta[taskMetasLength];
  for (int i = 0; i < taskMetasLength; i++)
   _taskMetas[i] = new DirectedTaskMeta(reader);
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
  if (_taskMetas != null)
  {
   writer.Write((ushort)_taskMetas.Length);
   for (int i = 0; i < _taskMetas.Length; i++)
   {
    if (_taskMetas[i] == null)
    {
     // The count and any earlier entries are already written when this throws.
     throw new InvalidOperationException("Arrays in messages may not have null entries.");
    }
    _taskMetas[i].Pack(writer);
   }
  }
  else
  {
   // A null list is written as a zero count and reads back as an empty array.
   writer.Write((ushort)0);
  }
 }

 // Get the number of bytes when serialized
 public int Size {
  get {
   int size = 0;
   // Two bytes for the count plus each entry's Size; three entries of 10 bytes each give 2 + 30 =
   // 32.
   size += 2;
   if (taskMetas != null)
   {
    for (int i = 0; i < taskMetas.Length; ++i)
    {
     if (taskMetas[i] == null)
     {
      throw new InvalidOperationException("Messages may not have null members.");
     }
     size += taskMetas[i].Size;
    }
   }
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

 public static bool operator ==(OnGetDirectedTaskMeta a, OnGetDirectedTaskMeta b)
 {
  // If both are null, or both are same instance, return true.
  if (ReferenceEquals(a, null))
  {
   return ReferenceEquals(b, null);
  }

  return a.Equals(b);
 }

 public static bool operator !=(OnGetDirectedTaskMeta a, OnGetDirectedTaskMeta b)
 {
  return !(a == b);
 }

 public override bool Equals(object obj)
 {
  return Equals(obj as OnGetDirectedTaskMeta);
 }

 public bool Equals(OnGetDirectedTaskMeta p)
 {
  // If parameter is null, return false.
  if (ReferenceEquals(p, null))
  {
   return false;
  }

  bool eq;

  // Return true if the fields match.
  eq = ArrayEquals(_taskMetas, p._taskMetas)
   ;

  return eq;
 }

 public override int GetHashCode()
 {
  // Returns 17 for every instance because no field enters the hash; this agrees with Equals but
  // gives all instances the same hash code.
  int result = 17;
  return result;
 }

 #endregion
}
}
