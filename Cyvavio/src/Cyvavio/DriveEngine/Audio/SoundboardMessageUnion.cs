/*
 * Holds exactly one of seven soundboard message types, together with a tag naming which one, and
 * reads or writes it as a one-byte tag followed by that message's own encoding. The typed
 * properties keep tag and stored object in step: setting one stores the message and its tag, and
 * reading one whose tag is not current throws. Initialize picks the tag from the generic type
 * argument, Unpack picks it from the leading byte, and Pack and Size both dispatch on the current
 * tag. Equality compares tag and stored object, so two unions holding equal messages of the same
 * kind are equal.
 */
using System;
using System.IO;

namespace Cyvavio.DriveEngine.Audio {
    public class SoundboardMessageUnion {
        /// <summary>
        /// The stored message, boxed as object. Its concrete type is whatever the tag names, and
        /// the typed getters cast it back to that type.
        /// </summary>
        private object _state;
        /// <summary>
        /// Starts as INVALID, so a freshly constructed union packs as the single byte 255 and has
        /// Size 1.
        /// </summary>
        private Tag _tag = Tag.INVALID;

        public SoundboardMessageUnion() {
        }

        public SoundboardMessageUnion(Stream stream) {
            Unpack(stream);
        }

        public SoundboardMessageUnion(BinaryReader reader) {
            Unpack(reader);
        }

        /// <summary>
        /// The numeric values are the tag byte on the wire, so renumbering a member changes the
        /// encoding.
        /// </summary>
        public enum Tag { 
            actionMessage = 0,
            itemMessage = 1,
            throttleModeMessage = 2,
            throttleSetVehicleMessage = 3,
            throttleSetSpeedMessage = 4,
            engageBrakeMessage = 5,
            throttleActionMessage = 6,
            INVALID = 255
        }

        public Tag GetTag() {
            return _tag;
        }

        /// <summary>
        /// Returns the stored message untyped; callers switch on GetTag to know what to cast it to.
        /// </summary>
        public object GetState() {
            return _state;
        }

