/*
 * Defines audio command messages that carry a few fields each and turn them into a compact binary
 * form and back through BinaryWriter and BinaryReader, which use little-endian byte order. Every
 * class follows one pattern. The constructors or Initialize fill the fields, Pack writes them in
 * declaration order, Unpack reads them back in that same order, and Size gives the byte count Pack
 * will produce. A string goes on the wire as a one-byte UTF-8 length followed by its bytes, which
 * is why each string setter refuses text longer than 255 UTF-8 bytes. Value equality, hashing and
 * the == and != operators compare messages by content rather than by reference.
 */
using System.IO;

namespace Cyvavio.DriveEngine.Audio {

	/// <summary>
	/// Message with an event name and a game object. The packed layout is a length byte, then the
	/// UTF-8 name bytes, then the game object as a four-byte unsigned integer.
	/// </summary>
	public class PostAudioSourceEvent {
		private string _eventName;
		private Cyvavio.AudioMetaData.GameObjectType _gameObject;
		
		/// <summary>
		/// Leaves eventName null and gameObject at its default value, so Pack writes a zero length
		/// byte for the name.
		/// </summary>
		public PostAudioSourceEvent(  ) {}
		/// <summary>
		/// Assigns through the property setters, so an eventName that is too long throws
		/// ArgumentException here rather than later in Pack.
		/// </summary>
		public PostAudioSourceEvent(  string eventName, Cyvavio.AudioMetaData.GameObjectType gameObject ) {
			this.eventName = eventName;
			this.gameObject = gameObject;
		}
		/// <summary>
		/// Reads the fields directly from the stream, so the stream must be positioned at the start
		/// of a packed PostAudioSourceEvent.
		/// </summary>
		public PostAudioSourceEvent( Stream stream ) {
			Unpack( stream );
		}
		public PostAudioSourceEvent( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public string eventName {
			get {
				return _eventName;
			}
			set {
				// The limit matches the single length byte that Pack writes, and null or empty
				// values skip the count. For example, 100 characters that each encode as three
				// UTF-8 bytes make 300 bytes and are refused, even though 100 is less than 255.
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "eventName string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_eventName = value;
			}
		}
		
		public Cyvavio.AudioMetaData.GameObjectType gameObject {
			get {
				return _gameObject;
			}
			set {
				_gameObject = value;
			}
		}
		
		/// <summary>
		/// Sets both fields through the setters and returns this, so an existing instance can be
		/// refilled and passed on in one expression.
		/// </summary>
		public PostAudioSourceEvent Initialize(
			string eventName, 
			Cyvavio.AudioMetaData.GameObjectType gameObject		) {
			this.eventName = eventName;
			this.gameObject = gameObject;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			// The reader is not disposed, so the caller's stream stays open after the read and can
			// hold further messages.
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Read count_eventName then appropriate number of bytes
			int count_eventName = reader.ReadByte();
			// The count came from one byte, so it is 0 to 255, which matches the setter's limit.
			// ReadBytes returns fewer bytes instead of throwing when the stream ends early, so a
			// truncated name decodes short instead of failing.
			byte[] bytes_eventName = reader.ReadBytes( count_eventName );
			// Assigns the field directly and skips the setter check. A zero count yields an empty
			// string, so a name that was packed as null reads back as empty, not null.
			_eventName = System.Text.Encoding.UTF8.GetString( bytes_eventName );
			// Reads a fixed four bytes after the variable-length name. The cast accepts any uint,
			// whether or not it matches a declared member. ReadUInt32 throws EndOfStreamException
			// if fewer than four bytes remain.
			_gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			// As in Unpack, the writer wraps the caller's stream and is left undisposed, so the
			// stream stays open for further writes.
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Convert string to bytes
			if ( _eventName != null ) {
				// Encodes once and writes that array's length as the count, so the count and the
				// bytes come from the same encoding. The setter's 255-byte cap is what lets the
				// length fit the byte cast.
				byte[] bytes_eventName = System.Text.Encoding.UTF8.GetBytes( _eventName );
				// Write count and then bytes
				writer.Write( (byte)(bytes_eventName.Length) );
				writer.Write( bytes_eventName );
			}
			else {
				// A null name is written as a zero length with no bytes, which is the same output
				// an empty name produces.
				writer.Write( (byte)(0) );
			}
			// Casting the enum to uint selects the four-byte Write overload, which matches the
			// ReadUInt32 in Unpack and the 4 counted in Size.
			writer.Write( (uint)_gameObject );
		}
		
		/// <summary>
		/// Computes the number of bytes Pack writes without writing anything. For eventName "Play"
		/// that is 1 length byte, plus 4 name bytes, plus 4 game object bytes, which is 9.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				size += 1;
				if( eventName != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( eventName );
				}
				size += 4;
				return size;
			}
		}
		
