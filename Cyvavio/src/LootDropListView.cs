/*
 * Feeds an array of LootReceived entries to a list view and turns each entry into an item card
 * inside its cell. The data source reports the array length as the item count and returns entries
 * by IndexPath.Item. The binding clears the cell, builds either a coin card or an item or upgrade
 * card, and forwards card selection through its own OnCardSelected.
 */
using System;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio;


public class LootDropListViewCell : ListViewCell
{

}

public class LootDropListViewCellBinding : ListViewCellBinding
{
	public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
	{
		LootDropListViewCell cardCell = (cell as LootDropListViewCell);

		LootReceived l = _DataSource.ObjectAtIndexPath(indexPath) as LootReceived;

		// Clearing old children makes a reused cell show only the new card; Unity's Destroy is
		// deferred, so childCount does not shrink during the loop.
		for(int i = 0; i < cardCell.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(cardCell.transform.GetChild(i).gameObject);
		}

		ItemShopItem iItem = new ItemShopItem();
		bool isCoins = false;

		// Coins build a card from the count; Item and Upgrade set the shop type and use rewardId;
		// any other reward type keeps the default type and still builds an item card.
		switch( l.eLootDropRewardType )
		{
			case ELootDropRewardType.Item:
				iItem.itemType = ItemShopType.Item;
			break;

			case ELootDropRewardType.Upgrade:
				iItem.itemType = ItemShopType.Upgrade;
			break;

			case ELootDropRewardType.Coins:
				isCoins = true;
			break;
		}

		ItemCard_View card;
		if (isCoins)
		{
			card = ItemCard_View.GenerateCard((int)l.count, true, true);
		}
		else
		{
			iItem.itemId = l.rewardId;
			card = ItemCard_View.GenerateCard(iItem, true, false);
		}

		card.transform.SetParent(cardCell.transform);
		card.transform.localScale = Vector3.one;

		// The handler ignores its argument, forwards the outer card, and does so only if
		// OnCardSelected has a listener at selection time.
		card.OnCardSelected += (ItemCard_View f) => 
		{
			if(OnCardSelected != null)
			{
				OnCardSelected(card);
			}
		};
	}

	public ItemCard_View.CardSelectedEvent OnCardSelected;
}

public class LootDropListViewDataSource : DataSource
{
	public LootReceived[] LootArray;
	
	public override uint NumberOfItems(uint section)
	{
		// The section argument is ignored, so every section reports the full array length.
		return (uint)LootArray.Length;
	}
	
	public override object ObjectAtIndexPath(IndexPath indexPath)
	{
		return LootArray[indexPath.Item];
	}
}
