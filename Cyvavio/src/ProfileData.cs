using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using MetaGame;
using Cyvavio.Core.Utilities;
using Cyvavio;
using static Cyvavio.ApplicationServices;

public class ProfileData
{
  public static readonly uint VEHILCE_ITEM_INVENTORY_MAX_SIZE = 10;

  public ProfileData()
  {
    MedalsDictionary = new Dictionary<ushort, ushort>();
    ItemInventoryCountDict = new Dictionary<uint, int>();
    UpgradeInventoryCountDict = new Dictionary<uint, int>();
    CommanderRewardsDict = new Dictionary<ushort, LootReceived[]>();
    CommanderStarsDict = new Dictionary<ushort, CommanderGameData>();
    CommanderTournamentAttemptDict = new Dictionary<ushort, ulong>();
    VehicleDataDict = new Dictionary<byte, VehicleDataUpdated>();
    MissionData = new MissionUserData();
    EquippedAddons = new ProfileEquippedAddons(this);
    NewItemSet = new HashSet<int>();
    NewUpgradeSet = new HashSet<int>();
    // An empty array rather than null, so callers can loop over it without a check.
    LooseLootDropIds = new uint[0];
    // A focus of -1 is the starting value, kept until a mission focus is set.
    missionSelectFocus = -1f;
    PlayerSettings = new PlayerSettings();
  }

  public ulong ProfileId;
  public string ProfileUuid;
  string Name;
  public uint? SelectedChapter { get; set; }
  public uint Coins;
  public ulong TotalDistanceTravelled;
  public uint VehiclesRaced;
  public ulong GamesCompleted;
  public ulong TotalMedalCount;
  public bool CoraxUnlocked;
  public float missionSelectFocus;

  public byte HasSeenTraing;

  public List<uint> CompletedTrainingModules;
  public MissionUserData MissionData;
  public List<ChapterData> Chapters;
  AvatarPaperDoll avatarPaperDollData;
  public Dictionary<ushort, ushort> MedalsDictionary;
  public Dictionary<uint, int> ItemInventoryCountDict;
  public Dictionary<uint, int> UpgradeInventoryCountDict;
  public Dictionary<ushort, LootReceived[]> CommanderRewardsDict;
  public Dictionary<ushort, CommanderGameData> CommanderStarsDict;
  public Dictionary<ushort, ulong> CommanderTournamentAttemptDict;
  public HashSet<int> NewItemSet;
  public HashSet<int> NewUpgradeSet;

  public string GetName()
  {
    // A null or empty name is returned as is, not localized.
    if (string.IsNullOrEmpty(Name))
    {
      return Name;
    }
    // The stored name is compared in upper case, so "guest" in any case shows the localized guest
    // label.
    if (Name.ToUpper() == "GUEST")
    {
      return Localization.Get("username.guest");
    }
    return Name.ToUpper();
  }

  public void SetName(string newName)
  {
    Name = newName;
  }

  public MetaGame.ProfileData ProfileDataClad;

  public CampaignProfileData CampaignProfileData = default(CampaignProfileData);

  public ProfileEquippedAddons EquippedAddons;
  public Dictionary<byte, VehicleDataUpdated> VehicleDataDict;
  public uint[] LooseLootDropIds;
  public PlayerSettings PlayerSettings;

  // Determines if an item can be added to the vehicle inventory (max size is 10)
  public bool VehicleItemInventoryIsFull(byte vehicleTypeId) {
    return VehicleItemInventoryWillExceedMax(vehicleTypeId, 1);
  }

  public bool VehicleItemInventoryWillExceedMax(byte vehicleTypeId, int value) {
    ProfileEquippedAddons.AddonList items = EquippedAddons.GetItemsForVehicle(vehicleTypeId);
    // A vehicle with no item list counts as full, so items cannot be added until
    // GetOrCreateItemsForVehicle has made a list.
    return items == null || items.Count + value > VEHILCE_ITEM_INVENTORY_MAX_SIZE;
  }

