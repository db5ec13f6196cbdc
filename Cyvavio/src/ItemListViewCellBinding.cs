/*
 * Binds each list cell to one ItemSlot from the data source by replacing the cell's children with
 * freshly generated item cards. Each card's ShopItemCell is stored under its slot id, so
 * SetItemBought can later toggle that card's purchase button. Card selection is forwarded through
 * OnCardSelected.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using static Cyvavio.ApplicationServices;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio;

public class ItemListViewCellBinding : ListViewCellBinding {

	[SerializeField]
	public GameObject _ShopItemPrefab;

	[SerializeField]
	public GameObject _ShopUpgradePrefab;

	[SerializeField]
	public GameObject _ItemShopDetailPrefab;

	[SerializeField]
	public GameObject _ItemShopDetailUpgradePrefab;

	[SerializeField]
	public ItemShop_ViewController _ViewController;

	/// <summary>
	/// Cached once in Awake; UserHasItem treats a missing key or a count of 0 as not owned.
	/// </summary>
	private ProfileData _ProfileData;

	// Map used to track shop item cells created for future updates
	private Dictionary<string, ShopItemCell> _ShopItemCellDict = new Dictionary<string, ShopItemCell>();

	public ItemCard_View.CardSelectedEvent OnCardSelected = null;

	protected override void Awake() {
		base.Awake();
		_ProfileData = ApplicationServices.ProfileService.GetLocalProfile();
	}

	private bool UserHasItem(uint itemId, ItemShopType itemType) {
		return (itemType == ItemShopType.Item && _ProfileData.ItemInventoryCountDict.ContainsKey(itemId) && _ProfileData.ItemInventoryCountDict[itemId] != 0 ||
				 itemType == ItemShopType.Upgrade && _ProfileData.UpgradeInventoryCountDict.ContainsKey(itemId) && _ProfileData.UpgradeInventoryCountDict[itemId] != 0);
	}

	private ShopItemCell GetCellBySlotId(string slotId) {
		if (_ShopItemCellDict.ContainsKey(slotId)) {
			return _ShopItemCellDict[slotId];
		}

		return null;
	}

	/// <summary>
	/// Slot ids with no bound card are ignored.
	/// </summary>
	public void SetItemBought(string slotId, bool bought) {
		ShopItemCell cell = GetCellBySlotId(slotId);
		if (cell != null) {
			cell.PurchaseItemButton.interactable = !bought;
		}
	}

	public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
	{
		ItemListViewCell itemCell = cell as ItemListViewCell;
		ItemSlot item = _DataSource.ObjectAtIndexPath(indexPath) as ItemSlot;

		// Cells are rebound, so the previous cards are destroyed before the new ones are added.
		foreach (Transform child in itemCell.transform)
		{
			GameObject.Destroy(child.gameObject);
		}

		// for the  1 item cards, there will only be 1 item
		for(int i = 0; i < item.Items.Count; i++)
		{	
			ItemCard_View cardView = ItemCard_View.GenerateCard(item.Items [i].item);
			cardView.transform.SetParent(itemCell.transform);
			cardView.transform.localScale = Vector3.one;
			_ShopItemCellDict[item.Items[i].slotId] = cardView.GetComponent<ShopItemCell>();

			// Re-raised only when a listener is set on this binding.
			cardView.OnCardSelected += (ItemCard_View card) => { 
				if (OnCardSelected != null) {
					OnCardSelected (cardView); 
				}
			};
		}
	}
}
