/*
 * Wraps a single player id byte and serializes it as exactly one byte. Unpack and Pack read and
 * write that byte, Size returns 1, and equality and the hash depend on the id alone. Two instances
 * with the same id are therefore equal and hash alike.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
    public class PlayerId
    {
        private byte _playerId;

        /// <summary>
        /// The id defaults to 0.
        /// </summary>
        public PlayerId() {
        }

        public PlayerId(byte playerId)
        {
            this.playerId = playerId;
        }

        public PlayerId(System.IO.Stream stream) {
          Unpack(stream);
        }

        public PlayerId(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public byte playerId {
          get { return _playerId; }
          set { _playerId = value; }
        }

        public PlayerId Initialize(byte playerId)
        {
            this.playerId = playerId;
            return this;
        }

        /// <summary>
        /// Wraps the stream in a reader that is not disposed here, so the stream stays open. An
        /// empty stream makes ReadByte throw EndOfStreamException.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(System.IO.BinaryReader reader) {
            _playerId = reader.ReadByte();
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_playerId);
        }

        public int Size {
          get {
            int size = 0;
            // _playerId size
            size += 1;
            return size;
          }
        }

        /// <summary>
        /// Element-wise list comparison. The same reference or two null lists are equal, one null
        /// list or differing counts are not, and otherwise each pair must pass Equals.
        /// </summary>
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

        /// <summary>
        /// Handles a null left side first, so comparing a null instance with == does not call a
        /// method on null.
        /// </summary>
        public static bool operator ==(PlayerId a, PlayerId b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(PlayerId a, PlayerId b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as PlayerId);
        }

        /// <summary>
        /// Equal exactly when the id bytes match; a null argument returns false.
        /// </summary>
        public bool Equals(PlayerId p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_playerId.Equals(p._playerId));
        }

        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            // The hash is 17*23 plus the id, so it runs from 391 for id 0 to 646 for id 255.
            hash = (hash * 23) + _playerId.GetHashCode();
            return hash;
        }
    }
}
