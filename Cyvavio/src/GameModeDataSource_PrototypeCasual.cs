/*
 * Builds a fixed list of game modes when loaded. It keeps the game types whose id is in a
 * five-entry filter, in the order the type dictionary enumerates them, and appends two extra types
 * when developer features are enabled. Nothing rebuilds the list later; Start only tells the views
 * the data is ready.
 */
using System.Collections.Generic;
using System;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class GameModeDataSource_PrototypeCasual : DataSource
{
  private List<GameType> _SortedGameTypes;
  private List<uint> _GameModeFilter;

  protected override void OnLoad()
	{
		base.OnLoad();
    _SortedGameTypes = new List<GameType>();
    _GameModeFilter = new List<uint>();

    _GameModeFilter.Add(GameType.GAME_DEFINITION_ID_BATTLE);
    _GameModeFilter.Add(GameType.GAME_DEFINITION_ID_RACE);
    _GameModeFilter.Add(GameType.GAME_DEFINITION_ID_KOTH);
    _GameModeFilter.Add(GameType.GAME_DEFINITION_ID_TIME_TRIAL);
    _GameModeFilter.Add(GameType.GAME_DEFINITION_ID_TAKEOVER);

    foreach (GameType gameType in GameType.GetGameTypes().Values)
    {
      if (_GameModeFilter.Contains(gameType.GameTypeId))
        _SortedGameTypes.Add(gameType);
    }

    // The extra types are fetched directly by id and appended after the filtered ones.
    if (DriveEngineContext.sInstance.AreDevFeaturesEnabled())
    {
      uint[] extras = { GameType.GAME_DEFINITION_ID_PARADE, 
                        GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE
    };
      foreach (uint x in extras)
      {
        _GameModeFilter.Add(x);
        _SortedGameTypes.Add(GameType.GetGameType(x));
      }
    }
  }
  
  protected void Start()
  {
    
    DataDidUpdate();
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_SortedGameTypes.Count;
  }
  
  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    // No bounds check: an index at or above NumberOfItems throws.
    return _SortedGameTypes[(int)(indexPath.Item)];
  }
}
