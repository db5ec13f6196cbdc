/*
 * Holds at most one of five emotion payloads as a tagged union: _tag names which kind is stored
 * and _state holds the object. Each typed property checks the tag on get and sets both tag and
 * state on set, while Initialize<T> picks the tag from the compile-time type argument. On the wire
 * the record is one tag byte followed by the chosen payload's own bytes; Unpack reads the tag and
 * builds the payload from the same reader, and Pack and Size follow the same tag switch. Equality
 * compares the tag and the stored object.
 */
using System;
using System.IO;

namespace BaseStation {
  public class EmotionCladMessage {
    /// <summary>
    /// Tag values are the single byte written ahead of the payload, so renumbering one changes the
    /// wire format; INVALID marks an empty union.
    /// </summary>
    public enum Tag {
      commanderEmotion = 0,
      vehicleEmotion = 1,
      paEmotion = 2,
      casterEmotion = 3,
      silenceCharacter = 4,
      INVALID = 255,
    }
    /// <summary>
    /// Starts as INVALID with no state, so a fresh instance packs as a single byte and reports Size
    /// 1.
    /// </summary>
    Tag _tag = Tag.INVALID;
    /// <summary>
    /// Typed only as object; the tag says which emotion type it is cast to.
    /// </summary>
    object _state;
    public EmotionCladMessage() {
    }
    public EmotionCladMessage(Stream stream) {
      Unpack(stream);
    }
    public EmotionCladMessage(BinaryReader reader) {
      Unpack(reader);
    }
    public Tag GetTag() {
      return _tag;
    }
    public object GetState() {
      return _state;
    }
    public Cyvavio.DriveEngine.EmotionService.CommanderEmotion commanderEmotion
    {
      get
      { 
        // Reading the wrong member throws rather than returning null; for example, after
        // vehicleEmotion is set this getter throws, naming the stored tag in the message.
        if (_tag != Tag.commanderEmotion) {
          throw new InvalidOperationException(string.Format("Cannot access union member \"commanderEmotion\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.EmotionService.CommanderEmotion)_state; 
      }
      set
      {
        // Assigning null clears the union: the tag becomes INVALID and the state null, whichever
        // member was stored before.
        _tag = (value != null) ? Tag.commanderEmotion : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.EmotionService.VehicleEmotion vehicleEmotion
    {
      get
      { 
        if (_tag != Tag.vehicleEmotion) {
          throw new InvalidOperationException(string.Format("Cannot access union member \"vehicleEmotion\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.EmotionService.VehicleEmotion)_state; 
      }
      set
      {
        _tag = (value != null) ? Tag.vehicleEmotion : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion paEmotion
    {
      get
      { 
        if (_tag != Tag.paEmotion) {
          throw new InvalidOperationException(string.Format("Cannot access union member \"paEmotion\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion)_state; 
      }
      set
      {
        _tag = (value != null) ? Tag.paEmotion : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.EmotionService.CasterEmotion casterEmotion
    {
      get
      { 
        if (_tag != Tag.casterEmotion) {
          throw new InvalidOperationException(string.Format("Cannot access union member \"casterEmotion\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.EmotionService.CasterEmotion)_state; 
      }
      set
      {
        _tag = (value != null) ? Tag.casterEmotion : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.EmotionService.SilenceCharacter silenceCharacter
    {
      get
      { 
        if (_tag != Tag.silenceCharacter) {
          throw new InvalidOperationException(string.Format("Cannot access union member \"silenceCharacter\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.EmotionService.SilenceCharacter)_state; 
      }
      set
      {
        _tag = (value != null) ? Tag.silenceCharacter : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The tag comes from T, not from the runtime type of state:
    /// Initialize&lt;object&gt;(aVehicleEmotion) matches no branch, so the state is dropped and the
    /// tag is INVALID. A null state with a member type for T keeps that tag with a null state,
    /// which Pack and Size then reject.
    /// </summary>
    public EmotionCladMessage Initialize<T>(T state)
    {
      _state = state;
      if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.CommanderEmotion)) {
        _tag = Tag.commanderEmotion;
      } else if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.VehicleEmotion)) {
        _tag = Tag.vehicleEmotion;
      } else if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion)) {
        _tag = Tag.paEmotion;
      } else if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.CasterEmotion)) {
        _tag = Tag.casterEmotion;
      } else if (typeof(T) == typeof(Cyvavio.DriveEngine.EmotionService.SilenceCharacter)) {
        _tag = Tag.silenceCharacter;
      } else {
        _state = null;
        _tag = Tag.INVALID;
      }
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      // The cast accepts any byte; a tag that matches no case reads no payload bytes and leaves
      // _state as it was.
      var tagValue = (Tag)reader.ReadByte();
      switch (tagValue) {
        case Tag.commanderEmotion:
        {
          // The payload's constructor consumes its bytes from the same reader, directly after the
          // tag byte; the setter also sets _tag, which is then overwritten with the same value
          // below.
          commanderEmotion = new Cyvavio.DriveEngine.EmotionService.CommanderEmotion(reader);
          break;
        }
        case Tag.vehicleEmotion:
        {
          vehicleEmotion = new Cyvavio.DriveEngine.EmotionService.VehicleEmotion(reader);
          break;
        }
        case Tag.paEmotion:
        {
          paEmotion = new Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion(reader);
          break;
        }
        case Tag.casterEmotion:
        {
          casterEmotion = new Cyvavio.DriveEngine.EmotionService.CasterEmotion(reader);
          break;
        }
        case Tag.silenceCharacter:
        {
          silenceCharacter = new Cyvavio.DriveEngine.EmotionService.SilenceCharacter(reader);
          break;
        }
        
      }
      _tag = tagValue;
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      // The tag byte is written first whatever is stored; for INVALID nothing else follows, giving
      // a one-byte record.
      writer.Write((byte)GetTag());
      switch (GetTag()) {
        case Tag.commanderEmotion:
        {
          // A member tag with null state is reachable only through Initialize<T>(null); that case
          // throws here, after the tag byte has already been written.
          if (commanderEmotion == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
          commanderEmotion.Pack(writer);
          break;
        }
        case Tag.vehicleEmotion:
        {
          if (vehicleEmotion == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
          vehicleEmotion.Pack(writer);
          break;
        }
        case Tag.paEmotion:
        {
          if (paEmotion == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
          paEmotion.Pack(writer);
          break;
        }
        case Tag.casterEmotion:
        {
          if (casterEmotion == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
          casterEmotion.Pack(writer);
          break;
        }
        case Tag.silenceCharacter:
        {
          if (silenceCharacter == null) { throw new InvalidOperationException("Arrays in messages may not have null entries."); }
          silenceCharacter.Pack(writer);
          break;
        }
        
      }
    }
    public int Size {
      get {
        var size = 0;
        size += 1;
        // One byte for the tag plus the stored payload's Size; with no payload stored, the total
        // is 1.
        switch (GetTag()) {
          case Tag.commanderEmotion:
          {
            if (commanderEmotion == null) { throw new InvalidOperationException("Messages may not have null members."); }
            size += commanderEmotion.Size;
            break;
          }
          case Tag.vehicleEmotion:
          {
            if (vehicleEmotion == null) { throw new InvalidOperationException("Messages may not have null members."); }
            size += vehicleEmotion.Size;
            break;
          }
          case Tag.paEmotion:
          {
            if (paEmotion == null) { throw new InvalidOperationException("Messages may not have null members."); }
            size += paEmotion.Size;
            break;
          }
          case Tag.casterEmotion:
          {
            if (casterEmotion == null) { throw new InvalidOperationException("Messages may not have null members."); }
            size += casterEmotion.Size;
            break;
          }
          case Tag.silenceCharacter:
          {
            if (silenceCharacter == null) { throw new InvalidOperationException("Messages may not have null members."); }
            size += silenceCharacter.Size;
            break;
          }
          
        }
        return size;
      }
    }
    public static bool operator ==(EmotionCladMessage a, EmotionCladMessage b)
    {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a,null)) {
        return ReferenceEquals(b,null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(EmotionCladMessage a, EmotionCladMessage b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals(obj as EmotionCladMessage); }
    public bool Equals(EmotionCladMessage p)
    {
      // If parameter is null return false:
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // object.Equals handles a null _state on either side and otherwise calls the stored
      // payload's own Equals, so two unions match only when both the tags and the payloads agree.
      return _tag == p._tag && object.Equals(_state, p._state);
    }

    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _tag.GetHashCode();
      // A null state contributes 0, so an empty INVALID union gives 17*23+255=646, then
      // 646*23+0=14858.
      result = result * 23 + (_state != null ? _state.GetHashCode() : 0);
      return result;
    }
  }
}
