using System.Collections.Generic;
using Cyvavio.Core.UI;
using Cyvavio.UI;

/// <summary>
/// List source of the virtual rewards popup: one row per loot drop that a purchase granted, in the
/// order the screen sets them; the screen reloads the list after setting virtualRewards.
/// </summary>
public class VirtualRewards_DataSource : DataSource
{
  public List<LootDrop> virtualRewards = new List<LootDrop>();

  public override uint NumberOfItems(uint section)
  {
    return (uint)virtualRewards.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return virtualRewards[(int)indexPath.Item];
  }
}
