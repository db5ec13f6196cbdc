using System;
using UnityEngine;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Supplies the mutator rows for the modal list as a single section.
/// </summary>
public class MutatorDataSource : DataSource {


  public GameType gameMode;

  MutatorsJSONData _mutatorData;
  List<MutatorUIData> _mutatorDataList;
  /// <summary>
  /// Each enable rereads the config file and rebuilds the list.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();
    _mutatorData = new MutatorsJSONData();
    _mutatorDataList = new List<MutatorUIData>();
    UpdateData();
  }

  /// <summary>
  /// Rebuilt again once every OnEnable has run.
  /// </summary>
  private void Start() {
    UpdateData();
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    GameService.OnGameLobbyDataUpdated += UpdateData;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    GameService.OnGameLobbyDataUpdated -= UpdateData;
  }

  public void UpdateData() {
    DAS.Debug("MutatorDataSource.UpdateData", "Available mutators data updated");
    _mutatorDataList.Clear();

    bool isLocalGame = false;
    isLocalGame = Context.Lobby.LobbyData.IsLocalGame;

    //if local game show all mutators
    if (isLocalGame) {
      for (int i = 0; i < _mutatorData.MutatorsDataList.Count; i++) {
        if (_mutatorData.MutatorsDataList[i].enabled) {
          if (!IsGameModeIgnored(_mutatorData.MutatorsDataList[i].ignoredGameModes)) {
            _mutatorDataList.Add(_mutatorData.MutatorsDataList[i]);
          }
        }
      }
    } else {
      //if matchmade game just show the active ones
      for (int i = 0; i < _mutatorData.MutatorsDataList.Count; i++) {
        var type = _mutatorData.MutatorsDataList[i].mutatorData.mutatorType;
        if (Context.Lobby.LobbyData.IsMutatorActive(type)) {
          _mutatorDataList.Add(_mutatorData.MutatorsDataList[i]);
        }
      }
    }


    DataDidUpdate();
  }

  /// <summary>
  /// With no gameMode set, nothing is ignored.
  /// </summary>
  bool IsGameModeIgnored(List<uint> ignoredGameModes) {
    bool ret = false;
    if (gameMode != null) {
      if (ignoredGameModes.Contains(gameMode.GameTypeId)) {
        ret = true;
      }
    }
    return ret;
  }

  #region Public Methods

  /// <summary>
  /// When implementing, the amount of data in the specified section.
  /// </summary>
  /// <param name='section'>
  /// the section to query for
  /// </param>
  public override uint NumberOfItems(uint section) {
    // The section is ignored because every row sits in one section.
    return (uint)_mutatorDataList.Count;
  }

  /// <summary>
  /// When implementing, get the object at the given indexPath.
  /// This should return null if there is an error.
  /// </summary>
  /// <returns>The <see cref="System.Object"/>.</returns>
  /// <param name='indexPath'>
  /// Index path.
  /// </param>
  public override object ObjectAtIndexPath(IndexPath indexPath) {
    // Indexes the list directly, so Item must be below NumberOfItems.
    return _mutatorDataList[(int)indexPath.Item];
  }

  #endregion
}
