/*
 * Encodes a command record of vehicle id, light id and on/off flag as exactly three bytes, and
 * decodes it again. Instances are filled through the constructor, Initialize or the properties, or
 * by Unpack reading the bytes in the order Pack writes them. Size returns that fixed length, and
 * equality and hashing both use all three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// For object with size = 3.
/// </summary>
namespace BaseStation 
{
    //////////////////////////////////////////////////////////////////////
    // Class definion
    //////////////////////////////////////////////////////////////////////
    public class SdkSetLights  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// Sent as one byte. Unpack casts any byte back to the enum without checking that it is a
        /// defined member.
        /// </summary>
        private ESdkLightId _lightId;
        /// <summary>
        /// BinaryWriter stores this as a single byte, 1 for true and 0 for false.
        /// </summary>
        private bool _lightOn;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkSetLights() {
        }

        public SdkSetLights(byte vehicleId, ESdkLightId lightId, bool lightOn) {
            // There is no validation: every byte and enum value is taken as given.
            this.vehicleId = vehicleId;
            this.lightId = lightId;
            this.lightOn = lightOn;
        }

        public SdkSetLights(Stream stream) {
            Unpack(stream);
        }

        public SdkSetLights(BinaryReader reader) {
            Unpack(reader);
        }

        //////////////////////////////////////////////////////////////////////
        // Accessors
        //////////////////////////////////////////////////////////////////////
        public byte vehicleId {
            get { return _vehicleId; }
            set { _vehicleId = value; }
        }

        public ESdkLightId lightId {
            get { return _lightId; }
            set { _lightId = value; }
        }

        public bool lightOn {
            get { return _lightOn; }
            set { _lightOn = value; }
        }

        //////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////
        public SdkSetLights Initialize( byte vehicleId, ESdkLightId lightId, bool lightOn) {
            this.vehicleId = vehicleId;
            this.lightId = lightId;
            this.lightOn = lightOn;
            // Returns this so the call can be chained.
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is dropped without being disposed, which leaves the stream open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // A truncated stream throws EndOfStreamException partway through, after the earlier
            // fields have been overwritten.
            _vehicleId = reader.ReadByte();
            _lightId = (ESdkLightId)reader.ReadByte();
            // ReadBoolean treats any nonzero byte as true, so a received 2 becomes true and then
            // packs back as 1.
            _lightOn = reader.ReadBoolean();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_vehicleId);
            writer.Write((byte)_lightId);
            writer.Write(_lightOn);
        }

        public int Size {
            get {
                // One byte each for the id, the light id and the flag: 1 + 1 + 1 = 3.
                return 3;
            }
        }


        //////////////////////////////////////////////////////////////////////
        // Helper functions
        //////////////////////////////////////////////////////////////////////
        // Helper function for comparing arrays
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Identical references, or two nulls, are equal; one null or unequal counts are not.
            // Otherwise the elements are compared in order with Equals.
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

        public static bool operator ==(SdkSetLights a, SdkSetLights b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            }

            // a is non-null here, and the typed Equals deals with a null b.
            return a.Equals(b);
        }

        public static bool operator !=(SdkSetLights a, SdkSetLights b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            // An object of a different type becomes null via as and so compares unequal.
            return Equals(obj as SdkSetLights);
        }

        public bool Equals(SdkSetLights p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                return false;
            }

            // Enum equality compares the underlying values.
            if (_lightId.Equals(p._lightId) == false) {
                return false;
            }

            if (_lightOn.Equals(p._lightOn) == false) {
                return false;
            }


            return true;
        }

        public override int GetHashCode() {
            // Get hash code for all properties
            int ret = 17;
            unchecked {
                // A byte hashes to its own value, so id 2 gives 17 * 23 + 2 = 393 after the first
                // step. Each later field multiplies by 23 and adds, wrapping silently inside
                // unchecked, and a bool contributes 1 or 0.
                ret = ret * 23 + _vehicleId.GetHashCode();
                ret = ret * 23 + _lightId.GetHashCode();
                ret = ret * 23 + _lightOn.GetHashCode();
            }
            return ret;
        }
    }
}
