/*
 * Carries a completion flag and up to 255 track pieces. It packs them as one bool byte, a one-byte
 * piece count and then each piece's own packed bytes in order. The array setter enforces the 255
 * limit because the count is written as a single byte. Unpack reads in the same order and rebuilds
 * every piece from the shared reader.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace BaseStation {
    public class WorldTrackData {
        // Fields

        private bool _trackIsComplete;
        private WorldTrackPieceData[] _worldTrackPieceData;

        // Constructors

        public WorldTrackData() {
        }

        public WorldTrackData(bool trackIsComplete, WorldTrackPieceData[] worldTrackPieceData) {
            this.trackIsComplete = trackIsComplete;
            this.worldTrackPieceData = worldTrackPieceData;
        }

        public WorldTrackData(Stream stream) {
            this.Unpack(stream);
        }

        public WorldTrackData(BinaryReader reader) {
            this.Unpack(reader);
        }

        // Property accessors

        public bool trackIsComplete {
            get {
                return _trackIsComplete;
            }
            set {
                _trackIsComplete = value;
            }
        }

        public WorldTrackPieceData[] worldTrackPieceData {
            get {
                return _worldTrackPieceData;
            }
            set {
                // Checking here keeps Pack's byte cast of the length from wrapping; a 256-element
                // array would otherwise be written as a count of 0.
                if ((value != null) && ((value.LongLength) > 255)) {
                    throw new ArgumentException("worldTrackPieceData variable-length array is too long. Must be less than or equal to 255.", "value");
                }
                _worldTrackPieceData = value;
            }
        }

        // Initialize method

        public WorldTrackData Initialize(bool trackIsComplete, WorldTrackPieceData[] worldTrackPieceData) {
            this.trackIsComplete = trackIsComplete;
            this.worldTrackPieceData = worldTrackPieceData;
            return this;
        }

        // Serialization and unserialization methods

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            this.Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // Fields are read in exactly the order Pack writes them. The field is assigned
            // directly and skips the length check, but the one-byte count cannot exceed the limit
            // anyway.
            _trackIsComplete = reader.ReadBoolean();
            uint array_length0;
            array_length0 = reader.ReadByte();
            // A count of 0 yields an empty array, never null.
            _worldTrackPieceData = new WorldTrackPieceData[array_length0];
            for (uint i = 0; i < array_length0; i++) {
                _worldTrackPieceData[i] = new WorldTrackPieceData(reader);
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            this.Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_trackIsComplete);
            // A null array is written as a count of 0, so unpacking it yields an empty array
            // rather than null.
            if (_worldTrackPieceData != null) {
                writer.Write((byte)(_worldTrackPieceData.Length));
                for (int i = 0; i < _worldTrackPieceData.Length; i++) {
                    // Every entry must be non-null because the reader expects exactly as many
                    // packed pieces as the count says.
                    if (_worldTrackPieceData[i] == null) {
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                    }
                    _worldTrackPieceData[i].Pack(writer);
                }
            }
            else {
                writer.Write(((byte)(0)));
            }
        }

        public int Size {
            get {
                int size = 0;
                size += 1;  // trackIsComplete
                size += 1;  // length of worldTrackPieceData
                if (this.worldTrackPieceData != null)  {
                    // Each piece is counted at a fixed 39 bytes rather than by asking the piece
                    // for its size; three pieces give 1 + 1 + 3 * 39 = 119.
                    size += this.worldTrackPieceData.Length * 39;
                }
                return size;
            }
        }

        // Operators and standard methods

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // The same reference, including two nulls, counts as equal. Otherwise the lengths must
            // match and the elements are compared pairwise with their own Equals.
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

        public static bool operator ==(WorldTrackData a, WorldTrackData b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(WorldTrackData a, WorldTrackData b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as WorldTrackData);
        }

        public bool Equals(WorldTrackData p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }

            // Both the flag and the piece arrays must match, with the arrays compared element by
            // element.
            return (_trackIsComplete.Equals(p._trackIsComplete)) 
                && (ArrayEquals(_worldTrackPieceData, p._worldTrackPieceData));
        }

        public override int GetHashCode() {
            int result = 17;
            // Only the flag feeds the hash; instances that Equals treats as equal share the flag
            // and so still hash alike.
            result = result * 23 + _trackIsComplete.GetHashCode();
            return result;
        }
    }
}