        /// <summary>
        /// Each of the seven typed properties follows this pattern. The getter checks the tag first
        /// so a wrong cast never happens, and the setter derives the tag from the value.
        /// </summary>
        public Soundboard.ActionMessage actionMessage {
            get {
                if (_tag != Tag.actionMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"actionMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ActionMessage)_state;
            }
            set {
                // Assigning null resets the tag to INVALID rather than leaving a tag with no
                // message behind it.
                _tag = (value != null) ? Tag.actionMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.ItemMessage itemMessage {
            get {
                if (_tag != Tag.itemMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"itemMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ItemMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.itemMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.ThrottleModeMessage throttleModeMessage {
            get {
                if (_tag != Tag.throttleModeMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"throttleModeMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ThrottleModeMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.throttleModeMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.ThrottleSetVehicleMessage throttleSetVehicleMessage {
            get {
                if (_tag != Tag.throttleSetVehicleMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"throttleSetVehicleMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ThrottleSetVehicleMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.throttleSetVehicleMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.ThrottleSetSpeedMessage throttleSetSpeedMessage {
            get {
                if (_tag != Tag.throttleSetSpeedMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"throttleSetSpeedMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ThrottleSetSpeedMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.throttleSetSpeedMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.EngageBrakeMessage engageBrakeMessage {
            get {
                if (_tag != Tag.engageBrakeMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"engageBrakeMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.EngageBrakeMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.engageBrakeMessage : Tag.INVALID;
                _state = value;
            }
        }

        public Soundboard.ThrottleActionMessage throttleActionMessage {
            get {
                if (_tag != Tag.throttleActionMessage) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"throttleActionMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Soundboard.ThrottleActionMessage)_state;
            }
            set {
                _tag = (value != null) ? Tag.throttleActionMessage : Tag.INVALID;
                _state = value;
            }
        }

        /// <summary>
        /// Chooses the tag from the compile-time type argument, not from the runtime type of state.
        /// Initialize(msg) with msg typed as ActionMessage gives actionMessage, but
        /// Initialize&lt;object&gt;(msg) falls to the last branch and clears the union. A null
        /// state with a matching T keeps the tag, which Pack and Size later reject.
        /// </summary>
        public SoundboardMessageUnion Initialize<T>(T state) {
            _state = state;
            if (typeof(T) == typeof(Soundboard.ActionMessage)) {
                _tag = Tag.actionMessage;
            } else if (typeof(T) == typeof(Soundboard.ItemMessage)) {
                _tag = Tag.itemMessage;
            } else if (typeof(T) == typeof(Soundboard.ThrottleModeMessage)) {
                _tag = Tag.throttleModeMessage;
            } else if (typeof(T) == typeof(Soundboard.ThrottleSetVehicleMessage)) {
                _tag = Tag.throttleSetVehicleMessage;
            } else if (typeof(T) == typeof(Soundboard.ThrottleSetSpeedMessage)) {
                _tag = Tag.throttleSetSpeedMessage;
            } else if (typeof(T) == typeof(Soundboard.EngageBrakeMessage)) {
                _tag = Tag.engageBrakeMessage;
            } else if (typeof(T) == typeof(Soundboard.ThrottleActionMessage)) {
                _tag = Tag.throttleActionMessage;
            } else {
                // Any other type is dropped, so _state never holds an object the tag cannot
                // describe.
                _state = null;
                _tag = Tag.INVALID;
            }
            return this;
        }

        public void Unpack(Stream stream) {
            // The reader is not disposed, so the underlying stream stays open for whatever is read
            // after the union.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // The first byte selects the member. That message type's reader constructor then
            // consumes its own bytes from the same reader, leaving it positioned just after the
            // union.
            Tag _type = (Tag)reader.ReadByte();
            switch (_type) {
            case Tag.actionMessage:
                actionMessage = new Soundboard.ActionMessage(reader);
                break;
            case Tag.itemMessage:
                itemMessage = new Soundboard.ItemMessage(reader);
                break;
            case Tag.throttleModeMessage:
                throttleModeMessage = new Soundboard.ThrottleModeMessage(reader);
                break;
            case Tag.throttleSetVehicleMessage:
                throttleSetVehicleMessage = new Soundboard.ThrottleSetVehicleMessage(reader);
                break;
            case Tag.throttleSetSpeedMessage:
                throttleSetSpeedMessage = new Soundboard.ThrottleSetSpeedMessage(reader);
                break;
            case Tag.engageBrakeMessage:
                engageBrakeMessage = new Soundboard.EngageBrakeMessage(reader);
                break;
            case Tag.throttleActionMessage:
                throttleActionMessage = new Soundboard.ThrottleActionMessage(reader);
                break;
            }
            _tag = _type;
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Writes the tag byte, then the member's encoding. An INVALID union writes only the byte
        /// 255 and nothing after it.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write((byte)GetTag());
            switch (GetTag()){
            case SoundboardMessageUnion.Tag.actionMessage:
                // Catches a tag that is set while the message is null, as Initialize<T>(null)
                // produces. The getter cannot throw here because the tag was just matched.
                if (actionMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                actionMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.itemMessage:
                if (itemMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                itemMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.throttleModeMessage:
                if (throttleModeMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                throttleModeMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.throttleSetVehicleMessage:
                if (throttleSetVehicleMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                throttleSetVehicleMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.throttleSetSpeedMessage:
                if (throttleSetSpeedMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                throttleSetSpeedMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.engageBrakeMessage:
                if (engageBrakeMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                engageBrakeMessage.Pack(writer);
                break;
            case SoundboardMessageUnion.Tag.throttleActionMessage:
                if (throttleActionMessage == null) {
                    throw new InvalidOperationException("Arrays in messages may not have null entries.");
                }
                throttleActionMessage.Pack(writer);
                break;
            }
        }

        /// <summary>
        /// Counts one byte for the tag plus the member's own Size, mirroring Pack; an INVALID union
        /// gives 1.
        /// </summary>
        public int Size {
            get {
                int _size = 1;
                switch(GetTag()){
                case SoundboardMessageUnion.Tag.actionMessage:
                    // Uses the same null guard as Pack, so Size and Pack fail on the same unions.
                    if (actionMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += actionMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.itemMessage:
                    if (itemMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += itemMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.throttleModeMessage:
                    if (throttleModeMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += throttleModeMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.throttleSetVehicleMessage:
                    if (throttleSetVehicleMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += throttleSetVehicleMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.throttleSetSpeedMessage:
                    if (throttleSetSpeedMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += throttleSetSpeedMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.engageBrakeMessage:
                    if (engageBrakeMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += engageBrakeMessage.Size;
                    break;
                case SoundboardMessageUnion.Tag.throttleActionMessage:
                    if (throttleActionMessage == null) {
                        throw new InvalidOperationException("Messages may not have null members.");
                    }
                    _size += throttleActionMessage.Size;
                    break;
                }
                return _size;
            }
        }
        #region Equality

        /// <summary>
        /// A null left side equals only a null right side. Otherwise Equals does the work, and it
        /// returns false for a null right side.
        /// </summary>
        public static bool operator==(SoundboardMessageUnion a, SoundboardMessageUnion b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        public static bool operator!=(SoundboardMessageUnion a, SoundboardMessageUnion b) {
            return !(a == b);
        }

        /// <summary>
        /// The as cast turns an object of any other type into null, so such comparisons return
        /// false.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as SoundboardMessageUnion);
        }

        /// <summary>
        /// object.Equals handles null on either side and otherwise defers to the member's own
        /// Equals, so equality depends on how each message type compares itself.
        /// </summary>
        public bool Equals(SoundboardMessageUnion p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return (_tag == p._tag && object.Equals(_state, p._state));
        }

        /// <summary>
        /// Combines tag and stored message in the same way Equals compares them, counting a null
        /// message as 0. Equal unions therefore hash alike, as long as each message type's hash
        /// agrees with its Equals.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            hash = hash * 23 + _tag.GetHashCode();
            hash = hash * 23 + (_state == null ? 0 : _state.GetHashCode());
            return hash;
        }

        #endregion
    }
}
