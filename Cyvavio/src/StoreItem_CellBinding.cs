/*
 * Fills one store item cell from the item at its index path: height by category, name, prices,
 * image, sale and stock state, and three buttons. Button presses log an event and then either call
 * the store service directly or raise DidPressApplePay or DidPressVirtualRewards with the item's
 * sku for the store screen. Listeners are added on every bind and all removed on unbind, so a
 * reused cell keeps only its current item's listeners.
 */
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreItem_CellBinding : ListViewCellBinding
{
  /// <summary>
  /// Both events carry the pressed item's sku; the store home screen subscribes to each binding
  /// after every tab reload.
  /// </summary>
  public event Action<string> DidPressApplePay;

  public event Action<string> DidPressVirtualRewards;

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    StoreItem_Cell storeCell = (StoreItem_Cell)listCell;
    StoreItem storeItemData = (StoreItem)_DataSource.ObjectAtIndexPath(indexPath);
    // The three categories tested here get a preferred height of 720; any other category gets 670.
    if (storeItemData.category == StoreCategory.StoreCategoryBundles)
    {
      storeCell.LayoutElement.preferredHeight = 720f;
    }
    else
    {
      if (storeItemData.category == StoreCategory.StoreCategoryStarterKit)
      {
        storeCell.LayoutElement.preferredHeight = 720f;
      }
      else
      {
        if (storeItemData.category == StoreCategory.StoreCategoryCozmo)
        {
          storeCell.LayoutElement.preferredHeight = 720f;
        }
        else
        {
          storeCell.LayoutElement.preferredHeight = 670f;
        }
      }
    }
    storeCell.ItemNameText.text = storeItemData.name;
    storeCell.ItemSalePriceText.text = storeItemData.specialPrice;
    storeCell.ItemRegularPriceText.text = storeItemData.specialPrice;
    storeCell.ItemStrikethroughPriceText.text = storeItemData.regularPrice;
    storeCell.DescriptionText.text = storeItemData.description;
    // A null or empty image name falls back to the missing-image key.
    if (!String.IsNullOrEmpty(storeItemData.image))
    {
      storeCell.ItemImage.SetSpriteFromWeb(storeItemData.image, "common/loading");
    }
    else
    {
      storeCell.ItemImage.SetSpriteFromWeb("Icons/ui_shop_missingImage", "common/loading");
    }
    // onSale picks which of the two price groups is visible; the other is hidden.
    if (storeItemData.onSale)
    {
      storeCell.SalePriceGameObject.SetActive(true);
      storeCell.RegularPriceGameObject.SetActive(false);
    }
    else
    {
      storeCell.SalePriceGameObject.SetActive(false);
      storeCell.RegularPriceGameObject.SetActive(true);
    }
    storeCell.BulletsPointsText.text = storeItemData.shortDescription;
    // An unsalable item hides Apple Pay and labels add-to-cart as out of stock.
    if (!storeItemData.isSalable)
    {
      storeCell.ApplePayButton.gameObject.SetActive(false);
      storeCell.AddToCartButton.TextLabel = "#store.outOfStock";
    }
    else
    {
      storeCell.ApplePayButton.gameObject.SetActive(true);
      storeCell.AddToCartButton.TextLabel = "#store.addToCart";
    }
    // Add to cart is also disabled once the service reports the sku at its maximum count. The
    // listener re-checks this after each add, so the press that reaches the limit disables the
    // button.
    storeCell.AddToCartButton.interactable = (storeItemData.isSalable && !ApplicationServices.StoreService.IsAtMaxNumberOfItems(storeItemData.sku));
    storeCell.ApplePayButton.interactable = storeItemData.isSalable;
    storeCell.AddToCartButton.onClick.AddListener(delegate
    {
      {
        DAS.EventWithFunnelIdAsGroup("app.store.add_to_cart", storeItemData.sku);
        ApplicationServices.StoreService.AddItemToCart(storeItemData.sku);
        storeCell.AddToCartButton.interactable = (storeItemData.isSalable && !ApplicationServices.StoreService.IsAtMaxNumberOfItems(storeItemData.sku));
        VibrationHelper.Vibrate();
      }
    });
    // Overrides the visibility set above: Apple Pay shows only when the service allows it and the
    // item is salable, and only then gets a listener.
    if (ApplicationServices.StoreService.ShouldShowApplePay() && storeItemData.isSalable)
    {
      storeCell.ApplePayButton.gameObject.SetActive(true);
      storeCell.ApplePayButton.onClick.AddListener(delegate
            {
                string eventName = "app.store.one_click_apple_pay";
                string eventValue = storeItemData.sku;
                Dictionary<string, string> eventParameters = new Dictionary<string, string>();
                eventParameters.Add("$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")));
                DAS.Event(eventName, eventValue, eventParameters);
                if (this.DidPressApplePay != null)
                {
                    this.DidPressApplePay(storeItemData.sku);
                }
            });
    }
    else
    {
      storeCell.ApplePayButton.gameObject.SetActive(false);
    }
    storeCell.VirtualRewardsButton.onClick.AddListener(delegate
    {
      {
        string eventName = "app.virtualrewards.click";
        string eventValue = storeItemData.sku;
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")));
        DAS.Event(eventName, eventValue, eventParameters);
        if (this.DidPressVirtualRewards != null)
        {
          this.DidPressVirtualRewards(storeItemData.sku);
        }
      }
    });
    // The reward count picks the crate image: 1 small, 2 medium, 3 or more large. With 0, the
    // image, button and bonus text are hidden, just as when rewards are turned off.
    if (ApplicationServices.StoreService.ShouldShowVirtualRewards())
    {
      storeCell.VirtualRewardsImage.gameObject.SetActive(true);
      storeCell.VirtualRewardsButton.gameObject.SetActive(true);
      storeCell.BonusText.gameObject.SetActive(true);
      switch (storeItemData.virtualRewards.Length)
      {
        case 0:
          storeCell.VirtualRewardsImage.gameObject.SetActive(false);
          storeCell.VirtualRewardsButton.gameObject.SetActive(false);
          storeCell.BonusText.gameObject.SetActive(false);
          break;

        case 1:
          storeCell.VirtualRewardsImage.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Small");
          break;

        case 2:
          storeCell.VirtualRewardsImage.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Medium");
          break;

        default:
          storeCell.VirtualRewardsImage.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Large");
          break;
      }
    }
    else
    {
      storeCell.VirtualRewardsImage.gameObject.SetActive(false);
      storeCell.VirtualRewardsButton.gameObject.SetActive(false);
      storeCell.BonusText.gameObject.SetActive(false);
    }
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    // Removes every listener the bind added, so a reused cell does not fire a previous item's
    // handlers.
    StoreItem_Cell storeCell = listCell as StoreItem_Cell;
    storeCell.AddToCartButton.onClick.RemoveAllListeners();
    storeCell.ApplePayButton.onClick.RemoveAllListeners();
    storeCell.VirtualRewardsButton.onClick.RemoveAllListeners();
  }
}