  // Returns how many Power Points have been used to equip items on a particular vehicle.
  public uint GetPointsUsed(byte vehicleModelID) {
    uint pointsUsed = 0;

    // This reads the local profile from the service, not this instance, so on any other
    // ProfileData the result is the local player's.
    ProfileEquippedAddons.AddonList items = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(vehicleModelID);
    if (items != null) {
      foreach (ProfileEquippedAddons.Addon item in items) {
        GameItem gameItem = GameItem.GetItem(item.id);
        if (gameItem != null) {
          // A level 1 item costs no points, a level 3 item costs two. A level of 0 would wrap the
          // unsigned value around.
          pointsUsed += (uint)(gameItem.Level - 1);
        }
      }
    }

    return pointsUsed;
  }

  // Returns how many Power Points are still available to equip to a vehicle (points available - points used)
  public uint GetPointsAvailable(byte vehicleModelID) {
    uint pointsUsed = ApplicationServices.ProfileService.GetLocalProfile().GetPointsUsed(vehicleModelID);
    uint pointsAvailable = ApplicationServices.ProfileService.GetLocalProfile().GetVehiclePowerPointsForCurrentLevel(vehicleModelID);

    // The subtraction is unsigned, so if more points are used than available the result wraps to a
    // very large number instead of going negative.
    return pointsAvailable - pointsUsed;
  }

  // Gets a string showing how many items are currently equipped to the vehicle (x/y)
  public string ItemConsumedSlotString(byte VehicleTypeId) {
    ProfileEquippedAddons.AddonList items = EquippedAddons.GetItemsForVehicle(VehicleTypeId);
    //if there are no item slots yet, we can return an empty string since there will be no UI.
    if (items != null) {
      // Total capacity is the sum of both bays, between two and eight slots.
      uint itemCapacity = EquippedAddons.GetItemBayCapacity(VehicleTypeId,(uint)BayType.TopBay) 
        + EquippedAddons.GetItemBayCapacity(VehicleTypeId, (uint)BayType.BottomBay);
      return string.Format("Item Slots: {0}/{1}", items.Count, itemCapacity);
    }
    return string.Empty;
  }

  public uint GetVehicleLevel(byte vehicleModelId) {
    VehicleDataUpdated vehicleStats = this.VehicleDataDict[vehicleModelId];
    return vehicleStats.level;
  }
  public uint GetVehicleXP(byte vehicleTypeId) {
    VehicleDataUpdated vehicleStats = this.VehicleDataDict[vehicleTypeId];
    return (uint)vehicleStats.xp;
  }

  public uint GetVehicleXPForCurrentLevel(byte vehicleTypeId) {
    VehicleDataUpdated vehicleStats = this.VehicleDataDict[vehicleTypeId];
    return vehicleStats.xpForCurrentLevel;
  }

  public uint GetVehicleXPForNextLevel(byte vehicleTypeId) {
    VehicleDataUpdated vehicleStats = this.VehicleDataDict[vehicleTypeId];
    return vehicleStats.xpForNextLevel;
  }

  public uint GetVehiclePowerPointsForCurrentLevel(byte vehicleTypeId) {
    VehicleDataUpdated vehicleStats = this.VehicleDataDict[vehicleTypeId];
    return vehicleStats.powerPointsForCurrentLevel;
  }
  public uint GetRank() {
    uint rank = 0;

    foreach (byte vehicleModel in VehicleDataDict.Keys) {
      var vehStats = VehicleDataDict[vehicleModel];
      // Rank counts the levels gained beyond 1 across all vehicles, so three vehicles at level 2
      // give a rank of 3.
      rank += vehStats.level - 1;
    }

    return rank;
  }

