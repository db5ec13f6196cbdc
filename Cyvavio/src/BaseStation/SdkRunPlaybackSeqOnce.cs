/*
 * Packs a vehicle id plus a sequence name into a length-prefixed binary record and reads it back:
 * id byte, name-length byte, then the name as UTF-8. Values set through the constructor,
 * Initialize or the sequenceName property are checked against the 255-byte ceiling of that length
 * byte, while Unpack fills the backing fields directly. Size matches the byte count Pack writes.
 * Equality looks at both fields, while the hash covers only the id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// For object with size >= 2.
/// </summary>
namespace BaseStation 
{
    //////////////////////////////////////////////////////////////////////
    // Class definion
    //////////////////////////////////////////////////////////////////////
    public class SdkRunPlaybackSeqOnce  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// Null by default. Pack writes it as length 0, so a round trip returns an empty string
        /// rather than null.
        /// </summary>
        private string _sequenceName;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkRunPlaybackSeqOnce() {
        }

        public SdkRunPlaybackSeqOnce(byte vehicleId, string sequenceName) {
            // Going through the property applies the length check here, so an over-long name
            // throws ArgumentException from the constructor.
            this.vehicleId = vehicleId;
            this.sequenceName = sequenceName;
        }

        public SdkRunPlaybackSeqOnce(Stream stream) {
            Unpack(stream);
        }

        public SdkRunPlaybackSeqOnce(BinaryReader reader) {
            Unpack(reader);
        }

        //////////////////////////////////////////////////////////////////////
        // Accessors
        //////////////////////////////////////////////////////////////////////
        public byte vehicleId {
            get { return _vehicleId; }
            set { _vehicleId = value; }
        }

        public string sequenceName {
            get { return _sequenceName; }
            set { 
                // The length is counted in encoded bytes rather than characters: 200 two-byte
                // characters make 400 bytes and are refused. Null or empty values skip the check.
                if(!String.IsNullOrEmpty(value) &&
                    System.Text.Encoding.UTF8.GetByteCount(value) > 255) {

                    throw new ArgumentException("sequenceName string is too long. Must decode to less than or equal to 255 bytes.", "value");
                }
                _sequenceName = value; 
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////
        public SdkRunPlaybackSeqOnce Initialize( byte vehicleId, string sequenceName) {
            this.vehicleId = vehicleId;
            this.sequenceName = sequenceName;
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is left undisposed so the caller's stream is not closed; its position
            // moves past the bytes read.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            _vehicleId = reader.ReadByte();
            int strlen = reader.ReadByte();
            // Up to 255 bytes are read. If the stream ends first, ReadBytes yields fewer bytes
            // instead of throwing, and the name is decoded from whatever arrived.
            byte[] str = reader.ReadBytes(strlen);
            _sequenceName = System.Text.Encoding.UTF8.GetString(str);
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_vehicleId);
            if(_sequenceName != null) {
                var str = System.Text.Encoding.UTF8.GetBytes(_sequenceName);
                // Narrowing to one byte keeps the exact length, since the setter never allows more
                // than 255 encoded bytes.
                writer.Write((byte)str.Length);
                writer.Write(str);
            } else {
                // No name bytes follow, which reads back the same as an empty name.
                writer.Write((byte)0);

            }
        }

        public int Size {
            get {
                var ret = 0;
                // The size is the id byte plus the length byte, then the encoded name: "seq1"
                // yields 2 + 4 = 6.
                ret++;
                ret++;
                if(sequenceName != null) {
                    ret += System.Text.Encoding.UTF8.GetByteCount(sequenceName);
                }
                return ret;
            }
        }


        //////////////////////////////////////////////////////////////////////
        // Helper functions
        //////////////////////////////////////////////////////////////////////
        // Helper function for comparing arrays
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            // Reference-equal lists, two nulls included, match immediately. Otherwise a null side
            // or a count mismatch fails before the elements are compared with Equals.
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

        public static bool operator ==(SdkRunPlaybackSeqOnce a, SdkRunPlaybackSeqOnce b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                // With a null, the result depends only on whether b is null too.
                return object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(SdkRunPlaybackSeqOnce a, SdkRunPlaybackSeqOnce b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkRunPlaybackSeqOnce);
        }

        public bool Equals(SdkRunPlaybackSeqOnce p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                return false;
            }

            // String.Equals compares ordinally and returns true when both names are null.
            if (String.Equals(_sequenceName, p._sequenceName) == false) {
                return false;
            }


            return true;
        }

        public override int GetHashCode() {
            // Get hash code for all properties
            int ret = 17;
            unchecked {
                // Unchecked keeps any overflow from throwing. Hashing the id alone stays
                // consistent with Equals, and id 0 yields 17 * 23 = 391.
                ret = ret * 23 + _vehicleId.GetHashCode();
            }
            return ret;
        }
    }
}
