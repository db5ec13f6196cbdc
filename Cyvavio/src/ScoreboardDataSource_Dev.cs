using UnityEngine;
using System.Collections.Generic;
using System;

using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Scores always exclude players the lobby cannot find, so bindings can assume a player exists.
/// </summary>
public class ScoreboardDataSource_Dev : DataSource {

  public GameLobbyData GameLobbyData;

  private List<ScoreData> _Scores = new List<ScoreData>();

  public List<ScoreData> Scores {
    // A null value keeps the previous list, which is filtered again and still reported as updated.
    set {
      if (value != null) {
        _Scores = value;
      }
      // Remove any with null GameLobbyData players (we can't show them).
      // For example this can happen with the win update callback comes in late
      // after a player has disconnected
      _Scores.RemoveAll(item => GameLobbyData.FindPlayerByGameId(item.playerId) == null);
      DataDidUpdate();
    }
  }


  private string _ScoreName = string.Empty;

  public string ScoreName {
    get { return _ScoreName; }
    // Null becomes "N/A" rather than empty.
    set {
      if (value != null) {
        _ScoreName = value;
      }
      else {
        _ScoreName = "N/A";
      }
    }
  }

  // Return number of rows in section.
  public override uint NumberOfItems(uint section) {
    return (uint)(_Scores.Count);
  }

  // Given a specific indexPath return the relevant data object
  public override System.Object ObjectAtIndexPath(IndexPath indexPath) {
    return _Scores[(int)indexPath.Item];
  }
}
