/*
 * Supplies the scoreboard list with score entries as one flat list.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.MatchService;

public class ScoreboardPlayerDataSource : Cyvavio.Core.UI.DataSource
{
  private List<ScoreData> _Scores = new List<ScoreData>();
  public GameLobbyData GameLobbyData;
  private Match _Match = new Match();

  public List<ScoreData> Scores
  {
    // The assigned list itself is kept and trimmed. Entries with no player in GameLobbyData are
    // dropped, then entries whose slot is a drone, and the list is notified last. GameLobbyData
    // must be set before assigning.
    set
    {
      _Scores = value;
      _Scores.RemoveAll(item => GameLobbyData.FindPlayerByGameId(item.playerId) == null);
      _Scores.RemoveAll(item => _Match.GetSlot(GameLobbyData.FindPlayerByGameId(item.playerId).SlotId).IsDrone);
      DataDidUpdate();
    }
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_Scores.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    // The section is ignored and only the item index is used.
    return _Scores[(int)indexPath.Item];
  }
}
