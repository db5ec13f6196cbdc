/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Wraps one AvatarPaperDoll as a message that can be packed to and unpacked from a binary stream.
/// Every constructor leaves the wrapped doll non-null: the default one builds an empty doll, the
/// property setter rejects null, and Unpack builds a fresh doll from the reader. Pack, Equals and
/// GetHashCode all pass through to that doll, so this class adds no bytes or state of its own
/// around it.
/// </summary>
public class AvatarPaperDollUpdated  {
  private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _avatarPaperDoll;

  public AvatarPaperDollUpdated() {
   avatarPaperDoll = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll();
  }

  public AvatarPaperDollUpdated(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatarPaperDoll) {
    this.avatarPaperDoll = avatarPaperDoll;
  }

  public AvatarPaperDollUpdated(Stream stream) {
    Unpack(stream);
  }

  public AvatarPaperDollUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatarPaperDoll {
    get { return _avatarPaperDoll; }
    set {
      if (value == null) {
        throw new System.ArgumentNullException("avatarPaperDoll cannot be null.", "value");
      }
      _avatarPaperDoll = value;
    }
  }

  // initialize instance variables to values
    public AvatarPaperDollUpdated Initialize(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll  avatarPaperDoll) {
    // Goes through the property setter, so a null doll still throws; returning this lets the call
    // be chained after construction.
    this.avatarPaperDoll = avatarPaperDoll;
    return this;
  }

  public void Unpack(Stream stream) {
    // The reader is not disposed, so the caller's stream stays open after unpacking.
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // Assigns the field directly and skips the setter's null check; the new doll reads its own
   // bytes starting at the reader's current position.
   _avatarPaperDoll = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll(reader);
  }

  public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
   // Writes only the doll's bytes, with no header or length before them, which is exactly what
   // Unpack reads back.
   _avatarPaperDoll.Pack(writer);
  }
  public int Size {
    get {
      int size = 0;
      // A fixed 14 bytes is reported whatever the doll contains.
      size += 14;
      return size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    // Same list or both null gives true; one null or differing counts gives false; otherwise
    // elements are compared in order with the first list's Equals, so [1,2] against [1,3] fails at
    // index 1.
    if (ReferenceEquals(a1, a2))
        return true;

    if (ReferenceEquals(a1, null) ||
        ReferenceEquals(a2, null))
        return false;

    if (a1.Count != a2.Count)
        return false;

    for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
            return false;
    }

    return true;
  }

  public static bool operator ==(AvatarPaperDollUpdated a, AvatarPaperDollUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    // a is non-null here, and Equals returns false for a null b.
    return a.Equals(b);
  }

  public static bool operator !=(AvatarPaperDollUpdated a, AvatarPaperDollUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    // The as cast yields null for any other type, so such comparisons return false.
    return Equals (obj as AvatarPaperDollUpdated);
  }

  public bool Equals(AvatarPaperDollUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        return (_avatarPaperDoll.Equals(p._avatarPaperDoll));
  }

  public override int GetHashCode()
  {
    int hash = 17;
    // With one field the hash is 17 * 23 = 391 plus the doll's hash, wrapping on int overflow in
    // the default unchecked context.
    hash = hash * 23 + _avatarPaperDoll.GetHashCode();
    return hash;
  }
} // end class AvatarPaperDollUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
