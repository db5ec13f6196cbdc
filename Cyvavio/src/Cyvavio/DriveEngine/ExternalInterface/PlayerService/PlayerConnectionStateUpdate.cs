/*
 * Reports one player's connection state together with a connection-flags value, packed as three
 * single bytes in the order id, state, flags. Unpack and Pack walk the fields in that order,
 * casting the two enums from and to bytes, so the wire size is always the 3 that Size returns.
 * Every field is a value type, so a default-constructed instance needs no setup. Equals, the
 * operators and GetHashCode compare and mix all three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
    public class PlayerConnectionStateUpdate
    {
        private byte _playerId;
        private PlayerConnectionState _state;
        private ConnectionFlags _connectionType;

        /// <summary>
        /// All three fields start at zero: id 0 and each enum's zero value.
        /// </summary>
        public PlayerConnectionStateUpdate() {
        }

        /// <summary>
        /// Assigns through the properties, which do no checking, so any enum value is kept as
        /// given.
        /// </summary>
        public PlayerConnectionStateUpdate(byte playerId, PlayerConnectionState state, ConnectionFlags connectionType)
        {
            this.playerId = playerId;
            this.state = state;
            this.connectionType = connectionType;
        }

        public PlayerConnectionStateUpdate(System.IO.Stream stream) {
          Unpack(stream);
        }

        public PlayerConnectionStateUpdate(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public byte playerId {
          get { return _playerId; }
          set { _playerId = value; }
        }

        public PlayerConnectionState state {
          get { return _state; }
          set { _state = value; }
        }

        public ConnectionFlags connectionType {
          get { return _connectionType; }
          set { _connectionType = value; }
        }

        public PlayerConnectionStateUpdate Initialize(byte playerId, PlayerConnectionState state, ConnectionFlags connectionType)
        {
            this.playerId = playerId;
            this.state = state;
            this.connectionType = connectionType;
            return this;
        }

        public void Unpack(System.IO.Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// Reads exactly three bytes. Bytes that match no defined member are still cast into the
        /// enum fields. If the stream ends early, the fields read before the failure have already
        /// been overwritten.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
            _playerId = reader.ReadByte();
            _state = (PlayerConnectionState)reader.ReadByte();
            _connectionType = (ConnectionFlags)reader.ReadByte();
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write((byte)_state);
            // Each enum is narrowed to one byte, so Pack followed by Unpack gives back the same
            // values only when both fit in 0–255.
            writer.Write((byte)_connectionType);
        }

        /// <summary>
        /// Always 3, matching the three bytes that Pack writes.
        /// </summary>
        public int Size {
          get {
            int size = 0;
            // _playerId size
            size += 1;
            // _state size
            size += 1;
            // _connectionType size
            size += 1;
            return size;
          }
        }

        /// <summary>
        /// Element-wise list comparison. Lists that are the same reference or both null are equal;
        /// a single null list or a count mismatch is unequal; otherwise every pair must pass
        /// Equals.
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
        /// A null left side equals only a null right side, which keeps == from calling Equals on
        /// null.
        /// </summary>
        public static bool operator ==(PlayerConnectionStateUpdate a, PlayerConnectionStateUpdate b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(PlayerConnectionStateUpdate a, PlayerConnectionStateUpdate b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as PlayerConnectionStateUpdate);
        }

        /// <summary>
        /// Compares id, state and flags with short-circuit &amp;&amp;, so the first differing field
        /// ends the check. Both enums are compared by value.
        /// </summary>
        public bool Equals(PlayerConnectionStateUpdate p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_playerId.Equals(p._playerId)) &&
                   (_state.Equals(p._state)) &&
                   (_connectionType.Equals(p._connectionType));
        }

        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            hash = (hash * 23) + _playerId.GetHashCode();
            hash = (hash * 23) + _state.GetHashCode();
            // Fields are mixed in id, state, flags order, so swapping the values of two fields
            // usually changes the hash. Id 2 gives 17*23+2 = 393 before state is added.
            hash = (hash * 23) + _connectionType.GetHashCode();
            return hash;
        }
    }
}
