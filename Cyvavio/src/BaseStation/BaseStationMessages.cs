/*
 * Defines small binary messages for the base station. Each one is a mutable class holding a few
 * fields, filled through a constructor or the chainable Initialize. Pack writes the fields and
 * Unpack reads them back in the same order, using BinaryWriter and BinaryReader with little-endian
 * primitives. The byte layout is just the field order plus each primitive's width, with no type
 * tag or length frame, so a reader must already know which message comes next. Size reports how
 * many bytes Pack writes. Equals, the == and != operators and GetHashCode all compare field by
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace BaseStation {
    /// <summary>
    /// Carries a remaining-time count and a sudden-death flag. On the wire it is a 4-byte
    /// little-endian Int32 followed by one Boolean byte, 5 bytes in all.
    /// </summary>
    public class TimeLeftMessage {
        private int _secondsLeft;
        private bool _isSuddenDeath;
        public TimeLeftMessage() {
        }
        public TimeLeftMessage(int secondsLeft, bool isSuddenDeath) {
            this.secondsLeft = secondsLeft;
            this.isSuddenDeath = isSuddenDeath;
        }
        /// <summary>
        /// Reads the message starting at the stream's current position and leaves the position just
        /// after its last byte, so the next message can be read from the same stream.
        /// </summary>
        public TimeLeftMessage(Stream stream) {
            Unpack(stream);
        }
        public TimeLeftMessage(BinaryReader reader) {
            Unpack(reader);
        }
        public int secondsLeft {
            get { return _secondsLeft; }
            set {
                _secondsLeft = value;
            }
        }
        public bool isSuddenDeath {
            get { return _isSuddenDeath; }
            set {
                _isSuddenDeath = value;
            }
        }
        /// <summary>
        /// Overwrites both fields and returns this, so a default-constructed instance can be filled
        /// and passed on in one expression, for example new TimeLeftMessage().Initialize(30,
        /// false).
        /// </summary>
        public TimeLeftMessage Initialize(int secondsLeft, bool isSuddenDeath) {
            this.secondsLeft = secondsLeft;
            this.isSuddenDeath = isSuddenDeath;
            return this;
        }
        /// <summary>
        /// A new BinaryReader is made on each call and is not disposed, so the caller's stream
        /// stays open.
        /// </summary>
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads the fields in the order Pack writes them. ReadBoolean treats any nonzero byte as
        /// true. If the stream ends early, an EndOfStreamException is thrown, and any field read
        /// before that point has already been overwritten.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _secondsLeft = reader.ReadInt32();
            _isSuddenDeath = reader.ReadBoolean();
            
        }
        /// <summary>
        /// The BinaryWriter is made per call and left undisposed, so the caller's stream is not
        /// closed here.
        /// </summary>
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        /// <summary>
        /// Writes the Int32 first and then the flag as a single 0 or 1 byte. Changing this order or
        /// either type changes the wire format for every peer that calls Unpack.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_secondsLeft);
            writer.Write(_isSuddenDeath);
        }
        /// <summary>
        /// Fixed at 4 bytes for the Int32 plus 1 for the Boolean, which matches what Pack writes.
        /// </summary>
        public int Size {
            get {
                return 5;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        /// <summary>
        /// Handles null on either side without throwing. Two nulls are equal, a null left side is
        /// unequal to any instance, and in every other case the typed Equals decides.
        /// </summary>
        public static bool operator == (TimeLeftMessage a, TimeLeftMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (TimeLeftMessage a, TimeLeftMessage b) {
            return !(a == b);
        }
        /// <summary>
        /// The as cast turns an object of an unrelated type into null, which the typed overload
        /// reports as unequal.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as TimeLeftMessage);
        }
        /// <summary>
        /// Compares every field, so two messages unpacked from identical bytes are equal.
        /// </summary>
        public bool Equals(TimeLeftMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _secondsLeft.Equals(p._secondsLeft) && _isSuddenDeath.Equals(p._isSuddenDeath) ;
        }
        /// <summary>
        /// Mixes the field hashes as (17 * 23 + h1) * 23 + h2; in an unchecked context the
        /// arithmetic wraps on overflow. For 30 seconds and no sudden death this is (391 + 30) * 23
        /// + 0 = 9683. Because the fields are mutable, changing one after the message is used as a
        /// dictionary key stops that key from being found.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _secondsLeft.GetHashCode();
            result = result * 23 + _isSuddenDeath.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Carries one TrackDiscoveryErrorMessageType value, sent as a single byte.
    /// </summary>
    public class TrackDiscoveryErrorMessage {
        private TrackDiscoveryErrorMessageType _trackDiscoveryErrorMessageType;
        public TrackDiscoveryErrorMessage() {
        }
        public TrackDiscoveryErrorMessage(TrackDiscoveryErrorMessageType trackDiscoveryErrorMessageType) {
            this.trackDiscoveryErrorMessageType = trackDiscoveryErrorMessageType;
        }
        public TrackDiscoveryErrorMessage(Stream stream) {
            Unpack(stream);
        }
        /// <summary>
        /// Reads one byte from the reader's current position. The reader is shared with the caller,
        /// so its position advances past the message.
        /// </summary>
        public TrackDiscoveryErrorMessage(BinaryReader reader) {
            Unpack(reader);
        }
        public TrackDiscoveryErrorMessageType trackDiscoveryErrorMessageType {
            get { return _trackDiscoveryErrorMessageType; }
            set {
                _trackDiscoveryErrorMessageType = value;
            }
        }
        /// <summary>
        /// Sets the error type and returns this for chaining.
        /// </summary>
        public TrackDiscoveryErrorMessage Initialize(TrackDiscoveryErrorMessageType trackDiscoveryErrorMessageType) {
            this.trackDiscoveryErrorMessageType = trackDiscoveryErrorMessageType;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        public void Unpack(BinaryReader reader) {
            // Casts the byte straight to the enum with no range check. A byte that matches no
            // named member still produces an enum value holding that number.
            _trackDiscoveryErrorMessageType = (TrackDiscoveryErrorMessageType)reader.ReadByte();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        public void Pack(BinaryWriter writer) {
            // Narrows the enum to a byte, so only the low 8 bits of its underlying value go on the
            // wire. Unpack reverses this with a direct cast.
            writer.Write((byte)_trackDiscoveryErrorMessageType);
        }
        /// <summary>
        /// One byte for the enum.
        /// </summary>
        public int Size {
            get {
                return 1;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (TrackDiscoveryErrorMessage a, TrackDiscoveryErrorMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (TrackDiscoveryErrorMessage a, TrackDiscoveryErrorMessage b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as TrackDiscoveryErrorMessage);
        }
        /// <summary>
        /// Enum equality compares the underlying values, so two messages are equal exactly when
        /// they carry the same error type.
        /// </summary>
        public bool Equals(TrackDiscoveryErrorMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _trackDiscoveryErrorMessageType.Equals(p._trackDiscoveryErrorMessageType) ;
        }
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _trackDiscoveryErrorMessageType.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Reports whether a player is under a zone effect, along with the source player and the item.
    /// The layout is the playerId byte, the underEffect Boolean byte, the sourcePlayerId byte, then
    /// itemId as a little-endian UInt16.
    /// </summary>
    public class UnderPowerZoneEffectMessage {
        private byte _playerId;
        private bool _underEffect;
        private byte _sourcePlayerId;
        private ushort _itemId;
        public UnderPowerZoneEffectMessage() {
        }
        public UnderPowerZoneEffectMessage(byte playerId, bool underEffect, byte sourcePlayerId, ushort itemId) {
            this.playerId = playerId;
            this.underEffect = underEffect;
            this.sourcePlayerId = sourcePlayerId;
            this.itemId = itemId;
        }
        public UnderPowerZoneEffectMessage(Stream stream) {
            Unpack(stream);
        }
        public UnderPowerZoneEffectMessage(BinaryReader reader) {
            Unpack(reader);
        }
        public byte playerId {
            get { return _playerId; }
            set {
                _playerId = value;
            }
        }
        public bool underEffect {
            get { return _underEffect; }
            set {
                _underEffect = value;
            }
        }
        public byte sourcePlayerId {
            get { return _sourcePlayerId; }
            set {
                _sourcePlayerId = value;
            }
        }
        public ushort itemId {
            get { return _itemId; }
            set {
                _itemId = value;
            }
        }
        /// <summary>
        /// Overwrites all four fields and returns this, so one instance can be refilled for each
        /// send.
        /// </summary>
        public UnderPowerZoneEffectMessage Initialize(byte playerId, bool underEffect, byte sourcePlayerId, ushort itemId) {
            this.playerId = playerId;
            this.underEffect = underEffect;
            this.sourcePlayerId = sourcePlayerId;
            this.itemId = itemId;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads in the same order as Pack. A short stream throws EndOfStreamException after the
        /// earlier fields have already been replaced.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _playerId = reader.ReadByte();
            _underEffect = reader.ReadBoolean();
            _sourcePlayerId = reader.ReadByte();
            _itemId = reader.ReadUInt16();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        /// <summary>
        /// The order here is the wire contract. Swapping the two id bytes, or widening itemId,
        /// changes both the size and the meaning for the receiver.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write(_underEffect);
            writer.Write(_sourcePlayerId);
            writer.Write(_itemId);
        }
        /// <summary>
        /// 1 + 1 + 1 + 2 = 5 bytes.
        /// </summary>
        public int Size {
            get {
                return 5;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (UnderPowerZoneEffectMessage a, UnderPowerZoneEffectMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (UnderPowerZoneEffectMessage a, UnderPowerZoneEffectMessage b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as UnderPowerZoneEffectMessage);
        }
        public bool Equals(UnderPowerZoneEffectMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _playerId.Equals(p._playerId) && _underEffect.Equals(p._underEffect) && _sourcePlayerId.Equals(p._sourcePlayerId) && _itemId.Equals(p._itemId) ;
        }
        /// <summary>
        /// Worked example for player 1 under effect from player 2 with item 10: 391 + 1 = 392; 392
        /// * 23 + 1 = 9017; 9017 * 23 + 2 = 207393; 207393 * 23 + 10 = 4770049.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _playerId.GetHashCode();
            result = result * 23 + _underEffect.GetHashCode();
            result = result * 23 + _sourcePlayerId.GetHashCode();
            result = result * 23 + _itemId.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Carries a topology string as a UTF-8 payload after a one-byte length prefix, so the encoded
    /// text can be at most 255 bytes.
    /// </summary>
    public class TrackDiscoveryTrackUpdateMessage {
        private string _topology;
        public TrackDiscoveryTrackUpdateMessage() {
        }
        public TrackDiscoveryTrackUpdateMessage(string topology) {
            this.topology = topology;
        }
        public TrackDiscoveryTrackUpdateMessage(Stream stream) {
            Unpack(stream);
        }
        public TrackDiscoveryTrackUpdateMessage(BinaryReader reader) {
            Unpack(reader);
        }
        /// <summary>
        /// Null and empty are accepted. Any other value must encode to at most 255 UTF-8 bytes so
        /// its length fits the single prefix byte Pack writes. The limit counts bytes, not
        /// characters: 200 ASCII characters pass at 200 bytes, but 100 characters of 3 bytes each
        /// make 300 bytes and throw ArgumentException.
        /// </summary>
        public string topology {
            get { return _topology; }
            set {
                if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
                    throw new ArgumentException("topology string is too long. Must decode to less than or equal to 255 bytes.", "value");
                }
                _topology = value;
            }
        }
        /// <summary>
        /// Goes through the setter, so the same 255-byte check applies and can throw before this
        /// returns.
        /// </summary>
        public TrackDiscoveryTrackUpdateMessage Initialize(string topology) {
            this.topology = topology;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Unpack writes the field directly and skips the setter's check. The one-byte prefix
        /// already limits the payload read to 255 bytes.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // This prefix is a single byte, not the 7-bit encoded length that
            // BinaryReader.ReadString and BinaryWriter.Write(string) use, so the two string
            // formats cannot be mixed.
            var topologyTempSize = reader.ReadByte();
            var topologyTempByteArray = reader.ReadBytes(topologyTempSize);
            // A zero-length payload decodes to an empty string, never to null. A message packed
            // with a null topology therefore comes back with an empty one and no longer compares
            // equal to the original.
            _topology = Encoding.UTF8.GetString(topologyTempByteArray);
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        public void Pack(BinaryWriter writer) {
            // A null topology is written as a single zero length byte with no payload.
            if (_topology != null) {
                var topologyTempByteArray = Encoding.UTF8.GetBytes(_topology);
                // For values accepted by the setter the length is at most 255 and fits the byte
                // cast. For "abc" this writes the byte 3 followed by the three payload bytes.
                writer.Write((byte)topologyTempByteArray.Length);
                writer.Write(topologyTempByteArray);
            } else {
                writer.Write((byte)0);
            }
        }
        /// <summary>
        /// Counts the one prefix byte plus the UTF-8 payload and is recomputed on every call: null
        /// gives 1 and "abc" gives 4.
        /// </summary>
        public int Size {
            get {
                var size = 0;
                size++;
                if (topology != null) {
                    size += Encoding.UTF8.GetByteCount(topology);
                }
                return size;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (TrackDiscoveryTrackUpdateMessage a, TrackDiscoveryTrackUpdateMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (TrackDiscoveryTrackUpdateMessage a, TrackDiscoveryTrackUpdateMessage b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as TrackDiscoveryTrackUpdateMessage);
        }
        public bool Equals(TrackDiscoveryTrackUpdateMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            // String.Equals is ordinal and tolerates null. Two null topologies are equal, while
            // null and empty are not.
            return String.Equals(_topology, p._topology) ;
        }
        public override int GetHashCode() {
            int result = 17;
            return result;
        }
    }
    /// <summary>
    /// Records which vehicle was disabled, by whom, with which item, and for how long. The layout
    /// is two id bytes, a little-endian UInt16 item id and a 4-byte single-precision duration.
    /// </summary>
    public class VehicleDisabledMessage {
        private byte _disabledID;
        private byte _disabledByID;
        private ushort _disablingItem;
        private float _duration;
        public VehicleDisabledMessage() {
        }
        public VehicleDisabledMessage(byte disabledID, byte disabledByID, ushort disablingItem, float duration) {
            this.disabledID = disabledID;
            this.disabledByID = disabledByID;
            this.disablingItem = disablingItem;
            this.duration = duration;
        }
        public VehicleDisabledMessage(Stream stream) {
            Unpack(stream);
        }
        public VehicleDisabledMessage(BinaryReader reader) {
            Unpack(reader);
        }
        public byte disabledID {
            get { return _disabledID; }
            set {
                _disabledID = value;
            }
        }
        public byte disabledByID {
            get { return _disabledByID; }
            set {
                _disabledByID = value;
            }
        }
        public ushort disablingItem {
            get { return _disablingItem; }
            set {
                _disablingItem = value;
            }
        }
        public float duration {
            get { return _duration; }
            set {
                _duration = value;
            }
        }
        /// <summary>
        /// Overwrites all four fields and returns this for chaining.
        /// </summary>
        public VehicleDisabledMessage Initialize(byte disabledID, byte disabledByID, ushort disablingItem, float duration) {
            this.disabledID = disabledID;
            this.disabledByID = disabledByID;
            this.disablingItem = disablingItem;
            this.duration = duration;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads the two id bytes, then the UInt16, then the float, exactly as Pack writes them.
        /// Reading them in another order would give wrong values without any error, since the
        /// format has no field markers.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _disabledID = reader.ReadByte();
            _disabledByID = reader.ReadByte();
            _disablingItem = reader.ReadUInt16();
            _duration = reader.ReadSingle();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        /// <summary>
        /// The float is written as its raw 4 IEEE bytes, so NaN and infinities round-trip
        /// unchanged.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_disabledID);
            writer.Write(_disabledByID);
            writer.Write(_disablingItem);
            writer.Write(_duration);
        }
        /// <summary>
        /// 1 + 1 + 2 + 4 = 8 bytes.
        /// </summary>
        public int Size {
            get {
                return 8;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (VehicleDisabledMessage a, VehicleDisabledMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (VehicleDisabledMessage a, VehicleDisabledMessage b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as VehicleDisabledMessage);
        }
        /// <summary>
        /// The duration is compared with float.Equals, which needs an exact match with no
        /// tolerance. Unlike the == operator on floats, it treats one NaN as equal to another.
        /// </summary>
        public bool Equals(VehicleDisabledMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _disabledID.Equals(p._disabledID) && _disabledByID.Equals(p._disabledByID) && _disablingItem.Equals(p._disablingItem) && _duration.Equals(p._duration) ;
        }
        /// <summary>
        /// The float hash enters the mix the same way as the byte and ushort hashes; equal messages
        /// always produce equal results.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _disabledID.GetHashCode();
            result = result * 23 + _disabledByID.GetHashCode();
            result = result * 23 + _disablingItem.GetHashCode();
            result = result * 23 + _duration.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Pairs a player id with a vehicle id: two bytes on the wire, in that order.
    /// </summary>
    public class VehicleOnTrackMessage {
        private byte _playerId;
        private byte _vehicleId;
        public VehicleOnTrackMessage() {
        }
        public VehicleOnTrackMessage(byte playerId, byte vehicleId) {
            this.playerId = playerId;
            this.vehicleId = vehicleId;
        }
        public VehicleOnTrackMessage(Stream stream) {
            Unpack(stream);
        }
        public VehicleOnTrackMessage(BinaryReader reader) {
            Unpack(reader);
        }
        public byte playerId {
            get { return _playerId; }
            set {
                _playerId = value;
            }
        }
        public byte vehicleId {
            get { return _vehicleId; }
            set {
                _vehicleId = value;
            }
        }
        /// <summary>
        /// Sets both ids and returns this, so a reused instance can be refilled in one call.
        /// </summary>
        public VehicleOnTrackMessage Initialize(byte playerId, byte vehicleId) {
            this.playerId = playerId;
            this.vehicleId = vehicleId;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Two single-byte reads; a stream holding fewer than 2 remaining bytes throws
        /// EndOfStreamException.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _playerId = reader.ReadByte();
            _vehicleId = reader.ReadByte();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        public void Pack(BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write(_vehicleId);
        }
        /// <summary>
        /// Two one-byte fields.
        /// </summary>
        public int Size {
            get {
                return 2;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (VehicleOnTrackMessage a, VehicleOnTrackMessage b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (VehicleOnTrackMessage a, VehicleOnTrackMessage b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as VehicleOnTrackMessage);
        }
        public bool Equals(VehicleOnTrackMessage p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _playerId.Equals(p._playerId) && _vehicleId.Equals(p._vehicleId) ;
        }
        /// <summary>
        /// For player 3 on vehicle 4: (391 + 3) * 23 + 4 = 9066.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _playerId.GetHashCode();
            result = result * 23 + _vehicleId.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Sends a player's two slice maxima: a player id byte followed by two 4-byte floats.
    /// </summary>
    public class EnergySlicesValuesUpdate {
        private byte _playerId;
        private float _maxFirstSlice;
        private float _maxSecondSlice;
        public EnergySlicesValuesUpdate() {
        }
        public EnergySlicesValuesUpdate(byte playerId, float maxFirstSlice, float maxSecondSlice) {
            this.playerId = playerId;
            this.maxFirstSlice = maxFirstSlice;
            this.maxSecondSlice = maxSecondSlice;
        }
        public EnergySlicesValuesUpdate(Stream stream) {
            Unpack(stream);
        }
        public EnergySlicesValuesUpdate(BinaryReader reader) {
            Unpack(reader);
        }
        public byte playerId {
            get { return _playerId; }
            set {
                _playerId = value;
            }
        }
        public float maxFirstSlice {
            get { return _maxFirstSlice; }
            set {
                _maxFirstSlice = value;
            }
        }
        public float maxSecondSlice {
            get { return _maxSecondSlice; }
            set {
                _maxSecondSlice = value;
            }
        }
        /// <summary>
        /// Overwrites all three fields and returns this for chaining.
        /// </summary>
        public EnergySlicesValuesUpdate Initialize(byte playerId, float maxFirstSlice, float maxSecondSlice) {
            this.playerId = playerId;
            this.maxFirstSlice = maxFirstSlice;
            this.maxSecondSlice = maxSecondSlice;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads the id and then the first and second slice in Pack's order. Swapping the two float
        /// reads would not throw; it would silently exchange the values.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _playerId = reader.ReadByte();
            _maxFirstSlice = reader.ReadSingle();
            _maxSecondSlice = reader.ReadSingle();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        public void Pack(BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write(_maxFirstSlice);
            writer.Write(_maxSecondSlice);
        }
        /// <summary>
        /// 1 + 4 + 4 = 9 bytes.
        /// </summary>
        public int Size {
            get {
                return 9;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (EnergySlicesValuesUpdate a, EnergySlicesValuesUpdate b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (EnergySlicesValuesUpdate a, EnergySlicesValuesUpdate b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as EnergySlicesValuesUpdate);
        }
        /// <summary>
        /// Both slices are compared with float.Equals, so they must match exactly, and a NaN slice
        /// equals another NaN slice.
        /// </summary>
        public bool Equals(EnergySlicesValuesUpdate p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _playerId.Equals(p._playerId) && _maxFirstSlice.Equals(p._maxFirstSlice) && _maxSecondSlice.Equals(p._maxSecondSlice) ;
        }
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _playerId.GetHashCode();
            result = result * 23 + _maxFirstSlice.GetHashCode();
            result = result * 23 + _maxSecondSlice.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Wraps one 64-bit unsigned event id, written as 8 little-endian bytes.
    /// </summary>
    public class RaiseDirectedTaskEvent {
        private ulong _eventId;
        public RaiseDirectedTaskEvent() {
        }
        public RaiseDirectedTaskEvent(ulong eventId) {
            this.eventId = eventId;
        }
        public RaiseDirectedTaskEvent(Stream stream) {
            Unpack(stream);
        }
        public RaiseDirectedTaskEvent(BinaryReader reader) {
            Unpack(reader);
        }
        public ulong eventId {
            get { return _eventId; }
            set {
                _eventId = value;
            }
        }
        /// <summary>
        /// Sets the id and returns this for chaining.
        /// </summary>
        public RaiseDirectedTaskEvent Initialize(ulong eventId) {
            this.eventId = eventId;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Eight bytes are needed; a shorter stream throws EndOfStreamException and leaves the old
        /// id in place.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _eventId = reader.ReadUInt64();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        public void Pack(BinaryWriter writer) {
            writer.Write(_eventId);
        }
        /// <summary>
        /// One UInt64, 8 bytes.
        /// </summary>
        public int Size {
            get {
                return 8;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (RaiseDirectedTaskEvent a, RaiseDirectedTaskEvent b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (RaiseDirectedTaskEvent a, RaiseDirectedTaskEvent b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as RaiseDirectedTaskEvent);
        }
        public bool Equals(RaiseDirectedTaskEvent p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _eventId.Equals(p._eventId) ;
        }
        /// <summary>
        /// ulong.GetHashCode reduces the 64-bit id to 32 bits before mixing, so different ids can
        /// share a hash; Equals then tells them apart.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _eventId.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Reports a zone effect hit for a player. The layout is the player id byte, a cooldown flag
    /// byte and a count of affected cars; as a byte, the count runs from 0 to 255.
    /// </summary>
    public class ZoneFxHit {
        private byte _playerId;
        private bool _isInCooldownstate;
        private byte _numCarsAffected;
        public ZoneFxHit() {
        }
        public ZoneFxHit(byte playerId, bool isInCooldownstate, byte numCarsAffected) {
            this.playerId = playerId;
            this.isInCooldownstate = isInCooldownstate;
            this.numCarsAffected = numCarsAffected;
        }
        public ZoneFxHit(Stream stream) {
            Unpack(stream);
        }
        public ZoneFxHit(BinaryReader reader) {
            Unpack(reader);
        }
        public byte playerId {
            get { return _playerId; }
            set {
                _playerId = value;
            }
        }
        public bool isInCooldownstate {
            get { return _isInCooldownstate; }
            set {
                _isInCooldownstate = value;
            }
        }
        public byte numCarsAffected {
            get { return _numCarsAffected; }
            set {
                _numCarsAffected = value;
            }
        }
        /// <summary>
        /// Overwrites all three fields and returns this for chaining.
        /// </summary>
        public ZoneFxHit Initialize(byte playerId, bool isInCooldownstate, byte numCarsAffected) {
            this.playerId = playerId;
            this.isInCooldownstate = isInCooldownstate;
            this.numCarsAffected = numCarsAffected;
            return this;
        }
        public void Unpack(Stream stream) {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads in Pack's order. The middle byte goes through ReadBoolean, so any nonzero value
        /// means the cooldown state.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _playerId = reader.ReadByte();
            _isInCooldownstate = reader.ReadBoolean();
            _numCarsAffected = reader.ReadByte();
            
        }
        public void Pack(Stream stream) {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }
        /// <summary>
        /// Writes the id, the flag as a single 0 or 1 byte, and then the count.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write(_isInCooldownstate);
            writer.Write(_numCarsAffected);
        }
        /// <summary>
        /// 1 + 1 + 1 = 3 bytes.
        /// </summary>
        public int Size {
            get {
                return 3;
            }
        }
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (ReferenceEquals(a1,a2)) { return true; }
            if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) { return false; }
            if (a1.Count != a2.Count) { return false; }
            for (int i=0; i<a1.Count; i++) {
                if (!a1[i].Equals(a2[i])) { return false; }
            }
            return true;
        }
        public static bool operator == (ZoneFxHit a, ZoneFxHit b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator != (ZoneFxHit a, ZoneFxHit b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return Equals(obj as ZoneFxHit);
        }
        public bool Equals(ZoneFxHit p) {
            if (ReferenceEquals(p, null)) {
                return false;
            }
            return _playerId.Equals(p._playerId) && _isInCooldownstate.Equals(p._isInCooldownstate) && _numCarsAffected.Equals(p._numCarsAffected) ;
        }
        /// <summary>
        /// For player 2 in cooldown with 5 cars: 391 + 2 = 393; 393 * 23 + 1 = 9040; 9040 * 23 + 5
        /// = 207925.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = result * 23 + _playerId.GetHashCode();
            result = result * 23 + _isInCooldownstate.GetHashCode();
            result = result * 23 + _numCarsAffected.GetHashCode();
            return result;
        }
    }
}
