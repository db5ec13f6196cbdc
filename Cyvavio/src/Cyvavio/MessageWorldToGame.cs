/*
 * Defines a set of small binary messages, each holding one to eight values that it can write to
 * and read back from a byte stream. Each class can be built from plain values, or its fields can
 * be filled from a Stream or a BinaryReader by Unpack, which must read fields in the same order
 * Pack writes them. Size reports how many bytes Pack will emit: fixed for bool, byte and float
 * fields, and a one-byte length prefix plus UTF-8 bytes for the filename messages. Each class also
 * gives value equality through Equals, the == and != operators and GetHashCode, plus a shared
 * ArrayEquals helper for comparing lists element by element.
 */
using System;
using System.IO;
using System.Collections.Generic;
    
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {

      /// <summary>
      /// Message carrying a single flag, sent on the wire as one byte.
      /// </summary>
      public class SetSupportItemsEnabled {
        private bool _enabled;

        /// <summary>
        /// Leaves enabled at the bool default of false, so packing a fresh instance writes a zero
        /// byte.
        /// </summary>
        public SetSupportItemsEnabled() {
        }

        public SetSupportItemsEnabled(bool enabled) {
          this.enabled = enabled;
        }

        /// <summary>
        /// Reads from the stream's current position and advances it by one byte; an exhausted
        /// stream makes ReadBoolean throw EndOfStreamException.
        /// </summary>
        public SetSupportItemsEnabled(Stream stream) {
          Unpack(stream);
        }
        
        public SetSupportItemsEnabled(BinaryReader reader) {
          Unpack(reader);
        }

        public bool enabled {
          get { 
            return _enabled; 
          }
          set { 
            _enabled = value; 
          }
        }
        
        /// <summary>
        /// Returns the same instance so that setting and sending can be chained, as in new
        /// SetSupportItemsEnabled().Initialize(true).Pack(stream).
        /// </summary>
        public SetSupportItemsEnabled Initialize(bool enabled) {
          this.enabled = enabled;
          return this;
        }

        public void Unpack(Stream stream) {
          // The reader is never disposed, so the caller's stream stays open and is left positioned
          // just past the consumed bytes, ready for the next message.
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // ReadBoolean treats any nonzero byte as true, so a received byte of 2 unpacks as true
          // and packs back out as 1.
          _enabled = reader.ReadBoolean();
        }
        
        public void Pack(Stream stream) {
          // The writer is not disposed either, so the caller keeps ownership of the stream and can
          // write further messages after this one.
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // BinaryWriter encodes true as the byte 1 and false as 0.
          writer.Write(_enabled);
        }
        
        public int Size {
          get {
            // Matches Pack, which emits exactly one byte for the flag whatever its value.
            return 1;
          }
        }
        
        /// <summary>
        /// Lists that are the same reference, including both null, match; exactly one null fails;
        /// different counts fail; otherwise each index is compared with Equals called on a1's
        /// element, so a null element in a1 throws NullReferenceException. Example: [1,2] against
        /// [1,2] is true, against [2,1] false at index 0.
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(SetSupportItemsEnabled a, SetSupportItemsEnabled b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            // A null left side equals only a null right side, which also covers two null
            // references without calling any instance method.
            return object.ReferenceEquals(b, null);
          }
          // Equals returns false for a null right side, so a non-null instance never equals null.
          return a.Equals(b);
        }
        
        public static bool operator !=(SetSupportItemsEnabled a, SetSupportItemsEnabled b) {
          // Defined as the negation of == so the two operators can never disagree.
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          // The as cast yields null for any other type, so comparing with an unrelated object
          // returns false instead of throwing.
          return Equals(obj as SetSupportItemsEnabled);
        }
        
        public bool Equals(SetSupportItemsEnabled p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          return (_enabled.Equals(p._enabled));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            // Bool hashes to 1 for true and 0 for false, so true gives 17*23+1 = 392 and false
            // gives 391; equal instances always hash alike.
            result=result*23 + _enabled.GetHashCode();
            return result;
          }
        }
      } // class SetSupportItemsEnabled

      /// <summary>
      /// Eight single-precision values sent as a fixed 32-byte record; the order of fields in Pack
      /// and Unpack is the whole wire layout, since nothing else in the bytes marks which value is
      /// which.
      /// </summary>
      public class ParadeConfig {
        private float _speedPrimary;
        private float _speedSecondary;
        private float _vertAccel;
        private float _lanePrimary;
        private float _laneSecondary;
        private float _horzSpeed;
        private float _secondaryTrigger;
        private float _secondaryDist;

        public ParadeConfig() {
        }

        /// <summary>
        /// Assigns through the property setters, which accept any float, including NaN and
        /// infinities, without checking range.
        /// </summary>
        public ParadeConfig(float speedPrimary, float speedSecondary, float vertAccel, float lanePrimary, float laneSecondary, float horzSpeed, float secondaryTrigger, float secondaryDist) {
          this.speedPrimary = speedPrimary;
          this.speedSecondary = speedSecondary;
          this.vertAccel = vertAccel;
          this.lanePrimary = lanePrimary;
          this.laneSecondary = laneSecondary;
          this.horzSpeed = horzSpeed;
          this.secondaryTrigger = secondaryTrigger;
          this.secondaryDist = secondaryDist;
        }

        public ParadeConfig(Stream stream) {
          Unpack(stream);
        }
        
        public ParadeConfig(BinaryReader reader) {
          Unpack(reader);
        }

        public float speedPrimary {
          get { 
            return _speedPrimary; 
          }
          set { 
            _speedPrimary = value; 
          }
        }
        
        public float speedSecondary {
          get { 
            return _speedSecondary; 
          }
          set { 
            _speedSecondary = value; 
          }
        }
        
        public float vertAccel {
          get { 
            return _vertAccel; 
          }
          set { 
            _vertAccel = value; 
          }
        }
        
        public float lanePrimary {
          get { 
            return _lanePrimary; 
          }
          set { 
            _lanePrimary = value; 
          }
        }
        
        public float laneSecondary {
          get { 
            return _laneSecondary; 
          }
          set { 
            _laneSecondary = value; 
          }
        }
        
        public float horzSpeed {
          get { 
            return _horzSpeed; 
          }
          set { 
            _horzSpeed = value; 
          }
        }
        
        public float secondaryTrigger {
          get { 
            return _secondaryTrigger; 
          }
          set { 
            _secondaryTrigger = value; 
          }
        }
        
        public float secondaryDist {
          get { 
            return _secondaryDist; 
          }
          set { 
            _secondaryDist = value; 
          }
        }
        
        /// <summary>
        /// Same eight assignments as the full constructor, letting an existing instance be refilled
        /// and chained in one call.
        /// </summary>
        public ParadeConfig Initialize(float speedPrimary, float speedSecondary, float vertAccel, float lanePrimary, float laneSecondary, float horzSpeed, float secondaryTrigger, float secondaryDist) {
          this.speedPrimary = speedPrimary;
          this.speedSecondary = speedSecondary;
          this.vertAccel = vertAccel;
          this.lanePrimary = lanePrimary;
          this.laneSecondary = laneSecondary;
          this.horzSpeed = horzSpeed;
          this.secondaryTrigger = secondaryTrigger;
          this.secondaryDist = secondaryDist;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // Order must mirror Pack exactly: all fields are the same 4-byte type, so swapping two
          // reads would silently exchange their values. With fewer than 32 bytes left, ReadSingle
          // throws partway through, leaving the earlier fields already overwritten.
          _speedPrimary = reader.ReadSingle();
          _speedSecondary = reader.ReadSingle();
          _vertAccel = reader.ReadSingle();
          _lanePrimary = reader.ReadSingle();
          _laneSecondary = reader.ReadSingle();
          _horzSpeed = reader.ReadSingle();
          _secondaryTrigger = reader.ReadSingle();
          _secondaryDist = reader.ReadSingle();
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // Each float goes out as four little-endian bytes in declared order; a new field must be
          // added at the matching position in Unpack and counted in Size.
          writer.Write(_speedPrimary);
          writer.Write(_speedSecondary);
          writer.Write(_vertAccel);
          writer.Write(_lanePrimary);
          writer.Write(_laneSecondary);
          writer.Write(_horzSpeed);
          writer.Write(_secondaryTrigger);
          writer.Write(_secondaryDist);
        }
        
        public int Size {
          get {
            // Eight floats of four bytes each: 8 * 4 = 32.
            return 32;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(ParadeConfig a, ParadeConfig b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(ParadeConfig a, ParadeConfig b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as ParadeConfig);
        }
        
        public bool Equals(ParadeConfig p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          // Uses float.Equals rather than ==, so two instances holding NaN in the same field still
          // compare equal; the chain stops at the first mismatch in field order.
          return (_speedPrimary.Equals(p._speedPrimary)) &&
                 (_speedSecondary.Equals(p._speedSecondary)) &&
                 (_vertAccel.Equals(p._vertAccel)) &&
                 (_lanePrimary.Equals(p._lanePrimary)) &&
                 (_laneSecondary.Equals(p._laneSecondary)) &&
                 (_horzSpeed.Equals(p._horzSpeed)) &&
                 (_secondaryTrigger.Equals(p._secondaryTrigger)) &&
                 (_secondaryDist.Equals(p._secondaryDist));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            // Multiplying the running result by 23 before each addition makes a field's position
            // matter, so swapping speedPrimary and speedSecondary generally changes the hash.
            result=result*23 + _speedPrimary.GetHashCode();
            result=result*23 + _speedSecondary.GetHashCode();
            result=result*23 + _vertAccel.GetHashCode();
            result=result*23 + _lanePrimary.GetHashCode();
            result=result*23 + _laneSecondary.GetHashCode();
            result=result*23 + _horzSpeed.GetHashCode();
            result=result*23 + _secondaryTrigger.GetHashCode();
            result=result*23 + _secondaryDist.GetHashCode();
            return result;
          }
        }
      } // class ParadeConfig

      /// <summary>
      /// Message carrying one unsigned byte id, sent as that single raw byte.
      /// </summary>
      public class RequestLobbyUpdate {
        private byte _gamePlayerId;

        public RequestLobbyUpdate() {
        }

        /// <summary>
        /// The byte type already limits the id to 0 through 255, so no range check is needed here
        /// or on the property.
        /// </summary>
        public RequestLobbyUpdate(byte gamePlayerId) {
          this.gamePlayerId = gamePlayerId;
        }

        public RequestLobbyUpdate(Stream stream) {
          Unpack(stream);
        }
        
        public RequestLobbyUpdate(BinaryReader reader) {
          Unpack(reader);
        }

        public byte gamePlayerId {
          get { 
            return _gamePlayerId; 
          }
          set { 
            _gamePlayerId = value; 
          }
        }
        
        public RequestLobbyUpdate Initialize(byte gamePlayerId) {
          this.gamePlayerId = gamePlayerId;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // Consumes exactly one byte and throws EndOfStreamException when the stream has none
          // left.
          _gamePlayerId = reader.ReadByte();
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // Writes the raw value with no prefix, matching the fixed Size of 1.
          writer.Write(_gamePlayerId);
        }
        
        public int Size {
          get {
            return 1;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(RequestLobbyUpdate a, RequestLobbyUpdate b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(RequestLobbyUpdate a, RequestLobbyUpdate b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as RequestLobbyUpdate);
        }
        
        public bool Equals(RequestLobbyUpdate p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          return (_gamePlayerId.Equals(p._gamePlayerId));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            // A byte's hash is its own value, so id 5 gives 17*23+5 = 396 and every distinct id
            // gets a distinct hash.
            result=result*23 + _gamePlayerId.GetHashCode();
            return result;
          }
        }
      } // class RequestLobbyUpdate

      /// <summary>
      /// Single-flag message with the same one-byte layout and equality rules as the other bool
      /// messages.
      /// </summary>
      public class SkipScanRequest {
        private bool _doSkipScan;

        public SkipScanRequest() {
        }

        public SkipScanRequest(bool doSkipScan) {
          this.doSkipScan = doSkipScan;
        }

        public SkipScanRequest(Stream stream) {
          Unpack(stream);
        }
        
        public SkipScanRequest(BinaryReader reader) {
          Unpack(reader);
        }

        public bool doSkipScan {
          get { 
            return _doSkipScan; 
          }
          set { 
            _doSkipScan = value; 
          }
        }
        
        public SkipScanRequest Initialize(bool doSkipScan) {
          this.doSkipScan = doSkipScan;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // Any nonzero byte reads as true; the stream advances by one byte.
          _doSkipScan = reader.ReadBoolean();
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // Writes 1 for true and 0 for false.
          writer.Write(_doSkipScan);
        }
        
        public int Size {
          get {
            return 1;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(SkipScanRequest a, SkipScanRequest b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(SkipScanRequest a, SkipScanRequest b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as SkipScanRequest);
        }
        
        public bool Equals(SkipScanRequest p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          return (_doSkipScan.Equals(p._doSkipScan));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            // Yields 392 for true and 391 for false.
            result=result*23 + _doSkipScan.GetHashCode();
            return result;
          }
        }
      } // class SkipScanRequest

      /// <summary>
      /// Single-flag message, one byte on the wire.
      /// </summary>
      public class SkipScanAvailable {
        private bool _available;

        public SkipScanAvailable() {
        }

        public SkipScanAvailable(bool available) {
          this.available = available;
        }

        public SkipScanAvailable(Stream stream) {
          Unpack(stream);
        }
        
        public SkipScanAvailable(BinaryReader reader) {
          Unpack(reader);
        }

        public bool available {
          get { 
            return _available; 
          }
          set { 
            _available = value; 
          }
        }
        
        public SkipScanAvailable Initialize(bool available) {
          this.available = available;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // Nonzero input bytes unpack as true; the field is set directly without going through
          // the property.
          _available = reader.ReadBoolean();
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // Emits a single 0 or 1 byte.
          writer.Write(_available);
        }
        
        public int Size {
          get {
            return 1;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(SkipScanAvailable a, SkipScanAvailable b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(SkipScanAvailable a, SkipScanAvailable b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as SkipScanAvailable);
        }
        
        public bool Equals(SkipScanAvailable p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          return (_available.Equals(p._available));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            // Same two possible hashes, 392 or 391, as the other flag messages.
            result=result*23 + _available.GetHashCode();
            return result;
          }
        }
      } // class SkipScanAvailable

      /// <summary>
      /// Message carrying one UTF-8 string behind a one-byte length prefix, so the encoded text can
      /// be at most 255 bytes.
      /// </summary>
      public class LoadScenario {
        private string _filename;

        public LoadScenario() {
        }

        /// <summary>
        /// Assigns through the setter, so a name that is too long already throws from the
        /// constructor.
        /// </summary>
        public LoadScenario(string filename) {
          this.filename = filename;
        }

        public LoadScenario(Stream stream) {
          Unpack(stream);
        }
        
        public LoadScenario(BinaryReader reader) {
          Unpack(reader);
        }

        public string filename {
          get { 
            return _filename; 
          }
          set { 
            // The limit counts UTF-8 bytes, not characters: 255 ASCII characters pass, but 200
            // characters that each encode to two bytes make 400 bytes and are rejected. Null and
            // empty strings skip the count entirely.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("filename string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _filename = value;
          }
        }
        
        public LoadScenario Initialize(string filename) {
          this.filename = filename;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // The prefix byte gives a length from 0 to 255. The field is assigned directly,
          // bypassing the setter, but the prefix already bounds the length to 255.
          int byteCount = (int)reader.ReadByte();
          // ReadBytes returns fewer bytes than asked if the stream ends early rather than
          // throwing, so a cut-off message decodes to a shorter string.
          byte[] stringbytes = reader.ReadBytes(byteCount);
          // Encoding.UTF8 replaces malformed byte sequences with replacement characters instead of
          // throwing.
          _filename = System.Text.Encoding.UTF8.GetString(stringbytes);
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          // Null is written as a lone zero length, which Unpack reads back as an empty string
          // rather than null.
          if (_filename != null) {
            byte[] stringbytes = System.Text.Encoding.UTF8.GetBytes(_filename);
            // The cast to byte keeps the full length only because the setter holds it at 255 or
            // less.
            writer.Write((byte)stringbytes.Length);
            writer.Write(stringbytes);
          } else {
            writer.Write((byte)0);
          }
        }
        
        public int Size {
          get {
            int result=0;
            result += 1;
            // Example: "abc" gives 1 + 3 = 4 bytes, and null gives 1, matching the single zero
            // byte Pack writes.
            if (filename != null)
              result += System.Text.Encoding.UTF8.GetByteCount(filename);
            return result;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(LoadScenario a, LoadScenario b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(LoadScenario a, LoadScenario b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as LoadScenario);
        }
        
        public bool Equals(LoadScenario p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          // The static string.Equals compares ordinally and case-sensitively, and null equals only
          // null, so a null name and an empty one differ.
          return (string.Equals(_filename, p._filename));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            // Every instance hashes to 17 whatever its filename; this still agrees with Equals,
            // and hash-based collections fall back on Equals to tell instances apart.
            int result=17;
            return result;
          }
        }
      } // class LoadScenario

      /// <summary>
      /// Same length-prefixed UTF-8 string layout as the other filename messages, capped at 255
      /// encoded bytes.
      /// </summary>
      public class SaveScenario {
        private string _filename;

        public SaveScenario() {
        }

        public SaveScenario(string filename) {
          this.filename = filename;
        }

        public SaveScenario(Stream stream) {
          Unpack(stream);
        }
        
        public SaveScenario(BinaryReader reader) {
          Unpack(reader);
        }

        public string filename {
          get { 
            return _filename; 
          }
          set { 
            // Rejects names whose UTF-8 form exceeds 255 bytes; constructor and Initialize both
            // pass through here.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("filename string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _filename = value;
          }
        }
        
        public SaveScenario Initialize(string filename) {
          this.filename = filename;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // A prefix of 0 yields an empty string, never null.
          int byteCount = (int)reader.ReadByte();
          byte[] stringbytes = reader.ReadBytes(byteCount);
          _filename = System.Text.Encoding.UTF8.GetString(stringbytes);
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          if (_filename != null) {
            byte[] stringbytes = System.Text.Encoding.UTF8.GetBytes(_filename);
            // Prefix first, then the bytes, so Unpack can know how many bytes to read before
            // decoding.
            writer.Write((byte)stringbytes.Length);
            writer.Write(stringbytes);
          } else {
            writer.Write((byte)0);
          }
        }
        
        public int Size {
          get {
            int result=0;
            result += 1;
            // One prefix byte plus the encoded length: "é" encodes as two UTF-8 bytes, giving 3.
            if (filename != null)
              result += System.Text.Encoding.UTF8.GetByteCount(filename);
            return result;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(SaveScenario a, SaveScenario b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(SaveScenario a, SaveScenario b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as SaveScenario);
        }
        
        public bool Equals(SaveScenario p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          // Ordinal comparison: "A" and "a" are different names.
          return (string.Equals(_filename, p._filename));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            // Constant for all instances, consistent with Equals.
            int result=17;
            return result;
          }
        }
      } // class SaveScenario

      /// <summary>
      /// Filename message with a one-byte length prefix and at most 255 UTF-8 bytes of text.
      /// </summary>
      public class DeleteScenario {
        private string _filename;

        public DeleteScenario() {
        }

        public DeleteScenario(string filename) {
          this.filename = filename;
        }

        public DeleteScenario(Stream stream) {
          Unpack(stream);
        }
        
        public DeleteScenario(BinaryReader reader) {
          Unpack(reader);
        }

        public string filename {
          get { 
            return _filename; 
          }
          set { 
            // Checked before assignment, so a rejected value leaves the previous name in place.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("filename string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _filename = value;
          }
        }
        
        public DeleteScenario Initialize(string filename) {
          this.filename = filename;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // Reads the prefix, then that many bytes; the stream ends up just past the string.
          int byteCount = (int)reader.ReadByte();
          byte[] stringbytes = reader.ReadBytes(byteCount);
          _filename = System.Text.Encoding.UTF8.GetString(stringbytes);
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          if (_filename != null) {
            byte[] stringbytes = System.Text.Encoding.UTF8.GetBytes(_filename);
            // Length and bytes come from one GetBytes call, so they always agree.
            writer.Write((byte)stringbytes.Length);
            writer.Write(stringbytes);
          } else {
            // A lone zero byte, indistinguishable on the wire from an empty name.
            writer.Write((byte)0);
          }
        }
        
        public int Size {
          get {
            int result=0;
            result += 1;
            if (filename != null)
              result += System.Text.Encoding.UTF8.GetByteCount(filename);
            return result;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(DeleteScenario a, DeleteScenario b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(DeleteScenario a, DeleteScenario b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as DeleteScenario);
        }
        
        public bool Equals(DeleteScenario p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          // Null and empty names are unequal here, even though both pack to the same single zero
          // byte.
          return (string.Equals(_filename, p._filename));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            int result=17;
            return result;
          }
        }
      } // class DeleteScenario

      /// <summary>
      /// Filename message sharing the same prefix-and-UTF-8 layout; nothing checks the contents of
      /// the name beyond its encoded length.
      /// </summary>
      public class StartPlaybackGame {
        private string _filename;

        public StartPlaybackGame() {
        }

        public StartPlaybackGame(string filename) {
          this.filename = filename;
        }

        public StartPlaybackGame(Stream stream) {
          Unpack(stream);
        }
        
        public StartPlaybackGame(BinaryReader reader) {
          Unpack(reader);
        }

        public string filename {
          get { 
            return _filename; 
          }
          set { 
            // Byte-length limit of 255 so the length fits in the one-byte prefix Pack writes.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("filename string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _filename = value;
          }
        }
        
        public StartPlaybackGame Initialize(string filename) {
          this.filename = filename;
          return this;
        }

        public void Unpack(Stream stream) {
          BinaryReader reader=new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          // The cast widens the unsigned prefix to an int from 0 to 255 before it is used as a
          // count.
          int byteCount = (int)reader.ReadByte();
          byte[] stringbytes = reader.ReadBytes(byteCount);
          _filename = System.Text.Encoding.UTF8.GetString(stringbytes);
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer=new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          if (_filename != null) {
            byte[] stringbytes = System.Text.Encoding.UTF8.GetBytes(_filename);
            // Written as one byte, safe from truncation because of the setter's 255-byte limit.
            writer.Write((byte)stringbytes.Length);
            writer.Write(stringbytes);
          } else {
            writer.Write((byte)0);
          }
        }
        
        public int Size {
          get {
            int result=0;
            result += 1;
            if (filename != null)
              result += System.Text.Encoding.UTF8.GetByteCount(filename);
            return result;
          }
        }
        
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
          for(int i=0; i<a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) { 
              return false;
            }
          }
          return true;
        }
        
        public static bool operator ==(StartPlaybackGame a, StartPlaybackGame b) {
          // If both are null, or both are same instance, return true.
          if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(StartPlaybackGame a, StartPlaybackGame b) {
          return !(a == b);
        }
        
        public override bool Equals(object obj) {
          return Equals(obj as StartPlaybackGame);
        }
        
        public bool Equals(StartPlaybackGame p) { 
          // If parameter is null, return false.
          if (object.ReferenceEquals(p, null)) { 
            return false;
          }
          // Ordinal, case-sensitive comparison of the two names, with null matching only null.
          return (string.Equals(_filename, p._filename));
        }
        
        public override int GetHashCode() {
          // Overflow is fine, just wrap
          unchecked {
            // The filename takes no part in the hash; every instance returns 17.
            int result=17;
            return result;
          }
        }
      } // class StartPlaybackGame
    } // namespace ExternalInterface
  } // namespace DriveEngine
} // namespace Cyvavio
