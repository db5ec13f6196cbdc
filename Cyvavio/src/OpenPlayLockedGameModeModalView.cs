/*
 * Shows a modal explaining that a game mode is still locked. A caller passes the mode to
 * SetGameType, which picks the mode's icon and fills the title and message text. The message names
 * the mode and the rank needed to unlock it. The OK button, wired once in OnLoad, dismisses the
 * modal.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class OpenPlayLockedGameModeModalView : ViewController
{
	[SerializeField] private Text _TitleLabel = null;
	[SerializeField] private Text _MessageLabel = null;
	[SerializeField] private OverdriveButton _OkButton = null;
	[SerializeField] private OverdriveImage _GameModeImage = null;

	protected override void OnLoad()
	{
		base.OnLoad();
		_OkButton.onClick.AddListener(() => { DismissViewController(); });
	}

	public void SetGameType(GameType gameType)
	{
		// Only four mode ids have icons; any other id leaves the image as it was, while the text
		// below is still filled.
		switch (gameType.GameTypeId)
		{
			case GameType.GAME_DEFINITION_ID_BATTLE:
				_GameModeImage.SetSpriteFromKey("Icons/ui_gameMode_Battle", null);
				break;
			case GameType.GAME_DEFINITION_ID_RACE:
				_GameModeImage.SetSpriteFromKey("Icons/ui_gameMode_Race", null);
				break;
			case GameType.GAME_DEFINITION_ID_KOTH:
				_GameModeImage.SetSpriteFromKey("Icons/ui_gameMode_KOTH", null);
				break;
			case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
				_GameModeImage.SetSpriteFromKey("Icons/ui_gameMode_TimeTrial", null);
				break;
		}

		_TitleLabel.text = Localization.Get("gameModeSelectScreen.lockedAlertView.title");
		// The localized message template gets the mode's localized name as argument 0 and the
		// expert-mode unlock rank as argument 1.
		_MessageLabel.text = string.Format(
				Localization.Get("gameModeSelectScreen.lockedAlertView.message"),
				Localization.Get(gameType.Name),
				GameMode_CellBinding.EXPERT_MODE_UNLOCK_RANK);
	}
}
