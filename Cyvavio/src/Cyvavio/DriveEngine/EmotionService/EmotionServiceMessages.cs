/*
 * Three binary message types are defined here: an emotion request carrying a list of nested
 * situations, a completion response, and a character record. Each type is written with
 * BinaryWriter and read with BinaryReader. Pack and Unpack must visit the fields in the same
 * order, because the byte stream has no field tags. The Stream overloads wrap the stream and
 * forward to the reader or writer overloads. Size must return exactly the number of bytes Pack
 * writes. Nested EmotionSituation records are read by their own reader constructor and written by
 * their own Pack, so their layout determines the total length.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.EmotionService {


  /// <summary>
  /// Wire layout: one byte for the event, one byte for the bool, one count byte, that many
  /// EmotionSituation records, then one callbackId byte.
  /// </summary>
  public class CasterEmotion {
    private CasterEmotionEvent _emotionEvent;

    private bool _interruptConversation;

    /// <summary>
    /// A null list packs as a count of 0 but unpacks as an empty array, so a null list does not
    /// round-trip unchanged. After the round trip, Equals against the original returns false,
    /// because ArrayEquals treats null and empty as different.
    /// </summary>
    private EmotionSituation[] _situationList;

    private byte _callbackId;

    public CasterEmotion() {
    }

    /// <summary>
    /// This constructor assigns through the properties, so the 255-entry limit is enforced here.
    /// The Stream and BinaryReader constructors write the fields directly through Unpack.
    /// </summary>
    public CasterEmotion(CasterEmotionEvent emotionEvent, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
      this.emotionEvent = emotionEvent;
      this.interruptConversation = interruptConversation;
      this.situationList = situationList;
      this.callbackId = callbackId;
    }

    public CasterEmotion(Stream stream) {
      Unpack(stream);
    }

    public CasterEmotion(BinaryReader reader) {
      Unpack(reader);
    }

    public CasterEmotionEvent emotionEvent {
      get {
        return this._emotionEvent;
      }
      set {
        this._emotionEvent = value;
      }
    }

    public bool interruptConversation {
      get {
        return this._interruptConversation;
      }
      set {
        this._interruptConversation = value;
      }
    }

    public EmotionSituation[] situationList {
      get {
        return this._situationList;
      }
      set {
        // The count is written as a single byte. Without this check, a 256-entry array would be
        // packed with a count of 0 while its 256 records still followed, and the reader would
        // misparse everything after it.
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("situationList variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        this._situationList = value;
      }
    }

    public byte callbackId {
      get {
        return this._callbackId;
      }
      set {
        this._callbackId = value;
      }
    }

    /// <summary>
    /// Initialize returns the same instance so calls can be chained. If the list is too long, it
    /// throws after emotionEvent and interruptConversation have already been overwritten.
    /// </summary>
    public CasterEmotion Initialize(CasterEmotionEvent emotionEvent, bool interruptConversation, EmotionSituation[] situationList, byte callbackId) {
      this.emotionEvent = emotionEvent;
      this.interruptConversation = interruptConversation;
      this.situationList = situationList;
      this.callbackId = callbackId;
      return this;
    }

    public void Unpack(Stream stream) {
      // The reader is not disposed, so the caller's stream stays open and positioned just after
      // the message.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // The byte is cast to the enum without a range check, so any value from 0 to 255 is
      // accepted. A stream that ends early throws EndOfStreamException partway through, leaving
      // earlier fields already overwritten.
      this._emotionEvent = (CasterEmotionEvent)reader.ReadByte();
      this._interruptConversation = reader.ReadBoolean();
      byte situationListLength = reader.ReadByte();
      // A count of 0 yields an empty array, never null.
      this._situationList = new EmotionSituation[situationListLength];
      for (int situationListIndex = 0; situationListIndex < situationListLength; ++situationListIndex) {
        this._situationList[situationListIndex] = new EmotionSituation(reader);
      }
      this._callbackId = reader.ReadByte();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write((byte)this._emotionEvent);
      writer.Write(this._interruptConversation);
      if (this._situationList != null) {
        writer.Write((byte)this._situationList.Length);
        for (int situationListIndex = 0; situationListIndex < this._situationList.Length; ++situationListIndex) {
          // By the time this throws, the earlier bytes and any earlier situations are already in
          // the writer, so the destination holds a partial message.
          if (this._situationList[situationListIndex] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          this._situationList[situationListIndex].Pack(writer);
        }
      } else {
        writer.Write((byte)0);
      }
      writer.Write(this._callbackId);
    }

    /// <summary>
    /// Example: two situations of 5 bytes each give 1 + 1 + 1 + 10 + 1 = 14 bytes. With a null or
    /// empty list the result is 4 bytes.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // emotionEvent
        size++;
        // interruptConversation
        size++;
        // situationList variable-length array
        {
          size++;
          if (this.situationList!=null) {
            for (int situationListIndex = 0; situationListIndex < this.situationList.Length; ++situationListIndex) {
              if (this.situationList[situationListIndex]==null) {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.situationList[situationListIndex].Size;
            }
          }
        }
        // callbackId
        size++;
        return size;
      }
    }

    /// <summary>
    /// Comparison is by element Equals, in order. Two nulls are equal, null and empty are not, and
    /// a null element in a1 makes the call throw.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    /// <summary>
    /// A null left operand is handled here, so a == null never calls Equals on a null reference.
    /// </summary>
    public static bool operator ==(CasterEmotion a, CasterEmotion b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(CasterEmotion a, CasterEmotion b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as CasterEmotion);
    }

    public bool Equals(CasterEmotion p) {
      if (ReferenceEquals(p, null)) return false;
      return (this._emotionEvent.Equals(p._emotionEvent)) && (this._interruptConversation.Equals(p._interruptConversation)) && ArrayEquals(this._situationList, p._situationList) && (this._callbackId.Equals(p._callbackId));
    }

    /// <summary>
    /// situationList is left out of the hash. Instances that differ only in their situations share
    /// a hash code, which still agrees with Equals. Example: starting from 17, each field adds its
    /// hash after multiplying by 23, so the result is ((17 * 23 + e) * 23 + i) * 23 + c.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._emotionEvent.GetHashCode();
      hash = hash * 23 + this._interruptConversation.GetHashCode();
      hash = hash * 23 + this._callbackId.GetHashCode();
      return hash;
    }

  } // end class CasterEmotion

  /// <summary>
  /// Fixed two-byte layout: callbackId, then the play result as a byte.
  /// </summary>
  public class EmotionServiceCompleteResponse {
    private byte _callbackId;

    private CallbackStatusType _playResult;

    public EmotionServiceCompleteResponse() {
    }

    public EmotionServiceCompleteResponse(byte callbackId, CallbackStatusType playResult) {
      this.callbackId = callbackId;
      this.playResult = playResult;
    }

    public EmotionServiceCompleteResponse(Stream stream) {
      Unpack(stream);
    }

    public EmotionServiceCompleteResponse(BinaryReader reader) {
      Unpack(reader);
    }

    public byte callbackId {
      get {
        return this._callbackId;
      }
      set {
        this._callbackId = value;
      }
    }

    public CallbackStatusType playResult {
      get {
        return this._playResult;
      }
      set {
        this._playResult = value;
      }
    }

    public EmotionServiceCompleteResponse Initialize(byte callbackId, CallbackStatusType playResult) {
      this.callbackId = callbackId;
      this.playResult = playResult;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      this._callbackId = reader.ReadByte();
      // As with the emotion event, the status byte is cast to the enum unchecked.
      this._playResult = (CallbackStatusType)reader.ReadByte();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write(this._callbackId);
      writer.Write((byte)this._playResult);
    }

    public int Size {
      get {
        int size = 0;
        // callbackId
        size++;
        // playResult
        size++;
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(EmotionServiceCompleteResponse a, EmotionServiceCompleteResponse b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(EmotionServiceCompleteResponse a, EmotionServiceCompleteResponse b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as EmotionServiceCompleteResponse);
    }

    public bool Equals(EmotionServiceCompleteResponse p) {
      if (ReferenceEquals(p, null)) return false;
      return (this._callbackId.Equals(p._callbackId)) && (this._playResult.Equals(p._playResult));
    }

    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._callbackId.GetHashCode();
      hash = hash * 23 + this._playResult.GetHashCode();
      return hash;
    }

  } // end class EmotionServiceCompleteResponse

  /// <summary>
  /// Fixed three-byte layout: the character type byte, then characterId as a two-byte little-endian
  /// value. For example, characterId 258 is written as 0x02 0x01.
  /// </summary>
  public class SilenceCharacter {
    private CharacterEmotionType _characterType;

    private ushort _characterId;

    public SilenceCharacter() {
    }

    public SilenceCharacter(CharacterEmotionType characterType, ushort characterId) {
      this.characterType = characterType;
      this.characterId = characterId;
    }

    public SilenceCharacter(Stream stream) {
      Unpack(stream);
    }

    public SilenceCharacter(BinaryReader reader) {
      Unpack(reader);
    }

    public CharacterEmotionType characterType {
      get {
        return this._characterType;
      }
      set {
        this._characterType = value;
      }
    }

    public ushort characterId {
      get {
        return this._characterId;
      }
      set {
        this._characterId = value;
      }
    }

    public SilenceCharacter Initialize(CharacterEmotionType characterType, ushort characterId) {
      this.characterType = characterType;
      this.characterId = characterId;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      this._characterType = (CharacterEmotionType)reader.ReadByte();
      // ReadUInt16 reads the same two little-endian bytes that Pack writes.
      this._characterId = reader.ReadUInt16();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write((byte)this._characterType);
      writer.Write(this._characterId);
    }

    /// <summary>
    /// The total is always 3 bytes, matching Pack.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        // characterType
        size++;
        // characterId
        size += 2;
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1,a2)) return true;
      if (ReferenceEquals(a1,null)) return false;
      if (ReferenceEquals(a2,null)) return false;
      if (a1.Count != a2.Count) return false;
      for(int i=0;i<a1.Count;++i)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }
      return true;
    }

    public static bool operator ==(SilenceCharacter a, SilenceCharacter b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(SilenceCharacter a, SilenceCharacter b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as SilenceCharacter);
    }

    public bool Equals(SilenceCharacter p) {
      if (ReferenceEquals(p, null)) return false;
      return (this._characterType.Equals(p._characterType)) && (this._characterId.Equals(p._characterId));
    }

    /// <summary>
    /// Both fields feed the hash, matching the fields Equals compares.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + this._characterType.GetHashCode();
      hash = hash * 23 + this._characterId.GetHashCode();
      return hash;
    }

  } // end class SilenceCharacter

} // end namespace Cyvavio.DriveEngine.EmotionService
