/*
 * Defines the binary messages for starting, stopping and reporting on Lua scripts, plus a one-flag
 * zone message, each as a small class with private fields behind properties. The setters for
 * strings and arrays reject values whose UTF-8 byte count or element count will not fit the length
 * prefix that Pack writes. Pack and Unpack must write and read the fields in the same order,
 * because the format carries no field tags, only length prefixes and fixed-width values. Size
 * predicts the exact number of bytes Pack will emit. Equality compares field by field, and the
 * Stream and BinaryReader constructors unpack at once from the reader's current position.
 */
#pragma warning disable 109


using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

// ReSharper disable all CheckNamespace
// ReSharper disable all DoNotCallOverridableMethodsInConstructor
// ReSharper disable all InconsistentNaming
// ReSharper disable all PartialMethodWithSinglePart
// ReSharper disable all RedundantNameQualifier
// ReSharper disable all RedundantOverridenMember
// ReSharper disable all SuggestUseVarKeywordEvident
// ReSharper disable all UseNameofExpression

namespace BaseStation
{
  #region Structures

    /// <summary>
    /// Carries a single boolean that packs to exactly one byte, so a whole message is one byte on
    /// the wire.
    /// </summary>
    public class ZoneFxDiscovered
    {
      private bool _active;

      public ZoneFxDiscovered() {}
      public ZoneFxDiscovered(bool active)
      {
        this.active = active;
      }

      /// <summary>
      /// Reads from the stream's current position and leaves it one byte further on, so consecutive
      /// messages can be read from one stream in sequence.
      /// </summary>
      public ZoneFxDiscovered(Stream stream)
      {
        Unpack(stream);
      }

      public ZoneFxDiscovered(BinaryReader reader)
      {
        Unpack(reader);
      }

      public bool active
      {
        get { return _active; }
        set { _active = value; }
      }

      public ZoneFxDiscovered Initialize(bool active)
      {
        this.active = active;
        return this;
      }
      /// <summary>
      /// Wraps the stream in a new reader that is never disposed, so the caller's stream stays open
      /// and keeps its advanced position after the call.
      /// </summary>
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      public void Unpack(BinaryReader reader)
      {
        // ReadBoolean consumes one byte and treats any nonzero value as true; at end of stream it
        // throws EndOfStreamException.
        _active = reader.ReadBoolean();
      }

      /// <summary>
      /// The writer is not disposed, so the caller's stream stays open and owns any flushing or
      /// closing.
      /// </summary>
      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer)
      {
        writer.Write(_active);
      }

