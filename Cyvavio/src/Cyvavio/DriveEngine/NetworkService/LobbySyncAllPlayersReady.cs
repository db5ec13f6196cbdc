/*
 * Wraps a single LobbySyncType value and serialises it as one byte. Pack and Unpack mirror each
 * other and Size is fixed at 1, so the message always occupies exactly one byte. Equality and
 * hashing both depend only on that value.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace Cyvavio.DriveEngine.NetworkService {
public class LobbySyncAllPlayersReady {
public LobbySyncAllPlayersReady() {
}
public LobbySyncAllPlayersReady(
Cyvavio.DriveEngine.GameService.LobbySyncType syncType)
{
this.syncType = syncType;
}

public LobbySyncAllPlayersReady(Stream stream) {
Unpack(stream);
}

public LobbySyncAllPlayersReady(BinaryReader reader) {
Unpack(reader);
}

private Cyvavio.DriveEngine.GameService.LobbySyncType _syncType;
public Cyvavio.DriveEngine.GameService.LobbySyncType syncType { get { return _syncType; } set { _syncType = value; } }
public LobbySyncAllPlayersReady Initialize(
Cyvavio.DriveEngine.GameService.LobbySyncType syncType)
{
this.syncType = syncType;
return this;
}

public void Unpack(Stream stream) {
var reader = new BinaryReader(stream);
Unpack(reader);
}

public void Unpack(BinaryReader reader) {
// The byte is cast straight to the enum, so a value outside its defined members is kept as read
// rather than rejected.
_syncType = (Cyvavio.DriveEngine.GameService.LobbySyncType)reader.ReadByte();
}
public void Pack(Stream stream) {
var writer = new BinaryWriter(stream);
Pack(writer);
}

public void Pack(BinaryWriter writer) {
// The (byte) cast keeps only the low 8 bits, so only sync values from 0 to 255 survive a Pack then
// Unpack round trip.
writer.Write((byte)_syncType);
}

public int Size {
get {
int __size = 0;
__size += 1; // _syncType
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
/// Two null operands compare equal; a null on only one side makes the result false.
/// </summary>
public static bool operator ==(LobbySyncAllPlayersReady a, LobbySyncAllPlayersReady b) {
// Check for null on left side.
if (Object.ReferenceEquals(a, null)) {
return (Object.ReferenceEquals(b, null));
}
return a.Equals(b);
}

public static bool operator !=(LobbySyncAllPlayersReady a, LobbySyncAllPlayersReady b) {
return !(a == b);
}

public override bool Equals(object obj) {
return Equals(obj as LobbySyncAllPlayersReady);
}

public bool Equals(LobbySyncAllPlayersReady p) {
// If parameter is null, return false.
if (Object.ReferenceEquals(p, null)) {
return false;
}
return _syncType.Equals(p._syncType);
}

public override int GetHashCode() {
    int result = 17;
    // The result is 391 (17 * 23) plus the sync value's hash, so equal sync types always give
    // equal hashes.
    result = result * 23 + _syncType.GetHashCode();
    return result;
}
}
} // end namespace Cyvavio.DriveEngine.NetworkService
