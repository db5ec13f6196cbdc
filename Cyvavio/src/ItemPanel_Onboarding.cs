/*
 * Shows the first add-on that the local profile has equipped in bay 1 for the current lobby
 * vehicle. _ShowCard chooses between two displays: a generated item card, or an item image with a
 * background tinted for the vehicle. Nothing is shown when that bay has no items.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class ItemPanel_Onboarding : global::Cyvavio.BaseBehaviour
{
	[global::UnityEngine.SerializeField]
	private bool _ShowCard;
	
    [global::UnityEngine.SerializeField]
    private OverdriveImage _ItemImage;
	
	[global::UnityEngine.SerializeField]
    private OverdriveImage _ItemBackground;

	protected override void OnLoad()
    {
		base.OnLoad();
	
		byte modelID = Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Vehicle.ModelId;
		uint bayIndex = 1;
		
		// A null or empty list leaves the panel unchanged; otherwise only element 0 is used, and
		// any further items in the bay are ignored.
		System.Collections.Generic.List<global::GameItem> addOn = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForBay(modelID, bayIndex);
		
		if(addOn != null && addOn.Count > 0)
		{
			if(_ShowCard)
			{
				global::Cyvavio.DriveEngine.ExternalInterface.ItemShopItem itemShopItem = new global::Cyvavio.DriveEngine.ExternalInterface.ItemShopItem( addOn[0].ItemType, addOn[0].ItemName, global::Cyvavio.DriveEngine.ExternalInterface.ItemShopType.Item, 0 );
				global::ItemCard_View itemCard = global::ItemCard_View.GenerateCard(itemShopItem, true, true);

				// After parenting, scale and position are reset so the card sits at this panel's
				// origin at unit scale.
				itemCard.transform.SetParent(this.transform, false);
				itemCard.transform.localScale = Vector3.one;
				itemCard.transform.localPosition = Vector3.zero;
			}
			else
			{
				if(_ItemImage != null)
				{
					_ItemImage.SetSpriteFromKey(Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(addOn[0], Cyvavio.UI.ItemImageSize.Large));
				}
				
				if(_ItemBackground != null)
				{
					// The background color comes from the vehicle model id, not from the item.
					_ItemBackground.color = Cyvavio.UI.ColorHelper.VehicleColor(modelID);
				}
			}
		}
	}
}
