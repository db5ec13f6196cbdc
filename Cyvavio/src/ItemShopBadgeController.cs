/*
 * Shows the item shop badge only when the shop service reports new items and the local profile has
 * a nonzero coin count. It listens to that callback between RegisterCallbacks and
 * UnregisterCallbacks.
 */
using UnityEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class ItemShopBadgeController : BaseBehaviour {

	[SerializeField]
	private GameObject _ItemShopBadge;

	protected override void RegisterCallbacks() {
		base.RegisterCallbacks();

		ApplicationServices.ItemShopService.OnCheckNewItemsCallback += HandleCheckNewItems;
	}

	protected override void UnregisterCallbacks() {
		base.UnregisterCallbacks();

		ApplicationServices.ItemShopService.OnCheckNewItemsCallback -= HandleCheckNewItems;
	}

	private void HandleCheckNewItems(bool hasNewItems) {
		bool hasCoins = ((ApplicationServices.ProfileService.GetLocalProfile().Coins != 0));
		_ItemShopBadge.SetActive(hasNewItems && hasCoins);
	}
}
