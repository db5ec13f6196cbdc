/*
 * Defines binary messages for a debug console: an empty request, acknowledgements for running a
 * function and for reading or setting one variable, a description of one variable, and a list of
 * all variables. Each type writes its fields in declaration order with BinaryWriter and reads them
 * back in the same order with BinaryReader, so Pack, Unpack and Size must list the fields
 * identically. Strings travel as a one-byte length followed by UTF-8 bytes, which is why the
 * string setters cap them at 255 encoded bytes. ConsoleVarUnion is a tagged value nested inside
 * DebugConsoleVarAckMessage and DebugConsoleVar, and AllDebugConsoleVarAckMessage carries a
 * UInt16-counted array of DebugConsoleVar.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface
{

  /// <summary>
  /// Has no fields: Pack writes no bytes, Unpack reads none and Size is 0, so the message has an
  /// empty body.
  /// </summary>
  public class GetAllDebugConsoleVarMessage
  {
    public GetAllDebugConsoleVarMessage()
    {
    }
    /// <summary>
    /// The stream and reader constructors call Unpack, which here consumes nothing from the source.
    /// </summary>
    public GetAllDebugConsoleVarMessage(Stream stream) { Unpack(stream); }
    public GetAllDebugConsoleVarMessage(BinaryReader reader) { Unpack(reader); }
    #region Properties
    #endregion

    #region IMessage Methods

    public void Unpack(Stream stream) { }
    public void Unpack(BinaryReader reader) { }


    public void Pack(Stream stream) { }
    public void Pack(BinaryWriter writer) { }



    public int Size
    {
      get
      {
        int size = 0;
        return size;
      }
    }

    #endregion

  }

  /// <summary>
  /// Wire layout is the funcName length byte and its UTF-8 bytes, then the statusMessage length
  /// byte and its bytes, then one byte for success.
  /// </summary>
  public class RunDebugConsoleFuncAckMessage
  {
    private string _funcName;
    private string _statusMessage;
    private bool _success;


    public RunDebugConsoleFuncAckMessage() { }
    /// <summary>
    /// Assigns through the properties so the 255-byte checks run; a string that is too long throws
    /// before the later fields are set.
    /// </summary>
    public RunDebugConsoleFuncAckMessage(string funcName, string statusMessage, bool success)
    {
      this.funcName = funcName;
      this.statusMessage = statusMessage;
      this.success = success;
    }
    public RunDebugConsoleFuncAckMessage(Stream stream) { Unpack(stream); }
    public RunDebugConsoleFuncAckMessage(BinaryReader reader) { Unpack(reader); }
    #region Properties

    public string funcName
    {
      get { return _funcName; }
      set
      {
        // The check counts UTF-8 bytes rather than characters because the wire length prefix is a
        // single byte; for example, 128 two-byte characters make 256 bytes and are rejected. Null
        // and empty strings pass.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("funcName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _funcName = value;
      }
    }

    public string statusMessage
    {
      get { return _statusMessage; }
      set
      {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("statusMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _statusMessage = value;
      }
    }

    public bool success
    {
      get { return _success; }
      set { _success = value; }
    }

    #endregion

    /// <summary>
    /// Does the same as the constructor but on an existing instance, and returns it for chaining;
    /// if a setter throws, the fields assigned before it keep their new values.
    /// </summary>
    public RunDebugConsoleFuncAckMessage Initialize(string funcName, string statusMessage, bool success)
    {
      this.funcName = funcName;
      this.statusMessage = statusMessage;
      this.success = success;
      return this;
    }
    #region IMessage Methods

    public void Unpack(Stream stream)
    {
      // Wraps the stream in a new BinaryReader and delegates to the reader overload; the reader is
      // not disposed, so this call does not close the stream.
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the fields in the order Pack writes them and assigns the backing fields directly,
    /// bypassing the setter checks; each length comes from one byte, so it is at most 255 anyway.
    /// ReadBytes returns fewer bytes at the end of the stream, while ReadByte and ReadBoolean throw
    /// EndOfStreamException.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      int funcNameLen = reader.ReadByte();
      byte[] funcNameBuffer = reader.ReadBytes(funcNameLen);
      // A zero length decodes to an empty string, never null, so a message packed with a null name
      // comes back with "" and no longer equals the original.
      _funcName = Encoding.UTF8.GetString(funcNameBuffer);
      int statusMessageLen = reader.ReadByte();
      byte[] statusMessageBuffer = reader.ReadBytes(statusMessageLen);
      _statusMessage = Encoding.UTF8.GetString(statusMessageBuffer);
      _success = reader.ReadBoolean();
    }


    /// <summary>
    /// Wraps the stream in a BinaryWriter and delegates; the writer is not disposed, so the stream
    /// stays open.
    /// </summary>
    public void Pack(Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes each length as one byte; the setters keep the encoded length at or below 255, so the
    /// cast does not wrap.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer)
    {
      if (_funcName != null)
      {
        byte[] funcNameBuffer = System.Text.Encoding.UTF8.GetBytes(_funcName);
        writer.Write((byte)(funcNameBuffer.Length));
        writer.Write(funcNameBuffer);
      }
      else
      {
        // Null is written as a zero-length string, which gives the same bytes as "".
        writer.Write((byte)0);
      }
      if (_statusMessage != null)
      {
        byte[] statusMessageBuffer = System.Text.Encoding.UTF8.GetBytes(_statusMessage);
        writer.Write((byte)(statusMessageBuffer.Length));
        writer.Write(statusMessageBuffer);
      }
      else
      {
        writer.Write((byte)0);
      }
      // BinaryWriter writes a bool as one byte, 1 for true and 0 for false, and ReadBoolean reads
      // it back.
      writer.Write(_success);
    }



    /// <summary>
    /// Mirrors Pack byte for byte: one length byte per string plus its UTF-8 byte count, plus one
    /// byte for success. For example, funcName "abc", a null statusMessage and success true give
    /// 1+3+1+0+1 = 6.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        size++;
        if (funcName != null)
        {
          size += Encoding.UTF8.GetByteCount(funcName);
        }
        size++;
        if (statusMessage != null)
        {
          size += Encoding.UTF8.GetByteCount(statusMessage);
        }
        size++;
        return size;
      }
    }

    #endregion

    #region Equality
    /// <summary>
    /// Compares two lists by reference, then for null, then by count, then element by element with
    /// Equals. For example, two distinct arrays {1,2} and {1,2} are equal, while null and an empty
    /// array are not.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2)) return true;
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;

      if (a1.Count != a2.Count) return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }

      return true;
    }
    /// <summary>
    /// Handles a null left operand directly, so null == null is true and null == x is false, and
    /// Equals is never called on null.
    /// </summary>
    public static bool operator ==(RunDebugConsoleFuncAckMessage a, RunDebugConsoleFuncAckMessage b)
    {
      if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator !=(RunDebugConsoleFuncAckMessage a, RunDebugConsoleFuncAckMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj) { return Equals(obj as RunDebugConsoleFuncAckMessage); }
    /// <summary>
    /// Compares all three fields, with ordinal string equality, so null and "" count as different.
    /// </summary>
    public bool Equals(RunDebugConsoleFuncAckMessage p)
    {
      if (object.ReferenceEquals(p, null)) return false;
      return string.Equals(_funcName, p._funcName) && string.Equals(_statusMessage, p._statusMessage) && _success.Equals(p._success);
    }
    #endregion

    #region Message Hash

    /// <summary>
    /// Hashes only success; objects that are equal under Equals always share success, so equal
    /// objects get equal hashes, though messages that differ only in their strings collide.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _success.GetHashCode();
      return hash;
    }
    #endregion

  }

  /// <summary>
  /// A tagged union that holds one boxed value in _state, with _tag naming which member it is. Each
  /// getter throws InvalidOperationException unless the tag matches, and each setter switches the
  /// tag. Wire layout is one tag byte followed by a payload whose size depends on the tag.
  /// </summary>
  public class ConsoleVarUnion
  {
    private object _state;
    /// <summary>
    /// A new union is INVALID with a null state; it packs as the single byte 0xff and has a Size of
    /// 1.
    /// </summary>
    private Tag _tag = Tag.INVALID;
    /// <summary>
    /// The numeric values are the tag bytes on the wire, so changing them changes the format.
    /// </summary>
    public enum Tag
    {
      varDouble = 0x00,
      varUint = 0x01,
      varInt = 0x02,
      varBool = 0x03,
      varFunction = 0x04,
      INVALID = 0xff,
    }
    public ConsoleVarUnion() { }
    public ConsoleVarUnion(Stream stream) { Unpack(stream); }
    public ConsoleVarUnion(BinaryReader reader) { Unpack(reader); }

    #region Properties

    public Tag GetTag() { return _tag; }

    public object GetState() { return _state; }
    public double varDouble
    {
      get
      {
        if (_tag != Tag.varDouble)
        {
          throw new System.InvalidOperationException(
              String.Format("Cannot access union member \"varDouble\" when a value of type {0} is stored.",
              _tag.ToString()));
        }
        // The unboxing cast needs the stored object to be exactly a double; the tag check, the
        // setters and Initialize<T> keep that true.
        return (double)_state;
      }
      set
      {
        _tag = Tag.varDouble;
        _state = value;
      }
    }
    public ulong varUint
    {
      get
      {
        if (_tag != Tag.varUint)
        {
          throw new System.InvalidOperationException(
              String.Format("Cannot access union member \"varUint\" when a value of type {0} is stored.",
              _tag.ToString()));
        }
        return (ulong)_state;
      }
      set
      {
        _tag = Tag.varUint;
        _state = value;
      }
    }
    public long varInt
    {
      get
      {
        if (_tag != Tag.varInt)
        {
          throw new System.InvalidOperationException(
              String.Format("Cannot access union member \"varInt\" when a value of type {0} is stored.",
              _tag.ToString()));
        }
        return (long)_state;
      }
      set
      {
        _tag = Tag.varInt;
        _state = value;
      }
    }
    /// <summary>
    /// The value is a byte, not a bool, and it is packed as one raw byte.
    /// </summary>
    public byte varBool
    {
      get
      {
        if (_tag != Tag.varBool)
        {
          throw new System.InvalidOperationException(
              String.Format("Cannot access union member \"varBool\" when a value of type {0} is stored.",
              _tag.ToString()));
        }
        return (byte)_state;
      }
      set
      {
        _tag = Tag.varBool;
        _state = value;
      }
    }
    public string varFunction
    {
      get
      {
        if (_tag != Tag.varFunction)
        {
          throw new System.InvalidOperationException(
              String.Format("Cannot access union member \"varFunction\" when a value of type {0} is stored.",
              _tag.ToString()));
        }
        return (string)_state;
      }
      set
      {
        // Assigning null makes the union INVALID rather than a null function name, so it packs as
        // just 0xff.
        _tag = (value == null) ? Tag.INVALID : Tag.varFunction;
        _state = value;
      }
    }

    #endregion
    /// <summary>
    /// Chooses the tag from the compile-time type argument, not the runtime value, and accepts only
    /// double, ulong, long, byte and string. Any other T clears the state and sets INVALID; for
    /// example, Initialize(5) infers T as int. Unlike the varFunction setter, a null string here
    /// keeps the varFunction tag with a null state.
    /// </summary>
    public ConsoleVarUnion Initialize<T>(T state)
    {
      _state = state;
      if (typeof(T) == typeof(double))
      {
        _tag = Tag.varDouble;
      }
      else if (typeof(T) == typeof(ulong))
      {
        _tag = Tag.varUint;
      }
      else if (typeof(T) == typeof(long))
      {
        _tag = Tag.varInt;
      }
      else if (typeof(T) == typeof(byte))
      {
        _tag = Tag.varBool;
      }
      else if (typeof(T) == typeof(string))
      {
        _tag = Tag.varFunction;
      }
      else
      {
        _state = null;
        _tag = Tag.INVALID;
      }
      return this;
    }
    #region IMessage Methods

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the tag byte, then exactly the payload that tag needs: 8 little-endian bytes for the
    /// three numeric kinds, 1 byte for varBool, and a length byte plus UTF-8 bytes for varFunction.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      Tag tag = (Tag)reader.ReadByte();
      switch (tag)
      {
        case Tag.varDouble:
          varDouble = reader.ReadDouble();
          break;
        case Tag.varUint:
          varUint = reader.ReadUInt64();
          break;
        case Tag.varInt:
          varInt = reader.ReadInt64();
          break;
        case Tag.varBool:
          varBool = reader.ReadByte();
          break;
        case Tag.varFunction:
          int varFunctionLen = reader.ReadByte();
          byte[] varFunctionBuffer = reader.ReadBytes(varFunctionLen);
          varFunction = Encoding.UTF8.GetString(varFunctionBuffer);
          break;
        // Other tag bytes, including INVALID, read no payload and leave _state as it was.
        default:
          break;
      }
      // For known tags this repeats what the setter already did; for any other byte it is the only
      // assignment, so the byte that was read is kept as the tag.
      _tag = tag;
    }


    public void Pack(Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes the tag byte, then the payload read through the typed getters, which cannot throw
    /// because the tag was just checked; Unpack must consume the same bytes in the same order.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer)
    {
      writer.Write((byte)GetTag());
      switch (GetTag())
      {
        case Tag.varDouble:
          writer.Write(varDouble);
          break;
        case Tag.varUint:
          writer.Write(varUint);
          break;
        case Tag.varInt:
          writer.Write(varInt);
          break;
        case Tag.varBool:
          writer.Write(varBool);
          break;
        case Tag.varFunction:
          if (varFunction != null)
          {
            byte[] varFunctionBuffer = System.Text.Encoding.UTF8.GetBytes(varFunction);
            // The varFunction setter does not check length, so the encoded length is checked here
            // before the byte cast.
            if (varFunctionBuffer.Length > 255)
            {
              throw new System.InvalidOperationException("varFunction string is too long. Must decode to less than or equal to 255 bytes.");
            }
            writer.Write((byte)(varFunctionBuffer.Length));
            writer.Write(varFunctionBuffer);
          }
          else
          {
            // A varFunction tag with a null state, reachable through Initialize<string>(null), is
            // written as a zero-length string and unpacks as "".
            writer.Write((byte)0);
          }
          break;
        // Tags with no payload write only the tag byte.
        default:
          break;
      }
    }



    /// <summary>
    /// Counts the tag byte plus the payload that Pack writes. For example, a double gives 1+8 = 9,
    /// a varBool gives 1+1 = 2, a varFunction "go" gives 1+1+2 = 4, and INVALID gives just 1.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 1;
        switch (GetTag())
        {
          case Tag.varDouble:
            size += 8;
            break;
          case Tag.varUint:
            size += 8;
            break;
          case Tag.varInt:
            size += 8;
            break;
          case Tag.varBool:
            size += 1;
            break;
          case Tag.varFunction:
            if (varFunction != null)
            {
              size += Encoding.UTF8.GetByteCount(varFunction);
            }
            size += 1;
            break;
          default:
            break;
        }
        return size;
      }
    }

    #endregion

    #region Equality

    public static bool operator ==(ConsoleVarUnion a, ConsoleVarUnion b)
    {
      if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator !=(ConsoleVarUnion a, ConsoleVarUnion b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj) { return Equals(obj as ConsoleVarUnion); }
    /// <summary>
    /// Two unions are equal when their tags match and object.Equals agrees on the boxed values;
    /// boxed values of different types never compare equal, and Double.Equals treats NaN as equal
    /// to NaN.
    /// </summary>
    public bool Equals(ConsoleVarUnion p)
    {
      if (object.ReferenceEquals(p, null)) return false;
      return _tag.Equals(p._tag) && object.Equals(_state, p._state);
    }
    #endregion

    #region Message Hash

    /// <summary>
    /// Mixes in both fields that Equals compares, so equal unions hash equal.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _tag.GetHashCode();
      hash = hash * 23 + (_state == null ? 0 : _state.GetHashCode());
      return hash;
    }
    #endregion

  }

  /// <summary>
  /// Wire layout is varName and statusMessage as length-prefixed UTF-8, then the nested
  /// ConsoleVarUnion with its own tag and payload, then one success byte.
  /// </summary>
  public class DebugConsoleVarAckMessage
  {
    private string _varName;
    private string _statusMessage;
    /// <summary>
    /// Starts as an empty INVALID union so Pack, Size and Equals can dereference it without a null
    /// check; the setter refuses null to keep that true.
    /// </summary>
    private ConsoleVarUnion _varValue = new ConsoleVarUnion();
    private bool _success;


    public DebugConsoleVarAckMessage() { }
    public DebugConsoleVarAckMessage(string varName, string statusMessage, ConsoleVarUnion varValue, bool success)
    {
      this.varName = varName;
      this.statusMessage = statusMessage;
      this.varValue = varValue;
      this.success = success;
    }
    public DebugConsoleVarAckMessage(Stream stream) { Unpack(stream); }
    public DebugConsoleVarAckMessage(BinaryReader reader) { Unpack(reader); }
    #region Properties

    public string varName
    {
      get { return _varName; }
      set
      {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("varName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _varName = value;
      }
    }

    public string statusMessage
    {
      get { return _statusMessage; }
      set
      {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("statusMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _statusMessage = value;
      }
    }

    public ConsoleVarUnion varValue
    {
      get { return _varValue; }
      set
      {
        if (value == null)
        {
          throw new System.ArgumentNullException("varValue cannot be null.", "value");
        }
        _varValue = value;
      }
    }

    public bool success
    {
      get { return _success; }
      set { _success = value; }
    }

    #endregion

    public DebugConsoleVarAckMessage Initialize(string varName, string statusMessage, ConsoleVarUnion varValue, bool success)
    {
      this.varName = varName;
      this.statusMessage = statusMessage;
      this.varValue = varValue;
      this.success = success;
      return this;
    }
    /// <summary>
    /// Fills the existing union in place through ConsoleVarUnion.Initialize&lt;T0&gt; instead of
    /// replacing it, so any other holder of that union object sees the change; an unsupported T0
    /// leaves it INVALID.
    /// </summary>
    public DebugConsoleVarAckMessage Initialize<T0>(string varName, string statusMessage, T0 varValueState, bool success)
    {
      this.varName = varName;
      this.statusMessage = statusMessage;
      varValue.Initialize<T0>(varValueState);
      this.success = success;
      return this;
    }
    #region IMessage Methods

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Builds a new ConsoleVarUnion from the same reader, which moves past the tag and payload
    /// before success is read; the nested read must stay between statusMessage and success to match
    /// Pack.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      int varNameLen = reader.ReadByte();
      byte[] varNameBuffer = reader.ReadBytes(varNameLen);
      _varName = Encoding.UTF8.GetString(varNameBuffer);
      int statusMessageLen = reader.ReadByte();
      byte[] statusMessageBuffer = reader.ReadBytes(statusMessageLen);
      _statusMessage = Encoding.UTF8.GetString(statusMessageBuffer);
      _varValue = new ConsoleVarUnion(reader);
      _success = reader.ReadBoolean();
    }


    public void Pack(Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer)
    {
      if (_varName != null)
      {
        byte[] varNameBuffer = System.Text.Encoding.UTF8.GetBytes(_varName);
        writer.Write((byte)(varNameBuffer.Length));
        writer.Write(varNameBuffer);
      }
      else
      {
        writer.Write((byte)0);
      }
      if (_statusMessage != null)
      {
        byte[] statusMessageBuffer = System.Text.Encoding.UTF8.GetBytes(_statusMessage);
        writer.Write((byte)(statusMessageBuffer.Length));
        writer.Write(statusMessageBuffer);
      }
      else
      {
        writer.Write((byte)0);
      }
      // Delegates to the union, so its tag byte and payload sit between statusMessage and success.
      _varValue.Pack(writer);
      writer.Write(_success);
    }



    /// <summary>
    /// For example, varName "gain", statusMessage "ok", a double value and success false give
    /// 1+4+1+2+9+1 = 18.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        size++;
        if (varName != null)
        {
          size += Encoding.UTF8.GetByteCount(varName);
        }
        size++;
        if (statusMessage != null)
        {
          size += Encoding.UTF8.GetByteCount(statusMessage);
        }
        size += varValue.Size;
        size++;
        return size;
      }
    }

    #endregion

    #region Equality
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2)) return true;
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;

      if (a1.Count != a2.Count) return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }

      return true;
    }
    public static bool operator ==(DebugConsoleVarAckMessage a, DebugConsoleVarAckMessage b)
    {
      if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator !=(DebugConsoleVarAckMessage a, DebugConsoleVarAckMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj) { return Equals(obj as DebugConsoleVarAckMessage); }
    public bool Equals(DebugConsoleVarAckMessage p)
    {
      if (object.ReferenceEquals(p, null)) return false;
      // Delegates the value comparison to ConsoleVarUnion.Equals, which compares the tag and the
      // boxed state.
      return string.Equals(_varName, p._varName) && string.Equals(_statusMessage, p._statusMessage) && _varValue.Equals(p._varValue) && _success.Equals(p._success);
    }
    #endregion

    #region Message Hash

    /// <summary>
    /// Hashes only the union and success, both of which Equals compares, so equal messages hash
    /// equal.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _varValue.GetHashCode();
      hash = hash * 23 + _success.GetHashCode();
      return hash;
    }
    #endregion

  }

  /// <summary>
  /// Describes one variable: its name, its category, a double min and max, and its current value as
  /// a ConsoleVarUnion. Wire layout is two length-prefixed strings, two 8-byte doubles, then the
  /// union, with no success byte.
  /// </summary>
  public class DebugConsoleVar
  {
    private string _varName;
    private string _category;
    private double _minValue;
    private double _maxValue;
    private ConsoleVarUnion _varValue = new ConsoleVarUnion();


    public DebugConsoleVar() { }
    public DebugConsoleVar(string varName, string category, double minValue, double maxValue, ConsoleVarUnion varValue)
    {
      this.varName = varName;
      this.category = category;
      this.minValue = minValue;
      this.maxValue = maxValue;
      this.varValue = varValue;
    }
    public DebugConsoleVar(Stream stream) { Unpack(stream); }
    public DebugConsoleVar(BinaryReader reader) { Unpack(reader); }
    #region Properties

    public string varName
    {
      get { return _varName; }
      set
      {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("varName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _varName = value;
      }
    }

    public string category
    {
      get { return _category; }
      set
      {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("category string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _category = value;
      }
    }

    public double minValue
    {
      get { return _minValue; }
      set { _minValue = value; }
    }

    public double maxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; }
    }

    public ConsoleVarUnion varValue
    {
      get { return _varValue; }
      set
      {
        if (value == null)
        {
          throw new System.ArgumentNullException("varValue cannot be null.", "value");
        }
        _varValue = value;
      }
    }

    #endregion

    public DebugConsoleVar Initialize(string varName, string category, double minValue, double maxValue, ConsoleVarUnion varValue)
    {
      this.varName = varName;
      this.category = category;
      this.minValue = minValue;
      this.maxValue = maxValue;
      this.varValue = varValue;
      return this;
    }
    /// <summary>
    /// Like DebugConsoleVarAckMessage.Initialize&lt;T0&gt;, this changes the current union in place
    /// rather than assigning a new one.
    /// </summary>
    public DebugConsoleVar Initialize<T0>(string varName, string category, double minValue, double maxValue, T0 varValueState)
    {
      this.varName = varName;
      this.category = category;
      this.minValue = minValue;
      this.maxValue = maxValue;
      varValue.Initialize<T0>(varValueState);
      return this;
    }
    #region IMessage Methods

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// The order must match Pack: name, category, min, max, then the union, which reads its own tag
    /// and payload.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      int varNameLen = reader.ReadByte();
      byte[] varNameBuffer = reader.ReadBytes(varNameLen);
      _varName = Encoding.UTF8.GetString(varNameBuffer);
      int categoryLen = reader.ReadByte();
      byte[] categoryBuffer = reader.ReadBytes(categoryLen);
      _category = Encoding.UTF8.GetString(categoryBuffer);
      // ReadDouble consumes 8 bytes in little-endian IEEE 754 form, the same form that
      // Write(double) produces.
      _minValue = reader.ReadDouble();
      _maxValue = reader.ReadDouble();
      _varValue = new ConsoleVarUnion(reader);
    }


    public void Pack(Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer)
    {
      if (_varName != null)
      {
        byte[] varNameBuffer = System.Text.Encoding.UTF8.GetBytes(_varName);
        writer.Write((byte)(varNameBuffer.Length));
        writer.Write(varNameBuffer);
      }
      else
      {
        writer.Write((byte)0);
      }
      if (_category != null)
      {
        byte[] categoryBuffer = System.Text.Encoding.UTF8.GetBytes(_category);
        writer.Write((byte)(categoryBuffer.Length));
        writer.Write(categoryBuffer);
      }
      else
      {
        writer.Write((byte)0);
      }
      writer.Write(_minValue);
      writer.Write(_maxValue);
      _varValue.Pack(writer);
    }



    /// <summary>
    /// For example, varName "x", category "ab" and a double value give 1+1+1+2+8+8+9 = 30.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        size++;
        if (varName != null)
        {
          size += Encoding.UTF8.GetByteCount(varName);
        }
        size++;
        if (category != null)
        {
          size += Encoding.UTF8.GetByteCount(category);
        }
        size += 8;
        size += 8;
        size += varValue.Size;
        return size;
      }
    }

    #endregion

    #region Equality
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2)) return true;
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;

      if (a1.Count != a2.Count) return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }

      return true;
    }
    public static bool operator ==(DebugConsoleVar a, DebugConsoleVar b)
    {
      if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator !=(DebugConsoleVar a, DebugConsoleVar b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj) { return Equals(obj as DebugConsoleVar); }
    public bool Equals(DebugConsoleVar p)
    {
      if (object.ReferenceEquals(p, null)) return false;
      // The doubles are compared with Double.Equals, so NaN bounds equal NaN, and 0.0 equals -0.0.
      return string.Equals(_varName, p._varName) && string.Equals(_category, p._category) && _minValue.Equals(p._minValue) && _maxValue.Equals(p._maxValue) && _varValue.Equals(p._varValue);
    }
    #endregion

    #region Message Hash

    /// <summary>
    /// Leaves out the two strings, which Equals does compare, so equal objects still hash equal.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _minValue.GetHashCode();
      hash = hash * 23 + _maxValue.GetHashCode();
      hash = hash * 23 + _varValue.GetHashCode();
      return hash;
    }
    #endregion

  }

  /// <summary>
  /// Carries an array of DebugConsoleVar behind a UInt16 count, so it holds at most 65535 entries.
  /// </summary>
  public class AllDebugConsoleVarAckMessage
  {
    /// <summary>
    /// Starts null; null packs as a count of 0 and unpacks as an empty array, so a round trip turns
    /// null into a zero-length array that ArrayEquals treats as different.
    /// </summary>
    private DebugConsoleVar[] _varData = null;


    public AllDebugConsoleVarAckMessage() { }
    public AllDebugConsoleVarAckMessage(DebugConsoleVar[] varData)
    {
      this.varData = varData;
    }
    public AllDebugConsoleVarAckMessage(Stream stream) { Unpack(stream); }
    public AllDebugConsoleVarAckMessage(BinaryReader reader) { Unpack(reader); }
    #region Properties

    public DebugConsoleVar[] varData
    {
      get { return _varData; }
      set
      {
        // LongLength is checked against the UInt16 maximum so the count cast in Pack cannot wrap;
        // for example, an array of 65536 entries throws here.
        if (value != null && value.LongLength > 65535)
        {
          throw new System.ArgumentException("varData variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _varData = value;
      }
    }

    #endregion

    public AllDebugConsoleVarAckMessage Initialize(DebugConsoleVar[] varData)
    {
      this.varData = varData;
      return this;
    }
    #region IMessage Methods

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Allocates the array from the count and reads each entry in turn; each DebugConsoleVar
    /// consumes its own variable number of bytes, so the entries must be read one after another.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      int varDataDataLen = reader.ReadUInt16();
      _varData = new DebugConsoleVar[varDataDataLen];
      for (int i = 0; i < varDataDataLen; i++)
      {
        _varData[i] = new DebugConsoleVar(reader);
      }
    }


    public void Pack(Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes the count, then each entry; a null entry throws partway through, after the count and
    /// the earlier entries have already gone to the writer.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer)
    {
      if (_varData != null)
      {
        writer.Write((UInt16)(_varData.Length));
        for (int i = 0; i < _varData.Length; i++)
        {
          if (_varData[i] == null)
          {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _varData[i].Pack(writer);
        }
      }
      else
      {
        writer.Write((UInt16)0);
      }
    }



    /// <summary>
    /// Counts two bytes for the count plus each entry's Size; for example, two 30-byte entries give
    /// 2+60 = 62. A null entry throws here, as it does in Pack.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        size += 2;
        if (varData != null)
        {
          for (int i = 0; i < varData.Length; i++)
          {
            if (varData[i] == null)
            {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            size += varData[i].Size;
          }
        }
        return size;
      }
    }

    #endregion

    #region Equality
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2)) return true;
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;

      if (a1.Count != a2.Count) return false;

      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i])) return false;
      }

      return true;
    }
    public static bool operator ==(AllDebugConsoleVarAckMessage a, AllDebugConsoleVarAckMessage b)
    {
      if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator !=(AllDebugConsoleVarAckMessage a, AllDebugConsoleVarAckMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj) { return Equals(obj as AllDebugConsoleVarAckMessage); }
    public bool Equals(AllDebugConsoleVarAckMessage p)
    {
      if (object.ReferenceEquals(p, null)) return false;
      // Compares the arrays element by element through DebugConsoleVar.Equals.
      return ArrayEquals(_varData, p._varData);
    }
    #endregion

    #region Message Hash

    /// <summary>
    /// Returns a constant with no array content mixed in, so every instance shares one hash and
    /// equal messages trivially hash equal.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      return hash;
    }
    #endregion

  }

} // end namespace Cyvavio.DriveEngine.ExternalInterface
