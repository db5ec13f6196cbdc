/*
 * Builds the list of unopened loot from the local profile: commander rewards that are unclaimed
 * loot boxes, followed by every loose loot drop id. The static half feeds the LootStash badge,
 * registering a count callback and refreshing the badge whenever the profile loot events fire. The
 * instance half serves the same list to a list view, rebuilding it on enable and on those events,
 * and pushes the new count to the badge and to analytics each time.
 */
using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

public class LootStash_DataSource : Cyvavio.Core.UI.DataSource {

  #region Badge Count Logic

  private static Cyvavio.UI.CyvavioBadgeManager.BadgeDataSource _sBadgeUpdateCall;
  private static System.Action _sLootReceivedCall;
  private static System.Action _sLooseLootDropCall;

  /// <summary>
  /// Delegates are made once and kept in static fields, so every registration passes the same
  /// instances. Each call subscribes to both profile events again.
  /// </summary>
  public static void Initialize() {
    string badgeKey = "LootStash";
    if (_sBadgeUpdateCall == null) {
      _sBadgeUpdateCall = GetNumLootStashes;
    }
    Cyvavio.UI.CyvavioBadgeManager.RegisterBadgeSource(badgeKey, _sBadgeUpdateCall);
    // register update calls.
    if (_sLootReceivedCall == null) {
      _sLootReceivedCall = OnProfileLootUpdated;
    }
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileCommanderRewardsUpdated += _sLootReceivedCall;
    if (_sLooseLootDropCall == null) {
      _sLooseLootDropCall = OnProfileLootUpdated;
    }
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileLooseLootUpdated += _sLooseLootDropCall;
  }

  /// <summary>
  /// Builds a fresh list on every call, so the count reflects the profile at that moment.
  /// </summary>
  public static int GetNumLootStashes() {
    List<Cyvavio.UI.LootDropHelper.LootUnion> lootDrops = new List<Cyvavio.UI.LootDropHelper.LootUnion>();
    UpdateLootDrops(ref lootDrops);
    DAS.Info("LootStash_DataSource.GetNumLootStashes", "found " + lootDrops.Count + " loot drops");
    return lootDrops.Count;
  }

  /// <summary>
  /// The loot for the next loot drop screen that opens without one of its own; that screen takes
  /// it and clears it.
  /// </summary>
  public static Cyvavio.UI.LootDropHelper.LootUnion LootUnionToBeOpened;

  #endregion

  private List<Cyvavio.UI.LootDropHelper.LootUnion> _lootList = new List<Cyvavio.UI.LootDropHelper.LootUnion>();

  protected override void OnEnable() {
    base.OnEnable();
    UpdateData();
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileCommanderRewardsUpdated += UpdateData;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileLooseLootUpdated += UpdateData;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileCommanderRewardsUpdated -= UpdateData;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileLooseLootUpdated -= UpdateData;
  }

  public override uint NumberOfItems(uint section) {
    return (uint)_lootList.Count;
  }

  public override System.Object ObjectAtIndexPath(Cyvavio.UI.IndexPath indexPath) {
    return _lootList[(int)indexPath.Item];
  }

  private void UpdateData() {
    UpdateLootDrops(ref _lootList);
    DataDidUpdate();

    // This is in the update instead of OnEnable because it should be fired whenever the count changes.
    DAS.Event("app.loot.unopened_boxes", string.Format("{0}", _lootList.Count));
    Cyvavio.UI.CyvavioBadgeManager.HandleUpdate("LootStash", _lootList.Count);
  }

  private static void UpdateLootDrops(ref List<Cyvavio.UI.LootDropHelper.LootUnion> lootDrops) {
    lootDrops.Clear();

    ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    foreach (var lootDict in profileData.CommanderRewardsDict) {
      // The array index gives the star level: index 0 maps to star type 1, so an unclaimed loot
      // box at index 2 becomes a star type 3 entry.
      for (int i = 0; i < lootDict.Value.Length; i++) {
        LootReceived loot = lootDict.Value[i];
        // Other reward types, and any box with a nonzero claimed count, are left out.
        if (loot.eLootDropRewardType == ELootDropRewardType.LootBox &&
          loot.claimedCount == 0) {
          lootDrops.Add(new Cyvavio.UI.LootDropHelper.LootUnion(lootDict.Key, (ECommanderStarType)(i + 1), loot.rewardId));
        }
      }
    }
    uint[] looseLootArray = profileData.LooseLootDropIds;
    for (uint index = 0; index < looseLootArray.Length; ++index) {
      // Loose drops carry their array position and their id narrowed to ushort, so ids [5, 9] give
      // entries (0, 5) and (1, 9).
      lootDrops.Add(new Cyvavio.UI.LootDropHelper.LootUnion(index, (ushort)looseLootArray[index]));
    }
  }

  private static void OnProfileLootUpdated() {
    Cyvavio.UI.CyvavioBadgeManager.HandleUpdate("LootStash", GetNumLootStashes());
  }
}
