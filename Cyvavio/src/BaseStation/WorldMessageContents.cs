/*
 * Holds exactly one of five world message payloads as a tagged union and converts it to and from a
 * compact binary form. The tag records which payload sits in the shared object field, and each
 * typed property checks that tag before it casts. Unpack reads a one-byte tag and passes the same
 * reader to the matching payload's reader constructor. Pack writes the tag byte followed by the
 * payload's own Pack output, so Size is one plus the payload's Size. Equality and hashing combine
 * the tag with the stored payload.
 */
using System;
using System.IO;
using UnityEngine;

namespace BaseStation {
    public class WorldMessageContents {
        /// <summary>
        /// Each member's numeric value is the byte written before the payload, so renumbering a
        /// member changes which payload a given byte selects when reading.
        /// </summary>
        public enum Tag {
            dataRequest = 0,
            worldVehiclePoses = 1,
            worldVehicleParams = 2,
            worldTrackData = 3,
            WorldTrackVizData = 4,
            /// <summary>
            /// Marks an empty union; Pack and Size treat it as a tag byte with no payload after it.
            /// </summary>
            INVALID = 0xFF}

        // Fields

        private object _state;

        /// <summary>
        /// A new instance starts empty, so reading any typed property before assigning one throws.
        /// </summary>
        private Tag _tag = Tag.INVALID;

        // Constructors

        public WorldMessageContents() {
        }

        public WorldMessageContents(Stream stream) {
            this.Unpack(stream);
        }

        public WorldMessageContents(BinaryReader reader) {
            this.Unpack(reader);
        }

        // Get tag and state

        public Tag GetTag() {
            return _tag;
        }

        /// <summary>
        /// Returns the stored payload as object without checking the tag, unlike the typed
        /// properties, so callers can switch on GetTag and then inspect it.
        /// </summary>
        public object GetState() {
            return _state;
        }

        // Property accessors and initializers

