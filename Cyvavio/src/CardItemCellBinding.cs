/*
 * Fills a list cell with an item card for the shop item at its index path, sets the card's new
 * badge from the local profile, and forwards card taps through OnCardSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.ExternalInterface;


public class CardItemCellBinding : Cyvavio.Core.UI.ListViewCellBinding {

  public ItemCard_View.CardSelectedEvent OnCardSelected;

  public override void OnBindListViewCell(Cyvavio.Core.UI.ListViewCell cell, Cyvavio.UI.IndexPath indexPath) {
    ItemCard_View cardView;
    LootDropListViewCell cardCell = cell as LootDropListViewCell;
    ItemShopItem item = _DataSource.ObjectAtIndexPath(indexPath) as ItemShopItem;
    // A cell that already has a child is treated as holding a card from an earlier bind, so that
    // card is reinitialized rather than duplicated.
    if (cardCell.transform.childCount > 0) {
      cardView = cardCell.GetComponentInChildren<ItemCard_View>();
      cardView.Initialize(item, true, false);
    }
    else {
      cardView = ItemCard_View.GenerateCard(item, true, false);
      // need to add the card to the parent
      cardView.transform.SetParent(cardCell.transform);
      cardView.transform.localScale = Vector3.one;
    }

    // Show a new badge on the card if appropriate.
    bool showBadge = false;
    ProfileData profile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    if (item.itemType == ItemShopType.Item) {
      showBadge = profile.NewItemSet.Contains((int)item.itemId);
    }
    else {
      showBadge = profile.NewUpgradeSet.Contains((int)item.itemId);
    }

    cardView.ShouldShowBadge(showBadge);

    // Assigning rather than adding replaces any handler left by an earlier bind of a reused card.
    cardView.OnCardSelected = (card) => {
      if (OnCardSelected != null) {
        OnCardSelected(cardView);
      }
    };
  }
}
