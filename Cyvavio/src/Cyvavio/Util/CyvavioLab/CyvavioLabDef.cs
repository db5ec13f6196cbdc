// The Cyvavio Lab definition that FromEngineMessage.cyvavioLabDefinition carries, laid out as its
// neighbours in CLAD_Generated_Util.CyvavioLab.cs: the lab's Metadata, then its variations as a
// one-byte count and that many ExperimentVariation.
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.Util.CyvavioLab
{
  public class CyvavioLabDef
  {
    private Metadata _meta = new Metadata();
    public Metadata meta {
      get { return _meta; }
      set { _meta = value; }
    }
    private ExperimentVariation[] _variations = new ExperimentVariation[0];
    public ExperimentVariation[] variations {
      get { return _variations; }
      // The 255 cap matches the one-byte count that Pack writes, so the (byte) cast there cannot
      // wrap; 256 variations would otherwise be written as a count of 0.
      set { if (value != null && value.Length > 255) { throw new ArgumentException("variations variable-length array is too long. Must be less than or equal to 255.", "value"); }; _variations = value; }
    }
    public CyvavioLabDef() {
    }
    public CyvavioLabDef(Metadata meta, ExperimentVariation[] variations)
    {
      this.meta = meta;
      this.variations = variations;
    }
    public CyvavioLabDef(Stream stream)
    {
      Unpack(stream);
    }
    public CyvavioLabDef(BinaryReader reader)
    {
      Unpack(reader);
    }
    public void Unpack(Stream stream)
    {
      Unpack(new BinaryReader(stream));
    }
    /// <summary>
    /// Reads in the same order Pack writes: the Metadata, then a one-byte count, then that many
    /// variations. Both fields are replaced, so any earlier contents are dropped.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _meta = new Metadata(reader);
      _variations = new ExperimentVariation[reader.ReadByte()];
      for (int i = 0; i < _variations.Length; i++) {
        _variations[i] = new ExperimentVariation(reader);
      }
    }
    public void Pack(Stream stream)
    {
      Pack(new BinaryWriter(stream));
    }
    public void Pack(BinaryWriter writer)
    {
      // The metadata must come first so that Unpack finds the count byte right after it.
      _meta.Pack(writer);
      writer.Write((byte)_variations.Length);
      for (int i = 0; i < _variations.Length; i++) {
        _variations[i].Pack(writer);
      }
    }
    public int Size
    {
      get {
        // The + 1 is the count byte. For example, 10 bytes of metadata and two variations of 4
        // bytes each give 10 + 1 + 8 = 19.
        int size = _meta.Size + 1;
        for (int i = 0; i < _variations.Length; i++) {
          size += _variations[i].Size;
        }
        return size;
      }
    }
  }
}
