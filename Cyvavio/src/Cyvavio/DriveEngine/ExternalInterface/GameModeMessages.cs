/*
 * Defines small fixed-size binary messages, each holding a few value fields that round-trip
 * through BinaryWriter and BinaryReader. A sender fills a message through its constructor or
 * Initialize and calls Pack. A receiver builds one from a Stream or BinaryReader, which calls
 * Unpack to read the fields back in the same order Pack wrote them. Size gives the byte count of
 * that layout, so Pack, Unpack and Size must change together. Equality and hashing compare field
 * values, so two messages decoded from the same bytes are equal and hash alike.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {
	/// <summary>
	/// Carries two one-byte enum fields; on the wire eventIdentifier comes first, then
	/// cutsceneEvent, for two bytes in all.
	/// </summary>
	public class CutsceneEventFinished
	{
		private BaseStation.CutsceneResponseType _eventIdentifier;
		private BaseStation.CutsceneEvent _cutsceneEvent;

		/// <summary>
		/// Leaves both enums at their zero value until Initialize, the setters or Unpack fill them.
		/// </summary>
		public CutsceneEventFinished() { /* basic constructor */ }
		
		public CutsceneEventFinished(BaseStation.CutsceneResponseType eventIdentifier, BaseStation.CutsceneEvent cutsceneEvent) {
			this.eventIdentifier = eventIdentifier;
			this.cutsceneEvent = cutsceneEvent;
		}

		/// <summary>
		/// Decodes at once from the stream's current position and consumes two bytes; if the stream
		/// ends early, BinaryReader throws EndOfStreamException and no instance is returned.
		/// </summary>
		public CutsceneEventFinished(Stream stream)
		{
			Unpack(stream);
		}
		
		public CutsceneEventFinished(BinaryReader reader)
		{
			Unpack(reader);
		}

		public BaseStation.CutsceneResponseType eventIdentifier {
			get{return _eventIdentifier;}
			set{_eventIdentifier = value;}
		}

		public BaseStation.CutsceneEvent cutsceneEvent {
			get{return _cutsceneEvent;}
			set{_cutsceneEvent = value;}
		}

		/// <summary>
		/// Overwrites both fields and returns this, so an existing instance can be refilled and
		/// passed on in one expression.
		/// </summary>
		public CutsceneEventFinished Initialize(BaseStation.CutsceneResponseType eventIdentifier, BaseStation.CutsceneEvent cutsceneEvent)
		{
			this.eventIdentifier = eventIdentifier;
			this.cutsceneEvent = cutsceneEvent;
			return this;
		}

		/// <summary>
		/// Wraps the stream in a new BinaryReader that is never disposed, so the caller keeps the
		/// stream open and its position advances past the bytes read.
		/// </summary>
		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			// Each byte is cast straight to its enum, so any value from 0 to 255 is stored,
			// whether or not it names a member.
			_eventIdentifier = (BaseStation.CutsceneResponseType)reader.ReadByte();
			_cutsceneEvent = (BaseStation.CutsceneEvent)reader.ReadByte();
		}

		/// <summary>
		/// Writes at the stream's current position through a new BinaryWriter that is left
		/// undisposed, so the caller keeps ownership of the stream.
		/// </summary>
		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		/// <summary>
		/// The order must match Unpack: the identifier byte first, then the event byte.
		/// </summary>
		public void Pack(BinaryWriter writer)
		{
			writer.Write((byte)_eventIdentifier);
			writer.Write((byte)_cutsceneEvent);
		}
	
		/// <summary>
		/// Fixed at 2, one byte for each enum field that Pack writes.
		/// </summary>
		public int Size {
			get{ return 2; }
		}
		
		/// <summary>
		/// Compares two lists element by element with Equals. The same reference, including both
		/// null, gives true; one null or a different Count gives false; two empty lists give true.
		/// For example, [1,2] against [1,3] returns false at index 1.
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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
		/// A null left side equals only a null right side; otherwise the typed Equals decides, and
		/// it returns false for a null right side.
		/// </summary>
		public static bool operator == (CutsceneEventFinished a, CutsceneEventFinished b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (CutsceneEventFinished a, CutsceneEventFinished b) { return !(a == b); }
		
		/// <summary>
		/// The as cast turns an object of another type into null, which the typed Equals answers
		/// with false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as CutsceneEventFinished);
		}
		
		/// <summary>
		/// Compares field values rather than references, so two instances unpacked from the same
		/// two bytes are equal.
		/// </summary>
		public bool Equals(CutsceneEventFinished p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _eventIdentifier.Equals(p._eventIdentifier) &&
				_cutsceneEvent.Equals(p._cutsceneEvent);
		}
		
		/// <summary>
		/// Folds each field into a seed of 17 by multiplying by 23 and adding. unchecked lets the
		/// product wrap instead of throwing in a checked context, and equal fields always give
		/// equal hashes, as Equals requires.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _eventIdentifier.GetHashCode();
				hash = hash * 23 + _cutsceneEvent.GetHashCode();
				return hash;
			}
		}
	} // end of class CutsceneEventFinished

	/// <summary>
	/// One-byte message whose wire layout is the player id byte alone.
	/// </summary>
	public class RequestTimeTrialCountdown
	{
		private byte _playerId;

		public RequestTimeTrialCountdown() { /* basic constructor */ }
		
		public RequestTimeTrialCountdown(byte playerId) {
			this.playerId = playerId;
		}

		/// <summary>
		/// Reads exactly one byte at the stream's current position; an already exhausted stream
		/// makes BinaryReader throw EndOfStreamException.
		/// </summary>
		public RequestTimeTrialCountdown(Stream stream)
		{
			Unpack(stream);
		}
		
		public RequestTimeTrialCountdown(BinaryReader reader)
		{
			Unpack(reader);
		}

		public byte playerId {
			get{return _playerId;}
			set{_playerId = value;}
		}

		public RequestTimeTrialCountdown Initialize(byte playerId)
		{
			this.playerId = playerId;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_playerId = reader.ReadByte();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			writer.Write(_playerId);
		}
	
		public int Size {
			get{ return 1; }
		}
		
		/// <summary>
		/// Same list comparison as in CutsceneEventFinished: reference match, null check, Count
		/// check, then element-wise Equals.
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (RequestTimeTrialCountdown a, RequestTimeTrialCountdown b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (RequestTimeTrialCountdown a, RequestTimeTrialCountdown b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as RequestTimeTrialCountdown);
		}
		
		public bool Equals(RequestTimeTrialCountdown p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _playerId.Equals(p._playerId);
		}
		
		/// <summary>
		/// Worked example: a byte's hash code is its value, so playerId 5 hashes to 17 * 23 + 5 =
		/// 396.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _playerId.GetHashCode();
				return hash;
			}
		}
	} // end of class RequestTimeTrialCountdown

	/// <summary>
	/// One-byte message whose only field is nextPlayerId; Pack and Unpack move that byte unchanged.
	/// </summary>
	public class TimeTrialIntermission
	{
		private byte _nextPlayerId;

		public TimeTrialIntermission() { /* basic constructor */ }
		
		public TimeTrialIntermission(byte nextPlayerId) {
			this.nextPlayerId = nextPlayerId;
		}

		public TimeTrialIntermission(Stream stream)
		{
			Unpack(stream);
		}
		
		public TimeTrialIntermission(BinaryReader reader)
		{
			Unpack(reader);
		}

		public byte nextPlayerId {
			get{return _nextPlayerId;}
			set{_nextPlayerId = value;}
		}

		public TimeTrialIntermission Initialize(byte nextPlayerId)
		{
			this.nextPlayerId = nextPlayerId;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_nextPlayerId = reader.ReadByte();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			writer.Write(_nextPlayerId);
		}
	
		public int Size {
			get{ return 1; }
		}
		
		/// <summary>
		/// Identical in behavior to the other ArrayEquals helpers in this namespace.
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (TimeTrialIntermission a, TimeTrialIntermission b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (TimeTrialIntermission a, TimeTrialIntermission b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as TimeTrialIntermission);
		}
		
		public bool Equals(TimeTrialIntermission p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _nextPlayerId.Equals(p._nextPlayerId);
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _nextPlayerId.GetHashCode();
				return hash;
			}
		}
	} // end of class TimeTrialIntermission

	/// <summary>
	/// Five-byte message: playerId, underEffect, sourcePlayerId, then itemId, in that order on the
	/// wire.
	/// </summary>
	public class UnderPowerZoneEffect
	{
		private byte _playerId;
		private bool _underEffect;
		private byte _sourcePlayerId;
		private ushort _itemId;

		public UnderPowerZoneEffect() { /* basic constructor */ }
		
		public UnderPowerZoneEffect(byte playerId, bool underEffect, byte sourcePlayerId, ushort itemId) {
			this.playerId = playerId;
			this.underEffect = underEffect;
			this.sourcePlayerId = sourcePlayerId;
			this.itemId = itemId;
		}

		public UnderPowerZoneEffect(Stream stream)
		{
			Unpack(stream);
		}
		
		public UnderPowerZoneEffect(BinaryReader reader)
		{
			Unpack(reader);
		}

		public byte playerId {
			get{return _playerId;}
			set{_playerId = value;}
		}

		public bool underEffect {
			get{return _underEffect;}
			set{_underEffect = value;}
		}

		public byte sourcePlayerId {
			get{return _sourcePlayerId;}
			set{_sourcePlayerId = value;}
		}

		public ushort itemId {
			get{return _itemId;}
			set{_itemId = value;}
		}

		public UnderPowerZoneEffect Initialize(byte playerId, bool underEffect, byte sourcePlayerId, ushort itemId)
		{
			this.playerId = playerId;
			this.underEffect = underEffect;
			this.sourcePlayerId = sourcePlayerId;
			this.itemId = itemId;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_playerId = reader.ReadByte();
			// BinaryReader decodes any nonzero byte as true and only 0 as false.
			_underEffect = reader.ReadBoolean();
			_sourcePlayerId = reader.ReadByte();
			// itemId fills the last two bytes, read little-endian; for example, bytes 0x34 0x12
			// give 0x1234.
			_itemId = reader.ReadUInt16();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		/// <summary>
		/// BinaryWriter writes the bool as one byte (1 or 0) and the ushort as two little-endian
		/// bytes; this order must stay identical to Unpack.
		/// </summary>
		public void Pack(BinaryWriter writer)
		{
			writer.Write(_playerId);
			writer.Write(_underEffect);
			writer.Write(_sourcePlayerId);
			writer.Write(_itemId);
		}
	
		/// <summary>
		/// 1 + 1 + 1 + 2 = 5 bytes, matching the four writes in Pack.
		/// </summary>
		public int Size {
			get{ return 5; }
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (UnderPowerZoneEffect a, UnderPowerZoneEffect b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (UnderPowerZoneEffect a, UnderPowerZoneEffect b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as UnderPowerZoneEffect);
		}
		
		public bool Equals(UnderPowerZoneEffect p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			// All four fields must match, so a difference in itemId alone makes two messages
			// unequal.
			return _playerId.Equals(p._playerId) &&
				_underEffect.Equals(p._underEffect) &&
				_sourcePlayerId.Equals(p._sourcePlayerId) &&
				_itemId.Equals(p._itemId);
		}
		
		/// <summary>
		/// A bool hashes to 1 for true and 0 for false, so underEffect shifts the running hash by
		/// at most one before the later multiplications.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _playerId.GetHashCode();
				hash = hash * 23 + _underEffect.GetHashCode();
				hash = hash * 23 + _sourcePlayerId.GetHashCode();
				hash = hash * 23 + _itemId.GetHashCode();
				return hash;
			}
		}
	} // end of class UnderPowerZoneEffect

	/// <summary>
	/// One-byte message carrying a single pre-game state enum.
	/// </summary>
	public class PreGameStateUpdated
	{
		private BaseStation.PreGameState _preGameState;

		public PreGameStateUpdated() { /* basic constructor */ }
		
		public PreGameStateUpdated(BaseStation.PreGameState preGameState) {
			this.preGameState = preGameState;
		}

		public PreGameStateUpdated(Stream stream)
		{
			Unpack(stream);
		}
		
		public PreGameStateUpdated(BinaryReader reader)
		{
			Unpack(reader);
		}

		public BaseStation.PreGameState preGameState {
			get{return _preGameState;}
			set{_preGameState = value;}
		}

		public PreGameStateUpdated Initialize(BaseStation.PreGameState preGameState)
		{
			this.preGameState = preGameState;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			// The byte becomes the enum directly, whether or not it names a member.
			_preGameState = (BaseStation.PreGameState)reader.ReadByte();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			// The enum is narrowed to a byte and Unpack widens it back, so a state value
			// round-trips only if it fits in one byte.
			writer.Write((byte)_preGameState);
		}
	
		public int Size {
			get{ return 1; }
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (PreGameStateUpdated a, PreGameStateUpdated b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (PreGameStateUpdated a, PreGameStateUpdated b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as PreGameStateUpdated);
		}
		
		public bool Equals(PreGameStateUpdated p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _preGameState.Equals(p._preGameState);
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _preGameState.GetHashCode();
				return hash;
			}
		}
	} // end of class PreGameStateUpdated

	/// <summary>
	/// Three-byte message: a signed 16-bit seconds count followed by a sudden-death flag.
	/// </summary>
	public class TimeLeftUpdated
	{
		/// <summary>
		/// A signed short, so the wire range is -32768 to 32767 seconds, and negative values pass
		/// through unchanged.
		/// </summary>
		private short _secondsLeft;
		private bool _isSuddenDeath;

		public TimeLeftUpdated() { /* basic constructor */ }
		
		public TimeLeftUpdated(short secondsLeft, bool isSuddenDeath) {
			this.secondsLeft = secondsLeft;
			this.isSuddenDeath = isSuddenDeath;
		}

		public TimeLeftUpdated(Stream stream)
		{
			Unpack(stream);
		}
		
		public TimeLeftUpdated(BinaryReader reader)
		{
			Unpack(reader);
		}

		public short secondsLeft {
			get{return _secondsLeft;}
			set{_secondsLeft = value;}
		}

		public bool isSuddenDeath {
			get{return _isSuddenDeath;}
			set{_isSuddenDeath = value;}
		}

		public TimeLeftUpdated Initialize(short secondsLeft, bool isSuddenDeath)
		{
			this.secondsLeft = secondsLeft;
			this.isSuddenDeath = isSuddenDeath;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			// Reads two little-endian bytes before the flag byte; for example, bytes 0x2C 0x01
			// give 300.
			_secondsLeft = reader.ReadInt16();
			_isSuddenDeath = reader.ReadBoolean();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			writer.Write(_secondsLeft);
			writer.Write(_isSuddenDeath);
		}
	
		/// <summary>
		/// Two bytes for the short plus one for the bool.
		/// </summary>
		public int Size {
			get{ return 3; }
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (TimeLeftUpdated a, TimeLeftUpdated b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (TimeLeftUpdated a, TimeLeftUpdated b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as TimeLeftUpdated);
		}
		
		public bool Equals(TimeLeftUpdated p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _secondsLeft.Equals(p._secondsLeft) &&
				_isSuddenDeath.Equals(p._isSuddenDeath);
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _secondsLeft.GetHashCode();
				hash = hash * 23 + _isSuddenDeath.GetHashCode();
				return hash;
			}
		}
	} // end of class TimeLeftUpdated

	/// <summary>
	/// Six-byte message: two id bytes followed by a four-byte float duration.
	/// </summary>
	public class PlayerTakeover
	{
		private byte _playerId;
		private byte _newVehicleModelId;
		/// <summary>
		/// Sent as a four-byte single, so it keeps only single precision across Pack and Unpack.
		/// </summary>
		private float _slowMoDuration;

		public PlayerTakeover() { /* basic constructor */ }
		
		public PlayerTakeover(byte playerId, byte newVehicleModelId, float slowMoDuration) {
			this.playerId = playerId;
			this.newVehicleModelId = newVehicleModelId;
			this.slowMoDuration = slowMoDuration;
		}

		public PlayerTakeover(Stream stream)
		{
			Unpack(stream);
		}
		
		public PlayerTakeover(BinaryReader reader)
		{
			Unpack(reader);
		}

		public byte playerId {
			get{return _playerId;}
			set{_playerId = value;}
		}

		public byte newVehicleModelId {
			get{return _newVehicleModelId;}
			set{_newVehicleModelId = value;}
		}

		public float slowMoDuration {
			get{return _slowMoDuration;}
			set{_slowMoDuration = value;}
		}

		public PlayerTakeover Initialize(byte playerId, byte newVehicleModelId, float slowMoDuration)
		{
			this.playerId = playerId;
			this.newVehicleModelId = newVehicleModelId;
			this.slowMoDuration = slowMoDuration;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_playerId = reader.ReadByte();
			_newVehicleModelId = reader.ReadByte();
			// ReadSingle takes the last four bytes as a little-endian IEEE 754 single-precision
			// value.
			_slowMoDuration = reader.ReadSingle();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			writer.Write(_playerId);
			writer.Write(_newVehicleModelId);
			writer.Write(_slowMoDuration);
		}
	
		/// <summary>
		/// 1 + 1 + 4 = 6 bytes.
		/// </summary>
		public int Size {
			get{ return 6; }
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (PlayerTakeover a, PlayerTakeover b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (PlayerTakeover a, PlayerTakeover b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as PlayerTakeover);
		}
		
		/// <summary>
		/// float.Equals treats two NaN values as equal, so a NaN duration still compares equal
		/// after a round trip; other durations must match exactly.
		/// </summary>
		public bool Equals(PlayerTakeover p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _playerId.Equals(p._playerId) &&
				_newVehicleModelId.Equals(p._newVehicleModelId) &&
				_slowMoDuration.Equals(p._slowMoDuration);
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _playerId.GetHashCode();
				hash = hash * 23 + _newVehicleModelId.GetHashCode();
				hash = hash * 23 + _slowMoDuration.GetHashCode();
				return hash;
			}
		}
	} // end of class PlayerTakeover

	/// <summary>
	/// Two-byte message: the player id byte, then the activation flag byte.
	/// </summary>
	public class RageModeActivated
	{
		private byte _playerId;
		private bool _isActivated;

		public RageModeActivated() { /* basic constructor */ }
		
		public RageModeActivated(byte playerId, bool isActivated) {
			this.playerId = playerId;
			this.isActivated = isActivated;
		}

		public RageModeActivated(Stream stream)
		{
			Unpack(stream);
		}
		
		public RageModeActivated(BinaryReader reader)
		{
			Unpack(reader);
		}

		public byte playerId {
			get{return _playerId;}
			set{_playerId = value;}
		}

		public bool isActivated {
			get{return _isActivated;}
			set{_isActivated = value;}
		}

		public RageModeActivated Initialize(byte playerId, bool isActivated)
		{
			this.playerId = playerId;
			this.isActivated = isActivated;
			return this;
		}

		public void Unpack(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}

		public void Unpack(BinaryReader reader)
		{
			_playerId = reader.ReadByte();
			// A flag byte of 2 also reads as true, and a later Pack writes it back as 1.
			_isActivated = reader.ReadBoolean();
		}

		public void Pack(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}

		public void Pack(BinaryWriter writer)
		{
			writer.Write(_playerId);
			writer.Write(_isActivated);
		}
	
		public int Size {
			get{ return 2; }
		}
		
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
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

		public static bool operator == (RageModeActivated a, RageModeActivated b)
		{
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator != (RageModeActivated a, RageModeActivated b) { return !(a == b); }
		
		public override bool Equals(object obj)
		{
			return Equals(obj as RageModeActivated);
		}
		
		public bool Equals(RageModeActivated p)
		{
			if (ReferenceEquals(p, null)) {
				return false;
			}
			
			return _playerId.Equals(p._playerId) &&
				_isActivated.Equals(p._isActivated);
		}
		
		/// <summary>
		/// Worked example: playerId 3 with isActivated true gives (17 * 23 + 3) * 23 + 1 = 394 * 23
		/// + 1 = 9063.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked {
				hash = hash * 23 + _playerId.GetHashCode();
				hash = hash * 23 + _isActivated.GetHashCode();
				return hash;
			}
		}
	} // end of class RageModeActivated
}
