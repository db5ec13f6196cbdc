/*
 * Shows one shop entry in a modal: its card, title, description and either a buy button or an
 * equip/unequip button, and reports presses to the owner through two callbacks. Initialize must
 * run first, with the entry, the action mode and a vehicle model id. It builds the card, sets
 * button states from the local profile, binds the equip button to one of four equip/unequip
 * handlers, and then fills the type-specific panels. Each handler first reports the press, then
 * posts a DAS event and a UI sound, and then asks the profile service to equip, swap or unequip on
 * the vehicle chosen by the two vehicle lookups.
 */
using UnityEngine;
using Cyvavio;
using System;
using Cyvavio.Audio;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Bridge;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using System.Collections.Generic;
using Cyvavio.Core.Utilities;

public class ItemDetailModal_VC : ViewController {

	[SerializeField]
	private OverdriveButton _CloseButton;

	[SerializeField]
	private OverdriveButton _EquipButton;
	[SerializeField]
	private OverdriveButton _BuyButton;

	[SerializeField]
	private Text _ActionLabel;
	[SerializeField]
	private Text _PriceLabel;

	[SerializeField]
	private GameObject _TrackAndGesturePanel;
	[SerializeField]
	private Transform _TrackAnimationContainer;
	[SerializeField]
	private Transform _GestureAnimationContainer;

	[SerializeField]
	private OverdriveText _GestureLabel;

	[SerializeField]
	private GameObject _InfoPanel;
	[SerializeField]
	private OverdriveText _InfoLabel;
	[SerializeField]
	private OverdriveText _DescriptionLabel;

	[SerializeField]
	private Transform _CardContainerTransform;

	[SerializeField]
	private OverdriveText _ItemTitle;
	[SerializeField]
	private OverdriveText _ItemSubtitle;
	
	[SerializeField]
	private OverdriveImage _VehicleLogo;

	public Action OnCloseButtonPressed;
	/// <summary>
	/// Receives the Item and _ButtonAction stored by Initialize; fired by the buy button and at the
	/// start of every equip/unequip handler.
	/// </summary>
	public Action<ItemShopItem, ItemAction> OnActionButtonPressed;
	public ItemShopItem Item;

	/// <summary>
	/// A value of 0 makes both vehicle lookups fall back to the entry's first eligible vehicle.
	/// </summary>
	private byte _VehicleModelID;
	private ItemAction _ButtonAction;
	/// <summary>
	/// Set only when Initialize runs in Equip mode; it decides whether the equip button unequips or
	/// equips.
	/// </summary>
	private bool _IsEquipped;

	/// <summary>
	/// Used for the info label when an upgrade's equip button is enabled; red is used when it is
	/// disabled.
	/// </summary>
	private Color COLOR_GREEN = new Color(0.314f, 0.671f, 0f);

	/// <summary>
	/// Only the close and buy buttons are wired here; the equip button gets its listener in
	/// Initialize, because the handler depends on the entry type and equipped state.
	/// </summary>
	protected override void WillTransitionIn() {
		base.WillTransitionIn();

		_CloseButton.onClick.AddListener(() => {
			if (OnCloseButtonPressed != null) {
				OnCloseButtonPressed();
			}
		});

		_BuyButton.onClick.AddListener(OnButtonClicked);
	}

	/// <summary>
	/// Does nothing when no owner has subscribed.
	/// </summary>
	private void OnButtonClicked() {
		if (OnActionButtonPressed != null) {
			OnActionButtonPressed(Item, _ButtonAction);
		}
	}

	/// <summary>
	/// A single eligible vehicle always wins, even over a selected model. Otherwise the selected
	/// model is used, or the first eligible vehicle if it is 0. For example, {3} with model 5 gives
	/// 3, {3,7} with 0 gives 3, and {3,7} with 5 gives 5. EligibleVehicles must not be empty,
	/// because index 0 is read.
	/// </summary>
	private byte GetVehicleIDForItem(GameItem item)
	{
		if (item.EligibleVehicles.Length == 1) {
			return item.EligibleVehicles [0];
		}

		if (_VehicleModelID == 0) {
			return item.EligibleVehicles [0];
		}

		return _VehicleModelID;
	}

