/*
 * Fills a view that shows the opponent who took out the local player, and optionally a live score
 * module. SetGamePlayerData shows either commander torso art or the opponent's paper-doll avatar,
 * tints the frame in that player's color and shows the item used. AddScoreboardToDisabledView
 * picks a score prefab from the lobby's game definition id, fills it with "current / target" and
 * caches the module and the local gamepad in fields. UpdateScoreDisplay reuses both cached fields,
 * so it only does anything after AddScoreboardToDisabledView has created a module.
 * ResetDisabledView hides both avatar images and clears the item sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class DisabledView_PrototypeCampaign : Cyvavio.Core.UI.Navigation.View
{

  public OverdriveImage AnimatedCircleImage;

  [SerializeField]
  private OverdriveImage _AvatarFrameImage;

  [SerializeField]
  private OverdriveImage _AvatarImage;

  [SerializeField]
  private AvatarPaperDollController _PlayerAvatar;

  [SerializeField]
  private OverdriveImage _ItemImage;

  [SerializeField]
  private GameObject _ScoreDisplayContainer;

  private ScoreButtonDisplay currentScoreDisplay;
  private Gamepad gamepad;

  public DisabledView_PrototypeCampaign()
  {

  }

  public void SetGamePlayerData(GamePlayerData opponent, GameType gameType, uint itemId)
  {
    DAS.Debug("DisabledView_PrototypeCampaign", "Setting up opponent you were killed by image");
    // The looked-up player data is used only in the non-commander branch below.
    PlayerData opponentPlayerData = ApplicationServices.PlayerService.GetPlayer(opponent.GamePlayerId);

    // Exactly one of the two avatar objects is left active: commanders get static torso art with a
    // placeholder key, other players get a Torso-rig paper doll.
    if (opponent.IsCommander())
    {
      _PlayerAvatar.gameObject.SetActive(false);
      _AvatarImage.gameObject.SetActive(true);
      _AvatarImage.SetSpriteFromKey(opponent.GetCommander().TorsoLargeImageResourceKey, opponent.GetCommander().TorsoLargePlaceholderResourceKey);
    }
    else
    {
      _AvatarImage.gameObject.SetActive(false);
      _PlayerAvatar.gameObject.SetActive(true);
      _PlayerAvatar.ConfigureAvatar(opponentPlayerData.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.Torso);
    }

    Color avatarFrameColor = Cyvavio.UI.ColorHelper.PlayerColor(opponent);
    _AvatarFrameImage.color = avatarFrameColor;
    // The item image gets no placeholder key.
    _ItemImage.SetSpriteFromKey(Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(itemId), Cyvavio.UI.ItemImageSize.Large), null);
  }

  public void AddScoreboardToDisabledView()
  {
    DAS.Debug("DisabledView_PrototypeCampaign", "Adding Scoreboard to DisabledView");
    GameLobbyData gameLobby = ApplicationServices.GameService.CurrentLobbyData;
    // Both this field and currentScoreDisplay are set only in this method, and UpdateScoreDisplay
    // depends on them.
    gamepad = ApplicationServices.GameService.LocalGamepad;

    GameObject scoreButtonGameObject;
    RectTransform scoreButtonRectTransform;

    GameType gameType = GameType.GetGameType(gameLobby.GameDefinitionId);
    uint currentScore = gamepad.ScoreData.score;
    // A ValueToReach of exactly 1 passes false and any other value passes true; the result is
    // upper-cased.
    string unitString = Cyvavio.UI.TextHelper.ScoreUnitString(gameType, !(gameLobby.ValueToReach == 1)).ToUpper();
    // Time trials count laps instead of score: 3 laps with a target of 5 gives "3 / 5".
    if (gamepad.ScoreData is TimeTrialScoreData)
    {
      currentScore = ((TimeTrialScoreData)gamepad.ScoreData).numLaps;
    }

    string currentScoreString = string.Format("{0} / {1}", currentScore, gameLobby.ValueToReach);

    // Definitions not listed get no module, and both fields become null, so later updates return
    // early. TAKEOVER and TRUCK_PRACTICE get a battle module here, but UpdateScoreDisplay has no
    // case for them, so their rank is not refreshed.
    switch (gameLobby.GameDefinitionId)
    {
      case GameType.GAME_DEFINITION_ID_RACE:
      case GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
        scoreButtonGameObject = PrefabLoader.Instance.InstantiatePrefab("RaceScoreModule");
        currentScoreDisplay = scoreButtonGameObject.GetComponent<RaceScoreButtonDisplay>();
        break;

      case GameType.GAME_DEFINITION_ID_BATTLE:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
      case GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_TAKEOVER:
      case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:
        scoreButtonGameObject = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");
        currentScoreDisplay = scoreButtonGameObject.GetComponent<BattleScoreButtonDisplay>();
        break;

      case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_KOTH:
        scoreButtonGameObject = PrefabLoader.Instance.InstantiatePrefab("KOTHScoreModule");
        currentScoreDisplay = scoreButtonGameObject.GetComponent<KothScoreButtonDisplay>();
        break;

      case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
        scoreButtonGameObject = PrefabLoader.Instance.InstantiatePrefab("TimeTrialScoreModule");
        currentScoreDisplay = scoreButtonGameObject.GetComponent<TimeTrialScoreButtonDisplay>();
        break;

      default:
        scoreButtonGameObject = null;
        currentScoreDisplay = null;
        break;
    }

    if (scoreButtonGameObject != null && currentScoreDisplay != null)
    {
      // The middle argument is a single space.
      currentScoreDisplay.UpdateScoreDisplay(currentScoreString, " ", unitString);

      scoreButtonRectTransform = scoreButtonGameObject.GetComponent<RectTransform>();
      // Parenting with worldPositionStays false, plus anchors 0–1 and a zero sizeDelta, stretches
      // the module to fill the container exactly.
      scoreButtonGameObject.transform.SetParent(_ScoreDisplayContainer.transform, false);
      scoreButtonRectTransform.anchorMin = Vector2.zero;
      scoreButtonRectTransform.anchorMax = Vector2.one;
      scoreButtonRectTransform.sizeDelta = Vector2.zero;
    }
  }

  public void UpdateScoreDisplay()
  {
    DAS.Debug("DisabledView_PrototypeCampaign", "Updated scoreboard");

    if (null == currentScoreDisplay)
      return;

    // Rank is zero-based and shown one-based: a Rank of 0 is shown as 1.
    uint statisticRank = gamepad.Rank + 1;
    uint gameDefinitionId = ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;
    // Each case casts to the display type AddScoreboardToDisabledView created for the same id. If
    // the lobby's definition id changed between the two calls, the cast throws
    // InvalidCastException.
    switch (gameDefinitionId)
    {
      case GameType.GAME_DEFINITION_ID_RACE:
      case GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
        ((RaceScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(statisticRank);
        break;

      case GameType.GAME_DEFINITION_ID_BATTLE:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
      case GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE:
        ((BattleScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(statisticRank);
        break;

      case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_KOTH:
        // The score data is cast to TagScoreData here. Any positive rate counts as king; zero or a
        // negative rate does not.
        float pointsPerSecond = ((TagScoreData)gamepad.ScoreData).scorePerSecond;
        bool isKing = false;
        if (pointsPerSecond > 0)
        {
          isKing = true;
        }
        ((KothScoreButtonDisplay)currentScoreDisplay).UpdateIsKingDisplay(isKing);
        break;

      case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
        float currentTime = ((TimeTrialScoreData)gamepad.ScoreData).totalTime;
        // The total time is formatted to tenths of a second before display.
        string displayTime = Cyvavio.UI.TextHelper.TimeStringWithTenths(currentTime);
        ((TimeTrialScoreButtonDisplay)currentScoreDisplay).UpdateTimeDisplay(displayTime);
        break;
    }
  }

  public void ResetDisabledView()
  {
    DAS.Debug("DisabledView_PrototypeCampaign", "Resetting Disabled View");
    // The score module and its cached fields are left in place.
    _ItemImage.sprite = null;
    _PlayerAvatar.gameObject.SetActive(false);
    _AvatarImage.gameObject.SetActive(false);
  }

}
