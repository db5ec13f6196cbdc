namespace BaseStation {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Track Position Request
    /// </summary>
    public class SdkTrackPositionRequest {

        #region private properties                    

        private ushort _requestId;
        private byte _roadPieceId;
        private float _xPos;
        private float _yPos;
        private bool _drivingInReverse;

        #endregion

        #region constructors

        public SdkTrackPositionRequest() {
        }

        /// <summary>
        /// Create a new SdkTrackPositionRequest with the given properties.
        /// </summary>
        public SdkTrackPositionRequest(ushort requestId, byte roadPieceId, float xPos, float yPos, bool drivingInReverse) {
            this.requestId = requestId;
            this.roadPieceId = roadPieceId;
            this.xPos = xPos;
            this.yPos = yPos;
            this.drivingInReverse = drivingInReverse;
        }

        /// <summary>
        /// Create a new SdkTrackPositionRequest filling in its values from the given stream.
        /// </summary>
        public SdkTrackPositionRequest(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkTrackPositionRequest filling in its values from the given binary reader.
        /// </summary>
        public SdkTrackPositionRequest(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public ushort requestId {
            get {
                return _requestId;
            }
            set {
                _requestId = value;
            }
        }

        public byte roadPieceId {
            get {
                return _roadPieceId;
            }
            set {
                _roadPieceId = value;
            }
        }

        public float xPos {
            get {
                return _xPos;
            }
            set {
                _xPos = value;
            }
        }

        public float yPos {
            get {
                return _yPos;
            }
            set {
                _yPos = value;
            }
        }

        public bool drivingInReverse {
            get {
                return _drivingInReverse;
            }
            set {
                _drivingInReverse = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkTrackPositionRequest with the provided values.
        /// </summary>
        public SdkTrackPositionRequest Initialize(ushort requestId, byte roadPieceId, float xPos, float yPos, bool drivingInReverse) {
            this.requestId = requestId;
            this.roadPieceId = roadPieceId;
            this.xPos = xPos;
            this.yPos = yPos;
            this.drivingInReverse = drivingInReverse;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkTrackPositionRequest replacing all fields of this SdkTrackPositionRequest.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is deliberately not disposed, because disposing a BinaryReader also
            // closes the caller's stream. The stream therefore stays open and positioned just past
            // this message.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkTrackPositionRequest replacing all fields of this SdkTrackPositionRequest.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads in exactly the order Pack writes: requestId, roadPieceId, xPos, yPos,
            // drivingInReverse. Any reordering on one side only shifts every later field.
            _requestId = reader.ReadUInt16();
            _roadPieceId = reader.ReadByte();
            _xPos = reader.ReadSingle();
            // BinaryReader reads multi-byte values little-endian. A peer sending big-endian data
            // would give scrambled numbers here, not an error.
            _yPos = reader.ReadSingle();
            // ReadBoolean treats any nonzero byte as true. Packing then writes 1, so a received 2
            // comes back out as 1.
            _drivingInReverse = reader.ReadBoolean();
        }

        /// <summary>
        /// Pack this SdkTrackPositionRequest into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            // The writer is left undisposed so the caller's stream is not closed. Bytes go
            // straight to the stream with nothing left buffered for these value types.
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkTrackPositionRequest into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 2 + 1 + 4 + 4 + 1 = 12 bytes, which Size reports. Adding or resizing a
            // field means updating Size by hand.
            writer.Write(_requestId);
            writer.Write(_roadPieceId);
            writer.Write(_xPos);
            writer.Write(_yPos);
            writer.Write(_drivingInReverse);
        }

        /// <summary>
        /// Returns the Size of this SdkTrackPositionRequest.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form: ushort 2, byte 1, two floats 4 each, bool
                // 1.
                return 12;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Compares two lists element by element. The same reference or two nulls give true, one
        /// null gives false, and lists of different lengths give false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkTrackPositionRequest a, SdkTrackPositionRequest b) {
            // Checking for null by reference avoids calling == recursively. Two nulls are equal,
            // and a null on one side only is unequal.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkTrackPositionRequest a, SdkTrackPositionRequest b) {
            return !(a == b);
        }

        /// <summary>
        /// Any object that is not an SdkTrackPositionRequest becomes null through "as", so the
        /// comparison returns false rather than throwing.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as SdkTrackPositionRequest);
        }

        public bool Equals(SdkTrackPositionRequest p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // Floats are compared with float.Equals, so two NaN positions count as equal here even
            // though NaN == NaN is false.
            return _requestId.Equals(p._requestId)
            && _roadPieceId.Equals(p._roadPieceId)
            && _xPos.Equals(p._xPos)
            && _yPos.Equals(p._yPos)
            && _drivingInReverse.Equals(p._drivingInReverse);
        }

        public override int GetHashCode() {
            unchecked {
                // Classic 17/23 combine; unchecked lets the multiply wrap instead of throwing.
                // With every field hashing to 0 the result is 17*23^5 folded into int. It must use
                // the same fields as Equals so equal messages hash alike.
                int hash = 17;
                hash = hash * 23 + _requestId.GetHashCode();
                hash = hash * 23 + _roadPieceId.GetHashCode();
                hash = hash * 23 + _xPos.GetHashCode();
                hash = hash * 23 + _yPos.GetHashCode();
                hash = hash * 23 + _drivingInReverse.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Track Position Response
    /// </summary>
    public class SdkTrackPositionResponse {

        #region private properties                    

        private ushort _requestId;
        private float _xPos;
        private float _yPos;
        private byte _roadPieceIndex;
        private ushort _drivableSectionIndex;
        private float _distanceAlongDrivableSection;
        private ushort _lane;

        #endregion

        #region constructors

        public SdkTrackPositionResponse() {
        }

        /// <summary>
        /// Create a new SdkTrackPositionResponse with the given properties.
        /// </summary>
        public SdkTrackPositionResponse(ushort requestId, float xPos, float yPos, byte roadPieceIndex, ushort drivableSectionIndex, float distanceAlongDrivableSection, ushort lane) {
            this.requestId = requestId;
            this.xPos = xPos;
            this.yPos = yPos;
            this.roadPieceIndex = roadPieceIndex;
            this.drivableSectionIndex = drivableSectionIndex;
            this.distanceAlongDrivableSection = distanceAlongDrivableSection;
            this.lane = lane;
        }

        /// <summary>
        /// Create a new SdkTrackPositionResponse filling in its values from the given stream.
        /// </summary>
        public SdkTrackPositionResponse(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkTrackPositionResponse filling in its values from the given binary reader.
        /// </summary>
        public SdkTrackPositionResponse(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public ushort requestId {
            get {
                return _requestId;
            }
            set {
                _requestId = value;
            }
        }

        public float xPos {
            get {
                return _xPos;
            }
            set {
                _xPos = value;
            }
        }

        public float yPos {
            get {
                return _yPos;
            }
            set {
                _yPos = value;
            }
        }

        public byte roadPieceIndex {
            get {
                return _roadPieceIndex;
            }
            set {
                _roadPieceIndex = value;
            }
        }

        public ushort drivableSectionIndex {
            get {
                return _drivableSectionIndex;
            }
            set {
                _drivableSectionIndex = value;
            }
        }

        public float distanceAlongDrivableSection {
            get {
                return _distanceAlongDrivableSection;
            }
            set {
                _distanceAlongDrivableSection = value;
            }
        }

        public ushort lane {
            get {
                return _lane;
            }
            set {
                _lane = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkTrackPositionResponse with the provided values.
        /// </summary>
        public SdkTrackPositionResponse Initialize(ushort requestId, float xPos, float yPos, byte roadPieceIndex, ushort drivableSectionIndex, float distanceAlongDrivableSection, ushort lane) {
            this.requestId = requestId;
            this.xPos = xPos;
            this.yPos = yPos;
            this.roadPieceIndex = roadPieceIndex;
            this.drivableSectionIndex = drivableSectionIndex;
            this.distanceAlongDrivableSection = distanceAlongDrivableSection;
            this.lane = lane;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkTrackPositionResponse replacing all fields of this SdkTrackPositionResponse.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed, so the caller's stream stays open for any following
            // messages.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkTrackPositionResponse replacing all fields of this SdkTrackPositionResponse.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads in the same order as Pack writes: requestId, xPos, yPos, roadPieceIndex,
            // drivableSectionIndex, distanceAlongDrivableSection, lane.
            _requestId = reader.ReadUInt16();
            _xPos = reader.ReadSingle();
            _yPos = reader.ReadSingle();
            _roadPieceIndex = reader.ReadByte();
            _drivableSectionIndex = reader.ReadUInt16();
            _distanceAlongDrivableSection = reader.ReadSingle();
            // A stream that ends early throws EndOfStreamException. By then the fields read so far
            // have already been overwritten, so the object is left half updated.
            _lane = reader.ReadUInt16();
        }

        /// <summary>
        /// Pack this SdkTrackPositionResponse into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkTrackPositionResponse into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 2 + 4 + 4 + 1 + 2 + 4 + 2 = 19 bytes. No padding is inserted, so the
            // 1-byte roadPieceIndex shifts every later field off 2- and 4-byte alignment.
            writer.Write(_requestId);
            writer.Write(_xPos);
            writer.Write(_yPos);
            writer.Write(_roadPieceIndex);
            writer.Write(_drivableSectionIndex);
            writer.Write(_distanceAlongDrivableSection);
            writer.Write(_lane);
        }

        /// <summary>
        /// Returns the Size of this SdkTrackPositionResponse.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form; it must be updated by hand if a field
                // changes.
                return 19;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Same element-wise list comparison as in the other message types: the same reference is
        /// true, one null is false, and a length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkTrackPositionResponse a, SdkTrackPositionResponse b) {
            // The reference check on the left operand keeps == from recursing and lets null ==
            // null hold.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkTrackPositionResponse a, SdkTrackPositionResponse b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkTrackPositionResponse);
        }

        public bool Equals(SdkTrackPositionResponse p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // All seven fields must match. Float fields use float.Equals, under which NaN equals
            // NaN.
            return _requestId.Equals(p._requestId)
            && _xPos.Equals(p._xPos)
            && _yPos.Equals(p._yPos)
            && _roadPieceIndex.Equals(p._roadPieceIndex)
            && _drivableSectionIndex.Equals(p._drivableSectionIndex)
            && _distanceAlongDrivableSection.Equals(p._distanceAlongDrivableSection)
            && _lane.Equals(p._lane);
        }

        public override int GetHashCode() {
            unchecked {
                // Hash combines the same fields as Equals in the same order, so equal responses
                // give equal hashes.
                int hash = 17;
                hash = hash * 23 + _requestId.GetHashCode();
                hash = hash * 23 + _xPos.GetHashCode();
                hash = hash * 23 + _yPos.GetHashCode();
                hash = hash * 23 + _roadPieceIndex.GetHashCode();
                hash = hash * 23 + _drivableSectionIndex.GetHashCode();
                hash = hash * 23 + _distanceAlongDrivableSection.GetHashCode();
                hash = hash * 23 + _lane.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Raw Motor Debug Change Speed
    /// </summary>
    public class SdkChangeSpeed {

        #region private properties                    

        private byte _vehicleId;
        private short _speed_mm_per_sec;
        private short _accel_mm_per_sec2;

        #endregion

        #region constructors

        public SdkChangeSpeed() {
        }

        /// <summary>
        /// Create a new SdkChangeSpeed with the given properties.
        /// </summary>
        public SdkChangeSpeed(byte vehicleId, short speed_mm_per_sec, short accel_mm_per_sec2) {
            this.vehicleId = vehicleId;
            this.speed_mm_per_sec = speed_mm_per_sec;
            this.accel_mm_per_sec2 = accel_mm_per_sec2;
        }

        /// <summary>
        /// Create a new SdkChangeSpeed filling in its values from the given stream.
        /// </summary>
        public SdkChangeSpeed(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkChangeSpeed filling in its values from the given binary reader.
        /// </summary>
        public SdkChangeSpeed(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public byte vehicleId {
            get {
                return _vehicleId;
            }
            set {
                _vehicleId = value;
            }
        }

        public short speed_mm_per_sec {
            get {
                return _speed_mm_per_sec;
            }
            set {
                _speed_mm_per_sec = value;
            }
        }

        public short accel_mm_per_sec2 {
            get {
                return _accel_mm_per_sec2;
            }
            set {
                _accel_mm_per_sec2 = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkChangeSpeed with the provided values.
        /// </summary>
        public SdkChangeSpeed Initialize(byte vehicleId, short speed_mm_per_sec, short accel_mm_per_sec2) {
            this.vehicleId = vehicleId;
            this.speed_mm_per_sec = speed_mm_per_sec;
            this.accel_mm_per_sec2 = accel_mm_per_sec2;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkChangeSpeed replacing all fields of this SdkChangeSpeed.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed so the underlying stream remains usable by the caller.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkChangeSpeed replacing all fields of this SdkChangeSpeed.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads vehicleId, then speed, then acceleration, mirroring Pack.
            _vehicleId = reader.ReadByte();
            // Speed and acceleration are signed 16-bit values, so each is limited to -32768..32767
            // in the units their names give.
            _speed_mm_per_sec = reader.ReadInt16();
            _accel_mm_per_sec2 = reader.ReadInt16();
        }

        /// <summary>
        /// Pack this SdkChangeSpeed into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkChangeSpeed into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 1 + 2 + 2 = 5 bytes, little-endian. For example, vehicle 3 at speed 500
            // packs as 03 F4 01 followed by the two acceleration bytes.
            writer.Write(_vehicleId);
            writer.Write(_speed_mm_per_sec);
            writer.Write(_accel_mm_per_sec2);
        }

        /// <summary>
        /// Returns the Size of this SdkChangeSpeed.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form: one byte plus two shorts.
                return 5;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Element-wise list comparison: the same reference is true, one null is false, and a
        /// length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkChangeSpeed a, SdkChangeSpeed b) {
            // Checks for null by reference first so that == does not call itself.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkChangeSpeed a, SdkChangeSpeed b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkChangeSpeed);
        }

        public bool Equals(SdkChangeSpeed p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // Equal only when vehicle, speed and acceleration all match.
            return _vehicleId.Equals(p._vehicleId)
            && _speed_mm_per_sec.Equals(p._speed_mm_per_sec)
            && _accel_mm_per_sec2.Equals(p._accel_mm_per_sec2);
        }

        public override int GetHashCode() {
            unchecked {
                // Same 17/23 wrapping combine over the fields Equals uses.
                int hash = 17;
                hash = hash * 23 + _vehicleId.GetHashCode();
                hash = hash * 23 + _speed_mm_per_sec.GetHashCode();
                hash = hash * 23 + _accel_mm_per_sec2.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Raw motor debug lane change command.
    /// </summary>
    public class SdkChangeLane {

        #region private properties                    

        private byte _vehicleId;
        private byte _laneCommand;
        private short _horiz_speed_mm_per_sec;

        #endregion

        #region constructors

        public SdkChangeLane() {
        }

        /// <summary>
        /// Create a new SdkChangeLane with the given properties.
        /// </summary>
        public SdkChangeLane(byte vehicleId, byte laneCommand, short horiz_speed_mm_per_sec) {
            this.vehicleId = vehicleId;
            this.laneCommand = laneCommand;
            this.horiz_speed_mm_per_sec = horiz_speed_mm_per_sec;
        }

        /// <summary>
        /// Create a new SdkChangeLane filling in its values from the given stream.
        /// </summary>
        public SdkChangeLane(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkChangeLane filling in its values from the given binary reader.
        /// </summary>
        public SdkChangeLane(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public byte vehicleId {
            get {
                return _vehicleId;
            }
            set {
                _vehicleId = value;
            }
        }

        public byte laneCommand {
            get {
                return _laneCommand;
            }
            set {
                _laneCommand = value;
            }
        }

        public short horiz_speed_mm_per_sec {
            get {
                return _horiz_speed_mm_per_sec;
            }
            set {
                _horiz_speed_mm_per_sec = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkChangeLane with the provided values.
        /// </summary>
        public SdkChangeLane Initialize(byte vehicleId, byte laneCommand, short horiz_speed_mm_per_sec) {
            this.vehicleId = vehicleId;
            this.laneCommand = laneCommand;
            this.horiz_speed_mm_per_sec = horiz_speed_mm_per_sec;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkChangeLane replacing all fields of this SdkChangeLane.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed, so the caller's stream is not closed.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkChangeLane replacing all fields of this SdkChangeLane.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads vehicleId, laneCommand, then the horizontal speed, in the order Pack writes
            // them.
            _vehicleId = reader.ReadByte();
            // laneCommand is stored and sent as a raw byte, and no value range is checked here.
            _laneCommand = reader.ReadByte();
            _horiz_speed_mm_per_sec = reader.ReadInt16();
        }

        /// <summary>
        /// Pack this SdkChangeLane into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkChangeLane into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 1 + 1 + 2 = 4 bytes, with the signed horizontal speed written
            // little-endian last.
            writer.Write(_vehicleId);
            writer.Write(_laneCommand);
            writer.Write(_horiz_speed_mm_per_sec);
        }

        /// <summary>
        /// Returns the Size of this SdkChangeLane.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form: two bytes and one short.
                return 4;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Element-wise list comparison: the same reference is true, one null is false, and a
        /// length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkChangeLane a, SdkChangeLane b) {
            // Reference null check first so that == does not recurse.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkChangeLane a, SdkChangeLane b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkChangeLane);
        }

        public bool Equals(SdkChangeLane p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // Equal only when vehicle, lane command and horizontal speed all match.
            return _vehicleId.Equals(p._vehicleId)
            && _laneCommand.Equals(p._laneCommand)
            && _horiz_speed_mm_per_sec.Equals(p._horiz_speed_mm_per_sec);
        }

        public override int GetHashCode() {
            unchecked {
                // Same wrapping 17/23 combine over the fields Equals uses.
                int hash = 17;
                hash = hash * 23 + _vehicleId.GetHashCode();
                hash = hash * 23 + _laneCommand.GetHashCode();
                hash = hash * 23 + _horiz_speed_mm_per_sec.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Tell vehicle to perform a Turn 180 maneuver.
    /// </summary>
    public class SdkTurn180Command {

        #region private properties                    

        private byte _vehicleId;
        private bool _isJumpPiece;

        #endregion

        #region constructors

        public SdkTurn180Command() {
        }

        /// <summary>
        /// Create a new SdkTurn180Command with the given properties.
        /// </summary>
        public SdkTurn180Command(byte vehicleId, bool isJumpPiece) {
            this.vehicleId = vehicleId;
            this.isJumpPiece = isJumpPiece;
        }

        /// <summary>
        /// Create a new SdkTurn180Command filling in its values from the given stream.
        /// </summary>
        public SdkTurn180Command(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkTurn180Command filling in its values from the given binary reader.
        /// </summary>
        public SdkTurn180Command(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public byte vehicleId {
            get {
                return _vehicleId;
            }
            set {
                _vehicleId = value;
            }
        }

        public bool isJumpPiece {
            get {
                return _isJumpPiece;
            }
            set {
                _isJumpPiece = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkTurn180Command with the provided values.
        /// </summary>
        public SdkTurn180Command Initialize(byte vehicleId, bool isJumpPiece) {
            this.vehicleId = vehicleId;
            this.isJumpPiece = isJumpPiece;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkTurn180Command replacing all fields of this SdkTurn180Command.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed so the stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkTurn180Command replacing all fields of this SdkTurn180Command.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Two single-byte fields are read in Pack order.
            _vehicleId = reader.ReadByte();
            // Any nonzero byte reads as true for isJumpPiece.
            _isJumpPiece = reader.ReadBoolean();
        }

        /// <summary>
        /// Pack this SdkTurn180Command into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkTurn180Command into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 1 + 1 = 2 bytes: the vehicle id, then the bool written as 0 or 1.
            writer.Write(_vehicleId);
            writer.Write(_isJumpPiece);
        }

        /// <summary>
        /// Returns the Size of this SdkTurn180Command.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form.
                return 2;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Element-wise list comparison: the same reference is true, one null is false, and a
        /// length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkTurn180Command a, SdkTurn180Command b) {
            // Reference null check first so that == does not recurse.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkTurn180Command a, SdkTurn180Command b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkTurn180Command);
        }

        public bool Equals(SdkTurn180Command p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // Equal only when the vehicle and the jump flag both match.
            return _vehicleId.Equals(p._vehicleId)
            && _isJumpPiece.Equals(p._isJumpPiece);
        }

        public override int GetHashCode() {
            unchecked {
                // Same wrapping 17/23 combine over the fields Equals uses.
                int hash = 17;
                hash = hash * 23 + _vehicleId.GetHashCode();
                hash = hash * 23 + _isJumpPiece.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Sets a pending forwarded or reversed intent for the driving direction of the vehicle.
    /// </summary>
    public class SdkSetDrivingDirIntent {

        #region private properties                    

        private byte _vehicleId;
        /// <summary>
        /// The enum goes on the wire as one byte, so its values must stay within 0..255 to
        /// round-trip.
        /// </summary>
        private ESdkDrivingDirIntent _drivingDirIntent;

        #endregion

        #region constructors

        public SdkSetDrivingDirIntent() {
        }

        /// <summary>
        /// Create a new SdkSetDrivingDirIntent with the given properties.
        /// </summary>
        public SdkSetDrivingDirIntent(byte vehicleId, ESdkDrivingDirIntent drivingDirIntent) {
            this.vehicleId = vehicleId;
            this.drivingDirIntent = drivingDirIntent;
        }

        /// <summary>
        /// Create a new SdkSetDrivingDirIntent filling in its values from the given stream.
        /// </summary>
        public SdkSetDrivingDirIntent(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkSetDrivingDirIntent filling in its values from the given binary reader.
        /// </summary>
        public SdkSetDrivingDirIntent(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public byte vehicleId {
            get {
                return _vehicleId;
            }
            set {
                _vehicleId = value;
            }
        }

        public ESdkDrivingDirIntent drivingDirIntent {
            get {
                return _drivingDirIntent;
            }
            set {
                _drivingDirIntent = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkSetDrivingDirIntent with the provided values.
        /// </summary>
        public SdkSetDrivingDirIntent Initialize(byte vehicleId, ESdkDrivingDirIntent drivingDirIntent) {
            this.vehicleId = vehicleId;
            this.drivingDirIntent = drivingDirIntent;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkSetDrivingDirIntent replacing all fields of this SdkSetDrivingDirIntent.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed, keeping the caller's stream open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkSetDrivingDirIntent replacing all fields of this SdkSetDrivingDirIntent.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads the vehicle id, then the direction byte, in Pack order.
            _vehicleId = reader.ReadByte();
            // Casting a byte to the enum accepts any value, including ones the enum does not
            // define. Callers see such values unchanged.
            _drivingDirIntent = (ESdkDrivingDirIntent)reader.ReadByte();
        }

        /// <summary>
        /// Pack this SdkSetDrivingDirIntent into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkSetDrivingDirIntent into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_vehicleId);
            // The explicit byte cast fixes the enum's width on the wire at one byte, whatever the
            // enum's underlying type. Dropping it could change the written size and break the
            // 2-byte layout.
            writer.Write((byte)_drivingDirIntent);
        }

        /// <summary>
        /// Returns the Size of this SdkSetDrivingDirIntent.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form: vehicle id plus the one-byte enum.
                return 2;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Element-wise list comparison: the same reference is true, one null is false, and a
        /// length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkSetDrivingDirIntent a, SdkSetDrivingDirIntent b) {
            // Reference null check first so that == does not recurse.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkSetDrivingDirIntent a, SdkSetDrivingDirIntent b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkSetDrivingDirIntent);
        }

        public bool Equals(SdkSetDrivingDirIntent p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // Equal only when the vehicle and the direction intent both match.
            return _vehicleId.Equals(p._vehicleId)
            && _drivingDirIntent.Equals(p._drivingDirIntent);
        }

        public override int GetHashCode() {
            unchecked {
                // Same wrapping 17/23 combine over the fields Equals uses.
                int hash = 17;
                hash = hash * 23 + _vehicleId.GetHashCode();
                hash = hash * 23 + _drivingDirIntent.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


    /// <summary>
    /// Sets the top lights on the vehicle.
    /// </summary>
    public class SdkSetTopLights {

        #region private properties                    

        private byte _vehicleId;
        /// <summary>
        /// The effect is sent as one byte, so its values must fit in 0..255.
        /// </summary>
        private ESdkLightEffect _effect;
        private byte _startRed;
        private byte _endRed;
        private byte _startGreen;
        private byte _endGreen;
        private byte _startBlue;
        private byte _endBlue;
        private ushort _cyclesPerMin;

        #endregion

        #region constructors

        public SdkSetTopLights() {
        }

        /// <summary>
        /// Create a new SdkSetTopLights with the given properties.
        /// </summary>
        public SdkSetTopLights(byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, byte startGreen, byte endGreen, byte startBlue, byte endBlue, ushort cyclesPerMin) {
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.startBlue = startBlue;
            this.endBlue = endBlue;
            this.cyclesPerMin = cyclesPerMin;
        }

        /// <summary>
        /// Create a new SdkSetTopLights filling in its values from the given stream.
        /// </summary>
        public SdkSetTopLights(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Create a new SdkSetTopLights filling in its values from the given binary reader.
        /// </summary>
        public SdkSetTopLights(BinaryReader reader) {
            Unpack(reader);
        }


        #endregion

        #region public accessors

        public byte vehicleId {
            get {
                return _vehicleId;
            }
            set {
                _vehicleId = value;
            }
        }

        public ESdkLightEffect effect {
            get {
                return _effect;
            }
            set {
                _effect = value;
            }
        }

        public byte startRed {
            get {
                return _startRed;
            }
            set {
                _startRed = value;
            }
        }

        public byte endRed {
            get {
                return _endRed;
            }
            set {
                _endRed = value;
            }
        }

        public byte startGreen {
            get {
                return _startGreen;
            }
            set {
                _startGreen = value;
            }
        }

        public byte endGreen {
            get {
                return _endGreen;
            }
            set {
                _endGreen = value;
            }
        }

        public byte startBlue {
            get {
                return _startBlue;
            }
            set {
                _startBlue = value;
            }
        }

        public byte endBlue {
            get {
                return _endBlue;
            }
            set {
                _endBlue = value;
            }
        }

        public ushort cyclesPerMin {
            get {
                return _cyclesPerMin;
            }
            set {
                _cyclesPerMin = value;
            }
        }

        #endregion

        #region populators

        /// <summary>
        /// Initialize this SdkSetTopLights with the provided values.
        /// </summary>
        public SdkSetTopLights Initialize(byte vehicleId, ESdkLightEffect effect, byte startRed, byte endRed, byte startGreen, byte endGreen, byte startBlue, byte endBlue, ushort cyclesPerMin) {
            this.vehicleId = vehicleId;
            this.effect = effect;
            this.startRed = startRed;
            this.endRed = endRed;
            this.startGreen = startGreen;
            this.endGreen = endGreen;
            this.startBlue = startBlue;
            this.endBlue = endBlue;
            this.cyclesPerMin = cyclesPerMin;
            return this;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Unpack the given byte stream into this SdkSetTopLights replacing all fields of this SdkSetTopLights.
        /// </summary>
        public void Unpack(Stream stream) {
            // The reader is not disposed so the caller's stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack the given BinaryReader into this SdkSetTopLights replacing all fields of this SdkSetTopLights.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            // Reads in Pack order. Each colour channel comes as a start byte then an end byte,
            // red, then green, then blue, not as start RGB followed by end RGB.
            _vehicleId = reader.ReadByte();
            // Any byte becomes an effect value, whether or not the enum defines it.
            _effect = (ESdkLightEffect)reader.ReadByte();
            _startRed = reader.ReadByte();
            _endRed = reader.ReadByte();
            _startGreen = reader.ReadByte();
            _endGreen = reader.ReadByte();
            _startBlue = reader.ReadByte();
            _endBlue = reader.ReadByte();
            // cyclesPerMin is read last as an unsigned 16-bit little-endian value, 0..65535.
            _cyclesPerMin = reader.ReadUInt16();
        }

        /// <summary>
        /// Pack this SdkSetTopLights into the provided stream..
        /// </summary>
        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this SdkSetTopLights into the provided BinaryStream.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            // Layout is 8 single bytes plus a 2-byte ushort, 10 bytes in all. For example,
            // cyclesPerMin 60 ends the message with 3C 00.
            writer.Write(_vehicleId);
            // The byte cast keeps the effect at one byte on the wire regardless of the enum's
            // underlying type.
            writer.Write((byte)_effect);
            writer.Write(_startRed);
            writer.Write(_endRed);
            writer.Write(_startGreen);
            writer.Write(_endGreen);
            writer.Write(_startBlue);
            writer.Write(_endBlue);
            writer.Write(_cyclesPerMin);
        }

        /// <summary>
        /// Returns the Size of this SdkSetTopLights.
        /// </summary>
        public int Size {
            get {
                // Fixed byte count of the packed form; it must change together with Pack and
                // Unpack.
                return 10;
            }
        }

        #endregion

        #region utilities
        /// <summary>
        /// Element-wise list comparison: the same reference is true, one null is false, and a
        /// length mismatch is false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region comparators

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator ==(SdkSetTopLights a, SdkSetTopLights b) {
            // Reference null check first so that == does not recurse.
            if (object.ReferenceEquals(a, null)) {
                return object.ReferenceEquals(b, null);
            } else {
                return a.Equals(b);
            }
        }

        /// <summary>
        /// Compare a to b. Use native GetHashCode and Equals routines.
        /// </summary>
        public static bool operator !=(SdkSetTopLights a, SdkSetTopLights b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SdkSetTopLights);
        }

        public bool Equals(SdkSetTopLights p) {
            if (object.ReferenceEquals(p, null)) {
                return false;
            }

            // All nine fields must match, including both ends of every colour channel.
            return _vehicleId.Equals(p._vehicleId)
            && _effect.Equals(p._effect)
            && _startRed.Equals(p._startRed)
            && _endRed.Equals(p._endRed)
            && _startGreen.Equals(p._startGreen)
            && _endGreen.Equals(p._endGreen)
            && _startBlue.Equals(p._startBlue)
            && _endBlue.Equals(p._endBlue)
            && _cyclesPerMin.Equals(p._cyclesPerMin);
        }

        public override int GetHashCode() {
            unchecked {
                // Same wrapping 17/23 combine over all the fields Equals uses, in the same order.
                int hash = 17;
                hash = hash * 23 + _vehicleId.GetHashCode();
                hash = hash * 23 + _effect.GetHashCode();
                hash = hash * 23 + _startRed.GetHashCode();
                hash = hash * 23 + _endRed.GetHashCode();
                hash = hash * 23 + _startGreen.GetHashCode();
                hash = hash * 23 + _endGreen.GetHashCode();
                hash = hash * 23 + _startBlue.GetHashCode();
                hash = hash * 23 + _endBlue.GetHashCode();
                hash = hash * 23 + _cyclesPerMin.GetHashCode();
                return hash;
            }
        }

        #endregion
    }

}
