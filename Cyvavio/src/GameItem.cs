/*
 * Caches the game items sent by the drive engine in one static dictionary keyed by add-on id, and
 * exposes each through a read-only GameItem wrapper whose name and description are resolved
 * through Localization. GameItemDelegate clears IsDataRequestCompleted, subscribes to the item
 * update reply and sends a request-all message. Its handler passes every received item to
 * SetGameItem and then sets the flag. The static queries look up or filter that one dictionary by
 * id, add-on style or eligible vehicle. GetGameItemDisplayInfo fills a garage detail view from one
 * item and clears the item's new mark in the local profile.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class GameItem {
    Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem _gameItem;

    /// <summary>
    /// These are the three values that BayType is compared against.
    /// </summary>
    public const uint ATTACK_BAY_TYPE       = 1;
    public const uint SUPPORT_BAY_TYPE      = 2;
    public const uint SPECIAL_ABILITY_TYPE  = 3;

    // Bay type values by the names the garage screens use: cars name them by role, trucks by bay.
    public enum eBayType : uint { Weapon = ATTACK_BAY_TYPE, Utility = SUPPORT_BAY_TYPE, Bumper = SPECIAL_ABILITY_TYPE }
    public enum ItemBay : uint { FrontBumper = ATTACK_BAY_TYPE, RearBumper = SUPPORT_BAY_TYPE, Special = SPECIAL_ABILITY_TYPE }

    public bool IsAvailableInLoadOut
    {
        get { return _gameItem.isAvailableInLoadout; }
    }

    public byte[] EligibleVehicles
    {
        get { return _gameItem.vehicleAddOn.eligibleVehicles; }
    }

    public byte Level
    {
        get { return _gameItem.vehicleAddOn.level; }
    }

	public static bool IsDataRequestCompleted = false;
    private static GameItemDelegate _delegate = new GameItemDelegate();

	private static Dictionary<uint, GameItem> mItemDict = new Dictionary<uint, GameItem>();

    private static Dictionary<byte, Dictionary<uint, GameItem>> mVehicleItemDict;

	private GameItem( Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem i){
		this._gameItem = i;
	}

	public uint ItemType {
		get {return this._gameItem.vehicleAddOn.id; }
	}

	public string ImageName {
		get { return this._gameItem.vehicleAddOn.image; }
	}

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle InteractionStyle {
        get { return this._gameItem.vehicleAddOn.interactionStyle; }
    }

    public string IconName {
        get { return this._gameItem.vehicleAddOn.icon;  }
    }

    public string SchematicName {
        get { return this._gameItem.vehicleAddOn.schematic; }
    }

    /// <summary>
    /// The name and description fields hold localization keys, and they are resolved on every read
    /// rather than stored as text.
    /// </summary>
    public string ItemName {
        get { return Localization.Get(_gameItem.vehicleAddOn.localizedNameKey); }
    }

	public string ItemDescription {
		get { return Localization.Get(_gameItem.vehicleAddOn.description); }
	}

    public uint Price {
        get { return _gameItem.vehicleAddOn.price; }
    }

    public uint SellPrice {
        get { return _gameItem.vehicleAddOn.sellPrice; }
    }
    

	public uint AddOnStyle {
		get { return this._gameItem.vehicleAddOn.addOnStyle; }
	}

	public float ActivationDelay {
		get { return this._gameItem.activationDelay; }
	}

	public string ArmoryMovieName {
		get { return this._gameItem.armoryMovie; }
	}

	public string Trait {
    	get { return this._gameItem.trait; }
	}

	public uint BayType {
		get { return this._gameItem.bayType; }
	}

	public float ItemPower {
		get { return this._gameItem.itemPower; }
	}

    public void GetGameItemDisplayInfo(
        Cyvavio.UI.OverdriveText gestureText,
        OverdriveImage gestureImageSprite,
        OverdriveImage itemImageSprite,
        OverdriveImage targetingImageSprite,
        OverdriveImage vehicleLogoSprite,
        Cyvavio.UI.OverdriveText itemClassText,
        Cyvavio.UI.OverdriveText itemNameText,
        Cyvavio.UI.OverdriveText itemDescriptionText) {
        
        
        DAS.Event("ui.garage.view_item_detail", ItemName);
        // The profile stores new item ids as ints, so the uint ItemType is cast for the lookup.
        // The item stops being new as soon as its detail is shown.
        if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().NewItemSet.Contains((int)this.ItemType))
        {
            Cyvavio.ApplicationServices.ProfileService.SendItemNoLongerNew(this.ItemType);
        }
        itemNameText.text = this.ItemName.ToUpper();
        itemDescriptionText.text = this.ItemDescription;
        // Only the attack bay gets the weapon label; support (2) and special ability (3) items
        // both get the special label.
        var bayType = (BayType == ATTACK_BAY_TYPE) ? "garage.itemDetail.weapon" : "garage.itemDetail.special";

        // For example, a level 2 attack item with AddOnStyle 5 joins the localized level label, 2,
        // the text for key itemClass.5 and the weapon label, separated by spaces.
        itemClassText.text = string.Format("{0} {1} {2} {3}", Localization.Get("garage.itemDetail.level"), this.Level, Localization.Get("itemClass." + this.AddOnStyle), Localization.Get(bayType));
        itemImageSprite.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(this, ItemImageSize.Large));
        targetingImageSprite.SetSpriteFromKey(ImageLoaderHelper.GetItemDetailImageResourceKey(IconName));
        gestureImageSprite.SetSpriteFromKey(ImageLoaderHelper.GetItemDetailImageResourceKey(SchematicName));
        // The gesture text key is built from the schematic name, so the schematic name must match
        // both an image key and a localization entry.
        gestureText.text = Localization.Get("itemGesture." + SchematicName);

        // Only the first eligible vehicle's logo is used, and at least one eligible vehicle must
        // exist or the index throws.
        vehicleLogoSprite.SetSpriteFromKey(Cyvavio.Bridge.MetaGameServices.GetVehicleLogoResourceKey(this.EligibleVehicles[0]));
    }

	public override string ToString ()
	{
		return string.Format ("[GameItem: mItemName={3}, mItemType={0}, mImageName={1}, mIconName={2}, mItemDescription={4}, mPrice={5}, mActivationDelay={6}, mArmoryMovieName={7}, mTrait={8}, mBayType={9}, mIsAvailableInLoadOut={10}]", ItemType, ImageName, IconName,ItemName , ItemDescription,Price,ActivationDelay,ArmoryMovieName,Trait,BayType, IsAvailableInLoadOut);
	}

    public static void RefreshGameItems() {
        GameItem._delegate.RefreshGameItems();
    }
		
	public static List<GameItem> GetItems()
	{
		List<GameItem> RetList = new List<GameItem>();
		// A new list is built on each call, so callers may change it without touching the cache,
		// though the items themselves are shared.
		foreach(GameItem i in mItemDict.Values)
        {
			RetList.Add(i);			
		} 
		return RetList;
	}

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made through it alter the cache.
    /// </summary>
    public static Dictionary<uint, GameItem> GetGameItemDict() {
        return GameItem.mItemDict;
    }

	public static GameItem GetItem(uint itemType)
	{
		if( mItemDict.ContainsKey( itemType ) )
		{
			return mItemDict[itemType];
		}
		DAS.Warn("GameItem.GetItem", "Failed to find item with id: " + itemType);
		return null;
	}

    public static string GetImageKeyForAddOnStyle(uint addOnStyle)
    {
        // For example, style 12 gives Icons/ui_icon_item_hitzone_MediumRange. A style not listed,
        // such as 2, gives an empty string.
        string retStr = "Icons/ui_icon_";
        switch (addOnStyle)
        {
            case 3:
                return (retStr + "item_hitzone_AOE");
            case 1:
                return(retStr + "item_hitzone_Deployed");
            case 4:
                return (retStr + "item_hitzone_LongRange");
            case 12:
                return (retStr + "item_hitzone_MediumRange");
            case 5:
                return (retStr + "item_hitzone_ShortRange");
            default:
                return string.Empty;

        }
    }

    public static GameItem GetFirstItemOfAddonId(uint addonId)
    {
        // Matches on AddOnStyle, not on ItemType, and returns the first match in the dictionary's
        // enumeration order, which is not defined by id.
        foreach (GameItem Item in GameItem.mItemDict.Values)
        {
            if (Item.AddOnStyle == addonId)
            {
                return Item;
            }
        }
        DAS.Warn("GameItem.GetFirstItemOfAddonId", "Failed to find item with addon id: " + addonId);
        return null;
    }

	public static List<GameItem> GetItems(List<ushort> types)
	{
		List<GameItem> retList = new List<GameItem>();
		for(int i=0; i < types.Count; i++)
		{
			uint itemType = types[i];
			// Every id must already be cached, because the dictionary indexer throws
			// KeyNotFoundException for an unknown one.
			GameItem gItem = mItemDict[itemType];

			if(gItem != null)
			{
				retList.Add(gItem);
			}
		}
		return retList;
	}

	public static List<GameItem> GetItems( ushort[] types, uint size)
	{
		List<GameItem> retList = new List<GameItem>();
		// Only the first size entries are read, and size must not exceed the array length. Unknown
		// ids are skipped with a warning, so for ids 4 and 9 with 9 not cached, the list holds one
		// item.
		for(uint i=0; i < size; i++)
		{
			GameItem gItem = GameItem.GetItem( types[i] );
			
			if(gItem != null)
			{
				retList.Add(gItem);
			}
			else
			{
                //do not return an array with null objects in it
                DAS.Warn("GameItem.GetItems.InvalidItem", string.Empty + types[i]);
			}
		}

		return retList;
	}
	
	public static Dictionary<uint, GameItem> GetGameItemsForVehicleType(byte vehicleTypeId)
	{
		Dictionary<uint, GameItem> vehicleGameItemMap = new Dictionary<uint, GameItem>();
		
		// Loop through the game items and find the ones that are eligible for this class.
		foreach(GameItem item in mItemDict.Values)
		{
			// Does this item work on this vehicle.
			foreach(byte type in item.EligibleVehicles)
			{
				// An item that lists the same vehicle id twice makes Add throw ArgumentException
				// on the repeated key.
				if(type == vehicleTypeId)
				{
					vehicleGameItemMap.Add(item.ItemType, item);
				}
			}
		}
		
		return vehicleGameItemMap;
	}

	public static void SetGameItem(Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem i)
    {
		GameItem newItem = new GameItem(i);
		DAS.Debug("GameItem.SetGameItem", newItem.ToString());
		
		// Keyed by the add-on id, the same value ItemType returns. A later item with that id
		// replaces the earlier one, and no entry is ever removed.
		mItemDict[ i.vehicleAddOn.id ] = newItem;
	}
}

public class GameItemDelegate
{

    public GameItemDelegate()
    {
    }

    public void HandleUpdateGameItemCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
    {
        Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems updateGameItems = message.updateGameItems;
        DAS.Debug("GameItemDelegate.receivedItems", "count = " + updateGameItems.gameItems.Length);
        // Items are merged into the cache, so items left out of this reply remain from earlier
        // replies.
        for (int i = 0; i < updateGameItems.gameItems.Length; ++i)
        {
            GameItem.SetGameItem(updateGameItems.gameItems[i]);
        }
        // The flag turns true only after every received item is stored.
        GameItem.IsDataRequestCompleted = true;
    }

    public void RefreshGameItems()
    {
        GameItem.IsDataRequestCompleted = false;
        ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateGameItems, this, this.HandleUpdateGameItemCallback);
        Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toEngineMessage = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
        toEngineMessage.requestGameItemUpdateAll = new CLAD.Void();
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toEngineMessage);
    }
};
