/*
 * Supplies the results list with the current lobby's non-drone players in ranked order, as one
 * flat list. Start takes a snapshot of the players and the game type, then calls DataDidUpdate.
 * NumberOfItems and ObjectAtIndexPath read that snapshot, so Start must run first.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using System.Linq;

public class ResultsPlayerSlotDataSource : DataSource {
  private List<GamePlayerData> _PlayerSlots;
  private GameType _GameType;

  public GameType GameType {
    get {
      return _GameType;
    }
  }

  public void Start() {
    uint gameId = 0;

    _PlayerSlots = Cyvavio.ApplicationServices.GameService.CurrentLobbyData.GetRankedPlayerData().Where(data => !data.IsDrone()).ToList();
    gameId = Cyvavio.ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;

    _GameType = GameType.GetGameType(gameId);

    DataDidUpdate();
    DAS.Debug("ResultsPlayerSlotDataSource", "Start: " + _PlayerSlots.Count + " players found");
  }

  public override uint NumberOfItems(uint section) {
    DAS.Debug("ResultPlayerSlotDataSource", "NumberOfItems = " + (uint)_PlayerSlots.Count);
    return (uint)_PlayerSlots.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    DAS.Debug("ResultsPlayerSlotDataSource", "ObjectAtIndexPath: " + indexPath.ToString());
    // The section is ignored, and the item indexes the flat list directly.
    return _PlayerSlots[(int)indexPath.Item];
  }
}
