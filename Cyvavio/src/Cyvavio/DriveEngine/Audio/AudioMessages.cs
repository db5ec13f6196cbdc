/*
 * Defines small binary messages for audio commands and replies, each holding a few ids, flags or
 * enum values plus, in one case, a counted list of GameSyncPair entries. Each class reads its
 * fields in Unpack and writes them in Pack in the same order through BinaryReader and
 * BinaryWriter, so the wire layout is just the fields back to back with no header or padding, and
 * Size reports the byte count of that layout. The Stream overloads wrap the stream and hand off to
 * the reader or writer overloads. Equality compares field by field, and each hash folds fields
 * with the same 17/23 scheme.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.Audio
{
    /// <summary>
    /// Carries two 32-bit ids, group first and then name, as an 8-byte little-endian record.
    /// </summary>
    public class DispatchSetAudioState
    {
        private UInt32 _stateGroupId;
        private UInt32 _stateNameId;

        public DispatchSetAudioState() {}
        public DispatchSetAudioState(UInt32 stateGroupId, UInt32 stateNameId) { this.stateGroupId = stateGroupId; this.stateNameId = stateNameId;  }
        /// <summary>
        /// Reads both fields from the stream's current position during construction, so a stream
        /// with fewer than 8 bytes left makes the constructor throw EndOfStreamException.
        /// </summary>
        public DispatchSetAudioState(Stream stream) { Unpack(stream); }
        public DispatchSetAudioState(BinaryReader reader) { Unpack(reader); }

        public UInt32 stateGroupId { get { return _stateGroupId; } set { _stateGroupId = value; } }
        public UInt32 stateNameId { get { return _stateNameId; } set { _stateNameId = value; } }

        /// <summary>
        /// Overwrites both fields and returns this same instance, so a reused object can be reset
        /// and passed on in one expression.
        /// </summary>
        public DispatchSetAudioState Initialize(UInt32 stateGroupId, UInt32 stateNameId)
        {
            this.stateGroupId = stateGroupId;
            this.stateNameId = stateNameId;
            return this;
        }

        public void Unpack(Stream stream)
        {
            // The reader is dropped without being disposed, so the caller's stream stays open and
            // positioned just past the 8 bytes read.
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // Reads in the same order Pack writes; if the second read runs past the end of the
            // stream, _stateGroupId has already been replaced by the new value.
            _stateGroupId = reader.ReadUInt32();
            _stateNameId = reader.ReadUInt32();
        }

        public void Pack(Stream stream)
        {
            // A fresh writer wraps the caller's stream and is not disposed, so the stream stays
            // open for further writes after this message.
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // BinaryWriter emits each UInt32 as four little-endian bytes; this order must stay in
            // step with Unpack.
            writer.Write(_stateGroupId);
            writer.Write(_stateNameId);
        }

        public Int32 Size { get 
        { 
            // Two UInt32 fields at four bytes each.
            return 8;
                            }
        }

        /// <summary>
        /// Compares two lists element by element: the same reference, including both null, is
        /// equal; exactly one null or differing counts is unequal; otherwise each pair is checked
        /// with the first list's element Equals, so a null element in a1 throws.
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
        /// A null left side equals only a null right side; otherwise the typed Equals decides, and
        /// it treats a null right side as unequal.
        /// </summary>
        public static Boolean operator ==(DispatchSetAudioState a, DispatchSetAudioState b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(DispatchSetAudioState a, DispatchSetAudioState b) { return !(a == b); }

        /// <summary>
        /// The as cast turns an object of any other type into null, so such a comparison returns
        /// false instead of throwing.
        /// </summary>
        public override Boolean Equals(Object obj) { return Equals(obj as DispatchSetAudioState); }

        public Boolean Equals(DispatchSetAudioState p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // Value comparison of both ids, so two separately built messages
                                // with the same ids are equal.
                                return _stateGroupId.Equals(p._stateGroupId) && _stateNameId.Equals(p._stateNameId);
        }

        public override Int32 GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing if the
            // project is built with overflow checking on.
            unchecked
            {
                Int32 result = 17; // Prime number
                // With field hashes h1 and h2 the result is (17*23 + h1)*23 + h2; for h1 = 1 and
                // h2 = 2 that is 392*23 + 2 = 9018.
                result = result * 23 + _stateGroupId.GetHashCode();
                result = result * 23 + _stateNameId.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries one MusicTransitionType value, sent as a single byte.
    /// </summary>
    public class PostMusicTransition
    {
        private MusicTransitionType _musicTransition;

        public PostMusicTransition() {}
        /// <summary>
        /// Assigns through the property, and Initialize does the same, so both paths set the field
        /// identically.
        /// </summary>
        public PostMusicTransition(MusicTransitionType musicTransition) { this.musicTransition = musicTransition;  }
        public PostMusicTransition(Stream stream) { Unpack(stream); }
        public PostMusicTransition(BinaryReader reader) { Unpack(reader); }

        public MusicTransitionType musicTransition { get { return _musicTransition; } set { _musicTransition = value; } }

        public PostMusicTransition Initialize(MusicTransitionType musicTransition)
        {
            this.musicTransition = musicTransition;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // The byte is cast straight to the enum without validation, so a value with no named
            // member is kept as it is.
            _musicTransition = (MusicTransitionType)reader.ReadByte();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // Only one byte is written, so this layout carries the enum faithfully only for values
            // 0 through 255.
            writer.Write((Byte)_musicTransition);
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

        public static Boolean operator ==(PostMusicTransition a, PostMusicTransition b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(PostMusicTransition a, PostMusicTransition b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as PostMusicTransition); }

        public Boolean Equals(PostMusicTransition p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                return _musicTransition.Equals(p._musicTransition);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _musicTransition.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries one Boolean flag as a one-byte message.
    /// </summary>
    public class LoadDebugSoundbank
    {
        private Boolean _loadBanks;

        public LoadDebugSoundbank() {}
        public LoadDebugSoundbank(Boolean loadBanks) { this.loadBanks = loadBanks;  }
        public LoadDebugSoundbank(Stream stream) { Unpack(stream); }
        public LoadDebugSoundbank(BinaryReader reader) { Unpack(reader); }

        public Boolean loadBanks { get { return _loadBanks; } set { _loadBanks = value; } }

        public LoadDebugSoundbank Initialize(Boolean loadBanks)
        {
            this.loadBanks = loadBanks;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // ReadBoolean reads one byte and yields true for any nonzero value, so a received byte
            // of 2 unpacks as true and packs back as 1.
            _loadBanks = reader.ReadBoolean();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // BinaryWriter writes a Boolean as a single byte of 1 or 0, matching the Size of 1.
            writer.Write(_loadBanks);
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

        public static Boolean operator ==(LoadDebugSoundbank a, LoadDebugSoundbank b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(LoadDebugSoundbank a, LoadDebugSoundbank b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as LoadDebugSoundbank); }

        public Boolean Equals(LoadDebugSoundbank p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                return _loadBanks.Equals(p._loadBanks);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _loadBanks.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries a one-byte playId followed by eventId and voiceId as UInt32 values, nine bytes in
    /// all.
    /// </summary>
    public class DispatchAudioVoiceEvent
    {
        private Byte _playId;
        private UInt32 _eventId;
        private UInt32 _voiceId;

        public DispatchAudioVoiceEvent() {}
        public DispatchAudioVoiceEvent(Byte playId, UInt32 eventId, UInt32 voiceId) { this.playId = playId; this.eventId = eventId; this.voiceId = voiceId;  }
        public DispatchAudioVoiceEvent(Stream stream) { Unpack(stream); }
        /// <summary>
        /// Reads all three fields at construction, consuming nine bytes from the reader.
        /// </summary>
        public DispatchAudioVoiceEvent(BinaryReader reader) { Unpack(reader); }

        public Byte playId { get { return _playId; } set { _playId = value; } }
        public UInt32 eventId { get { return _eventId; } set { _eventId = value; } }
        public UInt32 voiceId { get { return _voiceId; } set { _voiceId = value; } }

        public DispatchAudioVoiceEvent Initialize(Byte playId, UInt32 eventId, UInt32 voiceId)
        {
            this.playId = playId;
            this.eventId = eventId;
            this.voiceId = voiceId;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            // playId comes first as a single byte, so the two ids that follow sit at offsets 1 and
            // 5 with no alignment padding.
            _playId = reader.ReadByte();
            _eventId = reader.ReadUInt32();
            _voiceId = reader.ReadUInt32();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // _playId is a Byte, so this overload writes exactly one byte before the two four-byte
            // ids.
            writer.Write(_playId);
            writer.Write(_eventId);
            writer.Write(_voiceId);
        }

        public Int32 Size { get 
        { 
            // 1 + 4 + 4, matching the three writes in Pack.
            return 9;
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

        public static Boolean operator ==(DispatchAudioVoiceEvent a, DispatchAudioVoiceEvent b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(DispatchAudioVoiceEvent a, DispatchAudioVoiceEvent b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as DispatchAudioVoiceEvent); }

        public Boolean Equals(DispatchAudioVoiceEvent p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // All three fields must match for two messages to be equal.
                                return _playId.Equals(p._playId) && _eventId.Equals(p._eventId) && _voiceId.Equals(p._voiceId);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _playId.GetHashCode();
                result = result * 23 + _eventId.GetHashCode();
                result = result * 23 + _voiceId.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Pairs an eventId with an AudioMetaData.GameObjectType, each written as a 32-bit value.
    /// </summary>
    public class DispatchAudioSourceEvent
    {
        private UInt32 _eventId;
        private AudioMetaData.GameObjectType _gameObject;

        public DispatchAudioSourceEvent() {}
        public DispatchAudioSourceEvent(UInt32 eventId, AudioMetaData.GameObjectType gameObject) { this.eventId = eventId; this.gameObject = gameObject;  }
        public DispatchAudioSourceEvent(Stream stream) { Unpack(stream); }
        public DispatchAudioSourceEvent(BinaryReader reader) { Unpack(reader); }

        public UInt32 eventId { get { return _eventId; } set { _eventId = value; } }
        public AudioMetaData.GameObjectType gameObject { get { return _gameObject; } set { _gameObject = value; } }

        public DispatchAudioSourceEvent Initialize(UInt32 eventId, AudioMetaData.GameObjectType gameObject)
        {
            this.eventId = eventId;
            this.gameObject = gameObject;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            _eventId = reader.ReadUInt32();
            // The game object is read as a UInt32 and cast to the enum type, with no check that
            // the value is a named member.
            _gameObject = (AudioMetaData.GameObjectType)reader.ReadUInt32();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            writer.Write(_eventId);
            // Cast back to UInt32 so exactly four bytes are written, matching the read in Unpack
            // and the 8 returned by Size.
            writer.Write((UInt32)_gameObject);
        }

        public Int32 Size { get 
        { 
            return 8;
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

        public static Boolean operator ==(DispatchAudioSourceEvent a, DispatchAudioSourceEvent b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(DispatchAudioSourceEvent a, DispatchAudioSourceEvent b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as DispatchAudioSourceEvent); }

        public Boolean Equals(DispatchAudioSourceEvent p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // Compares the id and the enum value; the enum comparison is by
                                // underlying value.
                                return _eventId.Equals(p._eventId) && _gameObject.Equals(p._gameObject);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _eventId.GetHashCode();
                result = result * 23 + _gameObject.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// Carries a voiceId and a counted list of GameSyncPair entries: four bytes of id, a one-byte
    /// entry count, then each entry as GameSyncPair packs itself.
    /// </summary>
    public class DispatchAudioGameSyncStateEvent
    {
        private UInt32 _voiceId;
        /// <summary>
        /// May be null; Pack writes a null list the same way as an empty one.
        /// </summary>
        private GameSyncPair[] _gameStates;

        public DispatchAudioGameSyncStateEvent() {}
        public DispatchAudioGameSyncStateEvent(UInt32 voiceId, GameSyncPair[] gameStates) { this.voiceId = voiceId; this.gameStates = gameStates;  }
        public DispatchAudioGameSyncStateEvent(Stream stream) { Unpack(stream); }
        public DispatchAudioGameSyncStateEvent(BinaryReader reader) { Unpack(reader); }

        public UInt32 voiceId { get { return _voiceId; } set { _voiceId = value; } }
        public GameSyncPair[] gameStates { 
        get { return _gameStates; } 
        set { 
            // The count goes on the wire as one byte, so more than 255 entries is refused here;
            // the two-argument constructor and Initialize both assign through this setter and get
            // the same check, while null is allowed.
            if((value != null) && (value.LongLength > 255)) { throw new ArgumentException("gameStates variable-length array is too long. Must be less than or equal to 255.", "value"); } _gameStates = value; 
        } 
        }

        public DispatchAudioGameSyncStateEvent Initialize(UInt32 voiceId, GameSyncPair[] gameStates)
        {
            this.voiceId = voiceId;
            this.gameStates = gameStates;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            _voiceId = reader.ReadUInt32();
            // The count byte limits the list to 0 through 255 entries; the field is replaced by
            // the new array before any entry is read, so an end-of-stream failure partway leaves
            // the remaining slots null.
            var repeatCount = reader.ReadByte();
            _gameStates = new GameSyncPair[repeatCount];
            // Each GameSyncPair reads itself from the shared reader, which advances the position
            // to the next entry.
            for(int i = 0; i < repeatCount; i++) { _gameStates[i] = new GameSyncPair(reader); }
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            writer.Write(_voiceId);
            if (_gameStates != null)
            {
                // The setter and Unpack both keep the length at 255 or below, so this cast does
                // not drop bits.
                writer.Write((Byte)_gameStates.Length);
                for (int i = 0; i < _gameStates.Length; i++)
                {
                    // A null entry stops packing with an exception after the voiceId, the count
                    // and the earlier entries have already been written.
                    if (_gameStates[i] == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
                    _gameStates[i].Pack(writer);
                }
            }
            else
            {
                // A null list is written as count zero, so it unpacks later as an empty array
                // rather than null.
                writer.Write((Byte)0);
            }
        }

        public Int32 Size { get 
        { 
            // Four bytes for voiceId, one for the count and two per entry; with three entries that
            // is 4 + 1 + 6 = 11.
            var result = 0;
            result += sizeof(UInt32);
            result += 1;
            if(gameStates != null) { result += gameStates.Length * 2; }
            return result;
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

        public static Boolean operator ==(DispatchAudioGameSyncStateEvent a, DispatchAudioGameSyncStateEvent b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(DispatchAudioGameSyncStateEvent a, DispatchAudioGameSyncStateEvent b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as DispatchAudioGameSyncStateEvent); }

        public Boolean Equals(DispatchAudioGameSyncStateEvent p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // Lists compare through ArrayEquals, so a null list and an empty
                                // array are not equal here, while two null lists are.
                                return _voiceId.Equals(p._voiceId) && ArrayEquals(_gameStates, p._gameStates);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // Only voiceId feeds the hash; equal messages always share a voiceId, so they
                // still hash alike even though the list is left out.
                Int32 result = 17; // Prime number
                result = result * 23 + _voiceId.GetHashCode();
                return result;
            }
        }
    }

    /// <summary>
    /// A one-byte reply carrying only a playId.
    /// </summary>
    public class DispatchAudioCompleteResponse
    {
        private Byte _playId;

        public DispatchAudioCompleteResponse() {}
        public DispatchAudioCompleteResponse(Byte playId) { this.playId = playId;  }
        public DispatchAudioCompleteResponse(Stream stream) { Unpack(stream); }
        /// <summary>
        /// Reads the single playId byte at construction.
        /// </summary>
        public DispatchAudioCompleteResponse(BinaryReader reader) { Unpack(reader); }

        public Byte playId { get { return _playId; } set { _playId = value; } }

        public DispatchAudioCompleteResponse Initialize(Byte playId)
        {
            this.playId = playId;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
            _playId = reader.ReadByte();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            // Writes the one byte that Size reports.
            writer.Write(_playId);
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

        public static Boolean operator ==(DispatchAudioCompleteResponse a, DispatchAudioCompleteResponse b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static Boolean operator !=(DispatchAudioCompleteResponse a, DispatchAudioCompleteResponse b) { return !(a == b); }

        public override Boolean Equals(Object obj) { return Equals(obj as DispatchAudioCompleteResponse); }

        public Boolean Equals(DispatchAudioCompleteResponse p)
        {
            if (ReferenceEquals(p, null))
                return false;
                                // Equal when the playId bytes match.
                                return _playId.Equals(p._playId);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 result = 17; // Prime number
                result = result * 23 + _playId.GetHashCode();
                return result;
            }
        }
    }
}
