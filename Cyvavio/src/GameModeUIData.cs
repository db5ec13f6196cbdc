/*
 * Shared static cache of grid cell data keyed by game type id, with a loaded flag.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;

public static class GameModeUIData {
  public static Dictionary<uint, GameModeCellUI> GameTypeDataDict = new Dictionary<uint, GameModeCellUI>();

  public static bool HasLoaded = false;
}