      /// <summary>
      /// Always 1, matching the single byte BinaryWriter emits for a bool in Pack.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          return size;
        }
      }

      /// <summary>
      /// Compares two lists element by element with Equals: the same reference (including both
      /// null) is equal, exactly one null is unequal, and a count mismatch is unequal before any
      /// element is inspected.
      /// </summary>
      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      /// <summary>
      /// Null is handled here before Equals is reached, so null == null is true and null ==
      /// instance is false without any instance method being called on null.
      /// </summary>
      public static bool operator ==(ZoneFxDiscovered a, ZoneFxDiscovered b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(ZoneFxDiscovered a, ZoneFxDiscovered b)
      {
        return !(a == b);
      }

      /// <summary>
      /// The as cast turns an object of any other type into null, which the typed overload then
      /// reports as not equal.
      /// </summary>
      public override bool Equals(object obj)
      {
        return Equals(obj as ZoneFxDiscovered);
      }

      public bool Equals(ZoneFxDiscovered p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          _active.Equals(p._active);
      }

      /// <summary>
      /// Mixes the flag into the seed 17 with multiplier 23; bool hashes as 1 for true and 0 for
      /// false, so the result is 392 for true and 391 for false, and equal instances always agree.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          hash = hash * 23 + _active.GetHashCode();
          return hash;
        }
      }
    }



    /// <summary>
    /// One running script's name and elapsed time; this is the element type of the array in
    /// LuaScriptsStateMessage and packs as a one-byte-prefixed string followed by a four-byte
    /// float.
    /// </summary>
    public class LuaScriptState
    {
      private string _scriptName;
      private float _elapsedTime;

      public LuaScriptState() {}
      public LuaScriptState(string scriptName, float elapsedTime)
      {
        this.scriptName = scriptName;
        this.elapsedTime = elapsedTime;
      }

      public LuaScriptState(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptState(BinaryReader reader)
      {
        Unpack(reader);
      }

      /// <summary>
      /// The limit is counted in UTF-8 bytes, not characters, because Pack writes the encoded byte
      /// count into one byte; for example 128 copies of a two-byte character make 256 bytes and are
      /// rejected. Null and empty skip the check.
      /// </summary>
      public string scriptName
      {
        get { return _scriptName; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
            throw new ArgumentException("scriptName string is too long. Must decode to less than or equal to 255 bytes.", "value");

          _scriptName = value; 
        }
      }

      public float elapsedTime
      {
        get { return _elapsedTime; }
        set { _elapsedTime = value; }
      }

      public LuaScriptState Initialize(string scriptName, float elapsedTime)
      {
        this.scriptName = scriptName;
        this.elapsedTime = elapsedTime;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// Assigns the backing fields directly and so bypasses the setter's check; that is harmless
      /// for the name because a one-byte length cannot exceed 255.
      /// </summary>
      public void Unpack(BinaryReader reader)
      {
        int scriptName_length = (int)reader.ReadByte();
        // BinaryReader.ReadBytes returns a shorter array if the stream ends early rather than
        // throwing, so a truncated name decodes from whatever bytes were available.
        byte[] scriptName_bytestring = reader.ReadBytes(scriptName_length);
        _scriptName = System.Text.Encoding.UTF8.GetString(scriptName_bytestring);
        // Reads four bytes as a little-endian IEEE single, matching what Pack writes for the
        // float.
        _elapsedTime = reader.ReadSingle();
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// Writes the length byte, the UTF-8 name bytes, then the float; any change here must be
      /// mirrored in Unpack and Size or the two sides will read misaligned fields.
      /// </summary>
      public void Pack(BinaryWriter writer)
      {
        // A null name is packed as length zero and unpacks as an empty string, so a message with a
        // null name no longer compares Equal to itself after a round trip.
        if (_scriptName != null)
        {
          byte[] scriptName_bytestring = System.Text.Encoding.UTF8.GetBytes(_scriptName);
          // The byte cast cannot truncate for names set through the property, since the setter
          // caps the encoded length at 255.
          writer.Write((byte)scriptName_bytestring.Length);
          writer.Write(scriptName_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((byte)0);
        }
        // BinaryWriter writes a float as four little-endian bytes, which is the fixed 4 counted in
        // Size.
        writer.Write(_elapsedTime);
      }

      /// <summary>
      /// One length byte, the UTF-8 bytes of the name, and four for the float; for example the name
      /// abc gives 1 + 3 + 4 = 8.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          if (scriptName != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(scriptName);
          }
          size += 4;
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptState a, LuaScriptState b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptState a, LuaScriptState b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptState);
      }

      /// <summary>
      /// string.Equals here is an ordinal, case-sensitive comparison, and float.Equals treats NaN
      /// as equal to NaN, so two states both holding NaN still compare equal.
      /// </summary>
      public bool Equals(LuaScriptState p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          string.Equals(_scriptName, p._scriptName) &&
          _elapsedTime.Equals(p._elapsedTime);
      }

      /// <summary>
      /// Only the elapsed time feeds the hash; leaving the name out keeps equal objects hashing
      /// equally, because Equals requires both fields to match.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          hash = hash * 23 + _elapsedTime.GetHashCode();
          return hash;
        }
      }
    }



    /// <summary>
    /// A list of script states packed as one count byte followed by each state's own bytes back to
    /// back with no separators.
    /// </summary>
    public class LuaScriptsStateMessage
    {
      private LuaScriptState[] _states;

      public LuaScriptsStateMessage() {}
      public LuaScriptsStateMessage(LuaScriptState[] states)
      {
        this.states = states;
      }

      public LuaScriptsStateMessage(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptsStateMessage(BinaryReader reader)
      {
        Unpack(reader);
      }

      public LuaScriptState[] states
      {
        get { return _states; }
        // Caps the array at 255 entries because Pack stores the count in a single byte; a null
        // array passes and is later packed as count zero.
        set {
          if (value != null && value.LongLength > 255)
            throw new ArgumentException("states variable-length array is too long. Must be less than or equal to 255.", "value");

          _states = value; 
        }
      }

      public LuaScriptsStateMessage Initialize(LuaScriptState[] states)
      {
        this.states = states;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// Allocates the array from the count byte and then lets each LuaScriptState consume its own
      /// variable-length bytes in turn, so each entry must be read fully before the next begins; a
      /// count of zero yields an empty array, not null.
      /// </summary>
      public void Unpack(BinaryReader reader)
      {
        int states_length = (int)reader.ReadByte();
        _states = new LuaScriptState[states_length];
        for (int states_index = 0; states_index < states_length; states_index++)
        {
          _states[states_index] = new LuaScriptState(reader);
        }
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// Writes the count byte before checking entries, so a null entry throws
      /// InvalidOperationException after some bytes have already reached the writer.
      /// </summary>
      public void Pack(BinaryWriter writer)
      {
        if (_states != null)
        {
          writer.Write((byte)_states.Length);
          for (int states_index = 0; states_index < _states.Length; states_index++)
          {
            if (_states[states_index] == null)
              throw new InvalidOperationException("Arrays in messages may not have null entries.");

            _states[states_index].Pack(writer);
          }
        }
        else
        {
          // Write 0 length array if no array is set
          writer.Write((byte)0);
        }
      }

      /// <summary>
      /// One count byte plus each entry's own Size; for example entries named a and bc give 1 + (1
      /// + 1 + 4) + (1 + 2 + 4) = 14. A null entry throws here just as it does in Pack.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          if (states != null)
          {
            for (int states_index = 0; states_index < states.Length; states_index++)
            {
              if (states[states_index] == null)
                throw new InvalidOperationException("Messages may not have null members.");

              size += states[states_index].Size;
            }
          }
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptsStateMessage a, LuaScriptsStateMessage b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptsStateMessage a, LuaScriptsStateMessage b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptsStateMessage);
      }

      /// <summary>
      /// ArrayEquals compares entries through LuaScriptState's overridden Equals, so arrays match
      /// when every name and time match in order; two null arrays are equal, but a null array and
      /// an empty one are not.
      /// </summary>
      public bool Equals(LuaScriptsStateMessage p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          ArrayEquals(_states, p._states);
      }

      /// <summary>
      /// Returns 17 for every instance, which never contradicts Equals since equal instances always
      /// share the same hash.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          return hash;
        }
      }
    }



    /// <summary>
    /// Free-form text carried with a two-byte length prefix, allowing longer content than the
    /// one-byte-prefixed names used elsewhere in this file.
    /// </summary>
    public class LuaScriptsPrintMessage
    {
      private string _data;

      public LuaScriptsPrintMessage() {}
      public LuaScriptsPrintMessage(string data)
      {
        this.data = data;
      }

      public LuaScriptsPrintMessage(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptsPrintMessage(BinaryReader reader)
      {
        Unpack(reader);
      }

      public string data
      {
        get { return _data; }
        // The 65535-byte ceiling matches the unsigned 16-bit length that Pack writes, again
        // counted in UTF-8 bytes rather than characters.
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 65535)
            throw new ArgumentException("data string is too long. Must decode to less than or equal to 65535 bytes.", "value");

          _data = value; 
        }
      }

      public LuaScriptsPrintMessage Initialize(string data)
      {
        this.data = data;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      public void Unpack(BinaryReader reader)
      {
        // Reads the two-byte little-endian length that Pack writes, then exactly that many bytes
        // of UTF-8 text.
        int data_length = (int)reader.ReadUInt16();
        byte[] data_bytestring = reader.ReadBytes(data_length);
        _data = System.Text.Encoding.UTF8.GetString(data_bytestring);
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer)
      {
        if (_data != null)
        {
          byte[] data_bytestring = System.Text.Encoding.UTF8.GetBytes(_data);
          // The ushort cast is exact for text set through the property, since the setter keeps the
          // encoded length within 65535.
          writer.Write((ushort)data_bytestring.Length);
          writer.Write(data_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((ushort)0);
        }
      }

      /// <summary>
      /// Two length bytes plus the UTF-8 text; for example hi gives 2 + 2 = 4, and a null text
      /// gives 2.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 2;
          if (data != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(data);
          }
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptsPrintMessage a, LuaScriptsPrintMessage b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptsPrintMessage a, LuaScriptsPrintMessage b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptsPrintMessage);
      }

      public bool Equals(LuaScriptsPrintMessage p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          string.Equals(_data, p._data);
      }

      /// <summary>
      /// Constant 17 for every instance, consistent with Equals because equal messages always
      /// produce the same value.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          return hash;
        }
      }
    }



    /// <summary>
    /// Reports a script error as two one-byte-prefixed UTF-8 strings, the script name first and the
    /// error text second.
    /// </summary>
    public class LuaScriptErrorMessage
    {
      private string _scriptName;
      private string _errorStr;

      public LuaScriptErrorMessage() {}
      public LuaScriptErrorMessage(string scriptName, string errorStr)
      {
        this.scriptName = scriptName;
        this.errorStr = errorStr;
      }

      public LuaScriptErrorMessage(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptErrorMessage(BinaryReader reader)
      {
        Unpack(reader);
      }

      public string scriptName
      {
        get { return _scriptName; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
            throw new ArgumentException("scriptName string is too long. Must decode to less than or equal to 255 bytes.", "value");

          _scriptName = value; 
        }
      }

      public string errorStr
      {
        get { return _errorStr; }
        set {
          // The error text shares the 255-byte limit of the name because it is also written with a
          // single length byte.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
            throw new ArgumentException("errorStr string is too long. Must decode to less than or equal to 255 bytes.", "value");

          _errorStr = value; 
        }
      }

      public LuaScriptErrorMessage Initialize(string scriptName, string errorStr)
      {
        this.scriptName = scriptName;
        this.errorStr = errorStr;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// Reads the name's length and bytes before the error's, mirroring the order of Pack;
      /// swapping either side would decode the name as the error and the other way round.
      /// </summary>
      public void Unpack(BinaryReader reader)
      {
        int scriptName_length = (int)reader.ReadByte();
        byte[] scriptName_bytestring = reader.ReadBytes(scriptName_length);
        _scriptName = System.Text.Encoding.UTF8.GetString(scriptName_bytestring);
        int errorStr_length = (int)reader.ReadByte();
        byte[] errorStr_bytestring = reader.ReadBytes(errorStr_length);
        _errorStr = System.Text.Encoding.UTF8.GetString(errorStr_bytestring);
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// Each string is written as its own length byte followed by its bytes, with null written as
      /// length zero so the reader always finds a length byte where it expects one.
      /// </summary>
      public void Pack(BinaryWriter writer)
      {
        if (_scriptName != null)
        {
          byte[] scriptName_bytestring = System.Text.Encoding.UTF8.GetBytes(_scriptName);
          writer.Write((byte)scriptName_bytestring.Length);
          writer.Write(scriptName_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((byte)0);
        }
        if (_errorStr != null)
        {
          byte[] errorStr_bytestring = System.Text.Encoding.UTF8.GetBytes(_errorStr);
          writer.Write((byte)errorStr_bytestring.Length);
          writer.Write(errorStr_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((byte)0);
        }
      }

      /// <summary>
      /// Two length bytes plus both encoded strings; for example name s and error err give 1 + 1 +
      /// 1 + 3 = 6.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          if (scriptName != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(scriptName);
          }
          size += 1;
          if (errorStr != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(errorStr);
          }
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptErrorMessage a, LuaScriptErrorMessage b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptErrorMessage a, LuaScriptErrorMessage b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptErrorMessage);
      }

      /// <summary>
      /// Both strings must match ordinally; as in the other messages, a null field and an empty one
      /// are unequal.
      /// </summary>
      public bool Equals(LuaScriptErrorMessage p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          string.Equals(_scriptName, p._scriptName) &&
          string.Equals(_errorStr, p._errorStr);
      }

      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          return hash;
        }
      }
    }



    /// <summary>
    /// Asks for a script to be started, carrying its name, its full source text and a flag, packed
    /// in that order.
    /// </summary>
    public class LuaScriptStartMessage
    {
      private string _scriptName;
      private string _scriptContents;
      private bool _redirectOutput;

      public LuaScriptStartMessage() {}
      public LuaScriptStartMessage(string scriptName, string scriptContents, bool redirectOutput)
      {
        this.scriptName = scriptName;
        this.scriptContents = scriptContents;
        this.redirectOutput = redirectOutput;
      }

      public LuaScriptStartMessage(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptStartMessage(BinaryReader reader)
      {
        Unpack(reader);
      }

      public string scriptName
      {
        get { return _scriptName; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
            throw new ArgumentException("scriptName string is too long. Must decode to less than or equal to 255 bytes.", "value");

          _scriptName = value; 
        }
      }

      /// <summary>
      /// The source text may reach 65535 UTF-8 bytes because it uses a two-byte length prefix,
      /// unlike the one-byte prefix of the name.
      /// </summary>
      public string scriptContents
      {
        get { return _scriptContents; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 65535)
            throw new ArgumentException("scriptContents string is too long. Must decode to less than or equal to 65535 bytes.", "value");

          _scriptContents = value; 
        }
      }

      public bool redirectOutput
      {
        get { return _redirectOutput; }
        set { _redirectOutput = value; }
      }

      public LuaScriptStartMessage Initialize(string scriptName, string scriptContents, bool redirectOutput)
      {
        this.scriptName = scriptName;
        this.scriptContents = scriptContents;
        this.redirectOutput = redirectOutput;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// Order on the wire is the name with a one-byte length, the contents with a two-byte length,
      /// then one byte for the flag; the reader depends on that order to know the width of each
      /// prefix.
      /// </summary>
      public void Unpack(BinaryReader reader)
      {
        int scriptName_length = (int)reader.ReadByte();
        byte[] scriptName_bytestring = reader.ReadBytes(scriptName_length);
        _scriptName = System.Text.Encoding.UTF8.GetString(scriptName_bytestring);
        int scriptContents_length = (int)reader.ReadUInt16();
        byte[] scriptContents_bytestring = reader.ReadBytes(scriptContents_length);
        _scriptContents = System.Text.Encoding.UTF8.GetString(scriptContents_bytestring);
        _redirectOutput = reader.ReadBoolean();
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// Must write the same sequence Unpack reads, with a byte length before the name and a ushort
      /// length before the contents; a null in either is written as a zero of that same width.
      /// </summary>
      public void Pack(BinaryWriter writer)
      {
        if (_scriptName != null)
        {
          byte[] scriptName_bytestring = System.Text.Encoding.UTF8.GetBytes(_scriptName);
          writer.Write((byte)scriptName_bytestring.Length);
          writer.Write(scriptName_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((byte)0);
        }
        if (_scriptContents != null)
        {
          byte[] scriptContents_bytestring = System.Text.Encoding.UTF8.GetBytes(_scriptContents);
          writer.Write((ushort)scriptContents_bytestring.Length);
          writer.Write(scriptContents_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((ushort)0);
        }
        writer.Write(_redirectOutput);
      }

      /// <summary>
      /// One name-length byte, the name, two contents-length bytes, the contents and one flag byte;
      /// for example name run with 10 bytes of contents gives 1 + 3 + 2 + 10 + 1 = 17.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          if (scriptName != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(scriptName);
          }
          size += 2;
          if (scriptContents != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(scriptContents);
          }
          size += 1;
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptStartMessage a, LuaScriptStartMessage b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptStartMessage a, LuaScriptStartMessage b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptStartMessage);
      }

      /// <summary>
      /// All three fields must match, with the strings compared ordinally and the flag by value.
      /// </summary>
      public bool Equals(LuaScriptStartMessage p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          string.Equals(_scriptName, p._scriptName) &&
          string.Equals(_scriptContents, p._scriptContents) &&
          _redirectOutput.Equals(p._redirectOutput);
      }

      /// <summary>
      /// Only the flag is mixed in, giving 392 when it is true and 391 when it is false; equal
      /// messages still hash alike because Equals also compares the flag.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          hash = hash * 23 + _redirectOutput.GetHashCode();
          return hash;
        }
      }
    }



    /// <summary>
    /// Names a script to stop; the whole message is one length byte followed by the UTF-8 name.
    /// </summary>
    public class LuaScriptStopMessage
    {
      private string _scriptName;

      public LuaScriptStopMessage() {}
      public LuaScriptStopMessage(string scriptName)
      {
        this.scriptName = scriptName;
      }

      public LuaScriptStopMessage(Stream stream)
      {
        Unpack(stream);
      }

      public LuaScriptStopMessage(BinaryReader reader)
      {
        Unpack(reader);
      }

      public string scriptName
      {
        get { return _scriptName; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
            throw new ArgumentException("scriptName string is too long. Must decode to less than or equal to 255 bytes.", "value");

          _scriptName = value; 
        }
      }

      public LuaScriptStopMessage Initialize(string scriptName)
      {
        this.scriptName = scriptName;
        return this;
      }
      public void Unpack(Stream stream)
      {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// Consumes one length byte and then that many name bytes; a zero length leaves an empty
      /// string rather than null.
      /// </summary>
      public void Unpack(BinaryReader reader)
      {
        int scriptName_length = (int)reader.ReadByte();
        byte[] scriptName_bytestring = reader.ReadBytes(scriptName_length);
        _scriptName = System.Text.Encoding.UTF8.GetString(scriptName_bytestring);
      }

      public void Pack(Stream stream)
      {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// A null name is written as a single zero byte, so the packed message is never shorter than
      /// one byte.
      /// </summary>
      public void Pack(BinaryWriter writer)
      {
        if (_scriptName != null)
        {
          byte[] scriptName_bytestring = System.Text.Encoding.UTF8.GetBytes(_scriptName);
          writer.Write((byte)scriptName_bytestring.Length);
          writer.Write(scriptName_bytestring);
        }
        else
        {
          // Write 0 length string if no string is set
          writer.Write((byte)0);
        }
      }

      /// <summary>
      /// One length byte plus the encoded name; for example run gives 1 + 3 = 4, and a null or
      /// empty name gives 1.
      /// </summary>
      public int Size
      {
        get
        {
          int size = 0;
          size += 1;
          if (scriptName != null)
          {
            size += System.Text.Encoding.UTF8.GetByteCount(scriptName);
          }
          return size;
        }
      }

      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
      {
        if (ReferenceEquals(a1, a2))
          return true;

        if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
          return false;

        if (a1.Count != a2.Count)
          return false;

        for (int i = 0; i < a1.Count; i++)
          if (!a1[i].Equals(a2[i]))
            return false;

        return true;
      }

      public static bool operator ==(LuaScriptStopMessage a, LuaScriptStopMessage b)
      {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, null))
          return ReferenceEquals(b, null);

        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(LuaScriptStopMessage a, LuaScriptStopMessage b)
      {
        return !(a == b);
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as LuaScriptStopMessage);
      }

      public bool Equals(LuaScriptStopMessage p)
      {
        // If parameter is null, return false.
        if (ReferenceEquals(p, null))
          return false;

        // Return true if the fields match.
        return
          string.Equals(_scriptName, p._scriptName);
      }

      /// <summary>
      /// Returns 17 for all instances, which keeps it consistent with Equals at the cost of giving
      /// every message the same hash.
      /// </summary>
      public override int GetHashCode()
      {
        unchecked
        {
          int hash = 17;
          return hash;
        }
      }
    }

    #endregion
}
