/*
 * One scoreboard row that shows a player's avatar, name, tier badge, score, vehicle and team tint.
 * The owning binding turns the frame highlight on or off.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class ScoreboardPlayerCell : Cyvavio.Core.UI.ListViewCell
{
  [SerializeField]
  private OverdriveImage _AvatarImage;

  [SerializeField]
  private Text _NameText;

  [SerializeField]
  private Text _ScoreText;

  [SerializeField]
  private OverdriveImage _TierImage;

  [SerializeField]
  private OverdriveImage _VehicleImage;

  [SerializeField]
  private GameObject _FrameHighlight;

  [SerializeField]
  private OverdriveImage _TeamTint;


  #region Setters
  /// <summary>
  /// Commanders use their own torso image, name and tier badge. Other players get one of two
  /// avatars chosen by the profile's paper-doll character, and they never show a badge.
  /// </summary>
  public void SetGamePlayerData(uint score, GamePlayerData data, GameType gameType)
  {
    // Set Name and Avatar according to player type.
    if (data.IsCommander())
    {
      _AvatarImage.gameObject.SetActive(true);

      _AvatarImage.SetSpriteFromKey(data.GetCommander().TorsoLargeImageResourceKey, data.GetCommander().TorsoLargePlaceholderResourceKey);
      _NameText.text = data.GetCommander().Name;

      byte commanderTier = data.GetCommander().Tier;
      // Tier is 1-based, so tier 3 picks BADGE_RESOURCE_KEYS[2]. Tier 0, a tier beyond the table,
      // or a drone hides the badge.
      if (commanderTier > 0 && commanderTier <= CommanderType.BADGE_RESOURCE_KEYS.Length && !data.IsDrone())
      {
        string badgeImageResource = CommanderType.BADGE_RESOURCE_KEYS[commanderTier - 1];
        _TierImage.gameObject.SetActive(true);
        _TierImage.SetSpriteFromKey(badgeImageResource);
      }
      else
      {
        _TierImage.gameObject.SetActive(false);
      }
    }
    else
    {
      PlayerData profile = Cyvavio.ApplicationServices.PlayerService.GetPlayer(data.GamePlayerId);
      if (profile.avatarPaperDoll.character == 1)
      {
        _AvatarImage.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_torso");
      }
      else
      {
        _AvatarImage.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_torso");
      }

      _TierImage.gameObject.SetActive(false);
      _AvatarImage.gameObject.SetActive(true);
      _NameText.text = profile.PlayerName;
    }

    // The tint is visible only in team matches, but its color is still set whenever a slot is
    // found for the player.
    ShowTeamTint(Cyvavio.ApplicationServices.GameConfig.Match.IsTeamsEnabled);

    Cyvavio.MatchService.Slot slot = Cyvavio.ApplicationServices.GameConfig.Match.GetSlot(data.SlotId);
    if (slot != null)
    {
      _TeamTint.color = slot.TeamColor;
    }
    
    _ScoreText.text = string.Format("{0}", score);
    // Uses the small, left-facing image for the player's vehicle model.
    _VehicleImage.SetSpriteFromKey(Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey(data.Vehicle.ModelId, Cyvavio.Bridge.VehicleImageType.Left, Cyvavio.Bridge.VehicleImageSize.Small));
  }

  public void ShowHighlight(bool shouldShow)
  {
    _FrameHighlight.SetActive(shouldShow);
  }

  private void ShowTeamTint(bool shouldShow)
  {
    _TeamTint.gameObject.SetActive(shouldShow);
  }

  #endregion
}