	/// <summary>
	/// Same resolution rule as GetVehicleIDForItem, applied to an upgrade's eligible vehicles.
	/// </summary>
	private byte GetVehicleIDForUpgrade(GameUpgradeGen2 upgrade) {
		if (upgrade.EligibleVehicles.Length == 1) {
			return upgrade.EligibleVehicles[0];
		}

		if (_VehicleModelID == 0) {
			return upgrade.EligibleVehicles [0];
		}

		return _VehicleModelID;
	}

	/// <summary>
	/// Listeners are cleared right after notifying the owner, so a second press does nothing until
	/// Initialize binds the button again. It then chooses a swap or a plain equip on the resolved
	/// vehicle.
	/// </summary>
	private void EquipItem() {
		OnButtonClicked();
		_EquipButton.onClick.RemoveAllListeners();

		ProfileData profileData = ApplicationServices.ProfileService.GetLocalProfile();
		GameItem item = GameItem.GetItem(Item.itemId);

		// Equip item.
		DAS.Event("ui.garage.equip_item", Cyvavio.Models.Vehicle.GetVehicleStringKey(GetVehicleIDForItem(item)), new System.Collections.Generic.Dictionary<string, string>{{"$data", item.ItemName}});
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Equipitem);

		GameItem itemToUnequip = null;
		// For attack-bay items, the first equipped item in that bay with the same AddOnStyle is
		// the one replaced.
		if (item.BayType == GameItem.ATTACK_BAY_TYPE) {
			foreach (GameItem itemForBay in profileData.EquippedAddons.GetItemsForBay(GetVehicleIDForItem(item), item.BayType)) {
				if (itemForBay.AddOnStyle == item.AddOnStyle) {
					itemToUnequip = itemForBay;
					break;
				}
			}
		}

