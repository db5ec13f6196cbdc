/*
 * Binds integer point values to list cells and tracks which one is selected. Binding casts each
 * item to int, subscribes to the cell's selection callback and records the cell by its index;
 * unbinding reverses both. A click or SelectIndex raises OnPointsSelected at once, but the glow
 * only moves on the next Update, and only once the chosen cell is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;

public class GameModeDetailPoints_CellBinding : ListViewCellBinding {


  public System.Action<int> OnPointsSelected;

  private int _OldSelectedIndex;
  private Dictionary<int, GameModeDetailPoints_ListViewCell> _VisibleCells = new Dictionary<int, GameModeDetailPoints_ListViewCell>();
  private int _SelectedIndexRefresh = -1;

  public int SelectedIndex { get; private set; }

  public void SelectIndex(int i) {

    // Runs the same path as a cell click, taking the point value for index i from the data source.
    HandleSelected((int)_DataSource.GetItemAtIndex(i), i);
  }

  protected override void OnBindCell(ListViewCell cell, int index, object dataForCell) {

    int value = (int)dataForCell;
    GameModeDetailPoints_ListViewCell typedCell = cell as GameModeDetailPoints_ListViewCell;
    typedCell.Initialize(value, false);

    typedCell.OnSelected += HandleSelected;

    _VisibleCells[index] = typedCell;
  }

  private void HandleSelected(int points, int index) {
    SelectedIndex = index;
    if (OnPointsSelected != null) {
      OnPointsSelected.Invoke(points);
    }

    _SelectedIndexRefresh = index;
  }

  private void Update() {
    // Example: if cell 1 glows and cell 3 is picked, cell 1 is unselected and cell 3 selected, and
    // the pending index is cleared to -1.
    if (_SelectedIndexRefresh >= -1 && _VisibleCells.ContainsKey(_SelectedIndexRefresh)) {
      if (_VisibleCells.ContainsKey(_OldSelectedIndex)) {
        _VisibleCells[_OldSelectedIndex].Unselect();
      }
      _VisibleCells[_SelectedIndexRefresh].Select();
      _OldSelectedIndex = _SelectedIndexRefresh;
      _SelectedIndexRefresh = -1;
    }
  }

  protected override void OnUnbindCell(ListViewCell cell, int index, object dataForCell) {
    _VisibleCells.Remove(index);
      GameModeDetailPoints_ListViewCell typedCell = cell as GameModeDetailPoints_ListViewCell;
    typedCell.OnSelected -= HandleSelected;
  }
}