        public WorldDataRequest dataRequest {
            get {
                // The tag is checked first so that a mismatched payload gives a descriptive
                // InvalidOperationException instead of an InvalidCastException from the cast
                // below.
                if (this._tag != Tag.dataRequest) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"dataRequest\" when a value of type {0} is stored.", this._tag.ToString()));
                }
                return (WorldDataRequest)_state;
            }
            set {
                // Assigning null clears the union to INVALID rather than recording a tag with no
                // payload; the other four setters follow the same pattern.
                this._tag = (value != null) ? Tag.dataRequest : Tag.INVALID;
                this._state = value;
            }
        }

        public WorldVehiclePositions worldVehiclePoses {
            get {
                if (this._tag != Tag.worldVehiclePoses) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"worldVehiclePoses\" when a value of type {0} is stored.", this._tag.ToString()));
                }
                return (WorldVehiclePositions)_state;
            }
            set {
                this._tag = (value != null) ? Tag.worldVehiclePoses : Tag.INVALID;
                this._state = value;
            }
        }

        public WorldVehicleParameters worldVehicleParams {
            get {
                if (this._tag != Tag.worldVehicleParams) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"worldVehicleParams\" when a value of type {0} is stored.", this._tag.ToString()));
                }
                return (WorldVehicleParameters)_state;
            }
            set {
                this._tag = (value != null) ? Tag.worldVehicleParams : Tag.INVALID;
                this._state = value;
            }
        }

        public WorldTrackData worldTrackData {
            get {
                if (this._tag != Tag.worldTrackData) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"worldTrackData\" when a value of type {0} is stored.", this._tag.ToString()));
                }
                return (WorldTrackData)_state;
            }
            set {
                this._tag = (value != null) ? Tag.worldTrackData : Tag.INVALID;
                this._state = value;
            }
        }

        public WorldTrackVizData WorldTrackVizData {
            get {
                if (this._tag != Tag.WorldTrackVizData) {
                    throw new InvalidOperationException(string.Format("Cannot access union member \"WorldTrackVizData\" when a value of type {0} is stored.", this._tag.ToString()));
                }
                return (WorldTrackVizData)_state;
            }
            set {
                this._tag = (value != null) ? Tag.WorldTrackVizData : Tag.INVALID;
                this._state = value;
            }
        }

        // Initialize method

        public WorldMessageContents Initialize<T>(T state) {
            // The tag is chosen from the compile-time type argument T, not from the runtime type
            // of state. For example, Initialize<object>(new WorldTrackData()) matches no branch
            // and leaves the union empty. Initialize<WorldTrackData>(null) sets the worldTrackData
            // tag with a null payload, which Pack and Size later reject.
            this._state = state;
            if (typeof(T) == typeof(WorldDataRequest)) {
                this._tag = Tag.dataRequest;
            }
            else if (typeof(T) == typeof(WorldVehiclePositions)) {
                this._tag = Tag.worldVehiclePoses;
            }
            else if (typeof(T) == typeof(WorldVehicleParameters)) {
                this._tag = Tag.worldVehicleParams;
            }
            else if (typeof(T) == typeof(WorldTrackData)) {
                this._tag = Tag.worldTrackData;
            }
            else if (typeof(T) == typeof(WorldTrackVizData)) {
                this._tag = Tag.WorldTrackVizData;
            }
            else {
                // Unknown payload types are discarded so that the tag and state always agree.
                this._state = null;
                this._tag = Tag.INVALID;
            }
            return this;
        }

        // Serialization and unserialization methods

        public void Unpack(Stream stream) {
            // Wraps the stream in a BinaryReader for this call; reading starts at the stream's
            // current position.
            BinaryReader reader = new BinaryReader(stream);
            this.Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // The first byte selects the payload, and the payload constructor keeps reading from
            // the same reader, so the payload bytes must follow the tag directly.
            Tag tag = (Tag)reader.ReadByte();
            switch (tag) {
            case Tag.dataRequest:
                dataRequest = new WorldDataRequest(reader);
            break;
            
            case Tag.worldVehiclePoses:
                worldVehiclePoses = new WorldVehiclePositions(reader);
            break;
            
            case Tag.worldVehicleParams:
                worldVehicleParams = new WorldVehicleParameters(reader);
            break;
            
            case Tag.worldTrackData:
                worldTrackData = new WorldTrackData(reader);
            break;
            
            case Tag.WorldTrackVizData:
                WorldTrackVizData = new WorldTrackVizData(reader);
            break;
            
            }
            this._tag = tag;
        }

        /// <summary>
        /// Wraps the stream in a BinaryWriter and writes the packed bytes at the stream's current
        /// position.
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            this.Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            // The tag byte is always written first, even for INVALID, in the same order that
            // Unpack reads it.
            writer.Write((byte)(GetTag()));
            switch (GetTag()) {
            case Tag.dataRequest:
                // The getter cannot throw here because the switch has already matched the tag, so
                // this check only catches a null payload left by Initialize<T>(null). The four
                // cases below follow the same rule.
                if (dataRequest == null) {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dataRequest.Pack(writer);
            break;
            case Tag.worldVehiclePoses:
                if (worldVehiclePoses == null) {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                worldVehiclePoses.Pack(writer);
            break;
            case Tag.worldVehicleParams:
                if (worldVehicleParams == null) {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                worldVehicleParams.Pack(writer);
            break;
            case Tag.worldTrackData:
                if (worldTrackData == null) {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                worldTrackData.Pack(writer);
            break;
            case Tag.WorldTrackVizData:
                if (WorldTrackVizData == null) {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                WorldTrackVizData.Pack(writer);
            break;
            }
        }

        public int Size {
            get {
                int size = 0;
                size += 1;  // storage for tag field
                // An INVALID tag matches no case and leaves the size at the single tag byte. A
                // WorldVehiclePositions payload holding two poses gives 1 + (1 + 2 * 32) = 66.
                switch(GetTag()) {
                case Tag.dataRequest:
                    if (dataRequest == null) {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                size += dataRequest.Size;
                break;
                case Tag.worldVehiclePoses:
                    if (worldVehiclePoses == null) {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                size += worldVehiclePoses.Size;
                break;
                case Tag.worldVehicleParams:
                    if (worldVehicleParams == null) {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                size += worldVehicleParams.Size;
                break;
                case Tag.worldTrackData:
                    if (worldTrackData == null) {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                size += worldTrackData.Size;
                break;
                case Tag.WorldTrackVizData:
                    if (WorldTrackVizData == null) {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                size += WorldTrackVizData.Size;
                break;
                }
                return size;
            }
        }

        // Operators and standard methods

        public static bool operator ==(WorldMessageContents a, WorldMessageContents b) {
            // A null left operand is handled here; a null right operand is handled inside Equals.
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(WorldMessageContents a, WorldMessageContents b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as WorldMessageContents);
        }

        public bool Equals(WorldMessageContents p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }

            // object.Equals dispatches to the payload type's own Equals override. Two unions
            // therefore match only when they hold the same kind of payload with equal contents, or
            // when both are empty with null state.
            return (_tag == p._tag) 
                && (object.Equals(_state, p._state));
        }

        public override int GetHashCode() {
            int result = 17;
            // Combines the tag and payload hashes with the 17/23 multiply-add pattern; a null
            // payload contributes 0.
            result = result * 23 + _tag.GetHashCode();
            result = result * 23 + (_state != null ? _state.GetHashCode() : 0);
            return result;
        }
    }
}
