/*
 * One row of the results player list, showing logo, name, place, score, commander tier badge and
 * team tint for a player, or a blank row when the player is null.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;

public class ResultsPlayerListCell : ListViewCell
{
	[SerializeField]
	private LayoutElement _LayoutElement;

	[SerializeField]
	private OverdriveImage _VehicleLogo;
	[SerializeField]
	private OverdriveText _NameText;
	[SerializeField]
	private OverdriveText _PlaceText;
	[SerializeField]
	private OverdriveText _ScoreText;
	[SerializeField]
	private OverdriveImage _TierIcon;

	[SerializeField]
	private OverdriveImage _TeamTint;

	public void InitCell(GameLobbyData lobby, GamePlayerData player, GameType type)
	{
		// A null player is a placeholder row, so every part is hidden.
		if (player == null)
		{
			_VehicleLogo.gameObject.SetActive(false);
			_NameText.gameObject.SetActive(false);
			_PlaceText.gameObject.SetActive(false);
			_ScoreText.gameObject.SetActive(false);
			_TierIcon.gameObject.SetActive(false);
			_TeamTint.gameObject.SetActive(false);
		}
		else
		{
			// The tier icon starts hidden and is shown only for commanders.
			_TierIcon.gameObject.SetActive(false);

			_ScoreText.text = TextHelper.GameResultString(type, player);
			_VehicleLogo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(player.Vehicle.ModelId));

			uint place;
			// Without lobby data the rank stored on the player is used; with it, the rank is
			// recomputed from the lobby. Both are zero-based, hence the + 1.
			if (lobby == null)
			{
				place = player.Result.Rank;
			}
			else
			{
				place = ScoreHelper.GetResultRank(lobby, player);
			}
			_PlaceText.text = TextHelper.OrdinalString(place + 1, true);

			if (player.IsCommander())
			{
				_NameText.text = player.GetCommander().Name;
				_TierIcon.gameObject.SetActive(true);
				// Tiers start at 1 while the badge array starts at 0, so tier 1 uses the first
				// key.
				_TierIcon.SetSpriteFromKey(CommanderType.BADGE_RESOURCE_KEYS[player.GetCommander().Tier - 1]);
			}
			else
			{
				_NameText.text = ApplicationServices.PlayerService.GetPlayerName(player.GamePlayerId);
			}

			// The tint shows only when teams are enabled, and its colour is set only when the
			// player's slot is found.
			ShowTeamTint(ApplicationServices.GameConfig.Match.IsTeamsEnabled);

			Cyvavio.MatchService.Slot slot = ApplicationServices.GameConfig.Match.GetSlot(player.SlotId);
			if (slot != null)
			{
				_TeamTint.color = slot.TeamColor;
			}
		}
	}

	private void ShowTeamTint(bool shouldShow)
	{
		_TeamTint.gameObject.SetActive(shouldShow);
	}
}