  public float GetTournamentProgress() {
    if (FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor)) 
    {
      // This divides the stars earned by the stars in the campaign.
      return ApplicationServices.CampaignService.TotalStarsEarned / (float)ApplicationServices.CampaignService.TotalStarsInCampaign;
    }
    else 
    {
      // Progress is defined as # commander defeated / total commanders
      int numComplete = GetNumberMissionsCompleted();
      // With no commanders the float division is 0/0, which gives NaN rather than throwing.
      return (float)numComplete / (float)CommanderStarsDict.Values.Count;
    }
  }

  public int GetCurrentChapter()
  {
    return CampaignData.CurrentCampaign.GetMissionWithIndex(GetCurrentMission()).Chapter;
  }

  public bool IsChampion()
  {
    List<MissionData> missions = CampaignData.CurrentCampaign.GetAllMissions();
    // The player is champion once the last mission in the campaign has any stars; an empty mission
    // list throws here.
    return (missions[missions.Count - 1].StarsEarned > 0);
  }

  public int GetNumberMissionsCompleted() {
    int numCompleted = 0;
    foreach (CommanderGameData gameData in CommanderStarsDict.Values) {
      if (gameData.StarType > 0) {
        numCompleted += 1;
      }
    }
    return numCompleted;
  }

  public int GetCurrentMission() {
    return ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
  }

  public uint GetStarCount() {
    if (FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor)) 
    {
      return ApplicationServices.CampaignService.TotalStarsEarned;
    }
    else 
    {
      // Only star types of 4 or less are added up, so larger values are left out of the total.
      uint starCount = CommanderStarsDict.Values.Select(e => e).Where(e => (int)e.StarType <= 4).Select(e => (uint)e.StarType).Aggregate(0u, (n, e) => n+e);
      return starCount;
    }
  }

  public uint GetLegacyTournamentAttempts()
  {
    // Each count is cut to 32 bits before summing, and the total is cut to 32 bits again.
    uint attempts = (uint)CommanderTournamentAttemptDict.Sum(kvp => (long)(uint)kvp.Value);
    return attempts;
  }

  public uint GetLegacyTournamentMissionsCompleted() {
    return (uint)GetNumberMissionsCompleted();
  }

  public uint GetMaxStarCount()
  {
    if (FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor)) 
    {
      return ApplicationServices.CampaignService.TotalStarsInCampaign;
    }
    else 
    {
      // Every commander adds three to the maximum, whatever it has earned.
      uint starCount = CommanderStarsDict.Values.Select(e => e).Select(e => 3u).Aggregate(0u, (n, e) => n + e);
      return starCount;
    }
  }

  public uint GetStarsEarned(uint commanderId)
  {
    // The id is cut to 16 bits, so ids above 65535 look up a different commander.
    if(CommanderStarsDict.ContainsKey((ushort)commanderId))
    {
      return (uint)CommanderStarsDict[(ushort)commanderId].StarType;
    }
    return 0;
  }

  public ulong GetCommanderTournamentAttemptCount(uint commanderId)
  {
    if(CommanderTournamentAttemptDict.ContainsKey((ushort)commanderId))
    {
      return CommanderTournamentAttemptDict[(ushort)commanderId];
    }
    return 0;
  }
  /// <summary>
  /// Returns the avatar paper doll, creating a default one where every
  /// part id is 1 if none has been set.
  /// </summary>
  public AvatarPaperDoll GetAvatarPaperDollData()
  {
    if(this.avatarPaperDollData == null)
    {
      this.avatarPaperDollData = new AvatarPaperDoll(1, 1, 1, 1, 1, 0, 0);
    }
    return this.avatarPaperDollData;
  }



  public void SetAvatarPaperDoll(AvatarPaperDoll avatar)
  {
    avatarPaperDollData = avatar;
  }

  /// <summary>
  /// Names for the ids of AvatarPaperDoll. Character ids count from 1 (the default doll above is
  /// character 1), so the second driver is 2.
  /// </summary>
  public static class PaperDollAvatarData
  {
    public static class Character
    {
      public const ushort char_2 = 2;
    }
  }

  public enum TrainingOverlays { ClickHolePlayModeSelect, ClickHoleTrainingModuleBasics }; 
  public bool HasSeenTraining(TrainingOverlays overlay)
  {
    // HasSeenTraing is one byte used as a bit set; BitArray maps bit 0 to the least significant
    // bit, so each TrainingOverlays value is a bit index and only eight overlays fit.
    BitArray bitArray = new BitArray(new byte[] { HasSeenTraing });
    return bitArray[(int)overlay];
  }

  public void SetHasSeenTraining(TrainingOverlays overlay, bool hasSeen)
  {
    // The byte is unpacked, one bit changed and packed back, so the flags of the other overlays
    // are kept as they were.
    BitArray bitArray = new BitArray(new byte[] { HasSeenTraing });
    bitArray[(int)overlay] = hasSeen;
    byte[] trainingResult = new byte[1];
    bitArray.CopyTo(trainingResult, 0);
    HasSeenTraing = trainingResult[0];
    // The service gets the whole packed byte, not just the changed flag.
    ApplicationServices.ProfileService.UpdateHasSeenTraining(HasSeenTraing);
  }

  public bool IsTrainingModuleCompleted(uint trainingModuleID)
  {
    return CompletedTrainingModules.Contains(trainingModuleID);
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder();

    sb.Append("ProfileData ToString");
    sb.Append(" ProfileId: " + this.ProfileId);
    sb.Append(" ProfileUuid: " + this.ProfileUuid);
    sb.Append(" Name: " + this.Name);
    sb.Append(" Coins: " + this.Coins);
    sb.Append(" TotalDistanceTravelled: " + this.TotalDistanceTravelled);
    sb.Append(" VehiclesRaced: " + this.VehiclesRaced);
    sb.Append(" GamesCompleted: " + this.GamesCompleted);
    sb.Append(" TotalMedalCount: " + this.TotalMedalCount);
    sb.Append(" MedalMapSize: " + this.MedalsDictionary.Count);

    foreach (ushort medal in MedalsDictionary.Keys) {
      sb.Append(" Medal: " + medal + " Count: " + MedalsDictionary[medal]);
    }

    sb.Append(" Corax Unlocked: " + CoraxUnlocked);
    sb.Append(" Item Inventory Count: " + ItemInventoryCountDict.Count);
    sb.Append(" Upgrade Inventory Count: " + UpgradeInventoryCountDict.Count);
    sb.Append(" Addons: " + EquippedAddons);

    return sb.ToString();
  }
}

