/*
 * Carries a vehicle id and a sequence name, and turns them into a binary record and back: one id
 * byte, one length byte, then the name's UTF-8 bytes. The constructor, Initialize and the
 * properties go through the name setter's 255-byte check, while Unpack assigns the fields directly
 * from the stream. Pack emits the same layout and Size predicts its length. Equality compares both
 * fields, while the hash uses only the id.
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
    public class SdkLoadPlaybackSeq  {
        //////////////////////////////////////////////////////////////////////
        // Member variables
        //////////////////////////////////////////////////////////////////////
        private byte _vehicleId;
        /// <summary>
        /// Stays null until set. Null packs as a zero length and so unpacks as an empty string,
        /// which Equals does not match with null.
        /// </summary>
        private string _sequenceName;
        
        //////////////////////////////////////////////////////////////////////
        // Construction / Destruction
        //////////////////////////////////////////////////////////////////////
        public SdkLoadPlaybackSeq() {
        }

        public SdkLoadPlaybackSeq(byte vehicleId, string sequenceName) {
            this.vehicleId = vehicleId;
            this.sequenceName = sequenceName;
        }

        public SdkLoadPlaybackSeq(Stream stream) {
            Unpack(stream);
        }

        public SdkLoadPlaybackSeq(BinaryReader reader) {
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
                // The limit counts UTF-8 bytes because Pack stores that count in one byte; 128
                // two-byte characters give 256 bytes and are rejected. Null and empty names pass.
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
        public SdkLoadPlaybackSeq Initialize( byte vehicleId, string sequenceName) {
            this.vehicleId = vehicleId;
            this.sequenceName = sequenceName;
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is not disposed, so the caller's stream stays open and ends up positioned
            // after the record.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            _vehicleId = reader.ReadByte();
            // The prefix allows 0 to 255 bytes. If the stream ends early, ReadBytes returns a
            // shorter array, whereas ReadByte throws EndOfStreamException.
            int strlen = reader.ReadByte();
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
                // The byte cast keeps the full length because the setter caps the encoded name at
                // 255 bytes.
                writer.Write((byte)str.Length);
                writer.Write(str);
            } else {
                writer.Write((byte)0);

            }
        }

        public int Size {
            get {
                var ret = 0;
                // One byte for the id and one for the length prefix, so "abc" gives 2 + 3 = 5 and
                // a null name gives 2.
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
            // The same reference, including two nulls, is equal; a single null or differing counts
            // is not. Elements are compared with a1's Equals, so for reference types a null
            // element in a1 throws.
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

        public static bool operator ==(SdkLoadPlaybackSeq a, SdkLoadPlaybackSeq b) {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            }

            // Here a is non-null, so the typed Equals handles a null b by returning false.
            return a.Equals(b);
        }

        public static bool operator !=(SdkLoadPlaybackSeq a, SdkLoadPlaybackSeq b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            // The as cast turns any other type into null, which the typed overload rejects.
            return Equals(obj as SdkLoadPlaybackSeq);
        }

        public bool Equals(SdkLoadPlaybackSeq p) {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null)) {
                return false;
            }


            // Check properties that this class declares.
            if (_vehicleId.Equals(p._vehicleId) == false) {
                return false;
            }

            // This is an ordinal, case-sensitive comparison, and two null names count as equal.
            if (String.Equals(_sequenceName, p._sequenceName) == false) {
                return false;
            }


            return true;
        }

        public override int GetHashCode() {
            // Get hash code for all properties
            int ret = 17;
            unchecked {
                // Only the id is hashed, which agrees with Equals since equal records share an id.
                // A byte hashes to its own value, so id 5 gives 17 * 23 + 5 = 396.
                ret = ret * 23 + _vehicleId.GetHashCode();
            }
            return ret;
        }
    }
}
