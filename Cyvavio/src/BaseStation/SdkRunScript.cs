/*
 * Serializes and compares a message that carries only a 16-bit script token, written as 2 bytes
 * with BinaryWriter and read back with BinaryReader. Size is that constant, and equality and
 * hashing depend on the token alone.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkRunScript
    public class SdkRunScript
    {
        /// <summary>
        /// The token defaults to 0.
        /// </summary>
        public SdkRunScript() { }

        public SdkRunScript(ushort scriptToken) { this.scriptToken = scriptToken; }

        public SdkRunScript(Stream stream) { Unpack(stream); }

        public SdkRunScript(BinaryReader reader) { Unpack(reader); }

        public ushort scriptToken
        {
            get { return _scriptToken; }
            set { _scriptToken = value; }
        }
        private ushort _scriptToken;

        /// <summary>
        /// Returns this so it can be chained after the default constructor.
        /// </summary>
        public SdkRunScript Initialize(ushort scriptToken)
        {
            this.scriptToken = scriptToken;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the stream stays open for the caller.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader) { _scriptToken = reader.ReadUInt16(); }

        // Pack a message to a stream.
        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        // Pack a message to a binary writer.
        public void Pack(BinaryWriter writer) { writer.Write(_scriptToken); }

        public int Size
        {
            // Matches the single ushort written by Pack; the two must change together.
            get {return 2;}
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Equal for one shared reference or two nulls; unequal if only one is null or the
            // counts differ; otherwise every element pair must pass Equals.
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
        /// When the left operand is not null, Equals decides, returning false for a null right
        /// operand.
        /// </summary>
        public static bool operator ==(SdkRunScript a, SdkRunScript b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkRunScript a, SdkRunScript b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkRunScript); }

        public bool Equals(SdkRunScript p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // Two messages are equal exactly when their tokens match.
            return _scriptToken.Equals(p._scriptToken);
        }

        public override int GetHashCode()
        {
            int n = 17;
            // Example: token 10 hashes to 17 * 23 + 10 = 401.
            n = n * 23 + _scriptToken.GetHashCode();
            return n;
        }
    }
}
