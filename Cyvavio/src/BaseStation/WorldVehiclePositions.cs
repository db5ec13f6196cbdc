/*
 * Wraps up to 255 vehicle poses and packs them as a one-byte count followed by each pose's packed
 * bytes. Size counts every pose as a fixed 32 bytes instead of asking each pose, so it depends
 * only on the array length. Unpack reads the count and rebuilds that many poses from the same
 * reader, in order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace BaseStation {
    public class WorldVehiclePositions {
        // Fields

        private WorldVehiclePose[] _worldVehiclePoses;

        // Constructors

        public WorldVehiclePositions() {
        }

        public WorldVehiclePositions(WorldVehiclePose[] worldVehiclePoses) {
            this.worldVehiclePoses = worldVehiclePoses;
        }

        public WorldVehiclePositions(Stream stream) {
            this.Unpack(stream);
        }

        public WorldVehiclePositions(BinaryReader reader) {
            this.Unpack(reader);
        }

        // Property accessors

        public WorldVehiclePose[] worldVehiclePoses {
            get {
                return _worldVehiclePoses;
            }
            set {
                // Limits the array to what the one-byte count in Pack can represent; 255 passes
                // and 256 throws ArgumentException.
                if ((value != null) && ((value.LongLength) > 255)) {
                    throw new ArgumentException("worldVehiclePoses variable-length array is too long. Must be less than or equal to 255.", "value");
                }
                _worldVehiclePoses = value;
            }
        }

        // Initialize method

        public WorldVehiclePositions Initialize(WorldVehiclePose[] worldVehiclePoses) {
            this.worldVehiclePoses = worldVehiclePoses;
            return this;
        }

        // Serialization and unserialization methods

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            this.Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            uint array_length0;
            // The count byte is read first and decides how many poses follow.
            array_length0 = reader.ReadByte();
            _worldVehiclePoses = new WorldVehiclePose[array_length0];
            for (uint i = 0; i < array_length0; i++) {
                // Each pose constructor consumes its own bytes from the shared reader, so poses
                // must be read strictly in order.
                _worldVehiclePoses[i] = new WorldVehiclePose(reader);
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            this.Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            // A null array is written as a count of 0 and comes back from Unpack as an empty
            // array.
            if (_worldVehiclePoses != null) {
                writer.Write((byte)(_worldVehiclePoses.Length));
                for (int i = 0; i < _worldVehiclePoses.Length; i++) {
                    // Null entries are rejected because every counted slot must be followed by
                    // packed pose data.
                    if (_worldVehiclePoses[i] == null) {
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                    }
                    _worldVehiclePoses[i].Pack(writer);
                }
            }
            else {
                writer.Write(((byte)(0)));
            }
        }

        public int Size {
            get {
                int size = 0;
                size += 1;  // length of worldVehiclePoses
                if (this.worldVehiclePoses != null)  {
                    // For example, five poses give 1 + 5 * 32 = 161 bytes, and a null array gives
                    // just the count byte.
                    size += this.worldVehiclePoses.Length * 32;
                }
                return size;
            }
        }

        // Operators and standard methods

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Identical references, including two nulls, are equal. Otherwise the counts must
            // match and each pair is compared with the element's Equals.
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

        public static bool operator ==(WorldVehiclePositions a, WorldVehiclePositions b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(WorldVehiclePositions a, WorldVehiclePositions b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as WorldVehiclePositions);
        }

        public bool Equals(WorldVehiclePositions p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }

            // Two instances are equal when their pose arrays match element by element.
            return ArrayEquals(_worldVehiclePoses, p._worldVehiclePoses);
        }

        public override int GetHashCode() {
            // The hash is the same constant for every instance, so it never conflicts with Equals.
            int result = 17;
            return result;
        }
    }
}
