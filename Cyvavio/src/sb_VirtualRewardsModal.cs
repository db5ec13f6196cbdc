/*
 * Shows the rewards a player has been granted, as a modal. OnVirtualRewardsAvailable turns reward
 * ids into LootDrop entries, gives them to the list's data source, reloads the list and picks a
 * crate icon by how many rewards there are. The close and loot stash buttons get their listeners
 * on each transition in. Every callback logs a DAS event before it acts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

public class sb_VirtualRewardsModal : ViewController {

  #region Serialized variables
  [SerializeField]
  private OverdriveButton _VirtualRewardsCloseButton;
  [SerializeField]
  private OverdriveButton _VirtualRewardsLootStashButton;
  [SerializeField]
  private OverdriveImage _VirtualRewardsPopupLootIcon;
  [SerializeField]
  private ListView _VirtualRewardsListView;
  [SerializeField]
  private VirtualRewards_DataSource _VirtualRewardsDataSource;
  #endregion

  #region Untiy methods
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _VirtualRewardsCloseButton.onClick.AddListener(OnCloseButton);
    _VirtualRewardsLootStashButton.onClick.AddListener(OnLootStashButton);
  }

  #endregion

  #region Callbacks
  private void OnCloseButton() {
    DAS.Event("app.virtualrewards.thankyou_close", string.Empty, null);
    NavigationController.DismissModal();
  }

  private void OnLootStashButton() {
    DAS.Event("app.virtualrewards.thankyou.loot_stash", string.Empty, null);
    NavigationController.DismissModal();
    // The loot stash modal is opened after this one is dismissed.
    NavigationController.PresentModal("lootstash");
  }
  #endregion

  #region Exposed methods
  /// <summary>
  /// Each id is mapped through LootDrop.GetLootDrop in its received order, then the list reloads.
  /// </summary>
  public void OnVirtualRewardsAvailable(ushort[] rewardIds) {

    // A null array throws here, before the list or the icon changes.
    List<LootDrop> virtaulRewards = new List<LootDrop>();
    for (int i = 0; i < rewardIds.Length; ++i) {
      virtaulRewards.Add(LootDrop.GetLootDrop(rewardIds[i]));
    }
    // The new list replaces the old one rather than adding to it, so a second call shows only the
    // second batch of rewards.
    _VirtualRewardsDataSource.virtualRewards = virtaulRewards;
    _VirtualRewardsListView.ReloadData();

    // 0 leaves the icon as it is; 1 gives small, 2 medium, and 3 or more large.
    switch (rewardIds.Length) {
      case 0:

      break;
      case 1:
        _VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Small", null);
        break;
      case 2:
        _VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Medium", null);
        break;
      default:
        _VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Large", null);
        break;
    }

    // This event is sent on every call, even one with no ids, after the list and icon are updated.
    DAS.Event("app.virtualrewards.thankyou", string.Empty, null);
  }
  #endregion
}