public class ProfileEquippedAddons {
  private Dictionary<byte, AddonList> VehicleItemInventory;
  private Dictionary<byte, AddonList> VehicleUpgradeInventory;
  private ProfileData Profile;

  public class Addon {
    public uint id;
    public int count;

    public Addon(uint addonId, int addonCount) {
      id = addonId;
      count = addonCount;
    }
  }

  public class AddonList : List<Addon> {
    public AddonList() {
    }

    public Addon Find(uint addonId) => Find(addon => addon.id == addonId);
    public bool TryGetValue(uint addonId, out Addon returnAddon) {
      returnAddon = Find(addonId);
      return returnAddon != null;
    }
  }

  public ProfileEquippedAddons(ProfileData profile) {
    VehicleItemInventory = new Dictionary<byte, AddonList>();
    VehicleUpgradeInventory = new Dictionary<byte, AddonList>();
    Profile = profile;
  }

  /// <summary>
  /// Get all the items equipped for the given vehicle.
  /// </summary>
  public AddonList GetItemsForVehicle(byte vehicleId) {
    if (VehicleItemInventory.ContainsKey(vehicleId)) {
      return VehicleItemInventory[vehicleId];
    }
    return null;
  }

  /// <summary>
  /// Get all the items equipped for the given vehicle. Create a new
  /// AddonList if one doesn't exist.
  /// </summary>
  public AddonList GetOrCreateItemsForVehicle(byte vehicleId) {
    AddonList items;
    if ( !VehicleItemInventory.TryGetValue(vehicleId, out items) ) {
      items = new AddonList();
      VehicleItemInventory[vehicleId] = items;
    }
    return items;
  }

  /// <summary>
  /// Return the extra bay capacity granted by the given upgrade.
  /// </summary>
  public uint GetItemBayCapacityChangeForUpgrade(GameUpgradeGen2 upgrade, uint bayType) {
    if (upgrade == null) {
      return 0;
    }

    // An upgrade only counts toward the bay whose effect name matches it, so a top-bay upgrade
    // adds nothing to the bottom bay.
    bool isValid = upgrade.EffectName == "top_item_bay_slot" && bayType == (uint)BayType.TopBay;
    isValid = isValid || upgrade.EffectName == "bottom_item_bay_slot" && bayType == (uint)BayType.BottomBay;

    if (isValid) {
        // EffectValue is parsed as a float and truncated toward zero, so "1.9" adds one slot; a
        // string that does not parse throws a FormatException here.
        return (uint)float.Parse(upgrade.EffectValue);
    }

    return 0;
  }

