/*
 * Holds a 64-bit profile id followed by seven single-byte values, and serializes them as a fixed
 * 15-byte record. The byte values are commander type, vehicle type, team, rank, score and two
 * marker bytes. Pack writes the 8-byte id and then the seven bytes in declaration order, and
 * Unpack reads them back in that same order. All fields are value types, so a default instance
 * packs as 15 zero bytes. Equality and hashing compare and mix all eight fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ProfileService
{
    public class GameResultSummaryPlayer
    {
        private ulong _profileId;
        private byte _commanderTypeId;
        private byte _vehicleTypeId;
        private byte _teamId;
        private byte _rank;
        private byte _score;
        private byte _isHost;
        private byte _isLocal;

        public GameResultSummaryPlayer() {
        }

        /// <summary>
        /// No checks run, so any byte is accepted for rank, score and the two markers.
        /// </summary>
        public GameResultSummaryPlayer(ulong profileId, byte commanderTypeId, byte vehicleTypeId, byte teamId, byte rank, byte score, byte isHost, byte isLocal)
        {
            this.profileId = profileId;
            this.commanderTypeId = commanderTypeId;
            this.vehicleTypeId = vehicleTypeId;
            this.teamId = teamId;
            this.rank = rank;
            this.score = score;
            this.isHost = isHost;
            this.isLocal = isLocal;
        }

        /// <summary>
        /// Reads the 15-byte record through Unpack; a stream with fewer bytes left throws part-way
        /// through.
        /// </summary>
        public GameResultSummaryPlayer(System.IO.Stream stream) {
          Unpack(stream);
        }

        public GameResultSummaryPlayer(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public ulong profileId {
          get { return _profileId; }
          set { _profileId = value; }
        }

        public byte commanderTypeId {
          get { return _commanderTypeId; }
          set { _commanderTypeId = value; }
        }

        public byte vehicleTypeId {
          get { return _vehicleTypeId; }
          set { _vehicleTypeId = value; }
        }

        public byte teamId {
          get { return _teamId; }
          set { _teamId = value; }
        }

        public byte rank {
          get { return _rank; }
          set { _rank = value; }
        }

        public byte score {
          get { return _score; }
          set { _score = value; }
        }

        /// <summary>
        /// isHost and isLocal are bytes rather than bools, so any value 0–255 is stored and written
        /// as given. Equality compares the raw byte, so 1 and 2 count as different.
        /// </summary>
        public byte isHost {
          get { return _isHost; }
          set { _isHost = value; }
        }

        public byte isLocal {
          get { return _isLocal; }
          set { _isLocal = value; }
        }

        /// <summary>
        /// Sets all eight fields and returns the same instance, so a reused object can be refilled
        /// and passed on in one expression.
        /// </summary>
        public GameResultSummaryPlayer Initialize(ulong profileId, byte commanderTypeId, byte vehicleTypeId, byte teamId, byte rank, byte score, byte isHost, byte isLocal)
        {
            this.profileId = profileId;
            this.commanderTypeId = commanderTypeId;
            this.vehicleTypeId = vehicleTypeId;
            this.teamId = teamId;
            this.rank = rank;
            this.score = score;
            this.isHost = isHost;
            this.isLocal = isLocal;
            return this;
        }

        public void Unpack(System.IO.Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// Reads exactly 15 bytes: eight for the profile id, least significant byte first, then one
        /// per remaining field. A shorter stream throws EndOfStreamException part-way, leaving the
        /// earlier fields already overwritten.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
            _profileId = reader.ReadUInt64();
            _commanderTypeId = reader.ReadByte();
            _vehicleTypeId = reader.ReadByte();
            _teamId = reader.ReadByte();
            _rank = reader.ReadByte();
            _score = reader.ReadByte();
            _isHost = reader.ReadByte();
            _isLocal = reader.ReadByte();
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            // BinaryWriter writes the ulong as eight little-endian bytes, matching ReadUInt64 in
            // Unpack.
            writer.Write(_profileId);
            writer.Write(_commanderTypeId);
            writer.Write(_vehicleTypeId);
            writer.Write(_teamId);
            writer.Write(_rank);
            writer.Write(_score);
            writer.Write(_isHost);
            writer.Write(_isLocal);
        }

        /// <summary>
        /// 8 + 7 × 1 = 15 bytes, a constant because no field has a variable length.
        /// </summary>
        public int Size {
          get {
            int size = 0;
            // _profileId size
            size += 8;
            // _commanderTypeId size
            size += 1;
            // _vehicleTypeId size
            size += 1;
            // _teamId size
            size += 1;
            // _rank size
            size += 1;
            // _score size
            size += 1;
            // _isHost size
            size += 1;
            // _isLocal size
            size += 1;
            return size;
          }
        }

        /// <summary>
        /// Element-wise list comparison. Identical or both-null lists are equal; otherwise the
        /// counts must match and each pair must pass Equals, and a null element in a1 at a compared
        /// index throws.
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
        /// A null left operand equals only a null right operand, so == never calls Equals on a null
        /// instance.
        /// </summary>
        public static bool operator ==(GameResultSummaryPlayer a, GameResultSummaryPlayer b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(GameResultSummaryPlayer a, GameResultSummaryPlayer b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as GameResultSummaryPlayer);
        }

        /// <summary>
        /// Compares all eight fields with short-circuit &amp;&amp;, starting with the profile id,
        /// so two entries for the same profile with different scores are unequal.
        /// </summary>
        public bool Equals(GameResultSummaryPlayer p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_profileId.Equals(p._profileId)) &&
                   (_commanderTypeId.Equals(p._commanderTypeId)) &&
                   (_vehicleTypeId.Equals(p._vehicleTypeId)) &&
                   (_teamId.Equals(p._teamId)) &&
                   (_rank.Equals(p._rank)) &&
                   (_score.Equals(p._score)) &&
                   (_isHost.Equals(p._isHost)) &&
                   (_isLocal.Equals(p._isLocal));
        }

        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            // The 64-bit id is first reduced to an int by its own GetHashCode. The seven bytes
            // then add their values, each step multiplying the running total by 23 and wrapping on
            // overflow in C#'s default unchecked context.
            hash = (hash * 23) + _profileId.GetHashCode();
            hash = (hash * 23) + _commanderTypeId.GetHashCode();
            hash = (hash * 23) + _vehicleTypeId.GetHashCode();
            hash = (hash * 23) + _teamId.GetHashCode();
            hash = (hash * 23) + _rank.GetHashCode();
            hash = (hash * 23) + _score.GetHashCode();
            hash = (hash * 23) + _isHost.GetHashCode();
            hash = (hash * 23) + _isLocal.GetHashCode();
            return hash;
        }
    }
}
