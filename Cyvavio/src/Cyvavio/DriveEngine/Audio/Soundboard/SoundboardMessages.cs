/*
 * Defines three one-field or three-field binary messages: an action, an item event with its id and
 * an AI flag, and a throttle mode. Each reads its fields in Unpack and writes them in Pack in the
 * same order through BinaryReader and BinaryWriter, with enums carried as single bytes and no
 * header, and Size returns the resulting byte count. Equality and hashing use every field, and the
 * == operator routes through Equals after handling null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.Audio.Soundboard
{
    /// <summary>
    /// Carries one ActionType value as a single byte.
    /// </summary>
    public class ActionMessage
    {
        private ActionType _actionType;

        public ActionMessage() {}
        public ActionMessage(ActionType actionType) { this.actionType = actionType;  }
        public ActionMessage(Stream stream) { Unpack(stream); }
        public ActionMessage(BinaryReader reader) { Unpack(reader); }

        public ActionType actionType { get { return _actionType; } set { _actionType = value; } }

        /// <summary>
        /// Replaces the value and returns this instance, so it can be chained when a message object
        /// is reused.
        /// </summary>
        public ActionMessage Initialize(ActionType actionType)
        {
            this.actionType = actionType;
            return this;
        }

        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open after the one byte is
            // consumed.
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // The byte is cast to ActionType without checking that it names a defined member.
            _actionType = (ActionType)reader.ReadByte();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // Written as one byte, which is why Size is 1.
            writer.Write((Byte)_actionType);
        }

        public Int32 Size { get 
        { 
            return 1;
                            }
        }

        /// <summary>
        /// Identical references, including two nulls, match; one null or differing counts do not;
        /// otherwise each element is compared with the first list's element Equals, so a null
        /// element there throws.
        /// </summary>
        public static Boolean ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            if (ReferenceEquals(a1, a2))
                return true;
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;
            if (a1.Count != a2.Count)
                return false;
            for (int i = 0; i < a1.Count; i++) { if (!a1[i].Equals(a2[i])) { return false; } }
            return true;
        }

        /// <summary>
        /// A null left operand is equal only to null; otherwise Equals decides.
        /// </summary>
        public static Boolean operator ==(ActionMessage a, ActionMessage b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(ActionMessage a, ActionMessage b) { return !(a == b); }

        /// <summary>
        /// An object of another type becomes null through the as cast and so compares unequal.
        /// </summary>
        public override Boolean Equals(Object obj) { return Equals(obj as ActionMessage); }

        public Boolean Equals(ActionMessage p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                return _actionType.Equals(p._actionType);
        }

        public override Int32 GetHashCode()
        {
            // unchecked lets the hash arithmetic wrap on overflow rather than throw.
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _actionType.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries an item event, a 16-bit item id and an AI flag in four bytes: the event byte, two
    /// little-endian id bytes, then the flag byte.
    /// </summary>
    public class ItemMessage
    {
        private ItemEventType _itemEvent;
        private UInt16 _itemId;
        private Boolean _isAi;

        public ItemMessage() {}
        public ItemMessage(ItemEventType itemEvent, UInt16 itemId, Boolean isAi) { this.itemEvent = itemEvent; this.itemId = itemId; this.isAi = isAi;  }
        public ItemMessage(Stream stream) { Unpack(stream); }
        public ItemMessage(BinaryReader reader) { Unpack(reader); }

        public ItemEventType itemEvent { get { return _itemEvent; } set { _itemEvent = value; } }
        public UInt16 itemId { get { return _itemId; } set { _itemId = value; } }
        public Boolean isAi { get { return _isAi; } set { _isAi = value; } }

        public ItemMessage Initialize(ItemEventType itemEvent, UInt16 itemId, Boolean isAi)
        {
            this.itemEvent = itemEvent;
            this.itemId = itemId;
            this.isAi = isAi;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // Reads in Pack's order; on a short stream the fields read before the failure have
            // already been overwritten.
            _itemEvent = (ItemEventType)reader.ReadByte();
            _itemId = reader.ReadUInt16();
            // Any nonzero byte reads as true.
            _isAi = reader.ReadBoolean();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            writer.Write((Byte)_itemEvent);
            writer.Write(_itemId);
            writer.Write(_isAi);
        }

        public Int32 Size { get 
        { 
            // 1 + 2 + 1 bytes for the event, id and flag.
            return 4;
                            }
        }

        public static Boolean ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            if (ReferenceEquals(a1, a2))
                return true;
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;
            if (a1.Count != a2.Count)
                return false;
            for (int i = 0; i < a1.Count; i++) { if (!a1[i].Equals(a2[i])) { return false; } }
            return true;
        }

        public static Boolean operator ==(ItemMessage a, ItemMessage b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(ItemMessage a, ItemMessage b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as ItemMessage); }

        public Boolean Equals(ItemMessage p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // All three fields must match for two messages to be equal.
                                return _itemEvent.Equals(p._itemEvent) && _itemId.Equals(p._itemId) && _isAi.Equals(p._isAi);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                // With field hashes h1, h2 and h3 the result is ((391 + h1)*23 + h2)*23 + h3,
                // wrapping on overflow.
                result = result * 23 + _itemEvent.GetHashCode();
                result = result * 23 + _itemId.GetHashCode();
                result = result * 23 + _isAi.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries one ThrottleMode value as a single byte.
    /// </summary>
    public class ThrottleModeMessage
    {
        private ThrottleMode _mode;

        public ThrottleModeMessage() {}
        public ThrottleModeMessage(ThrottleMode mode) { this.mode = mode;  }
        public ThrottleModeMessage(Stream stream) { Unpack(stream); }
        public ThrottleModeMessage(BinaryReader reader) { Unpack(reader); }

        public ThrottleMode mode { get { return _mode; } set { _mode = value; } }

        /// <summary>
        /// Replaces the mode and returns this instance.
        /// </summary>
        public ThrottleModeMessage Initialize(ThrottleMode mode)
        {
            this.mode = mode;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // No check is made that the byte names a defined ThrottleMode, so unknown values pass
            // through unchanged.
            _mode = (ThrottleMode)reader.ReadByte();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            writer.Write((Byte)_mode);
        }

        public Int32 Size { get 
        { 
            return 1;
                            }
        }

        public static Boolean ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            if (ReferenceEquals(a1, a2))
                return true;
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;
            if (a1.Count != a2.Count)
                return false;
            for (int i = 0; i < a1.Count; i++) { if (!a1[i].Equals(a2[i])) { return false; } }
            return true;
        }

        public static Boolean operator ==(ThrottleModeMessage a, ThrottleModeMessage b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(ThrottleModeMessage a, ThrottleModeMessage b) { return !(a == b); }

        /// <summary>
        /// Non-ThrottleModeMessage objects become null through the as cast and compare unequal.
        /// </summary>
        public override Boolean Equals(Object obj) { return Equals(obj as ThrottleModeMessage); }

        public Boolean Equals(ThrottleModeMessage p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                return _mode.Equals(p._mode);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _mode.GetHashCode();
                return result;
            }
        }
    }
}
