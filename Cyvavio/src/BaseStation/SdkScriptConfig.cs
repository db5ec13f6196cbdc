/*
 * Holds a tagged union whose only defined member is a stop-at-position configuration, with INVALID
 * marking an empty value. The stopAtPosition setter and Initialize keep the tag and the boxed
 * state in step, and the getter throws if the tag does not match. On the wire the value is one tag
 * byte followed by the member's own packed bytes. Pack, Unpack and Size each switch on the tag, so
 * a new member needs a case in all three.
 */
using System;
using System.IO;

namespace BaseStation
{
    // Class SdkScriptConfig.
    public class SdkScriptConfig
    {
        /// <summary>
        /// These values are written as the union's first byte; 255 marks the empty union.
        /// </summary>
        public enum Tag
        {
            stopAtPosition = 0,
            INVALID = 255
        }

        public Tag GetTag()
        {
            return _tag;
        }

        public object GetState()
        {
            return _state;
        }
        object _state;

        /// <summary>
        /// Starts as INVALID, so a default instance packs as the single byte 255.
        /// </summary>
        Tag _tag = Tag.INVALID;

        public SdkScriptConfig() { }

        public SdkScriptConfig(Stream stream) { Unpack(stream); }

        public SdkScriptConfig(BinaryReader reader) { Unpack(reader); }

        // Access the message data as struct stopAtPosition.
        // If tag is not Tag.stopAtPosition, then throw a InvalidOperationException.
        public SdkStopAtPositionConfig stopAtPosition
        {
            get
            {
                if (_tag != Tag.stopAtPosition)
                {
                    throw new System.InvalidOperationException(
                        string.Format("Cannot access union member \"stopAtPosition\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (SdkStopAtPositionConfig)_state;
            }
            set
            {
                // Assigning null resets the union to INVALID instead of storing a tagged null.
                _tag = (value != null) ? Tag.stopAtPosition : Tag.INVALID;
                _state = value;
            }
        }

        public SdkScriptConfig Initialize<T>(T state)
        {
            _state = state;
            // Matches on the static type argument, not the runtime type:
            // Initialize<object>(config) leaves the union INVALID with null state, even when
            // config is a SdkStopAtPositionConfig.
            if (typeof(T) == typeof(SdkStopAtPositionConfig))
            {
                _tag = Tag.stopAtPosition;
            }
            else
            {
                _state = null;
                _tag = Tag.INVALID;
            }
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            // The tag byte is read first and decides which payload follows; tags without a case
            // read no further bytes.
            Tag tag = (Tag)reader.ReadByte();
            switch (tag)
            {
                case Tag.stopAtPosition:
                    stopAtPosition = new SdkStopAtPositionConfig(reader);
                    break;
            }
            // Assigned after the switch, so the stored tag is always the one read from the stream,
            // whatever the setter set.
            _tag = tag;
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
            // The tag byte must come before the payload, in the order Unpack expects.
            writer.Write((byte)GetTag());
            switch (GetTag())
            {
                case Tag.stopAtPosition:
                    if (stopAtPosition == null)
                    {
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                    }
                    stopAtPosition.Pack(writer);
                    break;
            }
        }

        public int Size
        {
            get {
                // sizeof(_tag)
                int size = 1;
                switch (GetTag())
                {
                    case Tag.stopAtPosition:
                        if (stopAtPosition == null)
                        {
                            throw new System.InvalidOperationException("Messages may not have null members.");
                        }
                        size += stopAtPosition.Size;
                        break;
                }
                return size;
            }
        }

        public static bool operator ==(SdkScriptConfig a, SdkScriptConfig b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkScriptConfig a, SdkScriptConfig b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkScriptConfig); }

        public bool Equals(SdkScriptConfig p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // object.Equals accepts a null state on either side and otherwise calls the payload's
            // own Equals.
            return _tag == p._tag && object.Equals(_state, p._state);
        }

        public override int GetHashCode()
        {
            int n = 17;
            n = n * 23 + _tag.GetHashCode();
            // A null state adds 0, so an empty INVALID union hashes to (17 * 23 + 255) * 23 = 646
            // * 23 = 14858.
            n = n * 23 + (_state != null ? _state.GetHashCode() : 0);
            return n;
        }

    }
}
