using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

/// <summary>
/// Fills the virtual rewards popup's loot cells: each loot drop a purchase granted shows its name
/// and box image, as the loot stash's cells show a crate.
/// </summary>
public class VirtualRewards_ListViewCellBinding : ListViewCellBinding {

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    LootStash_LootCell lootCell = listCell as LootStash_LootCell;
    LootDrop lootDrop = _DataSource.ObjectAtIndexPath(indexPath) as LootDrop;
    if (lootCell != null && lootDrop != null) {
      lootCell.TitleText.text = Localization.Get(lootDrop.Name);
      lootCell.LootBoxImage.SetSpriteFromKey("LootCrateImages/" + lootDrop.ImageName, "LootCrateImages/Loot_Virtual_Single");
    }
  }
}
