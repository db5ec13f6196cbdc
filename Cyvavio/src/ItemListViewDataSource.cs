/*
 * Turns the shop service's current slots into list rows. Unpurchased items become one-card rows,
 * and upgrades and consumables are paired into two-card rows, with each group sorted by
 * ItemShopSlotComparer. The class subscribes in RegisterCallbacks and requests the current items
 * at once. It rebuilds _Slots on every update, then calls DataDidUpdate.
 */
using UnityEngine;
using System.Collections;
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using static Cyvavio.ApplicationServices;
using System.Linq;
using Cyvavio;

/// <summary>
/// One list row: a single item, or up to two upgrades/consumables.
/// </summary>
public class ItemSlot {
	public List<ItemShopSlot> Items = new List<ItemShopSlot>();	
}

public class ItemListViewDataSource : DataSource {

	[SerializeField]
	private ListView _ListView;

	private List<ItemSlot> _Slots = new List<ItemSlot>();

	protected override void RegisterCallbacks()
	{
		base.RegisterCallbacks();

		ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated += HandleShopItemsUpdated;
		ApplicationServices.ItemShopService.RequestCurrentShopItems();
	}

	protected override void UnregisterCallbacks()
	{
		base.UnregisterCallbacks();

		ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated -= HandleShopItemsUpdated;
	}

	private void HandleShopItemsUpdated(bool hasCommanderItem, CommanderPickItem commanderPickItem, ItemShopSlot[] slots, ulong timeUntilRefreshMilliseconds) {
		// Rows are rebuilt from scratch on each update.
		_Slots.Clear();

		List<ItemShopSlot> itemCards = new List<ItemShopSlot> ();
		List<ItemShopSlot> upgradeCards = new List<ItemShopSlot> ();

		// Iterate through slots, filtering out items/upgrades that have already been purchased. We group together
		// items and upgrades to create the one-up item cards and the two-up upgrade cards.

		for (int i = 0; i < slots.Length; i++) {
			if (slots [i].hasBeenPurchased) {
				continue;
			}

			if (slots [i].item.itemType == ItemShopType.Item) {
				itemCards.Add (slots [i]);
			} else if (slots [i].item.itemType == ItemShopType.Upgrade || slots[i].item.itemType == ItemShopType.Consumable) {
				upgradeCards.Add (slots [i]);
			}
		}

		itemCards.Sort (new ItemShopSlotComparer ());
		upgradeCards.Sort (new ItemShopSlotComparer ());

		// Create the item slots with the correct number of items per slot.

		for (int i = 0; i < itemCards.Count; i++) {
			
			ItemSlot s = new ItemSlot();
			s.Items =  new List<ItemShopSlot>() { itemCards [i] };

			_Slots.Add(s);
		}

		// All item rows come before the paired rows. For example, 5 upgrade cards give rows [0,1],
		// [2,3] and [4].
		for (int i = 0; i < upgradeCards.Count; i += 2) {
			ItemSlot s = new ItemSlot();

			s.Items =  new List<ItemShopSlot>() { upgradeCards [i] };

			if(i + 1 < upgradeCards.Count) {
				s.Items.Add(upgradeCards[i + 1]);
			}

			_Slots.Add(s);
		}

		DataDidUpdate(); // Tell List View to refresh itself
	}

	public override uint NumberOfItems(uint section)
	{	
		// The section argument is ignored; every row is in one list.
		return (uint)(_Slots.Count);
	}

	public override System.Object ObjectAtIndexPath(IndexPath indexPath) {
		return _Slots [(int)(indexPath.Item)];
	}

	/// <summary>
	/// Compares y to x, so a higher average distance sorts first; consumables and ids with no
	/// definition score 0.
	/// </summary>
	public class ItemShopSlotComparer : IComparer<ItemShopSlot> {
		public int Compare (ItemShopSlot x, ItemShopSlot y) {
			return GetAverageDistanceDriven(y).CompareTo(GetAverageDistanceDriven(x));
		}

		public float GetAverageDistanceDriven(ItemShopSlot slot) {
			if (slot.item.itemType == ItemShopType.Item) {
				GameItem item = GameItem.GetItem (slot.item.itemId);
				if (item != null) {
					// Every eligible vehicle id must be in VehicleDataDict and the array must not
					// be empty. For example, distances of 100 and 300 average to 200.
					float averageDistanceDriven = item.EligibleVehicles.Average (arg => (float)ApplicationServices.ProfileService.GetLocalProfile ().VehicleDataDict [arg].distanceDriven); 
					return averageDistanceDriven;
				}
			} else if (slot.item.itemType == ItemShopType.Upgrade) {
				GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade (slot.item.itemId);
				if (upgrade != null) {
					float averageDistanceDriven = upgrade.EligibleVehicles.Average (arg => (float)ApplicationServices.ProfileService.GetLocalProfile ().VehicleDataDict [arg].distanceDriven); 
					return averageDistanceDriven;
				}
			}

			return 0;
		}
	}
}
