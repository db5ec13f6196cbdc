/*
 * Acts as a tagged union that holds at most one SdkScriptNotification, with a one-byte tag
 * selecting the member. On the wire the tag byte comes first. Only when the tag is
 * scriptNotification do the member's own packed bytes follow, so Pack and Unpack share one layout
 * and Size counts one plus the member size. The typed property checks the tag before casting,
 * while GetTag and GetState expose the raw pair for callers that switch on the tag.
 */
using System;
using System.IO;

namespace BaseStation
{
    // Class SdkNotification: the notification member of SdkMessageContents, a union whose one
    // member is a script notification (SdkVehicleScriptPanel reads it through GetTag and
    // scriptNotification).
    public class SdkNotification
    {
        /// <summary>
        /// Each tag value is the byte written on the wire; INVALID (255) marks an empty union and
        /// is the starting state.
        /// </summary>
        public enum Tag
        {
            scriptNotification = 0,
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

        Tag _tag = Tag.INVALID;

        public SdkNotification() { }

        public SdkNotification(Stream stream) { Unpack(stream); }

        public SdkNotification(BinaryReader reader) { Unpack(reader); }

        /// <summary>
        /// Reading throws unless the tag is scriptNotification. Assigning null resets the tag to
        /// INVALID, which keeps tag and state in step through this setter.
        /// </summary>
        public SdkScriptNotification scriptNotification
        {
            get
            {
                if (_tag != Tag.scriptNotification)
                {
                    throw new System.InvalidOperationException(
                        string.Format("Cannot access union member \"scriptNotification\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (SdkScriptNotification)_state;
            }
            set
            {
                _tag = (value != null) ? Tag.scriptNotification : Tag.INVALID;
                _state = value;
            }
        }

        /// <summary>
        /// The tag comes from the compile-time type argument, not the value's runtime type.
        /// Initialize&lt;SdkScriptNotification&gt;(x) stores x, but the same object passed with T
        /// as object is dropped and the union becomes INVALID.
        /// </summary>
        public SdkNotification Initialize<T>(T state)
        {
            _state = state;
            if (typeof(T) == typeof(SdkScriptNotification))
            {
                _tag = Tag.scriptNotification;
            }
            else
            {
                _state = null;
                _tag = Tag.INVALID;
            }
            return this;
        }

        public void Unpack(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // The byte is cast to Tag without a range check, so any value is accepted. Only
            // scriptNotification reads further bytes; every other tag consumes just this one byte.
            Tag tag = (Tag)reader.ReadByte();
            switch (tag)
            {
                case Tag.scriptNotification:
                    scriptNotification = new SdkScriptNotification(reader);
                    break;
            }
            // The tag is assigned after the switch, so it records the byte exactly as read and
            // overrides whatever the setter chose.
            _tag = tag;
        }

        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // For INVALID only this byte is written, which matches Unpack reading nothing more for
            // that tag.
            writer.Write((byte)GetTag());
            switch (GetTag())
            {
                case Tag.scriptNotification:
                    if (scriptNotification == null)
                    {
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                    }
                    scriptNotification.Pack(writer);
                    break;
            }
        }

        public int Size
        {
            get {
                // Starts at one for the tag byte, so an empty union has size 1.
                int size = 1;
                switch (GetTag())
                {
                    case Tag.scriptNotification:
                        if (scriptNotification == null)
                        {
                            throw new System.InvalidOperationException("Messages may not have null members.");
                        }
                        size += scriptNotification.Size;
                        break;
                }
                return size;
            }
        }

        public static bool operator ==(SdkNotification a, SdkNotification b)
        {
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkNotification a, SdkNotification b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkNotification); }

        public bool Equals(SdkNotification p)
        {
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // Two unions match when their tags agree and their states are equal under
            // object.Equals, which defers to the member's own Equals and treats two null states as
            // equal.
            return _tag == p._tag && object.Equals(_state, p._state);
        }

        public override int GetHashCode()
        {
            int n = 17;
            n = n * 23 + _tag.GetHashCode();
            // A null state adds zero, so an empty union's hash depends only on its tag.
            n = n * 23 + (_state != null ? _state.GetHashCode() : 0);
            return n;
        }
    }
}
