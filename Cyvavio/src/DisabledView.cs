/*
 * Fills a view with an opponent's avatar and an item image, plus a score module picked by game
 * type. AddScoreboardToDisabledView must run before UpdateScoreDisplay. It picks the module and
 * stores the local gamepad that UpdateScoreDisplay reads, and until then UpdateScoreDisplay
 * returns at once. ResetDisabledView clears the item image and hides both avatar kinds.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using static Cyvavio.ApplicationServices;
using System;
using Cyvavio;

public class DisabledView : View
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

    /// <summary>
    /// Stays null when the game type has no module. UpdateScoreDisplay casts it to the type chosen
    /// for the same game id.
    /// </summary>
    private ScoreButtonDisplay currentScoreDisplay;
    /// <summary>
    /// Set by AddScoreboardToDisabledView; UpdateScoreDisplay reads rank and score data from it.
    /// </summary>
    private Gamepad gamepad;
    
    /// <summary>
    /// Setup the background image
    /// </summary>
    public void SetGamePlayerData(GamePlayerData opponent, GameType gameType, uint itemId)
    {
        DAS.Debug("DisabledView", "Setting up opponent you were killed by image");

        // Looked up for every opponent, but used only in the player-profile branch.
        PlayerData playerData = ApplicationServices.PlayerService.GetPlayer(opponent.GamePlayerId);

        // Exactly one avatar kind stays active: a commander shows a large torso image with its
        // placeholder key, and any other opponent gets a torso paper-doll avatar.
        if (opponent.IsCommander())
        {
            _PlayerAvatar.gameObject.SetActive(false);
            _AvatarImage.gameObject.SetActive(true);
            _AvatarImage.SetSpriteFromKey(opponent.GetCommander().TorsoLargeImageResourceKey, 
                                          opponent.GetCommander().TorsoLargePlaceholderResourceKey);
        }
        else  // player profile
        {
            _AvatarImage.gameObject.SetActive(false);
            _PlayerAvatar.gameObject.SetActive(true);
            _PlayerAvatar.ConfigureAvatar(playerData.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.Torso);
        }

        // The frame takes the opponent's player colour.
        Color avatarFrameColor = ColorHelper.PlayerColor(opponent);

        _AvatarFrameImage.color = avatarFrameColor;
        _ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(itemId), ItemImageSize.Large));
    }

        
    /// <summary>
    /// Insert the proper scoreboard into its designated container.
    /// This allows the player to compare their score to their current rank
    /// </summary>
    public void AddScoreboardToDisabledView() {
        DAS.Debug ("DisabledView", "Adding Scoreboard to DisabledView");

        uint gameType = 0;
        uint currentScore = 0;
        uint valueToReach = 0;

        // Grab the game data for the current game
        GameLobbyData game = Cyvavio.ApplicationServices.GameService.CurrentLobbyData;
        gameType = game.GameDefinitionId;
        valueToReach = game.ValueToReach;

        // Grab the player's current score
        gamepad = Cyvavio.ApplicationServices.GameService.LocalGamepad;
        currentScore = gamepad.ScoreData.score;

        // Time trials count laps instead of score; for example, 2 laps with a target of 3 shows "2
        // / 3".
        if (gamepad.ScoreData is TimeTrialScoreData) {
            currentScore = ((TimeTrialScoreData)(gamepad.ScoreData)).numLaps;
        }

        GameObject scoreboardPrefab;
        RectTransform scoreboardTransform;
        GameType gameTypeObject = GameType.GetGameType (gameType);
        // The unit is plural unless the target is exactly 1, and is upper-cased.
        string currentScoreUnit = TextHelper.ScoreUnitString(gameTypeObject, valueToReach != 1).ToUpper();
        string score = String.Format ("{0} / {1}", currentScore, valueToReach);

        // Each family of game ids instantiates its own module prefab. An unknown id leaves both
        // values null, so nothing is shown and the parenting step below is skipped.
        switch (gameType) {
        case (uint)GameId.CirclePrototype:
        case (uint)GameId.FaceOffLap3:
        case (uint)GameId.FaceOffFourPlayer:
        case (uint)GameId.FaceOffLap2Obstacle:
            scoreboardPrefab = PrefabLoader.Instance.InstantiatePrefab("RaceScoreModule");
            currentScoreDisplay = scoreboardPrefab.GetComponent<RaceScoreButtonDisplay>();
            break;
        case (uint)GameId.AttractionMatch:
        case (uint)GameId.Attraction:
        case (uint)GameId.ArenaDestruction:
        case (uint)GameId.AttractionMatchPrototype:
        case (uint)GameId.AttractionPrototype:
        case (uint)GameId.OneTwoKnockdown:
        case (uint)GameId.ScoreDestruction:
            scoreboardPrefab = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");
            currentScoreDisplay = scoreboardPrefab.GetComponent<BattleScoreButtonDisplay>();
            break;
        case (uint)GameId.KingOfHill:
        case (uint)GameId.KingOfHillPrototype:
        case (uint)GameId.KingOfHillSparks:
            scoreboardPrefab = PrefabLoader.Instance.InstantiatePrefab("KOTHScoreModule");
            currentScoreDisplay = scoreboardPrefab.GetComponent<KothScoreButtonDisplay>();
            break;
        case (uint)GameId.ObjectiveTakeover:  // Turf Wars
            scoreboardPrefab = PrefabLoader.Instance.InstantiatePrefab("TakeoverScoreModule");
            currentScoreDisplay = scoreboardPrefab.GetComponent<TakeoverScoreButtonDisplay>();
            break;
        case (uint)GameId.TimeTrial:
            scoreboardPrefab = PrefabLoader.Instance.InstantiatePrefab("TimeTrialScoreModule");
            currentScoreDisplay = scoreboardPrefab.GetComponent<TimeTrialScoreButtonDisplay>();
            break;
        default:
            scoreboardPrefab = null;
            currentScoreDisplay = null;
            break;
        }

        if (this.currentScoreDisplay != null) {
            currentScoreDisplay.UpdateScoreDisplay(score, " ", currentScoreUnit);
        }

        // Parents the module without keeping its world position, then stretches its anchors over
        // the container with zero size delta so it fills the container exactly.
        if (scoreboardPrefab != null && this.currentScoreDisplay != null) {
            scoreboardTransform = scoreboardPrefab.GetComponent <RectTransform> (); 
            scoreboardPrefab.transform.SetParent (_ScoreDisplayContainer.transform, false); 
            scoreboardTransform.anchorMin = Vector2.zero; 
            scoreboardTransform.anchorMax = Vector2.one; 
            scoreboardTransform.sizeDelta = Vector2.zero; 
        }
    }

    /// <summary>
    /// Returns at once unless AddScoreboardToDisabledView has already chosen a module.
    /// </summary>
    public void UpdateScoreDisplay() {
        DAS.Debug ("DisabledView", "Updated scoreboard");
        if (null == currentScoreDisplay ) {
            return;
        }

        uint gameType = 0;
        uint currentScore = 0;

        gameType = ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;
        currentScore = gamepad.Rank;
        
        // Determine what to display in place of the score, since current score is a zero-based index
        uint currentRank = currentScore + 1;
        // Each case casts to the module type created for that id in AddScoreboardToDisabledView.
        // Ids without a case here leave the display unchanged.
        switch (gameType) {
        case (uint)GameId.CirclePrototype:
        case (uint)GameId.FaceOffLap3:
        case (uint)GameId.FaceOffFourPlayer:
        case (uint)GameId.FaceOffLap2Obstacle:
            ((RaceScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(currentRank);
            break;
        case (uint)GameId.AttractionMatch:
        case (uint)GameId.Attraction:
        case (uint)GameId.ArenaDestruction:
        case (uint)GameId.AttractionMatchPrototype:
        case (uint)GameId.AttractionPrototype:
        case (uint)GameId.OneTwoKnockdown:
            ((BattleScoreButtonDisplay)currentScoreDisplay).UpdateRankDisplay(currentRank);
            break;
        case (uint)GameId.KingOfHill:
        case (uint)GameId.KingOfHillPrototype:
        case (uint)GameId.KingOfHillSparks:
            float scorePerSecond = ((TagScoreData)gamepad.ScoreData).scorePerSecond;
            bool isKing = false;
            // The gamepad counts as king whenever its score is rising, that is, scorePerSecond
            // above zero.
            if (scorePerSecond > 0) {
                isKing = true;
            }
            ((KothScoreButtonDisplay)currentScoreDisplay).UpdateIsKingDisplay(isKing);
            break;
        case (uint)GameId.TimeTrial:
            float totalTime = ((TimeTrialScoreData)gamepad.ScoreData).totalTime;
            // The total time is shown with tenths of a second.
            string timeString = TextHelper.TimeStringWithTenths(totalTime);
            ((TimeTrialScoreButtonDisplay)currentScoreDisplay).UpdateTimeDisplay(timeString);
            break;
        }
    }

    /// <summary>
    /// Only the item sprite and the avatars are reset; the frame colour and the score module stay
    /// as they were.
    /// </summary>
    public void ResetDisabledView() {
        DAS.Debug ("DisabledView", "Resetting Disabled View");
        _ItemImage.sprite = null;
        _PlayerAvatar.gameObject.SetActive(false);
        _AvatarImage.gameObject.SetActive(false);
    }
}
