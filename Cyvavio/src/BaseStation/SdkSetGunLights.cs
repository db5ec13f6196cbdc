/*
 * Holds a fixed 8-byte record of a vehicle id, a light effect, red and green start and end bytes
 * and a 16-bit cycles-per-minute value, and converts it to and from a binary stream. Values arrive
 * through the constructor, Initialize or the properties without any checks, or are read by Unpack
 * in the exact order Pack writes them. Size is a constant that must match that layout, and Equals
 * and GetHashCode both cover all seven fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// For object with size = 8.
/// </summary>
namespace BaseStation 
{
    //////////////////////////////////////////////////////////////////////
    // Class definion
    //////////////////////////////////////////////////////////////////////
    public class SdkSetGunLights  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// The effect is held as the enum but sent as a single byte, so only values whose
        /// underlying number fits in a byte survive Pack and Unpack unchanged.
        /// </summary>
        private ESdkLightEffect _effect;
        private byte _startRed;
        private byte _endRed;
        private byte _startGreen;
        private byte _endGreen;
        /// <summary>
        /// This holds a full 16-bit value, 0 to 65535, written as two bytes.
        /// </summary>
        private ushort _cyclesPerMin;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkSetGunLights() {
        }

        public SdkSetGunLights(byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, byte startGreen, byte endGreen, ushort cyclesPerMin) {
            // The setters are plain assignments, so any byte or ushort is accepted without range
            // checks.
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.cyclesPerMin = cyclesPerMin;
        }

        public SdkSetGunLights(Stream stream) {
            Unpack(stream);
        }

        public SdkSetGunLights(BinaryReader reader) {
            Unpack(reader);
        }

        //////////////////////////////////////////////////////////////////////
        // Accessors
        //////////////////////////////////////////////////////////////////////
        public byte vehicleId {
            get { return _vehicleId; }
            set { _vehicleId = value; }
        }

        public ESdkLightEffect effect {
            get { return _effect; }
            set { _effect = value; }
        }

        public byte startRed {
            get { return _startRed; }
            set { _startRed = value; }
        }

        public byte endRed {
            get { return _endRed; }
            set { _endRed = value; }
        }

        public byte startGreen {
            get { return _startGreen; }
            set { _startGreen = value; }
        }

        public byte endGreen {
            get { return _endGreen; }
            set { _endGreen = value; }
        }

        public ushort cyclesPerMin {
            get { return _cyclesPerMin; }
            set { _cyclesPerMin = value; }
        }

        //////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////
        public SdkSetGunLights Initialize( byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, byte startGreen, byte endGreen, ushort cyclesPerMin) {
            // Sets every field and returns this, so an existing instance can be refilled and
            // passed on in one expression.
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.cyclesPerMin = cyclesPerMin;
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is not disposed, so the stream stays open for further reads.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // Reads must stay in Pack's order: id, effect, startRed, endRed, startGreen, endGreen,
            // then the rate. A stream that ends midway throws EndOfStreamException, and the fields
            // read before that point have already been overwritten.
            _vehicleId = reader.ReadByte();
            // The cast does not check the byte against the enum's defined members, so an unknown
            // value is kept as it is.
            _effect = (ESdkLightEffect)reader.ReadByte();
            _startRed = reader.ReadByte();
            _endRed = reader.ReadByte();
            _startGreen = reader.ReadByte();
            _endGreen = reader.ReadByte();
            // BinaryReader reads the two bytes little-endian, matching BinaryWriter: the bytes 60,
            // 0 give 60, and 0, 1 give 256.
            _cyclesPerMin = reader.ReadUInt16();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_vehicleId);
            writer.Write((byte)_effect);
            writer.Write(_startRed);
            writer.Write(_endRed);
            writer.Write(_startGreen);
            writer.Write(_endGreen);
            // The value is written low byte first, so 60 goes out as 60 then 0.
            writer.Write(_cyclesPerMin);
        }

        public int Size {
            get {
                // The length is 1 id + 1 effect + 4 colour bytes + 2 rate bytes = 8, and it has to
                // change with any change to the layout.
                return 8;
            }
        }


        //////////////////////////////////////////////////////////////////////
        // Helper functions
        //////////////////////////////////////////////////////////////////////
        // Helper function for comparing arrays
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Short-circuits on reference identity, nulls and count before comparing element by
            // element with Equals.
            if( object.ReferenceEquals(a1, a2) )            {
                return true;
            }
            if( object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null) ) {
                return false;
            }
            if( a1.Count != a2.Count ) {
                return false;
            }
            for( int i = 0; i < a1.Count; i++ ) {
                if( !a1[i].Equals(a2[i]) ) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(SdkSetGunLights a, SdkSetGunLights b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            }

            // b may still be null here; the typed Equals returns false in that case.
            return a.Equals(b);
        }

        public static bool operator !=(SdkSetGunLights a, SdkSetGunLights b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            // Any object that is not an SdkSetGunLights becomes null through as and compares
            // unequal.
            return Equals(obj as SdkSetGunLights);
        }

        public bool Equals(SdkSetGunLights p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                // Fields are checked one by one and the first mismatch returns false, so all seven
                // must match for true.
                return false;
            }

            if (_effect.Equals(p._effect) == false) {
                return false;
            }

            if (_startRed.Equals(p._startRed) == false) {
                return false;
            }

            if (_endRed.Equals(p._endRed) == false) {
                return false;
            }

            if (_startGreen.Equals(p._startGreen) == false) {
                return false;
            }

            if (_endGreen.Equals(p._endGreen) == false) {
                return false;
            }

            if (_cyclesPerMin.Equals(p._cyclesPerMin) == false) {
                return false;
            }


            return true;
        }

        public override int GetHashCode() {
            // Get hash code for all properties
            int ret = 17;
            unchecked {
                // Each step multiplies by 23 before adding the next field, so order matters:
                // swapping startRed 1 and endRed 2 changes the hash. Unchecked lets the product
                // wrap instead of throwing. With id 1, the first step gives 17 * 23 + 1 = 392.
                ret = ret * 23 + _vehicleId.GetHashCode();
                ret = ret * 23 + _effect.GetHashCode();
                ret = ret * 23 + _startRed.GetHashCode();
                ret = ret * 23 + _endRed.GetHashCode();
                ret = ret * 23 + _startGreen.GetHashCode();
                ret = ret * 23 + _endGreen.GetHashCode();
                ret = ret * 23 + _cyclesPerMin.GetHashCode();
            }
            return ret;
        }
    }
}
