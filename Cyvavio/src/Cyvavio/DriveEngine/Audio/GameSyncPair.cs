/*
 * Holds a pair of single-byte values, group and state, and converts it to and from a fixed
 * two-byte binary form, group first. Pack and Unpack mirror each other field by field, so a pair
 * written by Pack reads back equal. Equality and hashing use the same two fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.Audio {
    public class GameSyncPair {
        private byte _group;
        private byte _state;

        public GameSyncPair() {
        }

        public GameSyncPair(byte group, byte state) {
            this.group = group;
            this.state = state;
        }

        public GameSyncPair(Stream stream) {
            Unpack(stream);
        }

        public GameSyncPair(BinaryReader reader) {
            Unpack(reader);
        }

        public byte group {
            get {
                return _group;
            }
            set {
                _group = value;
            }
        }

        public byte state {
            get {
                return _state;
            }
            set {
                _state = value;
            }
        }

        /// <summary>
        /// Sets both fields and returns the same instance, so the call can be chained after
        /// construction, e.g. new GameSyncPair().Initialize(1, 2).
        /// </summary>
        public GameSyncPair Initialize(byte group, byte state) {
            this.group = group;
            this.state = state;
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is not disposed, so the caller's stream stays open and positioned just
            // past the two bytes read.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads exactly two bytes in the order Pack writes them. A stream that ends early makes
        /// ReadByte throw EndOfStreamException.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _group = reader.ReadByte();
            _state = reader.ReadByte();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_group);
            writer.Write(_state);
        }

        /// <summary>
        /// One byte per field, matching the two bytes Pack writes.
        /// </summary>
        public int Size {
            get {
                return 2;
            }
        }
        #region Equality

        /// <summary>
        /// Compares lists element by element with Equals. Two nulls or the same reference count as
        /// equal; a single null or differing counts count as unequal.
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

        public static bool operator==(GameSyncPair a, GameSyncPair b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        public static bool operator!=(GameSyncPair a, GameSyncPair b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as GameSyncPair);
        }

        public bool Equals(GameSyncPair p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return (_group.Equals(p._group) && _state.Equals(p._state));
        }

        /// <summary>
        /// A byte's hash code is its value, so group 1 and state 2 give (17*23+1)*23+2 = 9018.
        /// Pairs that are equal under Equals always hash alike.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            hash = hash * 23 + _group.GetHashCode();
            hash = hash * 23 + _state.GetHashCode();
            return hash;
        }

        #endregion
    }
}
