/*
 * Wraps each upgrade record sent by the engine in read-only properties and keeps a static cache of
 * these wrappers keyed by id. RefreshGameUpgrades sends the request through one shared
 * GameUpgradeDelegate. When the reply comes back, ReceiveUpgradeList rebuilds the whole cache.
 * GetUpgrade and GetAllUpgrades read that cache, so they reflect only the most recent reply.
 */
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class GameUpgradeGen2 {

  private GameUpgrade _cladUpgrade;
  
  /// <summary>
  /// Only ReceiveUpgradeList creates instances, each wrapping one engine record.
  /// </summary>
  private GameUpgradeGen2(GameUpgrade inCladUpgrade) {
    _cladUpgrade = inCladUpgrade;
  }

  public ushort Id { get { return _cladUpgrade.vehicleAddOn.id; } }
  public ushort UpgradeDefId { get { return Id; } }   // Convenient alias
  public string Name { get { return Localization.Get(_cladUpgrade.vehicleAddOn.localizedNameKey); } }
  public string LocalizedNameKey { get { return _cladUpgrade.vehicleAddOn.localizedNameKey; } }
  public string IconName { get { return _cladUpgrade.vehicleAddOn.icon; } }
  public string ImageName { get { return "ui_icon_upgrade_placeholder"; } }
  public string ImageSchematicName { get { return _cladUpgrade.vehicleAddOn.schematic; } }
  public string Description { get { return Localization.Get(_cladUpgrade.vehicleAddOn.description); } }
  public string LocalizedDescriptionKey { get { return _cladUpgrade.vehicleAddOn.localizedDescriptionKey; } }
  public uint   Price { get { return _cladUpgrade.vehicleAddOn.price; } }
  public uint   ResalePrice { get { return _cladUpgrade.vehicleAddOn.sellPrice; } }
  public uint   Level { get { return _cladUpgrade.vehicleAddOn.level; } }
  public uint   NumSlotsUsed { get { return _cladUpgrade.vehicleAddOn.numSlotsUsed; } }
  public uint   AddOnStyle { get { return _cladUpgrade.vehicleAddOn.addOnStyle; } }
  public byte[] EligibleVehicles { get { return _cladUpgrade.vehicleAddOn.eligibleVehicles; } }
  /// <summary>
  /// Scans eligibleVehicles and stops at the first match. With eligible ids {1, 3}, passing 3
  /// returns true and passing 2 returns false. An empty array always gives false.
  /// </summary>
  public bool IsEligibleForVehicle(byte vehicleTypeId) {
    foreach (byte num in _cladUpgrade.vehicleAddOn.eligibleVehicles) {
      if (num == vehicleTypeId) {
        return true;
      }
    }
    return false;
  }

  public string EffectName { get { return _cladUpgrade.effectName; } }
  public string EffectValue { get { return _cladUpgrade.effectValue; } }

  public override string ToString() {
    return "GameUpgradeGen2: Id=" + this.Id + " Name=" + this.Name + ", Description=" + this.Description + ", EffectName=" + this.EffectName + ", EffectValue=" + this.EffectValue + " ...";
  }

  // --------------------------------------------------------
  // Static cache

  public static bool IsDataRequestCompleted = false;
  
  /// <summary>
  /// Built in a static initializer, so every refresh goes through this one instance.
  /// </summary>
  private static GameUpgradeDelegate _delegate = new GameUpgradeDelegate();
  
  private static Dictionary<ushort, GameUpgradeGen2> mAllUpgradesCache;

  /// <summary>
  /// The cast keeps only the low 16 bits, so 65537 looks up id 1.
  /// </summary>
  public static GameUpgradeGen2 GetUpgrade(uint upgradeDefId) {
    return GetUpgrade((ushort)upgradeDefId);
  }
  
  /// <summary>
  /// The cache stays null until ReceiveUpgradeList has run once, so lookups need at least one
  /// processed reply. A missing id is logged and yields null.
  /// </summary>
  public static GameUpgradeGen2 GetUpgrade(ushort upgradeDefId) {
    GameUpgradeGen2 result;
    if (GameUpgradeGen2.mAllUpgradesCache.TryGetValue(upgradeDefId, out result)) {
      return result;
    }

    DAS.Error("GameUpgradeGen2.GetUpgrade", "Upgrade not found! upgradeDefId = " + upgradeDefId);
    return null;
  }

  public static Dictionary<ushort, GameUpgradeGen2> GetAllUpgrades() {
    return GameUpgradeGen2.mAllUpgradesCache;
  }

  /// <summary>
  /// The key comes from EffectName alone. For example, an EffectName of "boost" gives
  /// "upgradeImages/ui_icon_boost".
  /// </summary>
  public string GetUpgradeResourceKey(ItemImageSize size)
  {
    return "upgradeImages/ui_icon_" + EffectName;
  }

  // Until a more robust data-retrieval mechanism is established, this is a custom one for GameUpgrade.
  public static void RefreshGameUpgrades() {
    _delegate.RefreshGameUpgrades();
  }

  public static void ReceiveUpgradeList(UpdateGameUpgrades info) {
    DAS.Debug("GameUpgradeGen2.ReceiveUpgradeList", "count = " + info.gameUpgrades.Length);

    // A new dictionary replaces the old one instead of clearing it, so a dictionary already
    // returned by GetAllUpgrades keeps its earlier contents.
    GameUpgradeGen2.mAllUpgradesCache = new Dictionary<ushort, GameUpgradeGen2>();
    for (int i = 0; i < info.gameUpgrades.Length; i++)
    {
      GameUpgradeGen2 currentUpgrade = new GameUpgradeGen2(info.gameUpgrades[i]);

      // When ids repeat, the first record is kept and each later one is logged and dropped.
      if (!GameUpgradeGen2.mAllUpgradesCache.ContainsKey(currentUpgrade.Id)) {
        GameUpgradeGen2.mAllUpgradesCache[currentUpgrade.Id] = currentUpgrade;
      } else {
        DAS.Error("GameUpgradeGen2.ReceiveUpgradeList", "Duplicate Id " + currentUpgrade.Id);
      }
    }
  }

}
