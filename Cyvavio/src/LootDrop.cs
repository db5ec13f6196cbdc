using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

// delegate used to remove circular dependency with ExternalMessage.
public class LootDropDelegate {
  /// <summary>
  /// Holds the loot drop refresh handlers apart from LootDrop itself.
  /// </summary>
  public LootDropDelegate() {
  }

  ///
  /// a callback for when the loot drop definitions come through from the engine
  /// 
  public void HandleUpdateLootDropCallback(FromEngineMessage message) {
    LootDrop.ReceiveLootDropList(message.updateLootDrops);

    // Set after the table has been rebuilt, so a true flag means the new list is fully in place.
    LootDrop.IsDataRequestCompleted = true;
  }

  public void RefreshLootDrops() {
    LootDrop.IsDataRequestCompleted = false;
    // we are now able to send messages to dispatcher
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateLootDrops, this, this.HandleUpdateLootDropCallback);

    // request updated LootDrop data
    ToEngineMessage msg = new ToEngineMessage();
    msg.requestGameLootDropsUpdateAll = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }
}

public class LootDrop {

  /// <summary>
  /// Stays null until the first reply arrives, so GetLootDrop throws if called before then.
  /// </summary>
  private static Dictionary<ushort, LootDrop> _lootDropDict;
  private static LootDropDelegate _delegate = new LootDropDelegate();
  public static bool IsDataRequestCompleted = false;
  private readonly LootDropBox _lootDropBox;

  private LootDrop(LootDropBox inLootDrop) {
    _lootDropBox = inLootDrop;
  }

  public ushort Id {
    get { return _lootDropBox.id; }
  }

  public string Name {
    get { return _lootDropBox.name; }
  }

  /// <summary>
  /// Case-insensitive suffix test on the name; for example "StarterPack" is true and "Pa" is false
  /// because it is shorter than four letters.
  /// </summary>
  public bool IsVirtualRewardBox {
    get {
      // determine if the Name of the luyp ends with the string "pack"
      string toCheck = this.Name;
      string toSearch = "pack";
      if (toCheck.Length < toSearch.Length) {
        return false;
      }
      // A null Name would throw here on the Length check above.
      string end = toCheck.Substring(toCheck.Length - toSearch.Length, toSearch.Length);

      bool endsWithPack = (end.ToLower () == toSearch);

      return endsWithPack;
    }
    
  }

  public string ImageName {
    get { return _lootDropBox.image; }
  }

  public LootDropReward[] Rewards {
    get { return _lootDropBox.rewards; }
  }

  private static string LootDropRewardToString(LootDropReward lootDropReward) {
    return string.Format("[LootDropReward: AddOnId={0}, Count={1}, Weight={2}, Type={3}",
            lootDropReward.rewardId, lootDropReward.count, lootDropReward.weight, lootDropReward.eLootDropRewardType);
  }

  private static string LootDropRewardsToString(LootDropReward[] lootDropRewards) {
    var rewardsString = string.Format("[{0} Rewards = ", lootDropRewards.Length);
    for (var i = 0; i < lootDropRewards.Length; ++i) {
      // ToString on arrays items is not helpful, so we better build this string manually
      rewardsString += string.Format("[{0}: {1}]", i, LootDropRewardToString(lootDropRewards[i]));
    }
    rewardsString += "]";
    return rewardsString;
  }

  public override string ToString() {
    // ToString on arrays items is not helpful, so we better build this string manually
    return string.Format("[LootDrop: Id={0} Name='{1}' Image='{2}' Rewards = {3}]", Id, Name, ImageName, LootDropRewardsToString(Rewards));
  }

  /// 
  /// request a refresh of loot drops from engine.
  /// 
  public static void RefreshLootDrops() {
    _delegate.RefreshLootDrops();
  }

  /// 
  /// read the dictionary to get the LootDrops
  /// user shouldn't need to when async is correctly implemented
  /// 
  public static Dictionary<ushort, LootDrop> GetLootDropDict() {
    // May return null before the first reply; afterwards it is the live table.
    return _lootDropDict;
  }

  /// 
  /// Find the LootDrop with the corresponding id in the dictionary
  /// 
  public static LootDrop GetLootDrop(ushort lootDropId) {
    LootDrop lootDrop;
    if (_lootDropDict.TryGetValue(lootDropId, out lootDrop)) {
      return lootDrop;
    }

    DAS.Error("LootDrop.GetLootDrop", "LootDrop not found! lootDropId = " + lootDropId);
    return null;
  }

  /// 
  /// rebuild the dictionary of loot drops from the list sent by the engine
  /// 
  public static void ReceiveLootDropList(UpdateLootDrops info) {

    DAS.Debug("LootDrops.ReceiveLootDropList", "count = " + info.lootDrops.Length);

    // A new dictionary is built on each reply, so ids missing from the new list disappear, unlike
    // GameType.
    _lootDropDict = new Dictionary<ushort, LootDrop> ();

    for (int i = 0; i < info.lootDrops.Length; ++i) {
      LootDrop lootDropType = new LootDrop(info.lootDrops[i]);
      DAS.Debug("LootDrops.ReceiveLootDropList", "lootDrop " + i + " - " + lootDropType.ToString());

      // prevent duplicates
      if (!_lootDropDict.ContainsKey(lootDropType.Id)) {
        _lootDropDict[lootDropType.Id] = lootDropType;
      }
      else {
        DAS.Error("LootDrop.ReceiveLootDropList", "Duplicate Id " + lootDropType.Id);
      }
    } 
  }
}
