/*
 * Holds a player id and a preferred connection type, and serializes them as exactly two bytes.
 * Unpack reads the id and then one byte that it casts to the connection type enum. Pack writes the
 * same two bytes in the same order, so the wire form is fixed at the 2 bytes that Size reports.
 * Equality and the hash cover both fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyvavio.DriveEngine.NetworkService;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
    public class PlayerConnectRequest
    {
        private byte _playerId;
        private ConnectionType _preferredConnectionType;

        /// <summary>
        /// Leaves both fields at their defaults: id 0 and the enum's zero value.
        /// </summary>
        public PlayerConnectRequest() {
        }

        public PlayerConnectRequest(byte playerId, ConnectionType preferredConnectionType)
        {
            this.playerId = playerId;
            this.preferredConnectionType = preferredConnectionType;
        }

        /// <summary>
        /// Reads two bytes through Unpack. A stream with fewer than two bytes left makes the reader
        /// throw EndOfStreamException.
        /// </summary>
        public PlayerConnectRequest(System.IO.Stream stream) {
          Unpack(stream);
        }

        public PlayerConnectRequest(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public byte playerId {
          get { return _playerId; }
          set { _playerId = value; }
        }

        public ConnectionType preferredConnectionType {
          get { return _preferredConnectionType; }
          set { _preferredConnectionType = value; }
        }

        public PlayerConnectRequest Initialize(byte playerId, ConnectionType preferredConnectionType)
        {
            this.playerId = playerId;
            this.preferredConnectionType = preferredConnectionType;
            return this;
        }

        public void Unpack(System.IO.Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(System.IO.BinaryReader reader) {
            _playerId = reader.ReadByte();
            // Any byte is accepted and cast, so a value with no named member still lands in the
            // field without error.
            _preferredConnectionType = (ConnectionType)reader.ReadByte();
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_playerId);
            // The enum is narrowed to a single byte, so only values that fit in 0–255 come back
            // unchanged after Pack and Unpack.
            writer.Write((byte)_preferredConnectionType);
        }

        public int Size {
          get {
            int size = 0;
            // _playerId size
            size += 1;
            // _preferredConnectionType size
            size += 1;
            return size;
          }
        }

        /// <summary>
        /// Element-wise list comparison. Lists that are identical or both null are equal; otherwise
        /// the counts and each pair compared with Equals must match.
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
        /// Handles a null left side here, so that == never calls Equals on a null instance.
        /// </summary>
        public static bool operator ==(PlayerConnectRequest a, PlayerConnectRequest b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(PlayerConnectRequest a, PlayerConnectRequest b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as PlayerConnectRequest);
        }

        /// <summary>
        /// Compares the id first, then the enum by value. A null argument returns false rather than
        /// throwing.
        /// </summary>
        public bool Equals(PlayerConnectRequest p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_playerId.Equals(p._playerId)) &&
                   (_preferredConnectionType.Equals(p._preferredConnectionType));
        }

        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            // The id is mixed in first: for id 1 the partial value is 17*23+1 = 392, which is
            // multiplied by 23 before the enum's hash is added.
            hash = (hash * 23) + _playerId.GetHashCode();
            hash = (hash * 23) + _preferredConnectionType.GetHashCode();
            return hash;
        }
    }
}
