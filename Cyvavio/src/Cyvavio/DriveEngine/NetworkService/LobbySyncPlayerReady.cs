/*
 * Pairs a lobby sync type with a player byte and serialises them as exactly two bytes, sync type
 * first. Unpack reads them back in that order and Size is fixed at 2. Pack, Unpack, Size, Equals
 * and GetHashCode all encode this one layout and must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace Cyvavio.DriveEngine.NetworkService {
public class LobbySyncPlayerReady {
public LobbySyncPlayerReady() {
}
public LobbySyncPlayerReady(
Cyvavio.DriveEngine.GameService.LobbySyncType syncType, 
byte playerId)
{
this.syncType = syncType;
this.playerId = playerId;
}

public LobbySyncPlayerReady(Stream stream) {
Unpack(stream);
}

public LobbySyncPlayerReady(BinaryReader reader) {
Unpack(reader);
}

private Cyvavio.DriveEngine.GameService.LobbySyncType _syncType;
public Cyvavio.DriveEngine.GameService.LobbySyncType syncType { get { return _syncType; } set { _syncType = value; } }
private byte _playerId;
public byte playerId { get { return _playerId; } set { _playerId = value; } }
public LobbySyncPlayerReady Initialize(
Cyvavio.DriveEngine.GameService.LobbySyncType syncType, 
byte playerId)
{
this.syncType = syncType;
this.playerId = playerId;
return this;
}

public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

public void Unpack(BinaryReader reader) {
// Order matters: the first byte is the sync type and the second the player, so swapping either
// side misreads both fields without any error.
_syncType = (Cyvavio.DriveEngine.GameService.LobbySyncType)reader.ReadByte();
_playerId = reader.ReadByte();
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

public void Pack(BinaryWriter writer) {
// The (byte) cast keeps only the low 8 bits of the sync value.
writer.Write((byte)_syncType);
writer.Write(_playerId);
}

public int Size {
get {
int __size = 0;
__size += 1; // _syncType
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

/// <summary>
/// Null on both sides compares equal; null on only one side compares unequal.
/// </summary>
public static bool operator ==(LobbySyncPlayerReady a, LobbySyncPlayerReady b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(LobbySyncPlayerReady a, LobbySyncPlayerReady b) {
return !(a == b);
}

public override bool Equals(object obj) {
return Equals(obj as LobbySyncPlayerReady);
}

public bool Equals(LobbySyncPlayerReady p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
return _syncType.Equals(p._syncType) && 
_playerId.Equals(p._playerId);
}

public override int GetHashCode() {
    int result = 17;
    // For sync hash s and player p the result is (17 * 23 + s) * 23 + p; s = 1 and p = 4 give 392
    // * 23 + 4 = 9020.
    result = result * 23 + _syncType.GetHashCode();
    result = result * 23 + _playerId.GetHashCode();
    return result;
}
}
} // end namespace Cyvavio.DriveEngine.NetworkService