		if (itemToUnequip != null) {
			ApplicationServices.ProfileService.SwapItemToVehicle(GetVehicleIDForItem(item), item.ItemType, itemToUnequip.ItemType);
		} else {
			// Swap item to equipped vehicle 
			GameItem lastItemEquippedIfBayIsFull = profileData.EquippedAddons.GetLastItemIfBayIsFull(GetVehicleIDForItem(item), item);
			if (lastItemEquippedIfBayIsFull != null) {
				ApplicationServices.ProfileService.SwapItemToVehicle(GetVehicleIDForItem(item), item.ItemType, lastItemEquippedIfBayIsFull.ItemType);
			} else {
				ApplicationServices.ProfileService.EquipItemToVehicle(GetVehicleIDForItem(item), item.ItemType);
			}
		}
	}

	/// <summary>
	/// Notifies the owner, posts the event and sound, clears the equip button's listeners, and then
	/// removes the item from the resolved vehicle.
	/// </summary>
	private void UnequipItem() {
		OnButtonClicked();

		GameItem item = GameItem.GetItem(Item.itemId);
		
		// Unequip item.
		DAS.Event("ui.garage.unequip_item", Cyvavio.Models.Vehicle.GetVehicleStringKey(GetVehicleIDForItem(item)), new System.Collections.Generic.Dictionary<string, string>{{"$data", item.ItemName}});
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Unequipitem);
				
		_EquipButton.onClick.RemoveAllListeners();
		ApplicationServices.ProfileService.UnequipItemFromVehicle(GetVehicleIDForItem(item), item.ItemType);
	}

	/// <summary>
	/// Any upgrade of the same type already on the vehicle is swapped out; otherwise the upgrade is
	/// equipped directly. Only the swap call casts the definition ids to uint.
	/// </summary>
	private void EquipUpgrade() {
		OnButtonClicked();
		_EquipButton.onClick.RemoveAllListeners();

		ProfileData profileData = ApplicationServices.ProfileService.GetLocalProfile();
		GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(Item.itemId);

		// Equip upgrade.
		DAS.Event("ui.garage.equip_upgrade", Cyvavio.Models.Vehicle.GetVehicleStringKey(GetVehicleIDForUpgrade(gameUpgrade)), new System.Collections.Generic.Dictionary<string, string>{{"$data", gameUpgrade.Name}});
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Equipupgrade);

		GameUpgradeGen2 upgradeToUnequip = profileData.EquippedAddons.GetSameTypeUpgradeIfEquipped(GetVehicleIDForUpgrade(gameUpgrade), gameUpgrade);
		if (upgradeToUnequip != null) {
			// Swap upgrade to equipped vehicle 
			ApplicationServices.ProfileService.SwapUpgradeToVehicle(GetVehicleIDForUpgrade(gameUpgrade), (uint)gameUpgrade.UpgradeDefId, (uint)upgradeToUnequip.UpgradeDefId);
		} else {
			ApplicationServices.ProfileService.EquipUpgradeToVehicle(GetVehicleIDForUpgrade(gameUpgrade), gameUpgrade.UpgradeDefId);
		}
	}

	private void UnequipUpgrade() {
		OnButtonClicked();
		_EquipButton.onClick.RemoveAllListeners();

		GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(Item.itemId);

		// Unequip upgrade.
		DAS.Event("ui.garage.unequip_upgrade", Cyvavio.Models.Vehicle.GetVehicleStringKey(GetVehicleIDForUpgrade(gameUpgrade)), new System.Collections.Generic.Dictionary<string, string>{{"$data", gameUpgrade.Name}});
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Unequipupgrade);

		ApplicationServices.ProfileService.UnequipUpgradeFromVehicle(GetVehicleIDForUpgrade(gameUpgrade), gameUpgrade.UpgradeDefId);
	}

	/// <summary>
	/// OnButtonClicked reads Item and _ButtonAction, so this must run before any button press. The
	/// card is placed at the container's origin at unit scale.
	/// </summary>
	public void Initialize(ItemShopItem item, ItemAction state, byte modelId, bool isModal = true) {
		Item = item;
		_ButtonAction = state;
		_VehicleModelID = modelId;

		ItemCard_View cardView = ItemCard_View.GenerateCard(item, true, true);
		cardView.transform.SetParent(_CardContainerTransform);
		cardView.transform.localScale = Vector3.one;
		cardView.transform.localPosition = Vector3.zero;

		// Both buttons start disabled, and the subtitle and label colour are reset, so a state
		// other than Buy or Equip leaves both buttons disabled and hidden.
		_BuyButton.interactable = false;
		_EquipButton.interactable = false;
		_ItemSubtitle.gameObject.SetActive(false);
		_InfoLabel.color = Color.white;

		bool buyDisplay = false;
		bool equipedDisplay = false;

		if (state == ItemAction.Buy) {
			// Enabled when coins are at least the cost. For example, 100 coins and a cost of 100
			// enables it, while 99 coins keeps it shown but disabled.
			if (ApplicationServices.ProfileService.GetLocalProfile().Coins >= item.cost) {
				_BuyButton.interactable = true;
			}

			_ActionLabel.text = Localization.Get("itemshop.buynow");
			_PriceLabel.text = cardView.PriceString;
			buyDisplay = true;
		}
		else if (state == ItemAction.Equip) {
			
			// use item
			_ActionLabel.text = Localization.Get("cyvavioButton.equip");

			equipedDisplay = true;

			_IsEquipped = false;
			bool equipButtonActive = true;

			ProfileEquippedAddons equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;

			if (Item.itemType == ItemShopType.Item) {
				GameItem gameItem = GameItem.GetItem(Item.itemId);

				// Counts as equipped when the item's type is found among the resolved vehicle's
				// items.
				_IsEquipped = (equippedAddons.GetItemsForVehicle(GetVehicleIDForItem(gameItem)).Find(gameItem.ItemType) != null);

				List<GameItem> itemsForBay = equippedAddons.GetItemsForBay(GetVehicleIDForItem(gameItem), gameItem.BayType);

				// When a vehicle is selected, we need to enable swapping of an equipped add-on to a player's other vehicle. 
				// Add-ons that are unlocked only needs to be disabled if they are already equipped on this player's vehicle 
				// and they don't have another option for swapping.
				equipButtonActive = !_IsEquipped || itemsForBay.Count > 1;

				if (_IsEquipped) {
					_EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
					_EquipButton.onClick.AddListener(() => {
						UnequipItem();
					});
				} else {
					_EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.equip");
					_EquipButton.onClick.AddListener(() => {
						EquipItem();
					});
				}

				_EquipButton.interactable = equipButtonActive;
			} 
			else if (Item.itemType == ItemShopType.Upgrade) {
				GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(Item.itemId);

				// If the vehicle's upgrade list comes back null, the ?. makes this false.
				_IsEquipped = (equippedAddons.GetUpgradesForVehicle(GetVehicleIDForUpgrade(gameUpgrade))?.Find(gameUpgrade.UpgradeDefId) != null);

				// When a vehicle is selected, we need to enable swapping of an equipped upgrade to a player's other vehicle. 
				// Upgrades that are unlocked only needs to be disabled if they are already equipped on this player's vehicle 
				// and they don't have another option for swapping.
				equipButtonActive = _IsEquipped || equippedAddons.CanEquipUpgrade(GetVehicleIDForUpgrade(gameUpgrade), gameUpgrade, 1);

				if (_IsEquipped) {
					_EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
					_EquipButton.onClick.AddListener(() => {
						UnequipUpgrade();
					});
				} else {
					_EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.equip");
					_EquipButton.onClick.AddListener(() => {
						EquipUpgrade();
					});
				}	

				// Only upgrades recolour the info label; for items it stays white.
				if (!equipButtonActive) {
					_InfoLabel.color = Color.red;
				} else {
					_InfoLabel.color = COLOR_GREEN;
				}

				_EquipButton.interactable = equipButtonActive;
			}
		}

		// Whichever button does not match the state is hidden.
		_BuyButton.gameObject.SetActive(buyDisplay);
		_EquipButton.gameObject.SetActive(equipedDisplay);

		// Any type other than Item or Upgrade falls through to the consumable layout.
		switch(item.itemType) {
			case ItemShopType.Item:
				InitializeWeapon(item);
				break;
			case ItemShopType.Upgrade:
				InitializeUpgrade(item);
				break;
			default:
				InitializeConsumable(item);
				break;
		}
	}

	/// <summary>
	/// Shows the track/gesture panel instead of the info panel. It fills the gesture label from a
	/// key built with SchematicName, loads the two animation prefabs, and sets the logo for the
	/// resolved vehicle.
	/// </summary>
	private void InitializeWeapon(ItemShopItem item) {
		GameItem gameItem = GameItem.GetItem(item.itemId);
		_DescriptionLabel.text = gameItem.ItemDescription;
		_InfoPanel.SetActive(false);
		_TrackAndGesturePanel.SetActive(true);

		_GestureLabel.text = Localization.Get("itemGesture." + gameItem.SchematicName);

		// sub title needs to be active for weapons, for mapping on the title text.
		_ItemSubtitle.gameObject.SetActive(true);

		InstantiateGestureObject(gameItem);
		InstantiateTrackAnimationObject(gameItem);

		string resourceKey = MetaGameServices.GetVehicleLogoResourceKey(GetVehicleIDForItem(gameItem));
		_VehicleLogo.gameObject.SetActive(true);
		_VehicleLogo.SetSpriteFromKey(resourceKey, null);

		_ItemTitle.text = gameItem.ItemName;
		// The subtitle is the localized AddOnStyle name, in upper case.
		_ItemSubtitle.text = Localization.Get("itemClass." + gameItem.AddOnStyle.ToString()).ToUpper();
	}

	private void InitializeUpgrade(ItemShopItem item) {
		GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
		_DescriptionLabel.text = gameUpgrade.Description;

		// Only exactly 1 slot uses "single"; 0 and 2 or more both use "multiple".
		string _InfoStringKey = "garage.upgradeDetailView.slotsRequired." + (gameUpgrade.NumSlotsUsed != 1 ? "multiple" : "single");

		// Slots remaining are read from the local profile's EquippedAddons, what its cars have equipped.
		ProfileEquippedAddons equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;

		// With 2 slots used and 3 remaining, this gives the formatted "multiple" string, a
		// newline, then " (3 " plus the localized points label and ")".
		_InfoLabel.text = string.Format(Localization.Get(_InfoStringKey), gameUpgrade.NumSlotsUsed) + "\n" +
			" (" + equippedAddons.GetUpgradeSlotsRemaining(GetVehicleIDForUpgrade(gameUpgrade)) + " " + Localization.Get("garageVehicleDetail.pointsAvailable") + ")";

		_InfoPanel.SetActive(true);
		_TrackAndGesturePanel.SetActive(false);

		// init vehicle tag.
		{
			string resourceKey = MetaGameServices.GetVehicleLogoResourceKey(GetVehicleIDForUpgrade(gameUpgrade));
			_VehicleLogo.gameObject.SetActive(true);
			_VehicleLogo.SetSpriteFromKey(resourceKey, null);
			_ItemTitle.text = gameUpgrade.Name;
		}
	}

	/// <summary>
	/// Loads "ItemDetailAnimations/" plus SchematicName and clears the container's existing
	/// children. The new instance is parented only after that loop, so it is not among the
	/// destroyed children.
	/// </summary>
	private void InstantiateGestureObject(GameItem item) {
		GameObject obj = ResourceCache.sInstance.LoadAsset<GameObject>("ItemDetailAnimations/" + item.SchematicName);
		GameObject animObj = (GameObject)Instantiate(obj);

		for (int i = _GestureAnimationContainer.childCount - 1; i >= 0; --i) {
			GameObject.Destroy(_GestureAnimationContainer.GetChild(i).gameObject);
		}

		animObj.transform.SetParent(_GestureAnimationContainer);
		animObj.transform.localScale = Vector3.one;
		animObj.transform.localPosition = Vector3.zero;
		animObj.SetActive(true);
	}

	/// <summary>
	/// Same steps as InstantiateGestureObject, but it keys the prefab by IconName and uses the
	/// track container.
	/// </summary>
	private void InstantiateTrackAnimationObject(GameItem item) {
		GameObject obj = ResourceCache.sInstance.LoadAsset<GameObject>("ItemDetailAnimations/" + item.IconName);
		GameObject animObj = (GameObject)Instantiate(obj);

		for (int i = _TrackAnimationContainer.childCount - 1; i >= 0; --i) {
			GameObject.Destroy(_TrackAnimationContainer.GetChild(i).gameObject);
		}

		animObj.transform.SetParent(_TrackAnimationContainer);
		animObj.transform.localScale = Vector3.one;
		animObj.transform.localPosition = Vector3.zero;
		animObj.SetActive(true);
	}

	/// <summary>
	/// Consumables get the info panel, no track/gesture panel and no vehicle logo.
	/// </summary>
	private void InitializeConsumable(ItemShopItem item) {
		_InfoPanel.SetActive(true);
		_TrackAndGesturePanel.SetActive(false);

		_VehicleLogo.gameObject.SetActive(false);
	}

	private string GetUpgradeInfoString(ItemShopItem item) {
		string infoString = string.Empty;
		// A non-upgrade gives just a newline.
		infoString += GetUpgradeRequiresString(item) + "\n";
		return infoString;
	}

	private string GetUpgradeRequiresString(ItemShopItem item) {
		if (item.itemType != ItemShopType.Upgrade) {
			return string.Empty;
		}

		GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
		string upgradeString = string.Empty;

		// Uses the same single/multiple rule as InitializeUpgrade: exactly 1 gives "single".
		if (gameUpgrade.NumSlotsUsed == 1) {
			upgradeString = string.Format(Localization.Get("garage.upgradeDetailView.slotsRequired.single"), gameUpgrade.NumSlotsUsed);
		} else {
			upgradeString = string.Format(Localization.Get("garage.upgradeDetailView.slotsRequired.multiple"), gameUpgrade.NumSlotsUsed);
		}

		return upgradeString;
	}

	private void SetActionText(string text) {
		_ActionLabel.text = text;
	}
}
