/*
 * Mirrors the player's profile on this side by holding one ProfileData and changing it only as the
 * engine reports changes. Outgoing calls build a ToEngineMessage with a single field set and send
 * it through the shared ExternalInterfaceMessageDispatcher. Most of them return before the engine
 * replies, so LocalProfile reflects a change only once the matching update message comes back.
 * Initialize must run before any of that: it registers the Handle* methods, which rebuild parts of
 * LocalProfile and then raise events. Most handlers raise the general OnLocalProfileUpdated first
 * and then their specific event, so listeners of either see the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using CLAD;
using Void = CLAD.Void;

// local copy of profile data version 2 on the Unity side
// keeping up to date by sending messages to the engine to handle
public class ProfileService : Cyvavio.IService
{
  /// <summary>
  /// Signature for the loot-contents event; the sender passed is always this service, and the array
  /// is forwarded as the engine delivered it.
  /// </summary>
  public delegate void OnLootOpenedContentsCallbackHandler(object sender, LootReceived[] lootReceived);

  /// <summary>
  /// Raised by every handler that writes to LocalProfile except the two campaign handlers, and
  /// always before that handler's specific event; the loot-contents, virtual-reward and
  /// request-completed handlers never raise it.
  /// </summary>
  public event Action OnLocalProfileUpdated;
  public event Action OnLocalProfileMissionListUpdated;
  public event Action OnLocalProfileAvatarPaperDollUpdated;
  public event Action OnLocalProfileItemsInventoryUpdated;
  public event Action OnLocalProfileUpgradesInventoryUpdated;
  public event Action OnLocalProfileVehicleItemsUpdated;
  public event Action OnLocalProfileVehicleUpgradesUpdated;
  public event Action OnLocalProfileVehicleDataUpdated;
  public event Action OnLocalProfileDataUpdated;
  public event Action OnLocalProfileLooseLootUpdated;
  public event Action OnLocalProfileCommanderRewardsUpdated;
  public event Action OnLocalProfileCommanderStarDataUpdated;
  public event Action OnLocalProfileNewItemsUpdated;
  public event Action OnLocalProfileNewUpgradesUpdated;
  public event Action OnLocalProfileCampaignDataUpdated;
  /// <summary>
  /// Carries the engine's reward id array unchanged; no profile state is touched when it fires.
  /// </summary>
  public event Action<ushort[]> OnVirtualRewardsAvailable;
  public event OnLootOpenedContentsCallbackHandler OnLootOpenedContentsCallback;


  /// <summary>
  /// Created once in the constructor and never reassigned; the message handlers change its contents
  /// in place.
  /// </summary>
  private ProfileData LocalProfile;

  public ProfileService()
  {
    LocalProfile = new ProfileData();
  }

  // we may call this later in case we need to depend on another service in order to initiate our own
  public void Initialize()
  {
    // These two helpers are initialized before any subscription, so they are ready before the
    // first engine message reaches a handler.
    LootStash_DataSource.Initialize();
    GarageBadgeHelper.Initialize();

    // Each subscription pairs one engine message tag with one private handler; until these run,
    // engine updates never reach LocalProfile.
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.missionsListUpdated, this, HandleMissionListUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.avatarPaperDollUpdated, this, HandleAvatarPaperDollUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.itemsInventoryUpdated, this, HandleItemsInventoryUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.upgradesInventoryUpdated, this, HandleUpgradesInventoryUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.vehicleItemsUpdated, this, HandleVehicleItemsUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.vehicleUpgradesUpdated, this, HandleVehicleUpgradesUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.vehicleDataUpdated, this, HandleVehicleDataUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.profileUpdatedCallback, this, HandleProfileUpdatedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.commanderRewardsUpdatedCallback, this, HandleCommanderRewardsUpdatedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.localPlayerCommanderStars, this, HandleCommanderStarDataCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.looseLootUpdatedCallback, this, HandleLooseLootUpdatedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.lootOpenedContentsCallback, this, HandleLootOpenedContentsCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.newItemsUpdated, this, HandleNewItemsUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.newUpgradesUpdated, this, HandleNewUpgradesUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.virtualRewardsReceivedCallback, this, HandleVirtualRewardsReceivedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.requestProfileDataCompleted, this, HandleRequestProfileDataCompleted);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.requestCampaignProfileDataCallback, this, HandleRequestProfileCampaignDataCompleted);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.requestProfileCladCallback, this, HandleRequestProfileDataCallback);
  }

  /// <summary>
  /// One-time move of a flag from local preferences into the profile: the pref is reset to 0 before
  /// the module is recorded, so later calls find the key at 0 and do nothing.
  /// </summary>
  public void PerformLocalToProfileDataMigration()
  {
    if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasPassedTruckNux) && CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasPassedTruckNux, 0) == 1)
    {
      // hasPassedTruckNux is an int pref but really was being used as a bool
      // to be safe, setting it back to 0 to avoid confusion in case we ever
      // use it as an int in the future
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedTruckNux, 0);
      // the flag means the track laying training module has already been played
      Cyvavio.ApplicationServices.ProfileService.AddTrainingModuleAsCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    }
  }

  /// <summary>
  /// Returns the live profile the handlers keep writing to, not a snapshot taken at call time.
  /// </summary>
  public ProfileData GetLocalProfile()
  {
    return LocalProfile;
  }

  // Tell the engine to change the state of a particular mission
  public void SetMissionState(string missionId, MissionState state)
  {
    DAS.Info("ProfileService::SetMissionsState", "Setting state in unity");

    // Only sends the request; no local mission state is changed here, and HandleMissionListUpdated
    // raises events without storing missions either.
    ToEngineMessage message = new ToEngineMessage();
    Mission mission = new Mission(missionId, state);
    message.setMissionState = new SetMissionState(mission);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // set name locally and on engine
  public void SetName(string name)
  {
    // Sends the new name only; LocalProfile's name is set by HandleProfileUpdatedCallback from the
    // engine's next profile update.
    ToEngineMessage message = new ToEngineMessage();
    message.setName = new SetName(name);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Tell the engine to add points
  public void AddPoints(uint points)
  {
    ToEngineMessage message = new ToEngineMessage();
    // cast it because the CLAD type is a ulong even though points will fit in 16-bits
    message.addPoints = new AddPoints((ulong)points);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }
  /// <summary>
  /// Builds exactly the same addPoints message as AddPoints; there is no separate coin message.
  /// </summary>
  public void AddCoins(uint points)
  {
    AddPoints(points);
  }

  #region Inventory

  // Set the avatar paper doll for the local profile and tell the engine
  public void SetAvatarPaperDoll(AvatarPaperDoll avatar)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.setAvatarPaperDoll = new SetAvatarPaperDoll(avatar);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Add items to the local profile and tell the engine
  public void AddItemsToInventory(List<Item> items)
  {
    ToEngineMessage message = new ToEngineMessage();
    // Only the request is sent; ItemInventoryCountDict is rebuilt when the engine answers with
    // itemsInventoryUpdated.
    message.addItemsToInventory = new AddItemsToInventory(items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Single-type convenience: wraps the type in a one-element list with count 1 and reuses the list
  /// overload.
  /// </summary>
  public void AddItemToInventory(uint itemType)
  {
    List<Item> items = new List<Item>();
    items.Add(new Item(itemType, 1));
    AddItemsToInventory(items);
  }

  // Add upgrades to the local profile and tell the engine
  public void AddUpgradesToInventory(List<Upgrade> upgrades)
  {
    ToEngineMessage message = new ToEngineMessage();
    // The local upgrade counts change only when HandleUpgradesInventoryUpdated receives the
    // engine's upgradesInventoryUpdated reply.
    message.addUpgradesToInventory = new AddUpgradesToInventory(upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void AddUpgradeToInventory(uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    upgrades.Add(new Upgrade(upgradeType, 1));
    AddUpgradesToInventory(upgrades);
  }

  // Remove items from the local profile and tell the engine
  public void RemoveItemsFromInventory(List<Item> items)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.removeItemsFromInventory = new RemoveItemsFromInventory(items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Asks to remove exactly one unit of this item type; whether the engine accepts it is not
  /// checked here.
  /// </summary>
  public void RemoveItemFromInventory(uint itemType)
  {
    List<Item> items = new List<Item>();
    items.Add(new Item(itemType, 1));
    RemoveItemsFromInventory(items);
  }

  // Remove upgrades from the local profile and tell the engine
  public void RemoveUpgradesFromInventory(List<Upgrade> upgrades)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.removeUpgradesFromInventory = new RemoveUpgradesFromInventory(upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RemoveUpgradeFromInventory(uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    upgrades.Add(new Upgrade(upgradeType, 1));
    RemoveUpgradesFromInventory(upgrades);
  }

  public void SetMedalCount(ushort medalId, ushort medalUnlockedCount)
  {
    ToEngineMessage message = new ToEngineMessage();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  #endregion

  /// <summary>
  /// Sums the counts of every entry, not the number of entries, before asking the profile. For
  /// example, entries with counts 2 and 3 pass 5 as the amount to add.
  /// </summary>
  private bool WillAddedItemsExceedMax(byte vehicleTypeId, List<Item> items)
  {
    uint totalItemsToAdd = 0;
    for (int i = 0; i < items.Count; ++i)
    {
      var item = items[i];
      totalItemsToAdd += item.count;
    }

    // The uint total is cast to int for ProfileData's check.
    return GetLocalProfile().VehicleItemInventoryWillExceedMax(vehicleTypeId, (int)totalItemsToAdd);
  }

  #region Vehicle Item Inventory

  /// <summary>
  /// Returns false without sending anything when the vehicle would pass its item maximum; true
  /// means the message was sent, not that the engine applied it.
  /// </summary>
  public bool AddItemsToVehicleInventory(byte vehicleTypeId, List<Item> items)
  {
    if (WillAddedItemsExceedMax(vehicleTypeId, items))
    {
      return false;
    }

    ToEngineMessage message = new ToEngineMessage();
    message.addItemsToVehicleInventory = new AddItemsToVehicleInventory(vehicleTypeId, items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    return true;
  }

  public bool AddItemToVehicleInventory(byte vehicleTypeId, uint itemType)
  {
    List<Item> items = new List<Item>();
    items.Add(new Item(itemType, 1));
    return AddItemsToVehicleInventory(vehicleTypeId, items);
  }

  #endregion

  #region Vehicle Upgrade Inventory

  public bool AddUpgradesToVehicleInventory(byte vehicleTypeId, List<Upgrade> upgrades)
  {
    // Upgrades are checked with EquippedAddons.CanEquipUpgrades rather than the item-count maximum
    // used for items.
    if (!LocalProfile.EquippedAddons.CanEquipUpgrades(vehicleTypeId, upgrades))
    {
      return false;
    }

    ToEngineMessage message = new ToEngineMessage();
    message.addUpgradesToVehicleInventory = new AddUpgradesToVehicleInventory(vehicleTypeId, upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    return true;
  }

  public bool AddUpgradeToVehicleInventory(byte vehicleTypeId, uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    upgrades.Add(new Upgrade(upgradeType, 1));
    return AddUpgradesToVehicleInventory(vehicleTypeId, upgrades);
  }

  #endregion

  #region Vehicle Item Equipped Addons

  /// <summary>
  /// Uses the same total-count check as AddItemsToVehicleInventory before sending the equip
  /// request.
  /// </summary>
  public bool EquipItemsToVehicle(byte vehicleTypeId, List<Item> items)
  {
    if (WillAddedItemsExceedMax(vehicleTypeId, items))
    {
      return false;
    }

    ToEngineMessage message = new ToEngineMessage();
    message.equipItemsToVehicleInventory = new EquipItemsToVehicleInventory(vehicleTypeId, items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    return true;
  }

  public bool EquipItemToVehicle(byte vehicleTypeId, uint itemType)
  {
    List<Item> items = new List<Item>();
    items.Add(new Item(itemType, 1));
    return EquipItemsToVehicle(vehicleTypeId, items);
  }

  /// <summary>
  /// Id-based swap: the new item is equipped with count 1, while the old one is unequipped with its
  /// full equipped count so no copies stay behind. If it isn't found on the vehicle, a count of 1
  /// is used.
  /// </summary>
  public bool SwapItemToVehicle(byte vehicleTypeId, UInt32 itemToEquip, UInt32 itemToUnequip)
  {
    Item equipItem = new Item(itemToEquip, 1);
    uint itemToUnequipCount = 1;
    ProfileEquippedAddons.Addon currentAddon;
    if (LocalProfile.EquippedAddons.GetItemsForVehicle(vehicleTypeId).TryGetValue(itemToUnequip, out currentAddon))
    {
      itemToUnequipCount = (uint)currentAddon.count;
    }
    Item unequipItem = new Item(itemToUnequip, itemToUnequipCount);

    return SwapItemToVehicle(vehicleTypeId, equipItem, unequipItem);
  }

  /// <summary>
  /// No capacity or equip check is made here, so it always returns true. The unequip is sent before
  /// the equip, so the engine receives the removal first.
  /// </summary>
  public bool SwapItemToVehicle(byte vehicleTypeId, Item itemToEquip, Item itemToUnequip)
  {
    List<Item> unequipItems = new List<Item>();
    unequipItems.Add(itemToUnequip);
    ToEngineMessage unequipMessage = new ToEngineMessage();
    unequipMessage.unequipItemsFromVehicleInventory = new UnequipItemsFromVehicleInventory(vehicleTypeId, unequipItems.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(unequipMessage);

    List<Item> equipItems = new List<Item>();
    equipItems.Add(itemToEquip);
    ToEngineMessage equipMessage = new ToEngineMessage();
    equipMessage.equipItemsToVehicleInventory = new EquipItemsToVehicleInventory(vehicleTypeId, equipItems.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(equipMessage);

    return true;
  }

  #endregion

  #region Vehicle Upgrade Equipped Addons

  public bool EquipUpgradesToVehicle(byte vehicleTypeId, List<Upgrade> upgrades)
  {
    if (!LocalProfile.EquippedAddons.CanEquipUpgrades(vehicleTypeId, upgrades))
    {
      return false;
    }

    ToEngineMessage message = new ToEngineMessage();
    message.equipUpgradesToVehicleInventory = new EquipUpgradesToVehicleInventory(vehicleTypeId, upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    return true;
  }

  public bool EquipUpgradeToVehicle(byte vehicleTypeId, uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    upgrades.Add(new Upgrade(upgradeType, 1));
    return EquipUpgradesToVehicle(vehicleTypeId, upgrades);
  }

  /// <summary>
  /// Mirrors the id-based item swap: the new upgrade is counted as 1 and the old one with its full
  /// equipped count, or 1 when it isn't equipped.
  /// </summary>
  public bool SwapUpgradeToVehicle(byte vehicleTypeId, UInt32 upgradeToEquip, UInt32 upgradeToUnequip)
  {
    Upgrade equipUpgrade = new Upgrade(upgradeToEquip, 1);
    uint upgradeToUnequipCount = 1;
    ProfileEquippedAddons.Addon currentAddon;
    if (LocalProfile.EquippedAddons.GetUpgradesForVehicle(vehicleTypeId).TryGetValue(upgradeToUnequip, out currentAddon))
    {
      upgradeToUnequipCount = (uint)currentAddon.count;
    }
    Upgrade unequipUpgrade = new Upgrade(upgradeToUnequip, upgradeToUnequipCount);

    return SwapUpgradeToVehicle(vehicleTypeId, equipUpgrade, unequipUpgrade);
  }

  public bool SwapUpgradeToVehicle(byte vehicleTypeId, Upgrade upgradeToEquip, Upgrade upgradeToUnequip)
  {
    // Only the incoming upgrade is checked, with count 1; a failure returns false before any
    // message goes out.
    if (!LocalProfile.EquippedAddons.CanEquipUpgrade(vehicleTypeId, upgradeToEquip.id, 1))
    {
      return false;
    }

    // Bays 1 and 2 are the only ones adjusted here. For each, the net capacity change is what the
    // new upgrade gives minus what the old one gives.
    uint[] bayIDs = new uint[] { 1, 2 };
    foreach (var bayID in bayIDs)
    {
      GameUpgradeGen2 equipGameUpgrade = GameUpgradeGen2.GetUpgrade(upgradeToEquip.id);
      GameUpgradeGen2 unequipGameUpgrade = GameUpgradeGen2.GetUpgrade(upgradeToUnequip.id);
      // For example, if the new upgrade adds 1 slot to a bay and the old one added 3, the
      // difference cast to int is -2. With a current capacity of 5 the bay is trimmed to 3 items.
      int itemBayCapacityChange = (int)(LocalProfile.EquippedAddons.GetItemBayCapacityChangeForUpgrade(equipGameUpgrade, bayID) -
                                LocalProfile.EquippedAddons.GetItemBayCapacityChangeForUpgrade(unequipGameUpgrade, bayID));
      // Only a shrinking bay is trimmed; equal or larger capacity leaves the equipped items alone.
      if (itemBayCapacityChange < 0)
      {
        LimitItemBayCapacity(vehicleTypeId, bayID, (UInt32)(LocalProfile.EquippedAddons.GetItemBayCapacity(vehicleTypeId, bayID) + itemBayCapacityChange));
      }
    }


    // Any item unequips caused by trimming are sent before this pair, and again the old upgrade is
    // removed before the new one is equipped.
    List<Upgrade> unequipUpgradeList = new List<Upgrade>();
    unequipUpgradeList.Add(upgradeToUnequip);
    ToEngineMessage unequipMessage = new ToEngineMessage();
    unequipMessage.unequipUpgradesFromVehicleInventory = new UnequipUpgradesFromVehicleInventory(vehicleTypeId, unequipUpgradeList.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(unequipMessage);

    List<Upgrade> equipUpgrades = new List<Upgrade>();
    equipUpgrades.Add(upgradeToEquip);
    ToEngineMessage equipMessage = new ToEngineMessage();
    equipMessage.equipUpgradesToVehicleInventory = new EquipUpgradesToVehicleInventory(vehicleTypeId, equipUpgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(equipMessage);

    return true;
  }
  #endregion

  #region Vehicle Item Inventory

  /// <summary>
  /// Plain request with no checks; each item's count is the number of units asked to remove.
  /// </summary>
  public void RemoveItemsFromVehicleInventory(byte vehicleTypeId, List<Item> items)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.removeItemsFromVehicleInventory = new RemoveItemsFromVehicleInventory(vehicleTypeId, items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RemoveItemFromVehicleInventory(byte vehicleTypeId, uint itemType)
  {
    List<Item> items = new List<Item>();
    items.Add(new Item(itemType, 1));
    RemoveItemsFromVehicleInventory(vehicleTypeId, items);
  }

  #endregion

  #region Vehicle Upgrade Inventory

  public void RemoveUpgradesFromVehicleInventory(byte vehicleTypeId, List<Upgrade> upgrades)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.removeUpgradesFromVehicleInventory = new RemoveUpgradesFromVehicleInventory(vehicleTypeId, upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RemoveUpgradeFromVehicleInventory(byte vehicleTypeId, uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    upgrades.Add(new Upgrade(upgradeType, 1));
    RemoveUpgradesFromVehicleInventory(vehicleTypeId, upgrades);
  }

  #endregion

  #region Vehicle Item Equipped Addons

  /// <summary>
  /// Sends the list as given; the id-based overload below and LimitItemBayCapacity both fill in the
  /// full equipped counts before calling this.
  /// </summary>
  public void UnequipItemsFromVehicle(byte vehicleTypeId, List<Item> items)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.unequipItemsFromVehicleInventory = new UnequipItemsFromVehicleInventory(vehicleTypeId, items.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Unequips every equipped copy of the item by reading its current count from the vehicle's addon
  /// list; if it isn't listed, a count of 1 is sent.
  /// </summary>
  public void UnequipItemFromVehicle(byte vehicleTypeId, uint itemType)
  {
    List<Item> items = new List<Item>();
    uint count = 1;
    ProfileEquippedAddons.Addon currentAddon;
    if (LocalProfile.EquippedAddons.GetItemsForVehicle(vehicleTypeId).TryGetValue(itemType, out currentAddon))
    {
      count = (uint)currentAddon.count;
    }
    items.Add(new Item(itemType, count));
    UnequipItemsFromVehicle(vehicleTypeId, items);
  }


  #endregion

  #region Vehicle Upgrade Equipped Addons

  /// <summary>
  /// Before the upgrades are removed, each bay is shrunk by the total slots those upgrades gave.
  /// For example, removing upgrades that give 2 and 1 slots to a bay of capacity 6 trims it to 3
  /// items.
  /// </summary>
  public void UnequipUpgradesFromVehicle(byte vehicleTypeId, List<Upgrade> upgrades)
  {

    uint[] bayIDs = new uint[] { 1, 2 };
    foreach (var bayID in bayIDs)
    {
      // Reset for each bay, so the sum is per bay and not across both.
      UInt32 itemBayCapacityChange = 0;
      foreach (var upgrade in upgrades)
      {
        var upgradeGameData = GameUpgradeGen2.GetUpgrade(upgrade.id);
        itemBayCapacityChange += LocalProfile.EquippedAddons.GetItemBayCapacityChangeForUpgrade(upgradeGameData, bayID);
      }
      // A zero total means none of the removed upgrades affected this bay, so its items are left
      // untouched.
      if (itemBayCapacityChange > 0)
      {
        UInt32 cap = LocalProfile.EquippedAddons.GetItemBayCapacity(vehicleTypeId, bayID) - itemBayCapacityChange;
        LimitItemBayCapacity(vehicleTypeId, bayID, cap);
      }
    }

    ToEngineMessage message = new ToEngineMessage();
    message.unequipUpgradesFromVehicleInventory = new UnequipUpgradesFromVehicleInventory(vehicleTypeId, upgrades.ToArray());
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Removes all equipped copies of the upgrade, using the vehicle's current count or 1 when it
  /// isn't listed; the bay trimming in the list overload runs as well.
  /// </summary>
  public void UnequipUpgradeFromVehicle(byte vehicleTypeId, uint upgradeType)
  {
    List<Upgrade> upgrades = new List<Upgrade>();
    uint count = 1;
    ProfileEquippedAddons.Addon currentAddon;
    if (LocalProfile.EquippedAddons.GetUpgradesForVehicle(vehicleTypeId).TryGetValue(upgradeType, out currentAddon))
    {
      count = (uint)currentAddon.count;
    }
    upgrades.Add(new Upgrade(upgradeType, count));
    UnequipUpgradesFromVehicle(vehicleTypeId, upgrades);
  }

  #endregion

  #region No Longer New
  // The engine abstracts the "newness" of items and upgrades as separate sets
  // to the profile data--doing so means that updates to the profile don't
  // cause loss of newness state, and updates to newness don't impact
  // anything in the live profile otherwise. Because consumption of an "new"
  // item or upgrade is really a transaction (writing to the profile and
  // thus triggering a callback all game is listening to), we don't want to be
  // triggering all that extra machinery simply to observe that the player
  // has seen an item/upgrade. So we pass this "no longer new" message to the
  // engine and let it decide how and when to tell the rest of the game.
  public void SendItemNoLongerNew(uint itemId)
  {
    // Sent on its own; the new-item set is replaced only when the engine later sends
    // newItemsUpdated.
    ToEngineMessage message = new ToEngineMessage();
    message.itemNoLongerNew = new ItemNoLongerNew(itemId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void SendUpgradeNoLongerNew(uint upgradeId)
  {
    // Likewise, NewUpgradeSet changes only when the engine sends newUpgradesUpdated.
    ToEngineMessage message = new ToEngineMessage();
    message.upgradeNoLongerNew = new UpgradeNoLongerNew(upgradeId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }
  #endregion

  /// <summary>
  /// Forwards the flag only; nothing local records whether autosave is on.
  /// </summary>
  public void SendSetAutosaveEnabled(bool autosaveEnabled)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.setAutosaveEnabled = new SetAutosaveEnabled(autosaveEnabled);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// The request carries no data; what gets saved is whatever the engine holds at that moment.
  /// </summary>
  public void SendRequestSaveProfile()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestSaveProfile = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  #region Helper methods

  /// <summary>
  /// Drops items from the end of the bay's list until no more than newCapacity remain, then sends
  /// one unequip message for all of them. For example, 5 items and a capacity of 3 remove the last
  /// two.
  /// </summary>
  private void LimitItemBayCapacity(byte vehicleTypeId, uint bay, uint newCapacity)
  {
    List<GameItem> itemsInBay = LocalProfile.EquippedAddons.GetItemsForBay(vehicleTypeId, bay);
    List<Item> itemsToUnequip = new List<Item>();
    // When the bay already fits, the loop body never runs and nothing is sent.
    while (itemsInBay.Count > newCapacity)
    {
      int index = itemsInBay.Count - 1;
      GameItem lastItem = itemsInBay[index];
      itemsInBay.RemoveAt(index);
      uint count = 1;
      ProfileEquippedAddons.Addon currentAddon;
      // The count comes from the whole vehicle's item list, so all equipped copies of that type
      // are unequipped, not just the one in this bay; a missing entry falls back to 1.
      if (LocalProfile.EquippedAddons.GetItemsForVehicle(vehicleTypeId).TryGetValue(lastItem.ItemType, out currentAddon))
      {
        count = (uint)currentAddon.count;
      }
      itemsToUnequip.Add(new Item(lastItem.ItemType, count));
    }
    // Avoids sending an empty unequip message.
    if (itemsToUnequip.Count > 0)
    {
      UnequipItemsFromVehicle(vehicleTypeId, itemsToUnequip);
    }
  }

  #endregion

  #region Requests

  // Request the engine to tell us what our local profile is (and potentially give us updates later)
  public void RequestProfileData()
  {
    // Cleared before sending so that polling code waits until HandleRequestProfileDataCompleted
    // sets the flag to true again.
    IsDataRequestCompleted = false;
    ToEngineMessage message = new ToEngineMessage();
    message.requestProfileData = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

  }

  /// <summary>
  /// Reply, if any, arrives through the handlers registered in Initialize; this method does not
  /// wait.
  /// </summary>
  public void RequestProfileDataClad()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestProfileDataMessage = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Every request method below is send-only: none waits for a reply or changes LocalProfile
  /// itself.
  /// </summary>
  public void RequestAvatarPaperDoll()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestAvatarPaperDoll = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Request the engine to tell us the local list of missions we have (and potentially give us updates later)
  public void RequestMissions()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestMissions = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestItemInventory()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestItemInventory = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestUpgradeInventory()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestUpgradeInventory = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Takes a uint id, although the vehicle handlers store their results under a byte-sized id.
  /// </summary>
  public void RequestVehicleItems(uint vehicleTypeId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestVehicleItems = new RequestVehicleItems(vehicleTypeId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestVehicleUpgrades(uint vehicleTypeId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestVehicleUpgrades = new RequestVehicleUpgrades(vehicleTypeId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestAllVehicleProfileData()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestAllVehicleProfileData = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestAllCommanderRewardData()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestAllCommanderRewardData = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestAllLooseLootData()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestAllLooseLootData = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestOneCommanderRewardData(UInt16 commanderId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestOneCommanderRewardData = new RequestOneCommanderRewardData(commanderId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestLocalPlayerCommanderStars()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestLocalPlayerCommanderStars = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// The star type enum is cast to byte for the message; tryToMatchVehicle passes through unchanged
  /// and defaults to true.
  /// </summary>
  public void RequestOpenLootDrop(UInt16 commanderId, ECommanderStarType starType, bool tryToMatchVehicle = true)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestOpenLootDrop = new RequestOpenLootDrop(commanderId, (byte)starType, tryToMatchVehicle);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// The index identifies a loose drop for the engine; this method does not check it against
  /// LocalProfile.LooseLootDropIds.
  /// </summary>
  public void RequestOpenLooseLootDrop(UInt32 index, bool tryToMatchVehicle = true)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestOpenLooseLootDrop = new RequestOpenLooseLootDrop(index, tryToMatchVehicle);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  #endregion

  #region Messages

  /// <summary>
  /// The message body is not read; only the two events are raised, so listeners must look elsewhere
  /// for mission data.
  /// </summary>
  private void HandleMissionListUpdated(FromEngineMessage message)
  {
    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileMissionListUpdated != null)
    {
      OnLocalProfileMissionListUpdated();
    }
  }

  private void HandleAvatarPaperDollUpdated(FromEngineMessage message)
  {
    // The engine's paper doll replaces the local one before the events fire.
    LocalProfile.SetAvatarPaperDoll(message.avatarPaperDollUpdated.avatarPaperDoll);

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileAvatarPaperDollUpdated != null)
    {
      OnLocalProfileAvatarPaperDollUpdated();
    }
  }

  /// <summary>
  /// Full replacement: the dictionary is cleared first, so item types missing from the message drop
  /// out. A repeated id keeps its last count.
  /// </summary>
  private void HandleItemsInventoryUpdated(FromEngineMessage message)
  {
    LocalProfile.ItemInventoryCountDict.Clear();

    for (int i = 0; i < message.itemsInventoryUpdated.items.Length; i++)
    {
      var item = message.itemsInventoryUpdated.items[i];
      // Counts are cast to int for storage.
      LocalProfile.ItemInventoryCountDict[item.id] = (int)item.count;
    }

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileItemsInventoryUpdated != null)
    {
      OnLocalProfileItemsInventoryUpdated();
    }
  }

  /// <summary>
  /// Same clear-and-refill as items, applied to UpgradeInventoryCountDict.
  /// </summary>
  private void HandleUpgradesInventoryUpdated(FromEngineMessage message)
  {
    LocalProfile.UpgradeInventoryCountDict.Clear();

    for (int i = 0; i < message.upgradesInventoryUpdated.upgrades.Length; i++)
    {
      var upgrade = message.upgradesInventoryUpdated.upgrades[i];
      LocalProfile.UpgradeInventoryCountDict[upgrade.id] = (int)upgrade.count;
    }

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileUpgradesInventoryUpdated != null)
    {
      OnLocalProfileUpgradesInventoryUpdated();
    }
  }

  private void HandleVehicleItemsUpdated(FromEngineMessage message)
  {
    // The vehicle id is narrowed to byte, the key type used by EquippedAddons.
    byte vehicleTypeId = (byte)message.vehicleItemsUpdated.vehicleTypeId;

    // Gets or creates the vehicle's list and then clears it, so an empty message still leaves an
    // empty list for that vehicle. Other vehicles are not touched.
    ProfileEquippedAddons.AddonList vehicleItems = LocalProfile.EquippedAddons.GetOrCreateItemsForVehicle(vehicleTypeId);
    vehicleItems.Clear();

    for (int i = 0; i < message.vehicleItemsUpdated.items.Length; i++)
    {
      var item = message.vehicleItemsUpdated.items[i];
      vehicleItems.Add(new ProfileEquippedAddons.Addon(item.id, (int)item.count));
    }

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileVehicleItemsUpdated != null)
    {
      OnLocalProfileVehicleItemsUpdated();
    }
  }

  private void HandleVehicleUpgradesUpdated(FromEngineMessage message)
  {
    byte vehicleTypeId = (byte)message.vehicleUpgradesUpdated.vehicleTypeId;

    // Same per-vehicle replacement as items, for the vehicle's upgrade list.
    ProfileEquippedAddons.AddonList vehicleUpgrades = LocalProfile.EquippedAddons.GetOrCreateUpgradesForVehicle(vehicleTypeId);
    vehicleUpgrades.Clear();

    for (int i = 0; i < message.vehicleUpgradesUpdated.upgrades.Length; i++)
    {
      var upgrade = message.vehicleUpgradesUpdated.upgrades[i];
      vehicleUpgrades.Add(new ProfileEquippedAddons.Addon(upgrade.id, (int)upgrade.count));
    }

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileVehicleUpgradesUpdated != null)
    {
      OnLocalProfileVehicleUpgradesUpdated();
    }
  }

  private void HandleVehicleDataUpdated(FromEngineMessage message)
  {
    byte vehicleTypeId = (byte)message.vehicleDataUpdated.vehicleTypeId;

    // The whole engine message object is stored as that vehicle's data, replacing any earlier
    // entry for the same id.
    LocalProfile.VehicleDataDict[vehicleTypeId] = message.vehicleDataUpdated;

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileVehicleDataUpdated != null)
    {
      OnLocalProfileVehicleDataUpdated();
    }
  }

  /// <summary>
  /// Copies the engine's snapshot of the core profile fields into LocalProfile, overwriting earlier
  /// local values.
  /// </summary>
  private void HandleProfileUpdatedCallback(FromEngineMessage message)
  {
    ProfileUpdatedCallback cb = message.profileUpdatedCallback;

    LocalProfile.ProfileId = cb.profileId;
    LocalProfile.ProfileUuid = cb.profileUuid;
    LocalProfile.SetName(cb.name);
    // The message values are cast to match the ProfileData field types.
    LocalProfile.Coins = (uint)cb.coins;
    LocalProfile.TotalDistanceTravelled = cb.distanceInMM;
    LocalProfile.GamesCompleted = (ulong)cb.gamesPlayed;
    LocalProfile.HasSeenTraing = cb.hasSeenTraining;

    // Created on demand so the Clear and AddRange below, and later Adds, have a list to work on.
    if (LocalProfile.CompletedTrainingModules == null)
    {
      LocalProfile.CompletedTrainingModules = new List<uint>();
    }
    // Replaces the list rather than merging, so the engine's list wins over entries added locally
    // by AddTrainingModuleAsCompleted.
    LocalProfile.CompletedTrainingModules.Clear();
    LocalProfile.CompletedTrainingModules.AddRange(cb.completedTrainingModules);

    LocalProfile.MedalsDictionary.Clear();
    // medalIds and medalCounts are read as parallel arrays indexed by position, so medalCounts
    // needs at least as many entries as medalIds. A repeated id keeps its last count.
    for (int i = 0; i < cb.medalIds.Length; i++)
    {
      LocalProfile.MedalsDictionary[cb.medalIds[i]] = cb.medalCounts[i];
    }

    // The engine's settings object replaces the local one; SendPlayerSettings later sends back
    // whatever this field holds.
    LocalProfile.PlayerSettings = cb.playerSettings;

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileDataUpdated != null)
    {
      OnLocalProfileDataUpdated();
    }
  }

  private void HandleCommanderRewardsUpdatedCallback(FromEngineMessage message)
  {
    CommanderRewardsUpdatedCallback cb = message.commanderRewardsUpdatedCallback;

    // Rewards are stored per commander id, and a new message replaces that commander's previous
    // array.
    LocalProfile.CommanderRewardsDict[cb.commanderId] = cb.lootReceived;

    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileCommanderRewardsUpdated != null)
    {
      OnLocalProfileCommanderRewardsUpdated();
    }
  }


  private void HandleLooseLootUpdatedCallback(FromEngineMessage message)
  {
    LooseLootUpdatedCallback cb = message.looseLootUpdatedCallback;

    // The drop id array is stored as received, replacing the previous one.
    LocalProfile.LooseLootDropIds = cb.lootDropIds;
    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileLooseLootUpdated != null)
    {
      OnLocalProfileLooseLootUpdated();
    }
  }

  /// <summary>
  /// The contents are forwarded to listeners only and are never stored in LocalProfile.
  /// </summary>
  private void HandleLootOpenedContentsCallback(FromEngineMessage message)
  {
    LootOpenedContentsCallback cb = message.lootOpenedContentsCallback;

    if (OnLootOpenedContentsCallback != null)
    {
      OnLootOpenedContentsCallback.Invoke(this, cb.lootReceived);
    }
  }

  private void HandleCommanderStarDataCallback(FromEngineMessage message)
  {
    // Update local profile's data for the commander
    LocalPlayerCommanderStars data = message.localPlayerCommanderStars;
    CommanderGameData gameData;
    // An existing entry gets its star type updated; otherwise a new CommanderGameData is stored
    // for the commander. The attempt count below is written in both cases.
    if (LocalProfile.CommanderStarsDict.TryGetValue(data.commanderId, out gameData))
    {
      gameData.StarType = (ECommanderStarType)data.starLevel;
    }
    else
    {
      LocalProfile.CommanderStarsDict[data.commanderId] = new CommanderGameData((ECommanderStarType)data.starLevel);
    }
    // The attempt count is stored per commander id, overwriting any earlier value.
    LocalProfile.CommanderTournamentAttemptDict[data.commanderId] = data.attemptCount;

    DAS.Info("ProfileService.CommanderStars", "commander " + data.commanderId + ": star level " + data.starLevel);

    // Notify that we've updated
    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }

    if (OnLocalProfileCommanderStarDataUpdated != null)
    {
      OnLocalProfileCommanderStarDataUpdated();
    }
  }

  /// <summary>
  /// Newness is kept as a separate set that is cleared and refilled on each message; ids are cast
  /// to int.
  /// </summary>
  private void HandleNewItemsUpdated(FromEngineMessage msg)
  {
    NewItemsUpdated data = msg.newItemsUpdated;
    HashSet<int> localItemSet = LocalProfile.NewItemSet;
    localItemSet.Clear();
    foreach (var item in data.itemIds)
    {
      localItemSet.Add((int)item);
    }

    // The logged number is the array length, which can exceed the set size when ids repeat.
    DAS.Info("ProfileService.NewItemsUpdated", string.Empty + data.itemIds.Length + " new items");

    // Notify that we've updated
    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }
    if (OnLocalProfileNewItemsUpdated != null)
    {
      OnLocalProfileNewItemsUpdated();
    }
  }

  /// <summary>
  /// Same clear-and-refill as new items, for upgrade ids.
  /// </summary>
  private void HandleNewUpgradesUpdated(FromEngineMessage msg)
  {
    NewUpgradesUpdated data = msg.newUpgradesUpdated;
    HashSet<int> localUpgradeSet = LocalProfile.NewUpgradeSet;
    localUpgradeSet.Clear();
    foreach (var item in data.upgradeIds)
    {
      localUpgradeSet.Add((int)item);
    }

    DAS.Info("ProfileService.NewUpgradesUpdated", string.Empty + data.upgradeIds.Length + " new upgrades");

    // Notify that we've updated
    if (OnLocalProfileUpdated != null)
    {
      OnLocalProfileUpdated();
    }
    if (OnLocalProfileNewUpgradesUpdated != null)
    {
      OnLocalProfileNewUpgradesUpdated();
    }
  }

  /// <summary>
  /// Sends the count as given; no local counter is kept here.
  /// </summary>
  public void SetTimesSelected(UInt32 vehicleTypeID, UInt64 count)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.setTimesSelected = new SetTimesSelected(vehicleTypeID, count);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Sends the current LocalProfile.PlayerSettings, whether set by the last profile update or
  /// changed since through GetLocalProfile.
  /// </summary>
  public void SendPlayerSettings()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.sendPlayerSettings = new SendPlayerSettings(LocalProfile.PlayerSettings);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Forwards the reward ids to OnVirtualRewardsAvailable only; neither LocalProfile nor
  /// OnLocalProfileUpdated is touched.
  /// </summary>
  private void HandleVirtualRewardsReceivedCallback(FromEngineMessage message)
  {
    VirtualRewardsReceivedCallback cb = message.virtualRewardsReceivedCallback;

    if (OnVirtualRewardsAvailable != null)
    {
      OnVirtualRewardsAvailable(cb.rewards);
    }
  }

  /// <summary>
  /// The byte is sent as given; LocalProfile.HasSeenTraing changes only on the next profile update.
  /// </summary>
  public void UpdateHasSeenTraining(byte hasSeenTrainingValue)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.updateHasSeenTraining = new UpdateHasSeenTraining(hasSeenTrainingValue);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Unlike most senders, this one records the module locally right away, before the engine
  /// confirms. It needs CompletedTrainingModules to exist and does not check for duplicates. The
  /// next profile update replaces the list with the engine's.
  /// </summary>
  public void AddTrainingModuleAsCompleted(uint trainingModuleID)
  {
    LocalProfile.CompletedTrainingModules.Add(trainingModuleID);

    ToEngineMessage message = new ToEngineMessage();
    message.addTrainingModuleAsCompleted = new AddTrainingModuleAsCompleted(trainingModuleID);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }
  #region Campaigns
  /// <summary>
  /// Send-only request for campaign data; the reply is handled by the campaign handler registered
  /// in Initialize.
  /// </summary>
  public void RequestProfileCampaignData()
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestCampaignProfileDataMessage = new Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Sends the data without storing it in LocalProfile; SaveCampaignResults stores it before
  /// calling this.
  /// </summary>
  public void SaveProfileCampaignData(CampaignProfileData data)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.saveCampaignProfileDataMessage = new CampaignProfileDataMessage(data);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Merges one mission's completed tasks into the saved campaign tree, keyed by campaign, then
  /// chapter, then commander. It creates any missing level, stores the rebuilt data in LocalProfile
  /// and sends it to the engine.
  /// </summary>
  public void SaveCampaignResults(CampaignMission mission, List<DirectedTaskMeta> completedMissions)
  {
    var data = CampaignProfileData.GetMutable(LocalProfile.CampaignProfileData);
    string identifier = mission.Chapter.Campaign.Identifier;
    string chapterId = mission.Chapter.ChapterId;
    // Converting the commanderId to a string because we moved from Dictionary<int, T> to Dictionary<string, T1>
    string commanderId = mission.CommanderId.ToString();
    // Each level is created only when its key is absent, so data already saved for other chapters
    // or commanders is kept.
    if (!data.CampaignSaveData.ContainsKey(identifier))
    {
      data.CampaignSaveData[identifier] = new MutableCampaignSaveData();
    }
    if (!data.CampaignSaveData[identifier].CampaignChapters.ContainsKey(chapterId))
    {
      data.CampaignSaveData[identifier].CampaignChapters[chapterId] = new MutableCampaignChapter();
    }
    MutableCampaignMission campaignMission;
    if (!data.CampaignSaveData[identifier].CampaignChapters[chapterId].CampaignMissions.ContainsKey(commanderId))
    {
      campaignMission = new MutableCampaignMission();
      data.CampaignSaveData[identifier].CampaignChapters[chapterId].CampaignMissions[commanderId] = campaignMission;
    }
    else
    {
      campaignMission = data.CampaignSaveData[identifier].CampaignChapters[chapterId].CampaignMissions[commanderId];
    }
    // Union keeps the existing order and drops duplicates. For example, saved tasks [a, b] merged
    // with completed names [b, c] become [a, b, c].
    campaignMission.CompletedTasks =
      campaignMission.CompletedTasks.Union(completedMissions.Select(delegate (DirectedTaskMeta meta)
      {
        return meta.name;
      })).ToList();
    // The local copy is updated before the send, so readers see the merged tasks without waiting
    // for the engine.
    LocalProfile.CampaignProfileData = CampaignProfileData.GetClad(data);
    SaveProfileCampaignData(LocalProfile.CampaignProfileData);
  }
  #endregion
  /// <summary>
  /// Cleared by RequestProfileData and set only by HandleRequestProfileDataCompleted; it stays true
  /// until the next request.
  /// </summary>
  public bool IsDataRequestCompleted;
  private void HandleRequestProfileDataCompleted(FromEngineMessage message)
  {
    IsDataRequestCompleted = true;
  }

  /// <summary>
  /// Replaces the local campaign data and raises only the campaign event, not
  /// OnLocalProfileUpdated.
  /// </summary>
  private void HandleRequestProfileCampaignDataCompleted(FromEngineMessage message)
  {
    CampaignProfileData data = message.requestCampaignProfileDataCallback.campaignData;
    LocalProfile.CampaignProfileData = data;
    if (OnLocalProfileCampaignDataUpdated != null)
    {
      OnLocalProfileCampaignDataUpdated();
    }
  }
  /// <summary>
  /// Stores the full profile message and also takes its campaign part, so both fields come from the
  /// same message. Only the campaign event is raised.
  /// </summary>
  private void HandleRequestProfileDataCallback(FromEngineMessage message)
  {
    MetaGame.ProfileData data = message.requestProfileCladCallback.profileData;
    LocalProfile.ProfileDataClad = data;
    LocalProfile.CampaignProfileData = data.campaignData;
    if (OnLocalProfileCampaignDataUpdated != null)
    {
      OnLocalProfileCampaignDataUpdated();
    }
  }

  #endregion
}
