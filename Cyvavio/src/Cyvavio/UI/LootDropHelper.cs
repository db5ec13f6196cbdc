/*
 * Wraps a loot drop that is either loose, found by index, or tied to a commander star, and opens
 * it through the profile service. OpenLoot stores the caller's callback, subscribes to the
 * service's opened-contents callback, then sends the request for the drop's kind; HandleLootOpened
 * logs an event, passes the contents on and unsubscribes.
 */
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

namespace Cyvavio.UI {
public static class LootDropHelper {
  public class LootUnion {
    private enum Type {
      Loose,
      Star
    };
    private Type _type;
    private ushort _commanderId;
    private ECommanderStarType _commanderStar;
    private uint _looseIndex;
    private LootDrop _drop;
    /// <summary>
    /// Star drops are opened by commander and star type; starDropId only selects the display data.
    /// </summary>
    public LootUnion(ushort commanderId, ECommanderStarType starType, ushort starDropId) {
      _type = Type.Star;
      _commanderId = commanderId;
      _commanderStar = starType;
      _drop = LootDrop.GetLootDrop(starDropId);
    }
    public LootUnion(uint looseDropIndex, ushort looseDropId) {
      _type = Type.Loose;
      _looseIndex = looseDropIndex;
      _drop = LootDrop.GetLootDrop(looseDropId);
    }

    public string GetSpriteResourceKey() {
      return "LootCrateImages/" + _drop.ImageName;
    }

    public string GetName() {
      return _drop.Name;
    }

    public LootDrop Drop {
      get { return _drop; }
    }

    private event System.Action<LootReceived[]> OnLootOpened;
    public void OpenLoot(System.Action<LootReceived[]> callback) {
      OnLootOpened += callback;
      ApplicationServices.ProfileService.OnLootOpenedContentsCallback += HandleLootOpened;

      switch (_type) {
      case Type.Loose:
        ApplicationServices.ProfileService.RequestOpenLooseLootDrop(_looseIndex, true);
        break;
      case Type.Star:
        ApplicationServices.ProfileService.RequestOpenLootDrop(_commanderId, _commanderStar, true);
        break;
      }
    }

    void HandleLootOpened (object sender, LootReceived[] lootReceived) {
      if (OnLootOpened != null) {
        // The contents need at least one reward, since the first reward's id is logged.
        DAS.Event("ui.loot_stash.open", _drop.Name, new Dictionary<string, string> { { "$data", string.Format("{0}", lootReceived[0].rewardId) } });
        OnLootOpened(lootReceived);
        // Clearing the event makes each stored callback run at most once.
        OnLootOpened = null;
      }
      ApplicationServices.ProfileService.OnLootOpenedContentsCallback -= HandleLootOpened;
    }
  }
}
}
