/*
 * Describes a nested tree: ZoneFxData holds buckets, each bucket holds actions, and each action
 * holds two nested definitions. The tree is written depth-first into one binary stream. Every type
 * reads and writes through the same shared BinaryReader or BinaryWriter, so each nested Unpack
 * picks up exactly where its parent's previous field ended, and the field order in Pack and Unpack
 * must stay identical. Arrays and strings carry a one-byte count, which caps them at 255 entries
 * or 255 UTF-8 bytes. Size walks the same tree to give the total packed length, and Equals
 * compares the tree by content.
 */
#pragma warning disable 162, 219, 414
using System;
using System.IO;
using System.Collections.Generic;

namespace MetaGame 
{

public class ZoneFxAction
{
  private string _Id;
  /// Binary-encoded string (decodes to 0-255 bytes).
  public string Id {
    get { return _Id; }
    // Same 255-byte UTF-8 cap as AiUseClass below, matching the one-byte length prefix; null and
    // empty are allowed.
    set { if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException("Id string is too long. Must decode to less than or equal to 255 bytes.", "value"); }; _Id = value;  }
  }
  private string _AiUseClass;
  /// Binary-encoded string (decodes to 0-255 bytes).
  public string AiUseClass {
    get { return _AiUseClass; }
    set { if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException("AiUseClass string is too long. Must decode to less than or equal to 255 bytes.", "value"); }; _AiUseClass = value;  }
  }
  private ZoneFxActionDef _ActionDef;
  /// A dynamic-sized field.
  public ZoneFxActionDef ActionDef {
    get { return _ActionDef; }
    // Unlike the strings, ActionDef may never be null, because Pack, Size, Equals and GetHashCode
    // use it without checking.
    set { if (value == null) { throw new System.ArgumentNullException("ActionDef cannot be null.", "value"); }; _ActionDef = value;  }
  }
  private ZoneFxZoneDef _ZoneDef;
  /// A dynamic-sized field.
  public ZoneFxZoneDef ZoneDef {
    get { return _ZoneDef; }
    set { if (value == null) { throw new System.ArgumentNullException("ZoneDef cannot be null.", "value"); }; _ZoneDef = value;  }
  }
  public ZoneFxAction() {
      // Fills both nested definitions with fresh defaults, so a new instance can be packed, sized
      // or compared right away.
      ActionDef = new ZoneFxActionDef();
      ZoneDef = new ZoneFxZoneDef();
    }
  public ZoneFxAction(string Id, string AiUseClass, ZoneFxActionDef ActionDef, ZoneFxZoneDef ZoneDef)
  {
    // The setters throw ArgumentException for over-long strings and ArgumentNullException for null
    // definitions.
    this.Id = Id;
    this.AiUseClass = AiUseClass;
    this.ActionDef = ActionDef;
    this.ZoneDef = ZoneDef;
  }
  public ZoneFxAction(System.IO.Stream stream)
  {
    // This path skips the default constructor's allocations; Unpack builds both nested definitions
    // from the stream instead.
    Unpack(stream);
  }
  public ZoneFxAction(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public ZoneFxAction Initialize(string Id, string AiUseClass, ZoneFxActionDef ActionDef, ZoneFxZoneDef ZoneDef)
  {
    this.Id = Id;
    this.AiUseClass = AiUseClass;
    this.ActionDef = ActionDef;
    this.ZoneDef = ZoneDef;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // Reads Id and AiUseClass as length-prefixed UTF-8, then hands the same reader to the nested
    // definitions so each one takes its own bytes in turn.
    int Id_string_length = reader.ReadByte();
    byte[] Id_string_bytes = reader.ReadBytes(Id_string_length);
    _Id = System.Text.Encoding.UTF8.GetString(Id_string_bytes);
    int AiUseClass_string_length = reader.ReadByte();
    byte[] AiUseClass_string_bytes = reader.ReadBytes(AiUseClass_string_length);
    _AiUseClass = System.Text.Encoding.UTF8.GetString(AiUseClass_string_bytes);
    // Assigns the field directly, bypassing the null-checking setter; the object just constructed
    // is never null.
    _ActionDef = new ZoneFxActionDef(reader);
    _ZoneDef = new ZoneFxZoneDef(reader);
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    // Fields go out in the same order Unpack reads them; a null string becomes a zero length and
    // reads back as an empty string.
    if(_Id != null)
    {
      byte[] Id_string_bytes = System.Text.Encoding.UTF8.GetBytes(_Id);
      writer.Write((byte)Id_string_bytes.Length);
      writer.Write(Id_string_bytes);
    }
    else {
      writer.Write((byte)0);    
    }
    if(_AiUseClass != null)
    {
      byte[] AiUseClass_string_bytes = System.Text.Encoding.UTF8.GetBytes(_AiUseClass);
      writer.Write((byte)AiUseClass_string_bytes.Length);
      writer.Write(AiUseClass_string_bytes);
    }
    else {
      writer.Write((byte)0);    
    }
    // The nested definitions write into the same writer, right after the two strings.
    _ActionDef.Pack(writer);
    _ZoneDef.Pack(writer);
  }
  public int Size
  {
    get {
      int ret = 0;
      // Example: Id "fx" and a null AiUseClass give 1 + 2 + 1 + 0 = 4 bytes, plus whatever
      // ActionDef.Size and ZoneDef.Size report.
      ret+=1;
      if(Id != null)
      {
        ret += System.Text.Encoding.UTF8.GetByteCount(Id);
      }
      ret+=1;
      if(AiUseClass != null)
      {
        ret += System.Text.Encoding.UTF8.GetByteCount(AiUseClass);
      }
      ret += ActionDef.Size;
      ret += ZoneDef.Size;
      return ret;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    if (ReferenceEquals(a1,a2))
    return true;

    if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
    return false;

    if (a1.Count != a2.Count)
    return false;

    for (int i = 0; i < a1.Count; ++i)
    {
      if (!a1[i].Equals(a2[i]))
      return false;
    }

    return true;
  }
  public static bool operator ==(ZoneFxAction a, ZoneFxAction b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(ZoneFxAction a, ZoneFxAction b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as ZoneFxAction);
  }

  public bool Equals(ZoneFxAction p)
  {
    if (ReferenceEquals(p,null))
    return false;

    // The two nested definitions are compared with their own Equals, so the depth of this
    // comparison depends on those types.
    return String.Equals(_Id, p._Id) &&
    String.Equals(_AiUseClass, p._AiUseClass) &&
    _ActionDef.Equals(p._ActionDef) &&
    _ZoneDef.Equals(p._ZoneDef) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      int result = 17;
      // The strings are left out. The result is (17 * 23 + ActionDef hash) * 23 + ZoneDef hash,
      // computed unchecked so overflow wraps instead of throwing.
      result=result*23+_ActionDef.GetHashCode();
      result=result*23+_ZoneDef.GetHashCode();
      return result;
    }
  }

};
/// <summary>
/// Groups ZoneFxAction entries under a category string.
/// </summary>
public class ZoneFxBucket
{
  private string _Category;
  /// Binary-encoded string (decodes to 0-255 bytes).
  public string Category {
    get { return _Category; }
    set { if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException("Category string is too long. Must decode to less than or equal to 255 bytes.", "value"); }; _Category = value;  }
  }
  private ZoneFxAction[] _EffectGroups;
  /// A variable-length array of dynamic-sized fields.
  public ZoneFxAction[] EffectGroups {
    get { return _EffectGroups; }
    // At most 255 entries, because Pack writes the count as one byte. Null is accepted and packs
    // as a count of zero.
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException("EffectGroups variable-length array is too long. Must be less than or equal to 255.", "value"); }; _EffectGroups = value;  }
  }
  public ZoneFxBucket() {
    }
  public ZoneFxBucket(string Category, ZoneFxAction[] EffectGroups)
  {
    this.Category = Category;
    this.EffectGroups = EffectGroups;
  }
  public ZoneFxBucket(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public ZoneFxBucket(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public ZoneFxBucket Initialize(string Category, ZoneFxAction[] EffectGroups)
  {
    this.Category = Category;
    this.EffectGroups = EffectGroups;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    int Category_string_length = reader.ReadByte();
    byte[] Category_string_bytes = reader.ReadBytes(Category_string_length);
    _Category = System.Text.Encoding.UTF8.GetString(Category_string_bytes);
    // After the category string comes a one-byte entry count. Each entry then unpacks itself from
    // the shared reader, so entries follow one another with no separators.
    int EffectGroups_array_length = reader.ReadByte();
    _EffectGroups = new ZoneFxAction[EffectGroups_array_length];
    for (int i = 0; i < EffectGroups_array_length; i++)
    {
      _EffectGroups[i] = new ZoneFxAction(reader);
    }
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    if(_Category != null)
    {
      byte[] Category_string_bytes = System.Text.Encoding.UTF8.GetBytes(_Category);
      writer.Write((byte)Category_string_bytes.Length);
      writer.Write(Category_string_bytes);
    }
    else {
      writer.Write((byte)0);    
    }
    if(_EffectGroups != null)
    {
      // The count byte is written before any entry is checked for null.
      writer.Write((byte)EffectGroups.Length);
      for (int i = 0; i < EffectGroups.Length; i++)
      {
        if(_EffectGroups[i] == null)
        {
          // When this throws, the count byte and all earlier entries have already been written to
          // the stream.
          throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        _EffectGroups[i].Pack(writer);
      }
    }
    else {
      writer.Write((byte)0);    
    }
  }
  public int Size
  {
    get {
      int ret = 0;
      // Counts one byte for the category length and one for the entry count, plus each entry's own
      // Size. Example: category "a" with two actions of 10 and 12 bytes gives 1 + 1 + 1 + 10 + 12
      // = 25.
      ret+=1;
      if(Category != null)
      {
        ret += System.Text.Encoding.UTF8.GetByteCount(Category);
      }
      ret+=1;
      if(EffectGroups != null)
      {
        for (int i = 0; i < EffectGroups.Length; i++)
        {
          if(EffectGroups[i] == null)
          {
            // Null entries throw here too, so Size raises the same error Pack would for that
            // array.
            throw new InvalidOperationException("Messages may not have null members.");
          }
          ret += EffectGroups[i].Size;
        }
      }
      return ret;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    if (ReferenceEquals(a1,a2))
    return true;

    if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
    return false;

    if (a1.Count != a2.Count)
    return false;

    for (int i = 0; i < a1.Count; ++i)
    {
      // Entries are compared with ZoneFxAction.Equals, so two buckets holding separately built but
      // matching actions compare equal.
      if (!a1[i].Equals(a2[i]))
      return false;
    }

    return true;
  }
  public static bool operator ==(ZoneFxBucket a, ZoneFxBucket b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(ZoneFxBucket a, ZoneFxBucket b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as ZoneFxBucket);
  }

  public bool Equals(ZoneFxBucket p)
  {
    if (ReferenceEquals(p,null))
    return false;

    // A null EffectGroups and an empty one are unequal here, though both pack to a zero count.
    return String.Equals(_Category, p._Category) &&
    ArrayEquals(_EffectGroups, p._EffectGroups) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      // Always 17, ignoring the category and entries, so equal buckets always share a hash.
      int result = 17;
      return result;
    }
  }

};
/// <summary>
/// Root of the tree: a counted list of buckets and nothing else.
/// </summary>
public class ZoneFxData
{
  private ZoneFxBucket[] _Buckets;
  /// A variable-length array of dynamic-sized fields.
  public ZoneFxBucket[] Buckets {
    get { return _Buckets; }
    set { if (value != null && value.LongLength > 255) { throw new System.ArgumentException("Buckets variable-length array is too long. Must be less than or equal to 255.", "value"); }; _Buckets = value;  }
  }
  public ZoneFxData() {
    }
  public ZoneFxData(ZoneFxBucket[] Buckets)
  {
    this.Buckets = Buckets;
  }
  public ZoneFxData(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public ZoneFxData(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public ZoneFxData Initialize(ZoneFxBucket[] Buckets)
  {
    this.Buckets = Buckets;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // A count of zero gives an empty array; otherwise each bucket, and through it every action, is
    // read in sequence from the same reader.
    int Buckets_array_length = reader.ReadByte();
    _Buckets = new ZoneFxBucket[Buckets_array_length];
    for (int i = 0; i < Buckets_array_length; i++)
    {
      _Buckets[i] = new ZoneFxBucket(reader);
    }
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    if(_Buckets != null)
    {
      writer.Write((byte)Buckets.Length);
      for (int i = 0; i < Buckets.Length; i++)
      {
        if(_Buckets[i] == null)
        {
          // As in ZoneFxBucket, this throws only after the count byte and earlier buckets have
          // been written.
          throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        _Buckets[i].Pack(writer);
      }
    }
    else {
      writer.Write((byte)0);    
    }
  }
  public int Size
  {
    get {
      int ret = 0;
      // One count byte plus each bucket's Size, so buckets of 25 and 4 bytes give 1 + 25 + 4 = 30.
      ret+=1;
      if(Buckets != null)
      {
        for (int i = 0; i < Buckets.Length; i++)
        {
          if(Buckets[i] == null)
          {
            throw new InvalidOperationException("Messages may not have null members.");
          }
          ret += Buckets[i].Size;
        }
      }
      return ret;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    if (ReferenceEquals(a1,a2))
    return true;

    if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
    return false;

    if (a1.Count != a2.Count)
    return false;

    for (int i = 0; i < a1.Count; ++i)
    {
      if (!a1[i].Equals(a2[i]))
      return false;
    }

    return true;
  }
  public static bool operator ==(ZoneFxData a, ZoneFxData b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(ZoneFxData a, ZoneFxData b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as ZoneFxData);
  }

  public bool Equals(ZoneFxData p)
  {
    if (ReferenceEquals(p,null))
    return false;

    // A null Buckets array and an empty one compare unequal, though both pack to a single zero
    // byte.
    return ArrayEquals(_Buckets, p._Buckets) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      // Returns 17 for every instance, whatever the buckets hold.
      int result = 17;
      return result;
    }
  }

};
} // end of namespace MetaGame
#pragma warning restore 162, 219, 414
