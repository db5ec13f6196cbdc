/*
 * Shows one game item's details for a single vehicle and lets the player equip, unequip or sell
 * it. SetDisplayObject must run first: it stores the item, clears its new flag, fills the labels
 * and images, and calls UpdateUI, and every other method casts the stored object to GameItem.
 * UpdateUI rebinds the equip button to equip or unequip depending on whether the item is on the
 * vehicle, and it reruns whenever the local profile updates while the callbacks are registered.
 * Each action reports an analytics event, calls the profile service and then closes the view.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.UI;
using System.Linq;
using Cyvavio.Audio;
using GenericEvent = Cyvavio.AudioMetaData.GameEvent.GenericEvent;
using Cyvavio;
using Cyvavio.Models;
using Cyvavio.Core.Utilities;

public class GarageItemDetailView : ViewController
{
  private object _displayObject;

  public OverdriveButton exitButton;
  public OverdriveButton equipButton;
  public OverdriveButton sellButton;
  
  public Text itemNameLabel;
  public Text itemDescriptionLabel;
  public Text itemClassLabel;
  public Text gestureLabel;

  public OverdriveImage itemImage;
  public OverdriveImage targetingImage;
  public OverdriveImage gestureImage;
  public OverdriveImage vehicleLogoImage;

  /// <summary>
  /// This is the vehicle whose equipped items and inventory every action reads and changes. Set it
  /// before SetDisplayObject, which uses it for the logo and button state.
  /// </summary>
  public byte vehicleID;

  protected override void OnLoad()
  {
    base.OnLoad();

    if (exitButton != null)
    {
      exitButton.onClick.AddListener(() => {
        CloseView();        
      });
    }

    if (sellButton != null)
    {
      sellButton.onClick.AddListener(() => {
        SellItem();   
      });
    }
  }
    
  
  private void EquipItem()
  {  
    // Clearing listeners first stops further taps from repeating the action before the view
    // closes.
    equipButton.onClick.RemoveAllListeners();

    var profile = ApplicationServices.ProfileService.GetLocalProfile();
    GameItem gameItem = (GameItem)_displayObject;
    string vehicleKey = Vehicle.GetVehicleStringKey(vehicleID);
    DAS.Event("ui.garage.equip_item", vehicleKey, new System.Collections.Generic.Dictionary<string, string>(){{"$data", gameItem.ItemName}});
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Equipitem);

    GameItem gameItemToRemove = null;

    // In the attack bay, an already equipped item with the same AddOnStyle is replaced by a swap
    // rather than equipped alongside. The first match found is the one swapped out.
    if (gameItem.BayType == GameItem.ATTACK_BAY_TYPE)
    {
      var gameItems = profile.EquippedAddons.GetItemsForBay(vehicleID, gameItem.BayType);
      foreach (GameItem tempItem in gameItems)
      {
        if (tempItem.AddOnStyle == gameItem.AddOnStyle)
        {
          gameItemToRemove = tempItem;
          break;
        }
      }
    }

    if (gameItemToRemove != null)
    {
      ApplicationServices.ProfileService.SwapItemToVehicle(vehicleID, gameItem.ItemType, gameItemToRemove.ItemType);
    }
    else
    {
      // Otherwise GetLastItemIfBayIsFull may name an item to swap out. When it returns null, the
      // item is equipped without removing anything.
      var gameItemToBeReplaced = profile.EquippedAddons.GetLastItemIfBayIsFull(vehicleID, gameItem);
      if (gameItemToBeReplaced != null)
      {
        ApplicationServices.ProfileService.SwapItemToVehicle(vehicleID, gameItem.ItemType, gameItemToBeReplaced.ItemType);
      }
      else 
      {
        ApplicationServices.ProfileService.EquipItemToVehicle(vehicleID, gameItem.ItemType);  
      }
    }
    CloseView();
  }

  private void UnequipItem() 
  {
    GameItem localGameItem = (GameItem)_displayObject;

    string vehicleKey = Vehicle.GetVehicleStringKey(vehicleID);
    DAS.Event("ui.garage.unequip_item", vehicleKey, new System.Collections.Generic.Dictionary<string, string>(){{"$data", localGameItem.ItemName}});
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Unequipitem);

    equipButton.onClick.RemoveAllListeners();

    ApplicationServices.ProfileService.UnequipItemFromVehicle(vehicleID, localGameItem.ItemType);

    CloseView();
  }

  private void SellItem() 
  {
    GameItem localGameItem = (GameItem)_displayObject;

    string vehicleKey = Vehicle.GetVehicleStringKey(vehicleID);
    // Unlike the equip events, the item name is the event target and the vehicle key goes in
    // $data.
    DAS.Event("ui.garage.sell_item", localGameItem.ItemName, new System.Collections.Generic.Dictionary<string, string>(){{"$data", vehicleKey}});

    // Selling removes the item from the vehicle's inventory and also from the upgrade inventory by
    // the same ItemType, then credits SellPrice as points.
    ApplicationServices.ProfileService.RemoveItemFromVehicleInventory(vehicleID, localGameItem.ItemType);
    ApplicationServices.ProfileService.RemoveUpgradeFromInventory(localGameItem.ItemType);
    ApplicationServices.ProfileService.AddPoints(localGameItem.SellPrice);

    UpdateUI();

    CloseView();
  }

  private void CloseView()
  {   
    // Dismisses the view and then destroys its GameObject, so the view is not reused after any
    // action.
    DismissViewController();

    Destroy(gameObject);
  }

  private void SetVehicleLogoImage()
  {
    vehicleLogoImage.SetSpriteFromKey(Cyvavio.Bridge.MetaGameServices.GetVehicleLogoResourceKey(vehicleID));
  }

  public void SetDisplayObject(object newObject)
  {
    _displayObject = newObject;
    var gi = (GameItem)newObject;
    DAS.Event("ui.garage.view_item_detail", gi.ItemName);
    // It's no longer new, if the profile believes it is then tell it not to anymore!
    if (ApplicationServices.ProfileService.GetLocalProfile().NewItemSet.Contains((int)gi.ItemType))
    {
      ApplicationServices.ProfileService.SendItemNoLongerNew(gi.ItemType);
    }

    itemNameLabel.text = gi.ItemName.ToUpper();
    itemDescriptionLabel.text = gi.ItemDescription;
    // The class line joins four parts: the localized level word, gi.Level, the localized
    // AddOnStyle name, and a weapon or special label chosen by whether the item belongs to the
    // attack bay.
    string itemType = gi.BayType == GameItem.ATTACK_BAY_TYPE ? "garage.itemDetail.weapon" : "garage.itemDetail.special";
    itemClassLabel.text = string.Format("{0} {1} {2} {3}", Localization.Get("garage.itemDetail.level"), gi.Level, Localization.Get("itemClass." + gi.AddOnStyle), Localization.Get(itemType));
    itemImage.SetSpriteFromKey(Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(gi, Cyvavio.UI.ItemImageSize.Large));

    targetingImage.SetSpriteFromKey("ItemDetailImages/" + gi.IconName);
    gestureImage.SetSpriteFromKey("ItemDetailImages/" + gi.SchematicName);
    gestureLabel.text = Localization.Get("itemGesture." + gi.SchematicName);

    DAS.Event("garage.itemDetail.SchematicName", gi.SchematicName);
    
    SetVehicleLogoImage();
    UpdateUI();
  }

  protected override void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceivedProfileDataUpdated;
  }

  protected override void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceivedProfileDataUpdated;
  }

  void ReceivedProfileDataUpdated()
  {
    DAS.Info("EquipDetailView", "ReceivedProfileDataUpdated");
    UpdateUI();
  }
    
  public void UpdateUI()
  {
    // Old listeners are removed so the button runs exactly one of equip or unequip.
    equipButton.onClick.RemoveAllListeners();
    bool isEquipped = false;
    bool isEquippable = true;

    ProfileEquippedAddons equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;

    // Gets the game item shown in this view.
    GameItem displayedGameItem = ((GameItem)_displayObject);

    // searches for it on the vehicle's list of equipped items.
    isEquipped = equippedAddons.GetItemsForVehicle(vehicleID).Find(displayedGameItem.ItemType) != null;

    System.Collections.Generic.List<GameItem> items = equippedAddons.GetItemsForBay(vehicleID, displayedGameItem.BayType);
    // An equipped item can be unequipped only if its bay holds more than one item. With only this
    // item in the bay, Count is 1 and the button is disabled. An item that is not equipped is
    // always equippable.
    isEquippable = !(isEquipped) || (items.Count > 1);

    if (isEquipped)
    {
      equipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
      equipButton.onClick.AddListener(() => {
        UnequipItem();        
      });
    }
    else 
    {
      equipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.equip");
      equipButton.onClick.AddListener(() => {
        EquipItem();      
      });
    }

    equipButton.interactable = isEquippable;
  }
}
