/*
 * Binds a list cell to the GameType at its index path. It sets the localized, upper-cased name,
 * sets a top icon chosen by id for five known types, and adds a click listener that raises
 * DidSelectGameType with the type and the cell's lock flag. Unbinding removes the listeners so
 * that a reused cell stops firing for its earlier type.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;
using System;
using Cyvavio.Core.Utilities;

public class GameMode_CellBinding : ListViewCellBinding
{
  private const int EXPERT_MODE_UNLOCK_COMMANDER_ID = 17;
  public static uint EXPERT_MODE_UNLOCK_RANK = 5;

  public event Action<GameType, bool> DidSelectGameType;

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    GameModeCell gameModeCell = (GameModeCell)cell;

    GameType gameType   = (GameType)_DataSource.ObjectAtIndexPath(indexPath);
    gameModeCell.GameModeLabel.text = Localization.Get(gameType.Name).ToUpper();

    switch (gameType.GameTypeId)
    {
      case GameType.GAME_DEFINITION_ID_BATTLE:
        gameModeCell.TopImage.SetSpriteFromKey("Icons/ui_gameMode_Battle");
        break;
      case GameType.GAME_DEFINITION_ID_RACE:
        gameModeCell.TopImage.SetSpriteFromKey("Icons/ui_gameMode_Race");
        break;
      case GameType.GAME_DEFINITION_ID_KOTH:
        gameModeCell.TopImage.SetSpriteFromKey("Icons/ui_gameMode_KOTH");
        break;
      case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
        gameModeCell.TopImage.SetSpriteFromKey("Icons/ui_gameMode_TimeTrial");
        break;
      case GameType.GAME_DEFINITION_ID_PARADE:
        gameModeCell.TopImage.SetSpriteFromKey("Icons/ui_gameMode_Parade");
        break;
     // For other ids the top image is not touched, so it keeps whatever sprite it already had.
     default:
     break;
    }
    // Clearing first keeps a reused cell from collecting one extra handler per bind, which would
    // otherwise fire the event several times per click.
    gameModeCell.cellButton.onClick.RemoveAllListeners();
    gameModeCell.isLocked=false;

    // The lambda reads isLocked when the click happens, not when the cell is bound, so any later
    // change to the flag is passed on.
    gameModeCell.cellButton.onClick.AddListener(()=> {
      if(DidSelectGameType != null)
      {
        DidSelectGameType(gameType,gameModeCell.isLocked);
      }
    });
  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    GameModeCell gameModeCell = (GameModeCell)cell;
    gameModeCell.cellButton.onClick.RemoveAllListeners();
  }

}