  /// <summary>
  /// Return the total item capacity for the given item bay.
  /// </summary>
  public uint GetItemBayCapacity(byte vehicleId, uint bayType) {
    // Everyone's base capacity is 1 item.
    uint capacity = 1;

    AddonList upgrades = GetUpgradesForVehicle(vehicleId);
    if (upgrades != null) {
      foreach (Addon addon in upgrades) {
        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(addon.id);
        if (upgrade != null) {
          capacity += GetItemBayCapacityChangeForUpgrade(upgrade, bayType);
        }
      }
    }

    // The cap is applied after summing, so three "+1" upgrades and one "+2" upgrade still give
    // four, not six.
    if (capacity > 4) {
      capacity = 4;
    }

    return capacity;
  }

  /// <summary>
  /// Returns the items that a player has attached to their vehicle
  /// in the specified bay.
  /// </summary>
  /// <returns>The equipped items in that bay</returns>
  /// <param name="vehicleId">The vehicle to get the items from</param>
  /// <param name="bayType">The id of the bay we wish to select from</param>
  public List<GameItem> GetItemsForBay(byte vehicleId, uint bayType) {
    List<GameItem> gameItems = new List<GameItem>();

    AddonList items = GetItemsForVehicle(vehicleId);
    if (items != null) {
      foreach (Addon item in items) {
        GameItem gi = GameItem.GetItem(item.id);
        if (gi.BayType == bayType)
        {
          gameItems.Add(gi);
        }
      }
    }

    return gameItems;
  }

  /// <summary>
  /// Return the last item in a filled bay for the given new item.
  /// </summary>
  public GameItem GetLastItemIfBayIsFull(byte vehicleId, GameItem item) {
    List<GameItem> items = GetItemsForBay(vehicleId, item.BayType);
    // The list must be non-empty and at least as long as the bay capacity; the item returned is
    // the one that was equipped last into that bay.
    if ( items.Count > 0 && items.Count >= GetItemBayCapacity(vehicleId, item.BayType) ) {
      return items[items.Count - 1];
    }
    return null;
  }

  /// <summary>
  /// Get all the upgrades equipped for the given vehicle.
  /// </summary>
  public AddonList GetUpgradesForVehicle(byte vehicleId) {
    if (VehicleUpgradeInventory.ContainsKey(vehicleId)) {
      return VehicleUpgradeInventory[vehicleId];
    }
    return null;
  }

  public AddonList GetOrCreateUpgradesForVehicle(byte vehicleId) {
    AddonList upgrades;
    if (!VehicleUpgradeInventory.TryGetValue(vehicleId, out upgrades)) {
      upgrades = new AddonList();
      VehicleUpgradeInventory[vehicleId] = upgrades;
    }
    return upgrades;
  }

  public uint GetEquippedUpgradePoints(byte vehicleId) {
    // Calling this for a vehicle with no upgrades leaves an empty list stored for it as a side
    // effect.
    AddonList upgrades = GetOrCreateUpgradesForVehicle(vehicleId);
    uint points = 0;
    foreach (Addon upgrade in upgrades) {
      GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(upgrade.id);
      points += gameUpgrade.NumSlotsUsed * (uint)upgrade.count;
    }
    return points;
  }

  public bool CanEquipUpgrade(byte vehicleId, uint upgradeId, int count) {
    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(upgradeId);
    if (upgrade == null) {
      DAS.Error("ProfileEquippedAddons.CanEquipUpgrade", "upgrade doesn't exist: " + upgradeId);
      return false;
    }

    return CanEquipUpgrade(vehicleId, upgrade, count);
  }

  public uint GetUpgradeCapacityForVehicle(byte vehicleId) {
    VehicleDataUpdated vehicleData;
    Profile.VehicleDataDict.TryGetValue(vehicleId, out vehicleData);
    if (vehicleData != null) {
      return vehicleData.upgradeCapacity;
    }
    return 0;
  }

