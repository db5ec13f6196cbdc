/*
 * Defines a fixed 14-byte record holding a vehicle id, a light effect and, for red, green and blue
 * in turn, a start byte, an end byte and a 16-bit cycles-per-minute value. The constructor,
 * Initialize and the properties store values unchecked. Unpack reads them in precisely the
 * sequence Pack writes, channel by channel, with each channel's rate directly after its end byte.
 * Size reports the constant length of that layout, and Equals and GetHashCode both take in all
 * eleven fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// For object with size = 14.
/// </summary>
namespace BaseStation 
{
    //////////////////////////////////////////////////////////////////////
    // Class definion
    //////////////////////////////////////////////////////////////////////
    public class SdkSetTopLightsRGB  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// The effect takes one byte in the record; values whose underlying number exceeds a byte
        /// do not survive the cast.
        /// </summary>
        private ESdkLightEffect _effect;
        private byte _startRed;
        private byte _endRed;
        /// <summary>
        /// Each channel has its own rate field, so red, green and blue can hold different values
        /// from 0 to 65535.
        /// </summary>
        private ushort _redCyclesPerMin;
        private byte _startGreen;
        private byte _endGreen;
        private ushort _greenCyclesPerMin;
        private byte _startBlue;
        private byte _endBlue;
        /// <summary>
        /// This is the last field of the record; like the other rates, it sits right after its
        /// channel's end byte.
        /// </summary>
        private ushort _blueCyclesPerMin;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkSetTopLightsRGB() {
        }

        public SdkSetTopLightsRGB(byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, ushort redCyclesPerMin, byte startGreen, byte endGreen, ushort greenCyclesPerMin, byte startBlue, byte endBlue, ushort blueCyclesPerMin) {
            // All eleven assignments go through plain setters, so no start and end ordering or
            // range is enforced.
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.redCyclesPerMin = redCyclesPerMin;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.greenCyclesPerMin = greenCyclesPerMin;
            this.startBlue = startBlue;
            this.endBlue = endBlue;
            this.blueCyclesPerMin = blueCyclesPerMin;
        }

        public SdkSetTopLightsRGB(Stream stream) {
            Unpack(stream);
        }

        public SdkSetTopLightsRGB(BinaryReader reader) {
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

        public ushort redCyclesPerMin {
            get { return _redCyclesPerMin; }
            set { _redCyclesPerMin = value; }
        }

        public byte startGreen {
            get { return _startGreen; }
            set { _startGreen = value; }
        }

        public byte endGreen {
            get { return _endGreen; }
            set { _endGreen = value; }
        }

        public ushort greenCyclesPerMin {
            get { return _greenCyclesPerMin; }
            set { _greenCyclesPerMin = value; }
        }

        public byte startBlue {
            get { return _startBlue; }
            set { _startBlue = value; }
        }

        public byte endBlue {
            get { return _endBlue; }
            set { _endBlue = value; }
        }

        public ushort blueCyclesPerMin {
            get { return _blueCyclesPerMin; }
            set { _blueCyclesPerMin = value; }
        }

        //////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////
        public SdkSetTopLightsRGB Initialize( byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, ushort redCyclesPerMin, byte startGreen, byte endGreen, ushort greenCyclesPerMin, byte startBlue, byte endBlue, ushort blueCyclesPerMin) {
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.redCyclesPerMin = redCyclesPerMin;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.greenCyclesPerMin = greenCyclesPerMin;
            this.startBlue = startBlue;
            this.endBlue = endBlue;
            this.blueCyclesPerMin = blueCyclesPerMin;
            // Gives back the same instance so that a refill can be chained.
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is not disposed, so the caller keeps the stream open, positioned after
            // the 14 bytes.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // The read order is the record format and must match Pack exactly; reading a rate
            // before its end byte would shift every later field. A short stream throws
            // EndOfStreamException with some fields already replaced.
            _vehicleId = reader.ReadByte();
            // The cast does not validate the byte against the defined enum members.
            _effect = (ESdkLightEffect)reader.ReadByte();
            _startRed = reader.ReadByte();
            _endRed = reader.ReadByte();
            // Reads two bytes, little-endian: 30 and 0 give 30, while 0 and 1 give 256.
            _redCyclesPerMin = reader.ReadUInt16();
            _startGreen = reader.ReadByte();
            _endGreen = reader.ReadByte();
            _greenCyclesPerMin = reader.ReadUInt16();
            _startBlue = reader.ReadByte();
            _endBlue = reader.ReadByte();
            _blueCyclesPerMin = reader.ReadUInt16();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            // The offsets follow from this order: id at 0 and effect at 1, then red at 2 to 5,
            // green at 6 to 9 and blue at 10 to 13. Within each channel come start, end, then the
            // two rate bytes.
            writer.Write(_vehicleId);
            writer.Write((byte)_effect);
            writer.Write(_startRed);
            writer.Write(_endRed);
            // BinaryWriter emits the ushort low byte first, so 600 becomes 88 then 2.
            writer.Write(_redCyclesPerMin);
            writer.Write(_startGreen);
            writer.Write(_endGreen);
            writer.Write(_greenCyclesPerMin);
            writer.Write(_startBlue);
            writer.Write(_endBlue);
            writer.Write(_blueCyclesPerMin);
        }

        public int Size {
            get {
                // The length is 1 id + 1 effect + 3 channels × (1 start + 1 end + 2 rate) = 14.
                return 14;
            }
        }


        //////////////////////////////////////////////////////////////////////
        // Helper functions
        //////////////////////////////////////////////////////////////////////
        // Helper function for comparing arrays
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Identity or two nulls give true, and a single null or a count difference gives
            // false. Otherwise each index is checked with Equals on a1's element, which throws if
            // a1 holds a null reference element.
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

        public static bool operator ==(SdkSetTopLightsRGB a, SdkSetTopLightsRGB b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            }

            // a is non-null here, and the typed Equals returns false for a null b.
            return a.Equals(b);
        }

        public static bool operator !=(SdkSetTopLightsRGB a, SdkSetTopLightsRGB b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            // Any other runtime type turns into null under as and is reported unequal.
            return Equals(obj as SdkSetTopLightsRGB);
        }

        public bool Equals(SdkSetTopLightsRGB p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                // Fields are compared in declaration order, and the first mismatch returns false.
                // The rates are compared like the colour bytes, by exact value.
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

            if (_redCyclesPerMin.Equals(p._redCyclesPerMin) == false) {
                return false;
            }

            if (_startGreen.Equals(p._startGreen) == false) {
                return false;
            }

            if (_endGreen.Equals(p._endGreen) == false) {
                return false;
            }

            if (_greenCyclesPerMin.Equals(p._greenCyclesPerMin) == false) {
                return false;
            }

            if (_startBlue.Equals(p._startBlue) == false) {
                return false;
            }

            if (_endBlue.Equals(p._endBlue) == false) {
                return false;
            }

            if (_blueCyclesPerMin.Equals(p._blueCyclesPerMin) == false) {
                return false;
            }


            return true;
        }

        public override int GetHashCode() {
            // Get hash code for all properties
            int ret = 17;
            unchecked {
                // Each of the eleven fields is folded in as ret * 23 + hash, so order matters and
                // the same values placed in different channels hash differently. Unchecked lets
                // the running product wrap past int.MaxValue without an exception. With id 4, the
                // first step is 17 * 23 + 4 = 395, and a ushort such as 600 adds its own value.
                ret = ret * 23 + _vehicleId.GetHashCode();
                ret = ret * 23 + _effect.GetHashCode();
                ret = ret * 23 + _startRed.GetHashCode();
                ret = ret * 23 + _endRed.GetHashCode();
                ret = ret * 23 + _redCyclesPerMin.GetHashCode();
                ret = ret * 23 + _startGreen.GetHashCode();
                ret = ret * 23 + _endGreen.GetHashCode();
                ret = ret * 23 + _greenCyclesPerMin.GetHashCode();
                ret = ret * 23 + _startBlue.GetHashCode();
                ret = ret * 23 + _endBlue.GetHashCode();
                ret = ret * 23 + _blueCyclesPerMin.GetHashCode();
            }
            return ret;
        }
    }
}
