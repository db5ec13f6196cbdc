/*
 * Binds each default cell to one boxed enum value from the data source, showing its ToString name
 * as the title and reporting that value with its index path when the cell's button is pressed.
 * Listeners are cleared on both bind and unbind, so a reused cell fires only its latest handler.
 */
using Cyvavio.AudioMetaData;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Dev
{
  public class Soundboard_Enum_CellBinding : ListViewCellBinding
  {
    public Action<object, IndexPath> DidPressCellAction;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      object enumEvent = _DataSource.ObjectAtIndexPath(indexPath);
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      // Enum ToString gives the member name; a value with no named member prints as its number.
      viewDefaultCell.Title = enumEvent.ToString();
      viewDefaultCell.BackgroundColor = Color.white;
      viewDefaultCell.SelectedBackgroundColor = Color.gray;
      IndexPath idxPath = indexPath;
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
      viewDefaultCell.CellButton.onClick.AddListener(() =>
      {
        // Receivers cast the boxed object back to their enum type, so the handler must expect the
        // enum the data source was given.
        if (DidPressCellAction == null)
          return;
        DidPressCellAction(enumEvent, idxPath);
      });
    }

    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
    }
  }
}
