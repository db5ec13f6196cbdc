/*
 * Holds two small records, Metadata and ExperimentVariation, that turn into a compact binary form
 * through BinaryReader and BinaryWriter. Each string is stored as a one-byte length followed by
 * its UTF-8 bytes, and the numeric fields follow in declaration order, little-endian. Unpack reads
 * the fields in exactly the order Pack writes them, and Size adds up the same pieces, so callers
 * can know the packed length before writing. Equality compares every field, while hash codes use
 * only the numeric ones.
 */
#pragma warning disable 162, 219, 414
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio {
namespace Util {
namespace CyvavioLab {

public class Metadata
{
  private string _project_id;
  /// Binary-encoded string (decodes to 0-255 bytes).
  public string project_id {
    get { return _project_id; }
    // The limit counts UTF-8 bytes, not characters, because the length prefix is a single byte.
    // For instance, 128 two-byte characters make 256 bytes and are rejected. Null and empty are
    // both accepted and pack the same way.
    set { if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException("project_id string is too long. Must decode to less than or equal to 255 bytes.", "value"); }; _project_id = value;  }
  }
  private uint _version;
  public uint version {
    get { return _version; }
    set { _version = value;  }
  }
  private uint _revision;
  public uint revision {
    get { return _revision; }
    set { _revision = value;  }
  }
  public Metadata() {
    }
  public Metadata(string project_id, uint version, uint revision)
  {
    // Goes through the property setters, so an over-long project_id throws here as well.
    this.project_id = project_id;
    this.version = version;
    this.revision = revision;
  }
  public Metadata(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public Metadata(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public Metadata Initialize(string project_id, uint version, uint revision)
  {
    this.project_id = project_id;
    this.version = version;
    this.revision = revision;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // The field order (length byte, string bytes, version, revision) has to match Pack. If the
    // stream ends early, ReadBytes returns fewer bytes and the string decodes from what was read,
    // while the ReadUInt32 calls that follow throw EndOfStreamException.
    int project_id_string_length = reader.ReadByte();
    byte[] project_id_string_bytes = reader.ReadBytes(project_id_string_length);
    _project_id = System.Text.Encoding.UTF8.GetString(project_id_string_bytes);
    _version = reader.ReadUInt32();
    _revision = reader.ReadUInt32();
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    // A null project_id is written as a zero length, so after a round trip it comes back as an
    // empty string rather than null.
    if(_project_id != null)
    {
      byte[] project_id_string_bytes = System.Text.Encoding.UTF8.GetBytes(_project_id);
      writer.Write((byte)project_id_string_bytes.Length);
      writer.Write(project_id_string_bytes);
    }
    else {
      writer.Write((byte)0);    
    }
    writer.Write(_version);
    writer.Write(_revision);
  }
  public int Size
  {
    get {
      // Example: project_id "abc" gives 1 length byte + 3 string bytes + 4 for version + 4 for
      // revision = 12, the same count Pack writes.
      int ret = 0;
      ret+=1;
      if(project_id != null)
      {
        ret += System.Text.Encoding.UTF8.GetByteCount(project_id);
      }
      ret+=4;
      ret+=4;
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
  public static bool operator ==(Metadata a, Metadata b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(Metadata a, Metadata b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as Metadata);
  }

  public bool Equals(Metadata p)
  {
    if (ReferenceEquals(p,null))
    return false;

    // String.Equals compares ordinally and treats null and empty as different, even though both
    // pack the same way.
    return String.Equals(_project_id, p._project_id) &&
    _version.Equals(p._version) &&
    _revision.Equals(p._revision) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      int result = 17;
      // project_id is left out of the hash; equal instances still hash alike because Equals
      // requires equal version and revision. Example: version 1 and revision 2 give (17 * 23 + 1)
      // * 23 + 2 = 9018.
      result=result*23+_version.GetHashCode();
      result=result*23+_revision.GetHashCode();
      return result;
    }
  }

};
/// <summary>
/// Pairs a string key with a one-byte value, packed as a length byte, the UTF-8 key bytes, then the
/// byte itself.
/// </summary>
public class ExperimentVariation
{
  private string _key;
  /// Binary-encoded string (decodes to 0-255 bytes).
  public string key {
    get { return _key; }
    set { if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) { throw new System.ArgumentException("key string is too long. Must decode to less than or equal to 255 bytes.", "value"); }; _key = value;  }
  }
  private byte _pop_frac_pct;
  /// <summary>
  /// Any byte value from 0 to 255 is accepted; no narrower range is enforced here.
  /// </summary>
  public byte pop_frac_pct {
    get { return _pop_frac_pct; }
    set { _pop_frac_pct = value;  }
  }
  public ExperimentVariation() {
    }
  public ExperimentVariation(string key, byte pop_frac_pct)
  {
    this.key = key;
    this.pop_frac_pct = pop_frac_pct;
  }
  public ExperimentVariation(System.IO.Stream stream)
  {
    Unpack(stream);
  }
  public ExperimentVariation(System.IO.BinaryReader reader)
  {
    Unpack(reader);
  }
  public ExperimentVariation Initialize(string key, byte pop_frac_pct)
  {
    this.key = key;
    this.pop_frac_pct = pop_frac_pct;
    return this;
    
  }
  public void Unpack(System.IO.Stream stream)
  {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader)
  {
    // Reads the key length, then the key bytes, then one byte, the same order Pack writes them.
    int key_string_length = reader.ReadByte();
    byte[] key_string_bytes = reader.ReadBytes(key_string_length);
    _key = System.Text.Encoding.UTF8.GetString(key_string_bytes);
    _pop_frac_pct = reader.ReadByte();
  }
  public void Pack(System.IO.Stream stream)
  {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer)
  {
    // A null key packs as a zero length and unpacks as an empty string.
    if(_key != null)
    {
      byte[] key_string_bytes = System.Text.Encoding.UTF8.GetBytes(_key);
      writer.Write((byte)key_string_bytes.Length);
      writer.Write(key_string_bytes);
    }
    else {
      writer.Write((byte)0);    
    }
    writer.Write(_pop_frac_pct);
  }
  public int Size
  {
    get {
      int ret = 0;
      // Example: key "ab" gives 1 + 2 + 1 = 4 bytes.
      ret+=1;
      if(key != null)
      {
        ret += System.Text.Encoding.UTF8.GetByteCount(key);
      }
      ret+=1;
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
  public static bool operator ==(ExperimentVariation a, ExperimentVariation b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null))
    {
      return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(ExperimentVariation a, ExperimentVariation b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals(obj as ExperimentVariation);
  }

  public bool Equals(ExperimentVariation p)
  {
    if (ReferenceEquals(p,null))
    return false;

    // An empty key and a null key compare unequal here, though both pack to the same bytes.
    return String.Equals(_key, p._key) &&
    _pop_frac_pct.Equals(p._pop_frac_pct) &&
    true;
  }

  public override int GetHashCode()
  {
    unchecked
    {
      int result = 17;
      // A byte hashes to its own value, so pop_frac_pct 50 gives 17 * 23 + 50 = 441; the key does
      // not affect the hash.
      result=result*23+_pop_frac_pct.GetHashCode();
      return result;
    }
  }

};
} // end of namespace CyvavioLab
} // end of namespace Util
} // end of namespace Cyvavio
#pragma warning restore 162, 219, 414
