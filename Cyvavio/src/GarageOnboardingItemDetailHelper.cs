/*
 * When enabled, looks up the items in bay 1 of the local lobby player's vehicle. If there is at
 * least one, it initializes the ItemDetailModal_VC on the same object for the first item, with no
 * action attached.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio;

public class GarageOnboardingItemDetailHelper : MonoBehaviour {

  private void OnEnable() {
    var localPlayerVehicleID = ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Vehicle.ModelId;
    
    var items = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForBay(localPlayerVehicleID, 1);
    if (items != null) {
      if (items.Count > 0) {

        Cyvavio.DriveEngine.ExternalInterface.ItemShopItem shopItem = new Cyvavio.DriveEngine.ExternalInterface.ItemShopItem(items[0].ItemType, items[0].ItemName,
                                                 Cyvavio.DriveEngine.ExternalInterface.ItemShopType.Item, 0);

        var itemModalVC = GetComponent<ItemDetailModal_VC>();

        itemModalVC.Initialize(shopItem, ItemAction.None, localPlayerVehicleID, true);
      }
    }
  }

}
