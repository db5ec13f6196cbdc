/*
 * Carries a completion flag and a text string of at most 255 UTF-8 bytes. It packs them as a bool
 * byte, a one-byte length and the UTF-8 bytes of the text. The length prefix counts encoded bytes,
 * not characters, which is why the setter measures the UTF-8 byte count. Unpack reads the same
 * three parts in order and decodes the bytes back into a string.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace BaseStation {
    public class WorldTrackVizData {
        // Fields

        private bool _trackIsComplete;
        private string _trackVizString;

        // Constructors

        public WorldTrackVizData() {
        }

        public WorldTrackVizData(bool trackIsComplete, string trackVizString) {
            this.trackIsComplete = trackIsComplete;
            this.trackVizString = trackVizString;
        }

        public WorldTrackVizData(Stream stream) {
            this.Unpack(stream);
        }

        public WorldTrackVizData(BinaryReader reader) {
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

        public string trackVizString {
            get {
                return _trackVizString;
            }
            set {
                // The limit applies to encoded bytes. One hundred characters that each encode to 3
                // bytes make 300 bytes and are rejected, even though the string is well under 255
                // characters. Null and empty strings skip the check.
                if (!string.IsNullOrEmpty(value) && (Encoding.UTF8.GetByteCount(value) > 255)) {
                    throw new ArgumentException("trackVizString string is too long. Must decode to less than or equal to 255 bytes.", "value");
                }
                _trackVizString = value;
            }
        }

        // Initialize method

        public WorldTrackVizData Initialize(bool trackIsComplete, string trackVizString) {
            this.trackIsComplete = trackIsComplete;
            this.trackVizString = trackVizString;
            return this;
        }

        // Serialization and unserialization methods

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            this.Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            _trackIsComplete = reader.ReadBoolean();
            uint trackVizString_length;
    				// The length byte gives the number of UTF-8 bytes to read next, from 0 to 255.
    				trackVizString_length = reader.ReadByte();
    				byte[] trackVizString_bytes = reader.ReadBytes((int)(trackVizString_length));
    				// A length of 0 decodes to an empty string, so a packed null string comes back
    				// as empty.
    				_trackVizString = Encoding.UTF8.GetString(trackVizString_bytes);
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            this.Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_trackIsComplete);
            // The text is encoded once, and its byte length is written before the bytes, as Unpack
            // expects.
            if (_trackVizString != null) {
    				    byte[] trackVizString_bytes = Encoding.UTF8.GetBytes(_trackVizString);
    				    writer.Write((byte)(trackVizString_bytes.Length));
    				    writer.Write(trackVizString_bytes);
    			  }
    			  else {
    				    // Null is written as a zero length with no bytes following.
    				    writer.Write(((byte)(0)));
    			  }
        }

        public int Size {
            get {
                int size = 0;
                size += 1;  // trackIsComplete
                size += 1;  // length of trackVizString
                if (this.trackVizString != null) {
                    // Uses the encoded byte count, which matches what Pack writes. For example,
                    // "héllo" encodes to 6 bytes because é takes 2, which gives a Size of 8.
                    size += Encoding.UTF8.GetByteCount(this.trackVizString);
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

        public static bool operator ==(WorldTrackVizData a, WorldTrackVizData b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(WorldTrackVizData a, WorldTrackVizData b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as WorldTrackVizData);
        }
        public bool Equals(WorldTrackVizData p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }

            // string.Equals compares ordinally, so the text must match character for character;
            // two null strings also count as equal.
            return (_trackIsComplete.Equals(p._trackIsComplete)) 
                && (string.Equals(_trackVizString, p._trackVizString));
        }

        public override int GetHashCode() {
            int result = 17;
            // Only the flag contributes to the hash, which stays consistent with Equals because
            // equal instances have equal flags.
            result = result * 23 + _trackIsComplete.GetHashCode();
            return result;
        }
    }
}
