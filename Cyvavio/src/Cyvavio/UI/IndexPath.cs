namespace Cyvavio.UI
{
  /// <summary>
  /// Position of an item in a list view: its section and its item within the section.
  /// </summary>
  public struct IndexPath
  {
    public uint Section;
    public uint Item;

    public IndexPath(uint section, uint item)
    {
      Section = section;
      Item = item;
    }

    public override bool Equals(object obj)
    {
      return obj is IndexPath && ((IndexPath)obj).Section == Section && ((IndexPath)obj).Item == Item;
    }

    public override int GetHashCode()
    {
      return (int)(Section * 397 ^ Item);
    }

    public static bool operator ==(IndexPath a, IndexPath b) { return a.Equals(b); }
    public static bool operator !=(IndexPath a, IndexPath b) { return !a.Equals(b); }

    public override string ToString()
    {
      return string.Format("[IndexPath Section={0} Item={1}]", Section, Item);
    }
  }
}
