/*
 * Binds list view cells to player entries fetched from the data source by index path. Each bind
 * resets the cell to a faded, spinner-off default, then restyles it by slot, connection and lobby
 * state and attaches click listeners that raise this binding's events. Unbinding removes those
 * listeners. SetCellsInteractable stores its flag so cells bound later get the same button state.
 */
using Cyvavio;
using Cyvavio.DriveEngine.GameService;
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class JoinedPlayerCellBinding : ListViewCellBinding {

  public event System.Action<GamePlayerData, IndexPath> DidSelectPlayerCell;
  public event System.Action<GamePlayerData, IndexPath> DidPressRemove;
  public event System.Action<GamePlayerData, IndexPath> DidPressTeamSwap;

  bool _RemovablePlayers;
  /// <summary>
  /// Starts true; SetCellsInteractable overwrites it so cells bound afterwards use the last value
  /// set.
  /// </summary>
  bool _SetButtonEnabled = true;

  public bool RemovablePlayers {
    get { return _RemovablePlayers; }
    set {
      _RemovablePlayers = value;
    }
  }
  public bool ShouldScaleCellOnSelect { get; set; }

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
    var data = (GamePlayerData)_DataSource.ObjectAtIndexPath(indexPath);
    var playerCell = (JoinedPlayerListViewCell)cell;

    playerCell.ShouldScaleOnSelect = ShouldScaleCellOnSelect;
    playerCell.ShouldRemoveOnSelect = _RemovablePlayers;
    playerCell.SetPlayerData(data);
    // Defaults set before branching; the empty-slot path returns keeping them, and the other paths
    // only override what differs.
    playerCell.GetComponent<Image>().color = ColorHelper.StateColor(ColorHelper.ColorState.FADED);
    playerCell.ConnectionSpinner.SetActive(false);


    // An empty slot gets a non-interactable button, a hidden avatar and an early return, so it
    // never gets click listeners.
    if (data.EmptySlot) {
      playerCell.CellButton.interactable = false;
      playerCell.Avatar.SetAlpha(0);
      playerCell.GetComponent<Image>().color = ColorHelper.StateColor(ColorHelper.ColorState.FADED);
      return;
    }
    else {
      playerCell.CellButton.interactable = _SetButtonEnabled;
      playerCell.Avatar.SetAlpha(1);
      // Only Connected players get their player color; every other connection state stays faded.
      if (data.ConnectionState == ConnectionState.Connected) {
        playerCell.GetComponent<Image>().color = ColorHelper.PlayerColor(data);
      }
      else {
        playerCell.GetComponent<Image>().color = ColorHelper.StateColor(ColorHelper.ColorState.FADED);
      }
      // The three spinner checks are independent and only ever turn it on. This one covers a
      // remote guest that is not yet LobbyReady while players are not removable and scaling is on.
      if (!data.IsHost() && !data.IsCommander() && data.IsRemote() && !RemovablePlayers && ShouldScaleCellOnSelect && data.ClientLobbyState != ClientLobbyState.LobbyReady) {
        playerCell.ConnectionSpinner.SetActive(true);
      }
      if (data.IsCommander() && playerCell.IsSelected == false && data.ConnectionState == ConnectionState.Connecting) {
        playerCell.ConnectionSpinner.SetActive(true);
      }
      //Host is back on spinner (aka connecting phase)
      if (data.IsHost() && data.IsRemote() && !RemovablePlayers && ShouldScaleCellOnSelect) {
        playerCell.ConnectionSpinner.SetActive(true);
      }
    }

    // The listeners capture this copy and data, so each click reports the entry the cell was bound
    // to.
    var indexPathRef = indexPath;
    if (playerCell.CellButton != null) {
      playerCell.CellButton.onClick.AddListener(delegate {
        if (DidSelectPlayerCell != null) {
          DidSelectPlayerCell(data, indexPathRef);
        }
      });
    }
    if (playerCell.TeamSwapButton != null) {
      playerCell.TeamSwapButton.onClick.AddListener(delegate {
        if (DidPressTeamSwap != null) {
          DidPressTeamSwap(data, indexPathRef);
        }
      });
    }
  }

  /// <summary>
  /// Bind adds listeners with AddListener, so without clearing them a rebound cell would raise one
  /// event per earlier binding.
  /// </summary>
  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath) {
    var playerCell = cell as JoinedPlayerListViewCell;
    if (playerCell.CellButton != null) {
      playerCell.CellButton.onClick.RemoveAllListeners();
    }
    if (playerCell.TeamSwapButton != null) {
      playerCell.TeamSwapButton.onClick.RemoveAllListeners();
    }
  }

  /// <summary>
  /// Recolors the child cell components directly and leaves the data source untouched.
  /// </summary>
  public void ResetProfileColors() {
    var profiles = transform.GetComponentsInChildren<JoinedPlayerListViewCell>();
    foreach (var profile in profiles) {
      profile.GetComponent<Image>().color = ColorHelper.StateColor(ColorHelper.ColorState.FADED);
    }
  }

  /// <summary>
  /// Also clears each child cell's selection. The flag is stored after the loop so later binds
  /// match these cells.
  /// </summary>
  public void SetCellsInteractable(bool enabled) {
    var buttons = transform.GetComponentsInChildren<JoinedPlayerListViewCell>();
    for (int i = 0; i < buttons.Length; i++) {
      buttons[i].CellButton.interactable = enabled;
      buttons[i].SetIsSelected(false);
    }
    _SetButtonEnabled = enabled;
  }

  /// <summary>
  /// Changes the data source's empty-slot setting and calls its lobby update handler so the list
  /// reflects the change.
  /// </summary>
  public void ShowEmptyCells(bool enabled) {
    var datasource = (LobbyGamePlayerDataSource)_DataSource;
    datasource.ShowEmptySlots = enabled;
    datasource.ReceivedOnGameLobbyDataUpdated();
  }
}
