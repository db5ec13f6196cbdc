/*
 * Fills a scenario cell with its name string and turns clicks on its row and delete buttons into
 * OnRowSelected and OnRowDeleted events carrying the row's index path. Unbinding strips the
 * buttons' listeners so a reused cell does not report its earlier row.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class ScenarioListCellBinding : ListViewCellBinding {

  public event System.Action<IndexPath> OnRowSelected;

  public event System.Action<IndexPath> OnRowDeleted;

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
    DAS.Debug("ScenarioListCellBinding", "OnBindListViewCell");
    string scenarioObject = (string)_DataSource.ObjectAtIndexPath(indexPath);
    ScenarioListViewCell c = (ScenarioListViewCell) cell;

    c.ScenarioText.text = scenarioObject;

    IndexPath localIndexPath = indexPath;
    c.CellButton.onClick.AddListener(() => {
      DAS.Debug("ScenarioListCellBinding", "CellButton.onClick");
      // With no subscriber a selection is only logged, and a delete click does nothing.
      if (OnRowSelected != null) {
        OnRowSelected(localIndexPath);
      } else {
        DAS.Debug("ListView", "OnRowSelected NULL");
      }
    });

    c.DeleteButton.onClick.AddListener(() => {
      DAS.Debug("ScenarioListCellBinding", "DeleteButton.onClick");
      if (OnRowDeleted != null) {
        OnRowDeleted(localIndexPath);
      }
    });
  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath) {
    ScenarioListViewCell c = cell as ScenarioListViewCell;
    c.CellButton.onClick.RemoveAllListeners();
    c.DeleteButton.onClick.RemoveAllListeners();
  }
}
