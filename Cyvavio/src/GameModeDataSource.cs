/*
 * Reads gameModeDisplay.json from the platform resource path and turns it into game types plus
 * display info for each type. If the path is empty, nothing is parsed and the properties keep
 * their defaults. ParseJson records info for dev modes (only when dev features are enabled),
 * secondary modes, the featured mode and the enabled standard modes, in that order. Only the
 * featured mode and the standard modes are exposed as FeaturedMode and GameModes. Each parsed mode
 * is also registered in the shared GameModeUIData table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Cyvavio;

public class GameModeDataSource
{
  private List<GameType>                                _GameModes;
  private GameType                                      _FeaturedGameMode;
  private bool                                          _HasFeatured;
  private Dictionary<GameType, GameModeCellUI>          _GameModeCellInfo;

  public List<GameType> GameModes { get { return _GameModes; } }

  public GameType       FeaturedMode { get { return _FeaturedGameMode; } }

  public bool           HasFeatured { get { return _HasFeatured; } }

  public Dictionary<GameType, GameModeCellUI>           GameModeCellInfo { get { return _GameModeCellInfo; } }

  public void LoadData()
  {
    string filePath = Cyvavio.DriveEngine.Platform.GetPathForResource("basestation/config/gameData/gameModeDisplay.json");

    if (!string.IsNullOrEmpty(filePath))
    {
      string dataAsJson = File.ReadAllText(filePath);
      JSONObject gameModeInfo = new JSONObject(dataAsJson);

      ParseJson(gameModeInfo);
    }
  }

  private void     ParseJson(JSONObject json)
  {
    var featuredMode    = json.GetField("featuredMode");
    // HasFeatured is true whenever the featuredMode key is present.
    _HasFeatured        = featuredMode != null;

    var standardModes   = json.GetField("standardModes").list;
    var secondaryModes  = json.GetField("secondaryModes").list;
    var devModes        = json.GetField("devModes").list;

    _GameModeCellInfo   = new Dictionary<GameType, GameModeCellUI>();

    if( DriveEngineContext.sInstance.AreDevFeaturesEnabled() )
    {
      foreach (var mode in devModes)
      {
        ParseGameMode(mode);
      }
    }
 
    foreach(var mode in secondaryModes)
    {
      ParseGameMode(mode);
    }

    // The loop runs backwards so that RemoveAt does not shift entries that are still to be
    // checked. Removing index 2 of 4 leaves indices 1 and 0 where they were.
    for (int i = standardModes.Count - 1; i >= 0; --i)
    {
      if (standardModes[i].GetField("enabled").b == false)
      {
        standardModes.RemoveAt(i);
      }
    }

    if (_HasFeatured)
    {
      _FeaturedGameMode = ParseGameMode(featuredMode);
    }

    _GameModes = new List<GameType>();
    foreach (var mode in standardModes)
    {
      _GameModes.Add(ParseGameMode(mode));
    }
  }

  private GameType ParseGameMode(JSONObject json)
  {
    // The numeric gameId is cast to uint and mapped to its GameType.
    GameType gameMode   = GameType.GetGameType((uint)json.GetField("gameId").n);
    GameModeCellUI info = new GameModeCellUI();
    info.Name           = json.GetField("name").str;
    info.Image          = json.GetField("image").str;
    info.Background     = json.GetField("background").str;
    info.Icon           = json.GetField("icon").str;
    ColorUtility.TryParseHtmlString(json.GetField("tint").str, out info.Color);

    // Dictionary.Add throws on a key that is already present, so each gameId may appear only once
    // across all parsed sections.
    _GameModeCellInfo.Add(gameMode, info);

    // The shared table keeps the first info registered for each id, and later duplicates are
    // skipped.
    if (!GameModeUIData.GameTypeDataDict.ContainsKey(gameMode.GameTypeId))
    {
      GameModeUIData.GameTypeDataDict.Add(gameMode.GameTypeId, info);
    }
    GameModeUIData.HasLoaded = true;

    return gameMode;
  }
}
