/*
 * Serializes and compares a message made of a 16-bit script token followed by a script
 * configuration union. Pack writes the token with BinaryWriter and then hands the writer to
 * SdkScriptConfig.Pack. Unpack reads the same fields in the same order, so the two methods must
 * change together. Size adds the 2 token bytes to the configuration's own Size. Equality and
 * hashing combine both fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkCreateScript
    public class SdkCreateScript
    {
        /// <summary>
        /// The configuration starts as an empty union with an INVALID tag, so Pack and Size work at
        /// once: such a message is 3 bytes, the token plus one tag byte and no payload.
        /// </summary>
        public SdkCreateScript() { scriptConfig = new SdkScriptConfig(); }

        public SdkCreateScript(ushort scriptToken, SdkScriptConfig scriptConfig)
        {
            this.scriptToken = scriptToken;
            this.scriptConfig = scriptConfig;
        }

        public SdkCreateScript(Stream stream) { Unpack(stream); }

        public SdkCreateScript(BinaryReader reader) { Unpack(reader); }

        public ushort scriptToken
        {
            get { return _scriptToken; }
            set { _scriptToken = value; }
        }
        private ushort _scriptToken;

        /// <summary>
        /// The setter rejects null because Pack, Size, Equals and GetHashCode all call into the
        /// configuration without a check; Unpack assigns the field directly with a freshly read
        /// instance.
        /// </summary>
        public SdkScriptConfig scriptConfig
        {
            get { return _scriptConfig; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("scriptConfig cannot be null.", "value");
                }
                _scriptConfig = value;
            }
        }
        private SdkScriptConfig _scriptConfig;

        /// <summary>
        /// Goes through the property setters, so the null check applies, and returns this so
        /// construction and setup can be chained.
        /// </summary>
        public SdkCreateScript Initialize(ushort scriptToken, SdkScriptConfig scriptConfig)
        {
            this.scriptToken = scriptToken;
            this.scriptConfig = scriptConfig;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open after the read.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            // Field order must match Pack: two token bytes, then the configuration's tag byte and
            // payload.
            _scriptToken = reader.ReadUInt16();
            _scriptConfig = new SdkScriptConfig(reader);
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
            _scriptConfig.Pack(writer);
        }

        public int Size
        {
            get {
                int size = 0;
                size += 2;
                // Example: with a stopAtPosition payload whose controlled vehicles take c bytes,
                // the total is 2 + 1 + c + 17; with an INVALID tag it is 2 + 1 = 3.
                size += scriptConfig.Size;
                return size;
            }
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // The same reference, including both null, counts as equal and one null does not;
            // otherwise counts must match and each pair must pass Equals, so [1, 2] equals [1, 2]
            // but not [2, 1].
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
        /// A null left operand is handled here so that null == null is true and null == x is false
        /// without calling Equals on null.
        /// </summary>
        public static bool operator ==(SdkCreateScript a, SdkCreateScript b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkCreateScript a, SdkCreateScript b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkCreateScript); }

        public bool Equals(SdkCreateScript p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // Configuration equality compares the union's tag and its stored payload.
            return _scriptToken.Equals(p._scriptToken) && _scriptConfig.Equals(p._scriptConfig);
        }

        public override int GetHashCode()
        {
            // Example: token 5 with configuration hash h gives (17 * 23 + 5) * 23 + h = 396 * 23 +
            // h; the arithmetic wraps in the default unchecked context.
            int n = 17;
            n = n * 23 + _scriptToken.GetHashCode();
            n = n * 23 + _scriptConfig.GetHashCode();
            return n;
        }
    }
}
