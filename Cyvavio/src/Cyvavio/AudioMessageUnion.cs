/*
 * Holds one of seven audio message kinds, or none, together with a tag naming which one. It reads
 * and writes that pair as a one-byte tag followed by the chosen member's own encoding. The typed
 * setters, Initialize and Unpack are the ways to fill the pair, and the typed getters check the
 * tag before casting the shared object. Pack and Size both switch on the current tag, so Size
 * gives the byte count Pack writes. Equality and hashing combine the tag with the stored object.
 */
using System;
using System.IO;
using Cyvavio.AudioEngine.Multiplexer;


namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      public class AudioMessageUnion
      {
        /// <summary>
        /// Whichever member instance the tag names goes in this one object-typed slot, which is why
        /// every getter checks _tag before casting it.
        /// </summary>
        private object _state;
        /// <summary>
        /// Starts as INVALID, so a union built by the parameterless constructor packs as the single
        /// byte 255 and every typed getter on it throws.
        /// </summary>
        private Tag _tag = Tag.INVALID;

        /// <summary>
        /// These numbers are the wire values: Pack writes the tag cast to one byte and Unpack casts
        /// the read byte back, so renumbering a kind changes the format, and every value must stay
        /// within 0 to 255.
        /// </summary>
        public enum Tag {
          postAudioEvent = 0,
          stopAllAudioEvents = 1,
          postAudioGameState = 2,
          postAudioSwitchState = 3,
          postAudioParameter = 4,
          postAudioMusicState = 5,
          audioCallback = 6,
          INVALID = 255
        };

        public AudioMessageUnion() {
        }

        /// <summary>
        /// Reads a tag byte and then the chosen member from the stream's current position, as
        /// Unpack does.
        /// </summary>
        public AudioMessageUnion(Stream stream)
        {
          Unpack(stream);
        }

        public AudioMessageUnion(BinaryReader reader)
        {
          Unpack(reader);
        }

        /// <summary>
        /// Callers test this to learn which typed property can be read without an exception.
        /// </summary>
        public Tag GetTag()
        {
          return _tag;
        }

        /// <summary>
        /// Returns the stored object without any tag check; it is null for a union that holds
        /// nothing.
        /// </summary>
        public object GetState()
        {
          return _state;
        }

        public Cyvavio.AudioEngine.Multiplexer.PostAudioEvent postAudioEvent
        {
          get
          {
            // Reading the member under any other tag, including INVALID, throws rather than
            // returning null.
            if (_tag != Tag.postAudioEvent) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioEvent\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)_state;
          }
          set
          {
            // Assigning null clears the union to INVALID instead of storing a null under this tag;
            // the other six setters follow the same rule.
            _tag = (value != null) ? Tag.postAudioEvent : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents stopAllAudioEvents
        {
          get
          {
            if (_tag != Tag.stopAllAudioEvents) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"stopAllAudioEvents\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.stopAllAudioEvents : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.PostAudioGameState postAudioGameState
        {
          get
          {
            if (_tag != Tag.postAudioGameState) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioGameState\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.postAudioGameState : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState postAudioSwitchState
        {
          get
          {
            if (_tag != Tag.postAudioSwitchState) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioSwitchState\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.postAudioSwitchState : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.PostAudioParameter postAudioParameter
        {
          get
          {
            if (_tag != Tag.postAudioParameter) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioParameter\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.postAudioParameter : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState postAudioMusicState
        {
          get
          {
            if (_tag != Tag.postAudioMusicState) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioMusicState\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.postAudioMusicState : Tag.INVALID;
            _state = value;
          }
        }

        public Cyvavio.AudioEngine.Multiplexer.AudioCallback audioCallback
        {
          get
          {
            if (_tag != Tag.audioCallback) {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"audioCallback\" when a value of type {0} is stored.", _tag.ToString()));
            }
            return (Cyvavio.AudioEngine.Multiplexer.AudioCallback)_state;
          }
          set
          {
            _tag = (value != null) ? Tag.audioCallback : Tag.INVALID;
            _state = value;
          }
        }

        /// <summary>
        /// The tag is chosen from the compile-time type argument, not the runtime type of the
        /// value, so a PostAudioEvent passed as an object falls to the last branch and empties the
        /// union. Unlike the setters, a null value of one of the seven types is kept under that
        /// type's tag.
        /// </summary>
        public AudioMessageUnion Initialize<T>(T state) {
          this._state = state;
          if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)) {
            this._tag = Tag.postAudioEvent;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)) {
            this._tag = Tag.stopAllAudioEvents;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)) {
            this._tag = Tag.postAudioGameState;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)) {
            this._tag = Tag.postAudioSwitchState;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)) {
            this._tag = Tag.postAudioParameter;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)) {
            this._tag = Tag.postAudioMusicState;
          } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.AudioCallback)) {
            this._tag = Tag.audioCallback;
          } else {
            // Any other type argument empties the union: the state becomes null and the tag
            // INVALID.
            this._state = null;
            this._tag = Tag.INVALID;
          }
          return this;
        }

        public void Unpack(Stream stream)
        {
          // The reader is not disposed, so the caller's stream stays open after reading.
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
          // The first byte picks the kind, and that member's reader constructor then reads its own
          // bytes from the same reader.
          Tag tag = (Tag)reader.ReadByte();
          switch (tag) {
            case Tag.postAudioEvent: {
              // The setter already sets the tag, and the assignment after the switch sets the same
              // value again.
              postAudioEvent = new Cyvavio.AudioEngine.Multiplexer.PostAudioEvent(reader);
              break;
            }
            case Tag.stopAllAudioEvents: {
              stopAllAudioEvents = new Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents(reader);
              break;
            }
            case Tag.postAudioGameState: {
              postAudioGameState = new Cyvavio.AudioEngine.Multiplexer.PostAudioGameState(reader);
              break;
            }
            case Tag.postAudioSwitchState: {
              postAudioSwitchState = new Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState(reader);
              break;
            }
            case Tag.postAudioParameter: {
              postAudioParameter = new Cyvavio.AudioEngine.Multiplexer.PostAudioParameter(reader);
              break;
            }
            case Tag.postAudioMusicState: {
              postAudioMusicState = new Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState(reader);
              break;
            }
            case Tag.audioCallback: {
              audioCallback = new Cyvavio.AudioEngine.Multiplexer.AudioCallback(reader);
              break;
            }
          }
          // The read byte is stored as the tag even when no case matched; in that case _state
          // keeps whatever it held before and no further bytes are read.
          _tag = tag;
        }

        public void Pack(Stream stream)
        {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
          // The tag byte is written first in every case, even for INVALID, so an empty union packs
          // as one byte.
          writer.Write((byte)GetTag());
          // A tag with no case, such as INVALID, writes nothing after the tag byte.
          switch (GetTag()) {
            case Tag.postAudioEvent: {
              // The tag can name this member while the state is null if Initialize was called with
              // a null of this type; that case throws here instead of writing a tag with no body.
              if (postAudioEvent == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              postAudioEvent.Pack(writer);
              break;
            }
            case Tag.stopAllAudioEvents: {
              if (stopAllAudioEvents == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              stopAllAudioEvents.Pack(writer);
              break;
            }
            case Tag.postAudioGameState: {
              if (postAudioGameState == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              postAudioGameState.Pack(writer);
              break;
            }
            case Tag.postAudioSwitchState: {
              if (postAudioSwitchState == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              postAudioSwitchState.Pack(writer);
              break;
            }
            case Tag.postAudioParameter: {
              if (postAudioParameter == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              postAudioParameter.Pack(writer);
              break;
            }
            case Tag.postAudioMusicState: {
              if (postAudioMusicState == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              postAudioMusicState.Pack(writer);
              break;
            }
            case Tag.audioCallback: {
              if (audioCallback == null) {
                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
              }
              audioCallback.Pack(writer);
              break;
            }
          }
        }

        public int Size
        {
          get {
            // Starts at one for the tag byte, matching Pack; a postAudioEvent whose Size is 10
            // gives 11, and an INVALID union gives 1.
            int size = 1;
            switch (GetTag()) {
              case Tag.postAudioEvent: {
                // This is the same null check Pack makes, so Size throws on exactly the unions
                // Pack would refuse.
                if (postAudioEvent == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += postAudioEvent.Size;
                break;
              }
              case Tag.stopAllAudioEvents: {
                if (stopAllAudioEvents == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += stopAllAudioEvents.Size;
                break;
              }
              case Tag.postAudioGameState: {
                if (postAudioGameState == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += postAudioGameState.Size;
                break;
              }
              case Tag.postAudioSwitchState: {
                if (postAudioSwitchState == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += postAudioSwitchState.Size;
                break;
              }
              case Tag.postAudioParameter: {
                if (postAudioParameter == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += postAudioParameter.Size;
                break;
              }
              case Tag.postAudioMusicState: {
                if (postAudioMusicState == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += postAudioMusicState.Size;
                break;
              }
              case Tag.audioCallback: {
                if (audioCallback == null) {
                  throw new System.InvalidOperationException("Messages may not have null members.");
                }
                size += audioCallback.Size;
                break;
              }
            }
            return size;
          }
        }

        /// <summary>
        /// A null left side equals only a null right side; otherwise the typed Equals decides, so a
        /// non-null left side with a null right side gives false.
        /// </summary>
        public static bool operator== (AudioMessageUnion a, AudioMessageUnion b) {
          // http://stackoverflow.com/questions/814001/why-is-operator-operator-amibiguous-or-not-amibiguous
          if (System.Object.ReferenceEquals(a, null)) {
            return System.Object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }

        public static bool operator!= (AudioMessageUnion a, AudioMessageUnion b) {
          return !(a == b);
        }

        /// <summary>
        /// Objects that are not unions become null under the cast and so compare unequal.
        /// </summary>
        public override bool Equals(object obj) {
          return Equals(obj as AudioMessageUnion);
        }

        public bool Equals(AudioMessageUnion p) {
          // If parameter is null return false:
          if (System.Object.ReferenceEquals(p, null)) {
            return false;
          }
          // Both the tag and the content must match; object.Equals defers to the member type's own
          // Equals, so distinct but equal member instances count as equal, and two empty unions
          // are equal.
          return _tag == p._tag
            && System.Object.Equals(_state, p._state);
        }

        public override int GetHashCode()
        {
          // With tag hash h and state hash s the result is (17 * 23 + h) * 23 + s, that is (391 +
          // h) * 23 + s, and a null state adds 0. Equal unions share a tag and equal states, so
          // they hash alike as long as the member types hash consistently with their Equals.
          int hash = 17;
          hash = (hash * 23) + _tag.GetHashCode();
          hash = (hash * 23) + (_state != null ? _state.GetHashCode() : 0);
          return hash;
        }
      }
    }
  }
}
