/*
 * Holds a request type and a WorldDataBroadcastRequest, and converts them to and from binary. The
 * layout is one byte for the type, then whatever the broadcast request's own Pack writes. The
 * Stream overloads wrap the stream in a BinaryReader or BinaryWriter and hand off to the
 * reader/writer overloads, so a caller that already has a reader or writer can read or write this
 * message in sequence with others. Size, equality, the == operators and the hash all combine both
 * members, and each one dereferences the broadcast request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BaseStation {
public class WorldDataRequest {
  // *** Fields ***

  private EWorldDataRequestType _requestType;
  /// <summary>
  /// No constructor lets this stay null: the setter rejects null and Unpack always assigns a
  /// freshly read instance, and Pack, Size, Equals and GetHashCode depend on that.
  /// </summary>
  private WorldDataBroadcastRequest _broadcastRequest;

  // *** Constructors ***

  public WorldDataRequest() {
    // Goes through the setter so a default request already has a broadcast part to pack, while
    // requestType stays at the enum's zero value.
    broadcastRequest = new WorldDataBroadcastRequest();
  }
  public WorldDataRequest(
    EWorldDataRequestType requestType,
    WorldDataBroadcastRequest broadcastRequest)
  {
    this.requestType = requestType;
    this.broadcastRequest = broadcastRequest;
  }

  public WorldDataRequest(Stream stream) {
    Unpack(stream);
  }

  public WorldDataRequest(BinaryReader reader) {
    Unpack(reader);
  }

  // *** Properties ***

  public EWorldDataRequestType requestType {
    get { return _requestType; }
    set { _requestType = value; }
  }

  public WorldDataBroadcastRequest broadcastRequest {
    get { return _broadcastRequest; }
    set { 
      if (value == null) {
        throw new System.ArgumentNullException("broadcastRequest cannot be null.", "value");
      }
      _broadcastRequest = value; 
    }
  }

  // *** Factory Methods ***

  public WorldDataRequest Initialize(
    EWorldDataRequestType requestType,
    WorldDataBroadcastRequest broadcastRequest)
  {
    this.requestType = requestType;
    this.broadcastRequest = broadcastRequest;
    return this;
  }

  // *** Serialization Methods ***

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    // The read order must mirror Pack: the type byte comes first, then the broadcast request
    // consumes its own bytes from the same reader.
    _requestType = (EWorldDataRequestType)reader.ReadByte();
    _broadcastRequest = new WorldDataBroadcastRequest(reader);
  }

  public void Pack(Stream stream) {
    var writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write((byte)_requestType);
    _broadcastRequest.Pack(writer);
  }

  /// <summary>
  /// Example: if the broadcast request reports 10 bytes, this returns 1 + 10 = 11.
  /// </summary>
  public Int32 Size {
    get {
        // Request type
        Int32 __size = 1;

        // Broadcast request
        __size += _broadcastRequest.Size;

        return __size;
    }
  }

  /// <summary>
  /// Compares element by element with a1[i].Equals after ruling out the same reference, one null
  /// list and differing counts, so for reference types each element of a1 must be non-null.
  /// </summary>
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (object.ReferenceEquals(a1, a2))
      return true;

    if (object.ReferenceEquals(a1, null) ||
        object.ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }
    return true;
  }

  /// <summary>
  /// Two nulls are equal, and a null left side equals only a null right side; otherwise the typed
  /// Equals decides.
  /// </summary>
  public static bool operator == (WorldDataRequest a, WorldDataRequest b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (WorldDataRequest a, WorldDataRequest b) {
    return !(a == b);
  }
  
  /// <summary>
  /// The as cast turns any argument that is not a WorldDataRequest into null, which the typed
  /// Equals reports as unequal.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as WorldDataRequest);
  }

  public bool Equals(WorldDataRequest p) {
    if (object.ReferenceEquals(p, null))
      return false;

    return (_requestType.Equals(p._requestType)) &&
           (_broadcastRequest.Equals(p._broadcastRequest));
  }

  public override int GetHashCode() {
    // unchecked lets the multiply-add wrap on overflow instead of throwing; starting from 17, the
    // first step gives 17 * 23 = 391 plus the type's hash.
    unchecked {
      int hash = 17;
      hash = hash * 23 + _requestType.GetHashCode();
      hash = hash * 23 + _broadcastRequest.GetHashCode();
      return hash;
    }
  }
}
} // end namespace BaseStation
