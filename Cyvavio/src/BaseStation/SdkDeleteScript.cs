/*
 * Serializes and compares a fixed 3-byte message: a 16-bit script token followed by a one-byte
 * flag for stopping running instances. Pack and Unpack write and read the two fields in the same
 * order with BinaryWriter and BinaryReader. Size reports the constant length, and equality and
 * hashing use both fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkDeleteScript
    public class SdkDeleteScript
    {
        /// <summary>
        /// Both fields default to zero and false.
        /// </summary>
        public SdkDeleteScript() { }

        public SdkDeleteScript(ushort scriptToken, bool stopRunningInstances)
        {
            this.scriptToken = scriptToken;
            this.stopRunningInstances = stopRunningInstances;
        }

        public SdkDeleteScript(Stream stream) { Unpack(stream); }

        public SdkDeleteScript(BinaryReader reader) { Unpack(reader); }

        public ushort scriptToken
        {
            get { return _scriptToken; }
            set { _scriptToken = value; }
        }
        private ushort _scriptToken;

        public bool stopRunningInstances
        {
            get { return _stopRunningInstances; }
            set { _stopRunningInstances = value; }
        }
        private bool _stopRunningInstances;

        /// <summary>
        /// Returns this so setup can be chained after construction.
        /// </summary>
        public SdkDeleteScript Initialize(ushort scriptToken, bool stopRunningInstances)
        {
            this.scriptToken = scriptToken;
            this.stopRunningInstances = stopRunningInstances;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            _scriptToken = reader.ReadUInt16();
            // BinaryReader maps any nonzero byte to true, while Pack writes only 1 or 0.
            _stopRunningInstances = reader.ReadBoolean();
        }

        // Pack a message to a stream.
        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        // Pack a message to a binary writer.
        public void Pack(BinaryWriter writer)
        {
            writer.Write(_scriptToken);
            writer.Write(_stopRunningInstances);
        }

        public int Size
        {
            // Two token bytes plus one bool byte; this constant must change with any field added
            // to Pack.
            get {return 3;}
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Returns true for one shared reference or two nulls, false if only one is null or
            // counts differ, and otherwise compares element by element with Equals.
            if (object.ReferenceEquals(a1, a2))
            {
                return true;
            }
            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
            {
                return false;
            }
            if (a1.Count != a2.Count)
            {
                return false;
            }
            for (int n = 0; n < a1.Count; n++)
            {
                if (!a1[n].Equals(a2[n]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For a non-null left operand the result comes from Equals, which returns false when the
        /// right operand is null.
        /// </summary>
        public static bool operator ==(SdkDeleteScript a, SdkDeleteScript b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkDeleteScript a, SdkDeleteScript b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkDeleteScript); }

        public bool Equals(SdkDeleteScript p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // Both the token and the flag must match.
            return _scriptToken.Equals(p._scriptToken) && _stopRunningInstances.Equals(p._stopRunningInstances);
        }

        public override int GetHashCode()
        {
            // Example: token 7 and true give (17 * 23 + 7) * 23 + 1 = 398 * 23 + 1 = 9155, since
            // true hashes to 1.
            int n = 17;
            n = n * 23 + _scriptToken.GetHashCode();
            n = n * 23 + _stopRunningInstances.GetHashCode();
            return n;
        }
    }
}