		/// <summary>
		/// Compares two lists element by element with Equals. The same reference or two nulls give
		/// true, and one null or a different Count gives false. It uses no instance data, and each
		/// message class carries an identical copy.
		/// </summary>
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		/// Checks a for null first so a null left side never calls Equals. Two nulls are equal, and
		/// null against an instance is not.
		/// </summary>
		public static bool operator == (PostAudioSourceEvent a, PostAudioSourceEvent b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (PostAudioSourceEvent a, PostAudioSourceEvent b) {
			return !(a == b);
		}
		
		/// <summary>
		/// The as cast turns an argument of any other type into null, so the typed Equals returns
		/// false for it.
		/// </summary>
		public override bool Equals(object obj) {
			return Equals(obj as PostAudioSourceEvent);
		}
		
		public bool Equals(PostAudioSourceEvent p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// The static string.Equals compares ordinally and treats two nulls as equal, but a
			// null name and an empty name count as different.
			return string.Equals(_eventName, p._eventName) && _gameObject.Equals(p._gameObject);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			// Only the game object feeds the hash. Messages that are Equal share a game object and
			// so share this hash, while messages that differ only in name collide.
			tmpout = tmpout * 23 + _gameObject.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message holding only a voice id, packed as four little-endian bytes, so Size is always 4.
	/// </summary>
	public class SilenceAudioVoiceObject {
		private uint _voiceId;
		
		public SilenceAudioVoiceObject(  ) {}
		public SilenceAudioVoiceObject(  uint voiceId ) {
			this.voiceId = voiceId;
		}
		/// <summary>
		/// Expects the stream to be positioned at the four voice id bytes.
		/// </summary>
		public SilenceAudioVoiceObject( Stream stream ) {
			Unpack( stream );
		}
		public SilenceAudioVoiceObject( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public uint voiceId {
			get {
				return _voiceId;
			}
			set {
				_voiceId = value;
			}
		}
		
		public SilenceAudioVoiceObject Initialize(
			uint voiceId		) {
			this.voiceId = voiceId;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// The whole payload is one ReadUInt32, which throws EndOfStreamException if fewer than
			// four bytes remain.
			_voiceId = reader.ReadUInt32();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// The uint overload of Write produces exactly the four bytes that Unpack reads back.
			writer.Write( _voiceId );
		}
		
		public int Size {
			get {
				int size = 0;
				size += 4;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (SilenceAudioVoiceObject a, SilenceAudioVoiceObject b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (SilenceAudioVoiceObject a, SilenceAudioVoiceObject b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SilenceAudioVoiceObject);
		}
		
		public bool Equals(SilenceAudioVoiceObject p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _voiceId.Equals(p._voiceId);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			// A uint hashes to its own value, so voiceId 5 gives 17 * 23 + 5, which is 396.
			tmpout = tmpout * 23 + _voiceId.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message holding only a game object, stored on the wire as its uint value in four bytes.
	/// </summary>
	public class SilenceAudioSourceObject {
		private Cyvavio.AudioMetaData.GameObjectType _gameObject;
		
		public SilenceAudioSourceObject(  ) {}
		public SilenceAudioSourceObject(  Cyvavio.AudioMetaData.GameObjectType gameObject ) {
			this.gameObject = gameObject;
		}
		/// <summary>
		/// Expects the stream to be positioned at the four game object bytes.
		/// </summary>
		public SilenceAudioSourceObject( Stream stream ) {
			Unpack( stream );
		}
		public SilenceAudioSourceObject( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public Cyvavio.AudioMetaData.GameObjectType gameObject {
			get {
				return _gameObject;
			}
			set {
				_gameObject = value;
			}
		}
		
		public SilenceAudioSourceObject Initialize(
			Cyvavio.AudioMetaData.GameObjectType gameObject		) {
			this.gameObject = gameObject;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Casts any uint that is read to the enum without checking whether the value is
			// declared.
			_gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Casting to uint selects the four-byte Write overload, which matches Size and Unpack.
			writer.Write( (uint)_gameObject );
		}
		
		public int Size {
			get {
				int size = 0;
				size += 4;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (SilenceAudioSourceObject a, SilenceAudioSourceObject b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (SilenceAudioSourceObject a, SilenceAudioSourceObject b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SilenceAudioSourceObject);
		}
		
		public bool Equals(SilenceAudioSourceObject p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// Equality depends only on the game object, so two instances with the same game object
			// are interchangeable.
			return _gameObject.Equals(p._gameObject);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			tmpout = tmpout * 23 + _gameObject.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message holding one UI audio event, packed as a single byte.
	/// </summary>
	public class PostUIAudioEvent {
		private UIAudioEventType _uiAudioEvent;
		
		public PostUIAudioEvent(  ) {}
		public PostUIAudioEvent(  UIAudioEventType uiAudioEvent ) {
			this.uiAudioEvent = uiAudioEvent;
		}
		public PostUIAudioEvent( Stream stream ) {
			Unpack( stream );
		}
		public PostUIAudioEvent( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public UIAudioEventType uiAudioEvent {
			get {
				return _uiAudioEvent;
			}
			set {
				_uiAudioEvent = value;
			}
		}
		
		public PostUIAudioEvent Initialize(
			UIAudioEventType uiAudioEvent		) {
			this.uiAudioEvent = uiAudioEvent;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Reads only one byte, so only event values 0 to 255 can arrive from the wire.
			_uiAudioEvent = (UIAudioEventType)reader.ReadByte();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Writes the event as one byte, which matches both Unpack and the 1 counted in Size.
			writer.Write( (byte)_uiAudioEvent );
		}
		
		public int Size {
			get {
				int size = 0;
				size += 1;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (PostUIAudioEvent a, PostUIAudioEvent b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (PostUIAudioEvent a, PostUIAudioEvent b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as PostUIAudioEvent);
		}
		
		public bool Equals(PostUIAudioEvent p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _uiAudioEvent.Equals(p._uiAudioEvent);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			tmpout = tmpout * 23 + _uiAudioEvent.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message pairing a channel with a volume byte, packed as two bytes with the channel first.
	/// </summary>
	public class PostAudioChannelVolume {
		private AudioChannelType _channel;
		/// <summary>
		/// Holds the volume as a raw byte from 0 to 255, with no scaling or further limit applied
		/// in this class.
		/// </summary>
		private byte _volume;
		
		public PostAudioChannelVolume(  ) {}
		public PostAudioChannelVolume(  AudioChannelType channel, byte volume ) {
			this.channel = channel;
			this.volume = volume;
		}
		public PostAudioChannelVolume( Stream stream ) {
			Unpack( stream );
		}
		public PostAudioChannelVolume( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public AudioChannelType channel {
			get {
				return _channel;
			}
			set {
				_channel = value;
			}
		}
		
		public byte volume {
			get {
				return _volume;
			}
			set {
				_volume = value;
			}
		}
		
		public PostAudioChannelVolume Initialize(
			AudioChannelType channel, 
			byte volume		) {
			this.channel = channel;
			this.volume = volume;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// The reads must mirror Pack, channel byte then volume byte. Swapping them would
			// silently exchange the two values, since both are single bytes.
			_channel = (AudioChannelType)reader.ReadByte();
			_volume = reader.ReadByte();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			writer.Write( (byte)_channel );
			writer.Write( _volume );
		}
		
		/// <summary>
		/// Always 2, one byte for the channel and one for the volume.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				size += 1;
				size += 1;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (PostAudioChannelVolume a, PostAudioChannelVolume b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (PostAudioChannelVolume a, PostAudioChannelVolume b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as PostAudioChannelVolume);
		}
		
		public bool Equals(PostAudioChannelVolume p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _channel.Equals(p._channel) && _volume.Equals(p._volume);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			tmpout = tmpout * 23 + _channel.GetHashCode();
			// Each field is folded in with the multiply-by-23 step. If the channel hashes to 1 and
			// the volume is 200, the result is (17 * 23 + 1) * 23 + 200, which is 9216.
			tmpout = tmpout * 23 + _volume.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message carrying a named value, a one-byte game object id and a duration. The packed layout
	/// is a length byte, the UTF-8 name, a four-byte float value, the id byte and a four-byte float
	/// duration.
	/// </summary>
	public class PostAudioRtpcValue {
		private string _rtpcName;
		private float _rtpcValue;
		/// <summary>
		/// The id is a single byte here, while the source messages use a four-byte GameObjectType,
		/// so ids above 255 cannot be expressed in this message.
		/// </summary>
		private byte _gameObjectId;
		private float _duration_ms;
		
		public PostAudioRtpcValue(  ) {}
		public PostAudioRtpcValue(  string rtpcName, float rtpcValue, byte gameObjectId, float duration_ms ) {
			this.rtpcName = rtpcName;
			this.rtpcValue = rtpcValue;
			this.gameObjectId = gameObjectId;
			this.duration_ms = duration_ms;
		}
		public PostAudioRtpcValue( Stream stream ) {
			Unpack( stream );
		}
		public PostAudioRtpcValue( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public string rtpcName {
			get {
				return _rtpcName;
			}
			set {
				// Applies the same 255-byte UTF-8 limit as every other string field, because each
				// string gets its own length byte.
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "rtpcName string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_rtpcName = value;
			}
		}
		
		public float rtpcValue {
			get {
				return _rtpcValue;
			}
			set {
				_rtpcValue = value;
			}
		}
		
		public byte gameObjectId {
			get {
				return _gameObjectId;
			}
			set {
				_gameObjectId = value;
			}
		}
		
		public float duration_ms {
			get {
				return _duration_ms;
			}
			set {
				_duration_ms = value;
			}
		}
		
		public PostAudioRtpcValue Initialize(
			string rtpcName, 
			float rtpcValue, 
			byte gameObjectId, 
			float duration_ms		) {
			this.rtpcName = rtpcName;
			this.rtpcValue = rtpcValue;
			this.gameObjectId = gameObjectId;
			this.duration_ms = duration_ms;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Read count_rtpcName then appropriate number of bytes
			int count_rtpcName = reader.ReadByte();
			// Uses the same length-prefixed string read as the other messages. The three fixed
			// fields follow in exactly the order Pack writes them.
			byte[] bytes_rtpcName = reader.ReadBytes( count_rtpcName );
			_rtpcName = System.Text.Encoding.UTF8.GetString( bytes_rtpcName );
			// ReadSingle takes four bytes as an IEEE single, so NaN and infinities pass through
			// unchanged.
			_rtpcValue = reader.ReadSingle();
			_gameObjectId = reader.ReadByte();
			_duration_ms = reader.ReadSingle();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Convert string to bytes
			if ( _rtpcName != null ) {
				byte[] bytes_rtpcName = System.Text.Encoding.UTF8.GetBytes( _rtpcName );
				// Write count and then bytes
				writer.Write( (byte)(bytes_rtpcName.Length) );
				writer.Write( bytes_rtpcName );
			}
			else {
				writer.Write( (byte)(0) );
			}
			// The float overload writes four bytes, and gameObjectId then uses the byte overload
			// for one.
			writer.Write( _rtpcValue );
			writer.Write( _gameObjectId );
			writer.Write( _duration_ms );
		}
		
		public int Size {
			get {
				int size = 0;
				size += 1;
				if( rtpcName != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( rtpcName );
				}
				// These three steps count the value, the id and the duration. For rtpcName
				// "Volume" the total is 1 + 6 + 4 + 1 + 4, which is 16 bytes.
				size += 4;
				size += 1;
				size += 4;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (PostAudioRtpcValue a, PostAudioRtpcValue b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (PostAudioRtpcValue a, PostAudioRtpcValue b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as PostAudioRtpcValue);
		}
		
		public bool Equals(PostAudioRtpcValue p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// float.Equals treats NaN as equal to NaN, unlike ==, so two messages that both hold
			// NaN values compare equal.
			return string.Equals(_rtpcName, p._rtpcName) && _rtpcValue.Equals(p._rtpcValue) && _gameObjectId.Equals(p._gameObjectId) && _duration_ms.Equals(p._duration_ms);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			// The name is left out of the hash. Equal messages still hash alike because Equals
			// compares all three hashed fields.
			tmpout = tmpout * 23 + _rtpcValue.GetHashCode();
			tmpout = tmpout * 23 + _gameObjectId.GetHashCode();
			tmpout = tmpout * 23 + _duration_ms.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message naming a switch state and a switch group for a one-byte game object id. It is packed
	/// as two length-prefixed UTF-8 strings, state before group, followed by the id byte.
	/// </summary>
	public class SetAudioSwitchState {
		private string _switchState;
		private string _switchGroup;
		private byte _gameObjectId;
		
		public SetAudioSwitchState(  ) {}
		public SetAudioSwitchState(  string switchState, string switchGroup, byte gameObjectId ) {
			this.switchState = switchState;
			this.switchGroup = switchGroup;
			this.gameObjectId = gameObjectId;
		}
		public SetAudioSwitchState( Stream stream ) {
			Unpack( stream );
		}
		public SetAudioSwitchState( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public string switchState {
			get {
				return _switchState;
			}
			set {
				// Each of the two strings has its own 255-byte UTF-8 limit, because each gets its
				// own length byte.
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "switchState string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_switchState = value;
			}
		}
		
		public string switchGroup {
			get {
				return _switchGroup;
			}
			set {
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "switchGroup string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_switchGroup = value;
			}
		}
		
		public byte gameObjectId {
			get {
				return _gameObjectId;
			}
			set {
				_gameObjectId = value;
			}
		}
		
		public SetAudioSwitchState Initialize(
			string switchState, 
			string switchGroup, 
			byte gameObjectId		) {
			this.switchState = switchState;
			this.switchGroup = switchGroup;
			this.gameObjectId = gameObjectId;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Read count_switchState then appropriate number of bytes
			int count_switchState = reader.ReadByte();
			// switchState is read first. Reading the group first would silently exchange the two
			// names, because both strings use the same format.
			byte[] bytes_switchState = reader.ReadBytes( count_switchState );
			_switchState = System.Text.Encoding.UTF8.GetString( bytes_switchState );
			// Read count_switchGroup then appropriate number of bytes
			int count_switchGroup = reader.ReadByte();
			byte[] bytes_switchGroup = reader.ReadBytes( count_switchGroup );
			_switchGroup = System.Text.Encoding.UTF8.GetString( bytes_switchGroup );
			_gameObjectId = reader.ReadByte();
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Convert string to bytes
			if ( _switchState != null ) {
				byte[] bytes_switchState = System.Text.Encoding.UTF8.GetBytes( _switchState );
				// Write count and then bytes
				writer.Write( (byte)(bytes_switchState.Length) );
				writer.Write( bytes_switchState );
			}
			else {
				writer.Write( (byte)(0) );
			}
			// Convert string to bytes
			if ( _switchGroup != null ) {
				byte[] bytes_switchGroup = System.Text.Encoding.UTF8.GetBytes( _switchGroup );
				// Write count and then bytes
				writer.Write( (byte)(bytes_switchGroup.Length) );
				writer.Write( bytes_switchGroup );
			}
			else {
				writer.Write( (byte)(0) );
			}
			writer.Write( _gameObjectId );
		}
		
		/// <summary>
		/// For state "On" and group "Power", the size is 1 + 2, plus 1 + 5, plus 1 for the id,
		/// which is 10.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				size += 1;
				if( switchState != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( switchState );
				}
				size += 1;
				if( switchGroup != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( switchGroup );
				}
				size += 1;
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (SetAudioSwitchState a, SetAudioSwitchState b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (SetAudioSwitchState a, SetAudioSwitchState b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SetAudioSwitchState);
		}
		
		public bool Equals(SetAudioSwitchState p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// Both strings compare ordinally, and a null string differs from an empty one.
			return string.Equals(_switchState, p._switchState) && string.Equals(_switchGroup, p._switchGroup) && _gameObjectId.Equals(p._gameObjectId);
		}
		
		public override int GetHashCode() {
			int tmpout = 17;
			
			// Only the id feeds the hash, so switch messages for the same object collide
			// regardless of their names.
			tmpout = tmpout * 23 + _gameObjectId.GetHashCode();
			
			return tmpout;
		}
	}

	/// <summary>
	/// Message setting a state group and a state name. It is packed as two length-prefixed UTF-8
	/// strings, group first, with no fixed-size fields.
	/// </summary>
	public class SetAudioState {
		private string _stateGroup;
		private string _stateName;
		
		public SetAudioState(  ) {}
		public SetAudioState(  string stateGroup, string stateName ) {
			this.stateGroup = stateGroup;
			this.stateName = stateName;
		}
		public SetAudioState( Stream stream ) {
			Unpack( stream );
		}
		public SetAudioState( BinaryReader reader ) {
			Unpack( reader );
		}
		
		public string stateGroup {
			get {
				return _stateGroup;
			}
			set {
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "stateGroup string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_stateGroup = value;
			}
		}
		
		public string stateName {
			get {
				return _stateName;
			}
			set {
				if ( !string.IsNullOrEmpty( value ) && System.Text.Encoding.UTF8.GetByteCount( value ) > 255 ) {
					throw new System.ArgumentException( "stateName string is too long. Must decode to less than or equal to 255 bytes.", "value" );
				}
				_stateName = value;
			}
		}
		
		public SetAudioState Initialize(
			string stateGroup, 
			string stateName		) {
			this.stateGroup = stateGroup;
			this.stateName = stateName;
			
			return this;
		}
		
		// Deserialize
		public void Unpack( System.IO.Stream stream ) {
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			Unpack( reader );
		}
		
		public void Unpack( System.IO.BinaryReader reader ) {
			// Read count_stateGroup then appropriate number of bytes
			int count_stateGroup = reader.ReadByte();
			byte[] bytes_stateGroup = reader.ReadBytes( count_stateGroup );
			// The group is decoded before the name, which matches the order in Pack.
			_stateGroup = System.Text.Encoding.UTF8.GetString( bytes_stateGroup );
			// Read count_stateName then appropriate number of bytes
			int count_stateName = reader.ReadByte();
			byte[] bytes_stateName = reader.ReadBytes( count_stateName );
			_stateName = System.Text.Encoding.UTF8.GetString( bytes_stateName );
		}
		
		// Serialize
		public void Pack( System.IO.Stream stream ) {
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			Pack( writer );
		}
		
		public void Pack( System.IO.BinaryWriter writer ) {
			// Convert string to bytes
			if ( _stateGroup != null ) {
				byte[] bytes_stateGroup = System.Text.Encoding.UTF8.GetBytes( _stateGroup );
				// Write count and then bytes
				writer.Write( (byte)(bytes_stateGroup.Length) );
				writer.Write( bytes_stateGroup );
			}
			else {
				writer.Write( (byte)(0) );
			}
			// Convert string to bytes
			if ( _stateName != null ) {
				byte[] bytes_stateName = System.Text.Encoding.UTF8.GetBytes( _stateName );
				// Write count and then bytes
				writer.Write( (byte)(bytes_stateName.Length) );
				writer.Write( bytes_stateName );
			}
			else {
				writer.Write( (byte)(0) );
			}
		}
		
		/// <summary>
		/// The smallest possible size is 2, which happens when both strings are null or empty and
		/// only the two length bytes remain.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				size += 1;
				if( stateGroup != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( stateGroup );
				}
				size += 1;
				if( stateName != null ) {
					size += System.Text.Encoding.UTF8.GetByteCount( stateName );
				}
				return size;
			}
		}
		
		public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
		
		public static bool operator == (SetAudioState a, SetAudioState b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			
			return a.Equals(b);
		}
		
		public static bool operator != (SetAudioState a, SetAudioState b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SetAudioState);
		}
		
		public bool Equals(SetAudioState p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// Two messages are equal only when both strings match ordinally, with null and empty
			// treated as different.
			return string.Equals(_stateGroup, p._stateGroup) && string.Equals(_stateName, p._stateName);
		}
		
		public override int GetHashCode() {
			// No field feeds the hash, so every instance hashes to 17. This stays consistent with
			// Equals, but it places all instances in the same hash bucket.
			int tmpout = 17;
			
			return tmpout;
		}
	}
}
