/*
 * Shown when the local player is disabled: it names who disabled them and with which item, and
 * builds a score module that matches the current lobby's game definition inside a container.
 * AddScoreboardToDisabledView must run first, because it stores the local gamepad and the chosen
 * display that UpdateScoreDisplay later reads. Game types with no module leave the display null,
 * which makes later updates do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;

public class DisabledView_PrototypeCampaign_Dev : View {

  public OverdriveImage AnimatedCircleImage;
  [SerializeField]
  private GameObject _ScoreDisplayContainer;
  [SerializeField]
  private Text DisabledBy;

  private ScoreButtonDisplay currentScoreDisplay;
  private Gamepad gamepad;

  /// <summary>
  /// The text reads "Disabled by: &lt;player name&gt; with &lt;item name&gt;", with the name looked
  /// up from the opponent's player id and the item looked up by itemId.
  /// </summary>
  public void SetGamePlayerData(GamePlayerData opponent, GameType gameType, uint itemId) {
    DAS.Debug("DisabledView_PrototypeCampaign", "Setting up opponent you were killed by image");

    var EliminatorString = string.Format("Disabled by: {0} with {1}",
      ApplicationServices.PlayerService.GetPlayerName(opponent.GamePlayerId), GameItem.GetItem(itemId).ItemName);
    DisabledBy.text = EliminatorString;
  }

  public void AddScoreboardToDisabledView() {
    DAS.Debug("DisabledView_PrototypeCampaign", "Adding Scoreboard to DisabledView");
    var lobby = ApplicationServices.GameService.CurrentLobbyData;
    gamepad = ApplicationServices.GameService.LocalGamepad;

    // Setup scoreboard display
    GameObject currentScoreGameObject;
    RectTransform prefabRectTransform;
    var definitionId = GameType.GetGameType(lobby.GameDefinitionId);
    uint displayedScore = gamepad.ScoreData.score;
    // The unit string is plural unless the target is exactly 1, and it is upper-cased.
    var unitText = TextHelper.ScoreUnitString(definitionId, lobby.ValueToReach != 1).ToUpper();

    // Time trials count laps rather than points, so with 3 laps done and ValueToReach 5 the
    // fraction reads "3 / 5".
    if (gamepad.ScoreData is TimeTrialScoreData) {
      displayedScore = ((TimeTrialScoreData)gamepad.ScoreData).numLaps;
    }
    var fractionText = string.Format("{0} / {1}", displayedScore, lobby.ValueToReach);

    // Each game definition maps to one prefab and its matching display component. Several
    // battle-style definitions share the battle module, and the two KOTH ids share one module.
    switch (lobby.GameDefinitionId) {
    case GameType.GAME_DEFINITION_ID_RACE:
      currentScoreGameObject = PrefabLoader.Instance.InstantiatePrefab("RaceScoreModule");
      currentScoreDisplay = currentScoreGameObject.GetComponent<RaceScoreButtonDisplay>();

      break;
    case GameType.GAME_DEFINITION_ID_BATTLE:
    case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
    case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
    case GameType.GAME_DEFINITION_ID_TAKEOVER:
    case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:
      currentScoreGameObject = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");
      currentScoreDisplay = currentScoreGameObject.GetComponent<BattleScoreButtonDisplay>();
      break;
    case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
    case GameType.GAME_DEFINITION_ID_KOTH:
      currentScoreGameObject = PrefabLoader.Instance.InstantiatePrefab("KOTHScoreModule");
      currentScoreDisplay = currentScoreGameObject.GetComponent<KothScoreButtonDisplay>();
      break;
    case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
      currentScoreGameObject = PrefabLoader.Instance.InstantiatePrefab("TimeTrialScoreModule");
      currentScoreDisplay = currentScoreGameObject.GetComponent<TimeTrialScoreButtonDisplay>();
      break;
    default:
      currentScoreGameObject = null;
      currentScoreDisplay = null;
      break;
    }

    // Parenting with worldPositionStays false keeps the prefab's local layout. Anchors from zero
    // to one with a zero sizeDelta then stretch it to fill the container exactly.
    if (currentScoreGameObject != null && currentScoreDisplay != null) {
      currentScoreDisplay.UpdateScoreDisplay(fractionText, " ", unitText);
      prefabRectTransform = currentScoreGameObject.GetComponent<RectTransform>();
      currentScoreGameObject.transform.SetParent(_ScoreDisplayContainer.transform, false);
      prefabRectTransform.anchorMin = Vector2.zero;
      prefabRectTransform.anchorMax = Vector2.one;
      prefabRectTransform.sizeDelta = Vector2.zero;
    }
  }

  /// <summary>
  /// Refreshes the per-mode part of the module. The casts assume the lobby's definition still
  /// matches the one used to build the module, and definitions outside the switch change nothing.
  /// </summary>
  public void UpdateScoreDisplay() {
    DAS.Debug("DisabledView_PrototypeCampaign", "Updated scoreboard");
    if (null == currentScoreDisplay) {
      return;
    }

    // A Rank of 0 is shown as place 1.
    var rank = gamepad.Rank + 1;
    var definitionId = ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;

    switch (definitionId) {
    case GameType.GAME_DEFINITION_ID_RACE:
      ((RaceScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(rank);
      break;
    case GameType.GAME_DEFINITION_ID_BATTLE:
    case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
    case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
    case GameType.GAME_DEFINITION_ID_TAKEOVER:
    case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:
      ((BattleScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(rank);
      break;
    case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
    case GameType.GAME_DEFINITION_ID_KOTH:
      // The car counts as king only while it is gaining score, that is while scorePerSecond is
      // above zero.
      var scorePerSecond = ((TagScoreData)gamepad.ScoreData).scorePerSecond;
      var isKingCar = false;
      if (scorePerSecond > 0.0f) {
        isKingCar = true;
      }
      ((KothScoreButtonDisplay)currentScoreDisplay).UpdateIsKingDisplay(isKingCar);
      break;
    case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
      // WARNING: This will not display properly when we have cars near each other as displayed value changes when passing another car
      var time = ((TimeTrialScoreData)gamepad.ScoreData).totalTime;
      var formattedTime = TextHelper.TimeStringWithTenths(time);
      ((TimeTrialScoreButtonDisplay)currentScoreDisplay).UpdateTimeDisplay(formattedTime);
      break;
    }
  }

  /// <summary>
  /// Only logs; no view state is cleared here.
  /// </summary>
  public void ResetDisabledView() {
    DAS.Debug("DisabledView_PrototypeCampaign", "Resetting Disabled View");
  }
}
