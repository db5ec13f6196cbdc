/*
 * Holds a six-byte record of vehicle id, light effect, start and end bytes and a 16-bit
 * cycles-per-minute value, and moves it to and from a binary stream. The constructor, Initialize
 * and the properties assign without checks. Unpack reads the fields in the same order Pack writes
 * them, so both methods and the constant Size have to change together. Equality compares every
 * field, and the hash mixes all five.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// For object with size = 6.
/// </summary>
namespace BaseStation 
{
    //////////////////////////////////////////////////////////////////////
    // Class definion
    //////////////////////////////////////////////////////////////////////
    public class SdkSetTailLights  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// The effect is held as the enum, but the stream carries only one byte for it.
        /// </summary>
        private ESdkLightEffect _effect;
        private byte _start;
        private byte _end;
        /// <summary>
        /// Covers 0 to 65535 and takes two bytes in the record.
        /// </summary>
        private ushort _cyclesPerMin;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkSetTailLights() {
        }

        public SdkSetTailLights(byte vehicleId, ESdkLightEffect effect, byte start, byte end, ushort cyclesPerMin) {
            // Values go through plain setters with no range or ordering check, so start may exceed
            // end.
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.start = start;
            this.end = end;
            this.cyclesPerMin = cyclesPerMin;
        }

        public SdkSetTailLights(Stream stream) {
            Unpack(stream);
        }

        public SdkSetTailLights(BinaryReader reader) {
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

        public byte start {
            get { return _start; }
            set { _start = value; }
        }

        public byte end {
            get { return _end; }
            set { _end = value; }
        }

        public ushort cyclesPerMin {
            get { return _cyclesPerMin; }
            set { _cyclesPerMin = value; }
        }

        //////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////
        public SdkSetTailLights Initialize( byte vehicleId, ESdkLightEffect effect, byte start, byte end, ushort cyclesPerMin) {
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.start = start;
            this.end = end;
            this.cyclesPerMin = cyclesPerMin;
            // Returning this allows an existing instance to be reset within an expression.
            return this;
        }

        public void Unpack(Stream stream) {
            // The stream is not closed here, because the reader is never disposed.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // The order mirrors Pack: id, effect, start, end, rate. If the stream runs out,
            // EndOfStreamException is thrown after some fields have already changed.
            _vehicleId = reader.ReadByte();
            // The cast accepts any byte, including ones with no named enum member.
            _effect = (ESdkLightEffect)reader.ReadByte();
            _start = reader.ReadByte();
            _end = reader.ReadByte();
            // Reads two bytes, low byte first: the bytes 120 and 0 decode as 120.
            _cyclesPerMin = reader.ReadUInt16();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_vehicleId);
            writer.Write((byte)_effect);
            writer.Write(_start);
            writer.Write(_end);
            // Written little-endian to match ReadUInt16, so 300 goes out as 44 then 1.
            writer.Write(_cyclesPerMin);
        }

        public int Size {
            get {
                // The length is 1 id + 1 effect + 1 start + 1 end + 2 rate = 6.
                return 6;
            }
        }


        //////////////////////////////////////////////////////////////////////
        // Helper functions
        //////////////////////////////////////////////////////////////////////
        // Helper function for comparing arrays
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Reference-equal inputs, two nulls included, return true at once. Then nulls and
            // counts are checked before the element-wise Equals.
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

        public static bool operator ==(SdkSetTailLights a, SdkSetTailLights b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                // When a is null, the answer is simply whether b is null too.
                return object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(SdkSetTailLights a, SdkSetTailLights b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            // The as cast yields null for other types, so they never match.
            return Equals(obj as SdkSetTailLights);
        }

        public bool Equals(SdkSetTailLights p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                // The first field that differs ends the comparison with false.
                return false;
            }

            if (_effect.Equals(p._effect) == false) {
                return false;
            }

            if (_start.Equals(p._start) == false) {
                return false;
            }

            if (_end.Equals(p._end) == false) {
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
                // Field order feeds the result, so start 10 with end 20 hashes differently from
                // start 20 with end 10. With id 3, the first step gives 17 * 23 + 3 = 394, and
                // unchecked lets the later multiplications wrap.
                ret = ret * 23 + _vehicleId.GetHashCode();
                ret = ret * 23 + _effect.GetHashCode();
                ret = ret * 23 + _start.GetHashCode();
                ret = ret * 23 + _end.GetHashCode();
                ret = ret * 23 + _cyclesPerMin.GetHashCode();
            }
            return ret;
        }
    }
}
