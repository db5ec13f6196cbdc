/*
 * Binds each loot cell's title, crate sprite and open button. Tapping open spawns the loot drop
 * screen over a static background and hands it the cell's loot; on continue, both objects are
 * destroyed and DidOpenLoot is raised. Unbinding clears the button's listeners, which binding only
 * adds to.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class LootStash_ListViewCellBinding : ListViewCellBinding {

  public event System.Action DidOpenLoot;

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    // Casting to LootStash_LootCell
    LootStash_LootCell lootStashCell = listCell as LootStash_LootCell;

    // Checking to see if the listCell is or uses the LootStash_LootCell class
    if (lootStashCell != null) {
      LootDropHelper.LootUnion lootData = _DataSource.ObjectAtIndexPath(indexPath) as LootDropHelper.LootUnion;
      if (lootData != null) {
        lootStashCell.TitleText.text = Localization.Get(lootData.GetName());
        lootStashCell.LootBoxImage.SetSpriteFromKey(lootData.GetSpriteResourceKey(), "LootCrateImages/Loot_Virtual_Single");
        lootStashCell.OpenButton.onClick.AddListener(() => {
          GameObject openPlayObj = PrefabLoader.Instance.InstantiatePrefab("OpenPlayLootDrop_VC_OD");
          GameObject backgroundObj = PrefabLoader.Instance.InstantiatePrefab("StaticBackground_VC_OD");
          OpenPlayLootDrop_ViewController openPlay = openPlayObj.GetComponent<OpenPlayLootDrop_ViewController>();
          if (openPlay != null) {
            openPlay.SetModalLootDrop(lootData);
            System.Action callback = () => {
              UnityEngine.GameObject.Destroy(openPlayObj);
              UnityEngine.GameObject.Destroy(backgroundObj);
              if (DidOpenLoot != null) {
                DidOpenLoot();
              }
            };
            openPlay.OnContinueButtonClicked += callback;
          }

          // Both new objects go under the nearest Canvas above this binding, the background first
          // and the screen inside it; with no Canvas ancestor they are not reparented.
          for (UnityEngine.Transform trans = this.gameObject.transform.parent; trans != null; trans = trans.transform.parent) {
            if (trans.gameObject.GetComponent<UnityEngine.Canvas>() != null) {
              // Passing false keeps the prefabs' local layout instead of preserving their world
              // position.
              backgroundObj.transform.SetParent(trans, false);
              openPlayObj.transform.SetParent(backgroundObj.transform, false);
              break;
            }
          }
        }
        );
      }
    }
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    // Removing the listeners for the button
    LootStash_LootCell lootStashCell = listCell as LootStash_LootCell;
    if (lootStashCell != null) {
      // Needed because each bind adds a listener; without this, a reused cell would open every
      // loot it was earlier bound to.
      lootStashCell.OpenButton.onClick.RemoveAllListeners();
    }
  }
}
