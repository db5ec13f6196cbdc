/*
 * Carries a player id byte and an avatar paper doll, and converts them to and from a binary
 * stream. Unpack reads the id byte and then hands the same reader to the avatar's reader
 * constructor. Pack writes the two fields in that same order, so both sides must agree on it. The
 * default constructor and the setter keep the avatar non-null, while Unpack replaces it directly.
 * Equality and hashing compare the id and the avatar by value.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
    public class PlayerAvatarUpdate
    {
        private byte _playerId;
        private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _avatar;

        public PlayerAvatarUpdate() {
          // Starts with an empty avatar, because Pack, Equals and GetHashCode all dereference
          // _avatar and would otherwise fail on a freshly made instance.
          avatar = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll();
        }

        public PlayerAvatarUpdate(byte playerId, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar)
        {
            this.playerId = playerId;
            this.avatar = avatar;
        }

        /// <summary>
        /// Fills the fields straight from the stream through Unpack. If the stream has no byte left
        /// for the id, ReadByte throws EndOfStreamException.
        /// </summary>
        public PlayerAvatarUpdate(System.IO.Stream stream) {
          Unpack(stream);
        }

        public PlayerAvatarUpdate(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public byte playerId {
          get { return _playerId; }
          set { _playerId = value; }
        }

        public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar {
          get { return _avatar; }
          set {
            if (value == null) {
              throw new ArgumentNullException("avatar cannot be null.", "value");
            }
            _avatar = value;
          }
        }

        public PlayerAvatarUpdate Initialize(byte playerId, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar)
        {
            this.playerId = playerId;
            this.avatar = avatar;
            return this;
        }

        public void Unpack(System.IO.Stream stream) {
          // The reader is neither kept nor disposed here, so this call does not close the caller's
          // stream.
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(System.IO.BinaryReader reader) {
            _playerId = reader.ReadByte();
            // Assigns the backing field directly, so the setter's null check is skipped. The
            // avatar takes its own bytes from the same reader, right after the id byte.
            _avatar = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll(reader);
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_playerId);
            _avatar.Pack(writer);
        }

        /// <summary>
        /// A constant 15: one byte for the id plus a fixed 14 counted for the avatar, without
        /// asking the avatar for its own size.
        /// </summary>
        public int Size {
          get {
            int size = 0;
            // _playerId size
            size += 1;
            // _avatar size
            size += 14;
            return size;
          }
        }

        /// <summary>
        /// Compares two lists element by element with each element's Equals. The same reference, or
        /// two null lists, count as equal, and one null list or a count mismatch counts as unequal.
        /// A null element in a1 at a compared index throws.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1, a2)) {
            return true;
          }
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
            return false;
          }
          if (a1.Count != a2.Count) {
            return false;
          }
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
              return false;
            }
          }
          return true;
        }

        /// <summary>
        /// A null left operand equals only a null right operand. Otherwise the typed Equals
        /// compares the fields and returns false for a null right operand.
        /// </summary>
        public static bool operator ==(PlayerAvatarUpdate a, PlayerAvatarUpdate b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(PlayerAvatarUpdate a, PlayerAvatarUpdate b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as PlayerAvatarUpdate);
        }

        public bool Equals(PlayerAvatarUpdate p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_playerId.Equals(p._playerId)) &&
                   (_avatar.Equals(p._avatar));
        }

        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            // In C#'s default unchecked context this wraps on overflow. For playerId 5 the running
            // hash is 17*23+5 = 396 before the avatar's hash is mixed in.
            hash = (hash * 23) + _playerId.GetHashCode();
            hash = (hash * 23) + _avatar.GetHashCode();
            return hash;
        }
    }
}