  public uint GetUpgradeSlotsRemaining(byte vehicleId) {
    uint capacity = GetUpgradeCapacityForVehicle(vehicleId);
    uint used = GetEquippedUpgradePoints(vehicleId);
    // Like GetPointsAvailable, this wraps around if the equipped points are above the capacity; a
    // vehicle with no data has a capacity of 0.
    return capacity - used;
  }

  /// <summary>
  /// Determines whether or not the given vehicle has enough upgrade points to equip another 'count' copies of 'upgrade'
  /// </summary>
  /// <returns><c>true</c> if this instance can equip upgrade the specified vehicleId upgrade count; otherwise, <c>false</c>.</returns>
  public bool CanEquipUpgrade(byte vehicleId, GameUpgradeGen2 upgrade, int count) {
    uint points = GetEquippedUpgradePoints(vehicleId);

    // if we have that upgrade type already, find out how many points it is currently taking up and subtract
    GameUpgradeGen2 currentSameTypeUpgrade = GetSameTypeUpgradeIfEquipped(vehicleId, upgrade);
    if (currentSameTypeUpgrade != null) {
      // An equipped upgrade with the same effect is treated as replaced, so its slot cost is taken
      // off before the new one is checked. Only NumSlotsUsed is taken off once, not times its
      // count.
      points -= currentSameTypeUpgrade.NumSlotsUsed;
    }

    // For example, with 5 points used, a same-effect upgrade of 2 being replaced, and a new
    // upgrade of 3 slots with count 1, the check is 3 + 3 = 6 against the capacity.
    // VehicleDataDict must hold the vehicle or this line throws KeyNotFoundException.
    if (points + upgrade.NumSlotsUsed * count > Profile.VehicleDataDict[vehicleId].upgradeCapacity) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Go through the list of upgrades for the vehicle and look for one of the same type as the given upgrade.
  /// If we find one, return it, otherwise return null.
  /// </summary>
  public GameUpgradeGen2 GetSameTypeUpgradeIfEquipped(byte vehicleId, GameUpgradeGen2 upgrade) {
    AddonList vehicleUpgrades = GetUpgradesForVehicle(vehicleId);
    if (vehicleUpgrades != null) {
      foreach (Addon vehicleUpgrade in vehicleUpgrades) {
        GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(vehicleUpgrade.id);
        // An empty effect name never matches, so upgrades that have no effect never count as the
        // same type as each other.
        if (gameUpgrade.EffectName != string.Empty && gameUpgrade.EffectName == upgrade.EffectName) {
          return gameUpgrade;
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Determines if 'upgrades' can be added to the vehicle along with what is given currently
  /// </summary>
  /// <returns><c>true</c> if this instance can equip upgrades the specified vehicleId upgrades; otherwise, <c>false</c>.</returns>
  public bool CanEquipUpgrades(byte vehicleId, List<Upgrade> upgrades) {
    uint currentUsedPoints = GetEquippedUpgradePoints(vehicleId);
    uint addedPoints = 0;
    foreach (Upgrade upgrade in upgrades) {
      GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade(upgrade.id);
      // An unknown upgrade id makes the whole set fail rather than being skipped.
      if (gameUpgrade == null) {
        return false;
      }
      // Unlike CanEquipUpgrade, same-effect upgrades are not taken off here; every upgrade in the
      // list adds its full cost.
      addedPoints += gameUpgrade.NumSlotsUsed * upgrade.count;
    }

    if (currentUsedPoints + addedPoints > Profile.VehicleDataDict[vehicleId].upgradeCapacity) {
      return false;
    }

    return true;
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder();

    sb.Append("ProfileEquippedAddons ToString [");

    foreach (var vehicleInventory in VehicleUpgradeInventory) {
      sb.Append(" Vehicle Id: " + vehicleInventory.Key + " Upgrade Count: " + vehicleInventory.Value.Count);
    }

    foreach (var vehicleInventory in VehicleItemInventory) {
      sb.Append(" Vehicle Id: " + vehicleInventory.Key + " Item Count: " + vehicleInventory.Value.Count);
    }

    sb.Append(" ]");

    return sb.ToString();
  }
}
