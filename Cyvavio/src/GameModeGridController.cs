/*
 * Builds the game-mode grid from GameModeDataSource each time InstantiateCells runs. The featured
 * cell comes first; it uses the alternate prefab when it is the experts type and the local profile
 * has not completed the experts training module. Each standard mode follows, except truck
 * practice. Each cell then gets an Orientation, which scales its image, and the list goes to
 * AddCells for placement. Clicking any cell raises DidSelectGameType with the type, its display
 * info and false.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Cyvavio.ApplicationServices;
using System.Collections.Generic;
using Cyvavio.Core.Utilities;


public class GameModeGridController : CyvavioGridController
{
  /// <summary>
  /// The training module id is checked on the local profile, and the game type id is compared with
  /// the featured mode.
  /// </summary>
  private const uint EXPERTS_TRAINING_MODULE_ID = 15;
  private const uint EXPERTS_GAME_TYPE_ID       = 14;

  public event Action<GameType, GameModeCellUI, bool> DidSelectGameType;

  protected override void InstantiateCells()
  {
    var gameMode = new GameModeDataSource();
    gameMode.LoadData();

    List<GameObject> gridCells = new List<GameObject>();

    if (gameMode.HasFeatured)
    {
      bool hasExpert        = ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(EXPERTS_TRAINING_MODULE_ID);
      // This is true only when the featured mode is the experts type and the module is not
      // completed, and it selects the alternate prefab.
      bool featuredIsExpert = gameMode.FeaturedMode.GameTypeId  == EXPERTS_GAME_TYPE_ID && !hasExpert;

      gridCells.Add( GenerateGameModeCell( gameMode.FeaturedMode, gameMode.GameModeCellInfo, featuredIsExpert ));
    }

    foreach (GameType mode in gameMode.GameModes)
    {
      if( mode.GameTypeId == GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE )
      {
        continue;
      }
      gridCells.Add( GenerateGameModeCell(mode, gameMode.GameModeCellInfo, false));
    }

    // Without a featured cell, every cell stays Box. With one, index 0 is Tall; index 1 is Wide
    // only when there are four cells and otherwise stays Box; the rest are Cell. For example, four
    // cells give Tall, Wide, Cell, Cell, which matches Top holding only index 1.
    for (int i = 0; i < gridCells.Count; ++i)
    {
      var cell = gridCells[i].GetComponent<GameModeSelectCell>();
      cell.Orientation = GameModeSelectCellOrientation.Box;

      if (gameMode.HasFeatured)
      {
        switch (i)
        {
          case 0:
            cell.Orientation = GameModeSelectCellOrientation.Tall;
            break;

          case 1:
            if (gridCells.Count == 4)
            {
              cell.Orientation = GameModeSelectCellOrientation.Wide;
            }
            break;

          default:
            cell.Orientation = GameModeSelectCellOrientation.Cell;
            break;
        }
      }
    }

    AddCells(gridCells, gameMode.HasFeatured);
  }


  private GameObject GenerateGameModeCell(GameType gameType, Dictionary<GameType, GameModeCellUI> gameModeCellInfo, bool useAltPrefab)
  {
    GameObject cellGo   = null;
    GameModeCellUI info = null;
    // A type with no entry leaves info null.
    gameModeCellInfo.TryGetValue(gameType, out info);

    GameModeSelectCell cell = null;

    if (useAltPrefab)
    {
      cellGo              = PrefabLoader.Instance.InstantiatePrefab("GameModeAltCell");
      cell                = cellGo.GetComponent<GameModeSelectCell>();
    }
    else
    {
      cellGo              = PrefabLoader.Instance.InstantiatePrefab("GameModeSelectCell");
      cell                = cellGo.GetComponent<GameModeSelectCell>();

      // Only the standard prefab gets its label, image, icon and tint; the alternate prefab keeps
      // its own content.
      cell.Label.text     = Localization.Get(gameType.Name).ToUpper();
      cell.Image.SetSpriteFromKey(info.Image);
      cell.Icon.SetSpriteFromKey(info.Icon);
      cell.Gradient.color = info.Color;
    }

    // This must be set before Orientation is assigned in InstantiateCells, because the Orientation
    // setter reads scales from GridView.
    cell.GridView = this.GridView;

    cellGo.GetComponent<OverdriveButton>().DASSuffix = gameType.GameTypeId.ToString();
    cellGo.GetComponent<OverdriveButton>().onClick.AddListener( () => 
    {
      if ( DidSelectGameType != null )
      {
        DidSelectGameType( gameType, info, false );
      }
    });

    return cellGo;
  }

  /// <summary>
  /// Sets X and Y to scale; the two-argument Vector3 constructor leaves Z at 0.
  /// </summary>
  private void _SetScale(GameObject cell, float scale)
  {
    (cell.transform as RectTransform).localScale = new Vector3(scale, scale);
  }
}
