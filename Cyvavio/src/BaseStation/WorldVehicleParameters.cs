/*
 * Wraps a list of up to 255 vehicle data records and packs it as a one-byte count followed by each
 * record's own packed bytes. Size sums each record's own Size, unlike the fixed per-element sizing
 * used for poses, so records may vary in length. Unpack reads the count and rebuilds that many
 * records from the shared reader, in order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace BaseStation {
    public class WorldVehicleParameters {
        // Fields

        private WorldVehicleData[] _worldVehicleData;

        // Constructors

        public WorldVehicleParameters() {
        }

        public WorldVehicleParameters(WorldVehicleData[] worldVehicleData) {
            this.worldVehicleData = worldVehicleData;
        }

        public WorldVehicleParameters(Stream stream) {
            this.Unpack(stream);
        }

        public WorldVehicleParameters(BinaryReader reader) {
            this.Unpack(reader);
        }

        // Property accessors

        public WorldVehicleData[] worldVehicleData {
            get {
                return _worldVehicleData;
            }
            set {
                // The count is written as a single byte, so longer arrays are refused here rather
                // than truncated by Pack's byte cast; exactly 255 is still allowed.
                if ((value != null) && ((value.LongLength) > 255)) {
                    throw new ArgumentException("worldVehicleData variable-length array is too long. Must be less than or equal to 255.", "value");
                }
                _worldVehicleData = value;
            }
        }

        // Initialize method

        public WorldVehicleParameters Initialize(WorldVehicleData[] worldVehicleData) {
            this.worldVehicleData = worldVehicleData;
            return this;
        }

        // Serialization and unserialization methods

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            this.Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            uint array_length0;
            // ReadByte caps the count at 255, so the directly assigned field stays within the
            // setter's limit.
            array_length0 = reader.ReadByte();
            // A count of 0 gives an empty array, never null.
            _worldVehicleData = new WorldVehicleData[array_length0];
            for (uint i = 0; i < array_length0; i++) {
                _worldVehicleData[i] = new WorldVehicleData(reader);
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            this.Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            // A null array is packed as a count of 0 and reads back as an empty array.
            if (_worldVehicleData != null) {
                writer.Write((byte)(_worldVehicleData.Length));
                for (int i = 0; i < _worldVehicleData.Length; i++) {
                    // Null entries are refused because the reader expects one packed record for
                    // each counted slot.
                    if (_worldVehicleData[i] == null) {
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                    }
                    _worldVehicleData[i].Pack(writer);
                }
            }
            else {
                writer.Write(((byte)(0)));
            }
        }

        public int Size {
            get {
                int size = 0;
                size += 1;  // length of worldVehicleData
                if (this.worldVehicleData != null)  {
                    // Each record reports its own size, so two records of sizes 10 and 14 give 1 +
                    // 10 + 14 = 25. A null entry throws, as it does in Pack.
                    for (int i = 0; i < this.worldVehicleData.Length; i++) {
                        if (this.worldVehicleData[i] == null) {
                            throw new System.InvalidOperationException("Messages may not have null members.");
                        }
                        size += this.worldVehicleData[i].Size;
                    }
                }
                return size;
            }
        }

        // Operators and standard methods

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

        public static bool operator ==(WorldVehicleParameters a, WorldVehicleParameters b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(WorldVehicleParameters a, WorldVehicleParameters b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as WorldVehicleParameters);
        }

        public bool Equals(WorldVehicleParameters p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }

            // Equality rests entirely on the records, compared pairwise through each record's
            // Equals.
            return ArrayEquals(_worldVehicleData, p._worldVehicleData);
        }

        public override int GetHashCode() {
            // The hash is a constant, which keeps it consistent with Equals for any contents.
            int result = 17;
            return result;
        }
    }
}
