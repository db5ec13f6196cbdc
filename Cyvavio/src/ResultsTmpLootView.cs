using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;

/// <summary>
/// Shows stars (tournament host only) and loot crates earned this match, choosing campaign or
/// legacy data by the Campaign_Refactor gate.
/// </summary>
public class ResultsTmpLootView : View
{

  [SerializeField]
  private GameObject _LootCrateContainer;

  [SerializeField]
  private GameObject _StarsContainer;

  [SerializeField]
  private OverdriveText _StarText;

  [SerializeField]
  private OverdriveText _LootText;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    // Stays false unless the gated source reports a tournament, which also hides the stars
    // container.
    bool isTournament = false;

    if (FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor))
    {
      isTournament = ApplicationServices.CampaignService.IsCampaignGame;

      if (isTournament)
      {
        //Get amount of stars the player has earned in this tournament  and set text
        if (ApplicationServices.GameConfig.Match.IsHost)
        {
          _StarText.text = ApplicationServices.CampaignService.StarsEarnedThisGame + "/3";
        }
      }
    }
    else
    {
      isTournament = ApplicationServices.GameConfig.Match.IsTournament;

      if (isTournament)
      {
        //Get amount of stars the player has earned in this tournament  and set text
        if (ApplicationServices.GameConfig.Match.IsHost)
        {
          _StarText.text = GetStarsEarnedThisMatch() + "/3";
        }
      }
    }

    //Get amount of Loot the player has earned this round and set text
    int amount = FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)
                   ? GetLootCratesEarnedThisMatchCampaign(isTournament)
                   : GetLootCratesEarnedThisMatch(isTournament);

    // Zero shows as "0" with no sign, any positive count as e.g. "+2".
    string amountString = (amount == 0) ? amount.ToString() : "+" + amount;
    _LootText.text = amountString;
    // The crate container is hidden whenever nothing was earned.
    _LootCrateContainer.SetActive(amount > 0);

    //Show/Hide elements of screen
    _StarsContainer.SetActive(isTournament);
  }

  /// <summary>
  /// Legacy path: a tournament host counts loot boxes in the commander's reward list; anyone else
  /// earns at most one crate.
  /// </summary>
  private int GetLootCratesEarnedThisMatch(bool isTournament)
  {
    //Based on what type of game this is, count the number of Loot crates the player has earned this game
    int lootCrateCount = 0;

    if (isTournament && ApplicationServices.GameConfig.Match.IsHost)
    {
      // HOST - TOURNAMENT GAME:
      uint commanderType = SceneDirector.Instance.Context.Lobby.CurrentMission.Commander.CommanderId;

      // Indexing the dictionary throws if the commander id has no entry; only LootBox entries are
      // counted.
      foreach (LootReceived loot in ApplicationServices.ProfileService.GetLocalProfile().CommanderRewardsDict[(ushort)commanderType])
      {
        if (loot.eLootDropRewardType == ELootDropRewardType.LootBox)
        {
          lootCrateCount++;
        }
      }
    }
    else
    {
      // SINGLE PLAYER GAME:

      bool hasWon = ScoreHelper.GetResultRank(SceneDirector.Instance.Context.Lobby.LobbyData,
                                              SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer) == 0u;
      bool hasAwardedLoot = SceneDirector.Instance.Context.Lobby.LocalPlayer.Result.LooseLootDropsAwarded != 0u;

      if (hasWon)
      {
        if (hasAwardedLoot)
        {
          lootCrateCount = 1;
        }
      }
    }
    return lootCrateCount;
  }

  /// <summary>
  /// Same rules as the legacy count, but the commander id comes from the current campaign mission.
  /// </summary>
  private int GetLootCratesEarnedThisMatchCampaign(bool isTournament)
  {
    //Based on what type of game this is, count the number of Loot crates the player has earned this game
    int lootCrateCount = 0;

    if (isTournament && ApplicationServices.GameConfig.Match.IsHost)
    {
      // HOST - TOURNAMENT GAME:
      uint commanderType =
        ApplicationServices.CampaignService.CurrentCampaign.CurrentMission.CommanderId;

      foreach (LootReceived loot in ApplicationServices.ProfileService.GetLocalProfile().CommanderRewardsDict[(ushort)commanderType])
      {
        if (loot.eLootDropRewardType == ELootDropRewardType.LootBox)
        {
          lootCrateCount++;
        }
      }
    }
    else
    {
      // SINGLE PLAYER GAME:

      bool hasWon = ScoreHelper.GetResultRank(SceneDirector.Instance.Context.Lobby.LobbyData,
                                              SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer) == 0u;
      bool hasAwardedLoot = SceneDirector.Instance.Context.Lobby.LocalPlayer.Result.LooseLootDropsAwarded != 0u;

      if (hasWon)
      {
        if (hasAwardedLoot)
        {
          lootCrateCount = 1;
        }
      }
    }
    return lootCrateCount;
  }

  /// <summary>
  /// Maps the first star tier in the local result to 1 to 3; no lobby, no stars or any other tier
  /// gives 0.
  /// </summary>
  private int GetStarsEarnedThisMatch()
  {
    // Count the number of stars the player has earned this game by TIERS. This is not done by the
    // actual star bonuses the player has received because #1 this data may not be initialized at the time
    // this is called and #2 the player may also earn combat bonuses later on in the event 
    // (which are not determined at the moment) that amount to +1 star.

    Lobby l = SceneDirector.Instance.Context.Lobby;
    if (l.DoesLobbyExist)
    {
      ECommanderStarType commanderStarType = ECommanderStarType.eCST_Invalid;

      if (l.LobbyData.LocalPlayer.Result.Stars.Count > 0)
      {
        commanderStarType = l.LobbyData.LocalPlayer.Result.Stars[0].StarType;
      }

      switch (commanderStarType)
      {
        case ECommanderStarType.eCST_1:
          return 1;
        case ECommanderStarType.eCST_2:
          return 2;
        case ECommanderStarType.eCST_3:
          return 3;
        default:
          return 0;
      }
    }
    else
    {
      return 0;
    }
  }

}
