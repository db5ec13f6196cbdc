/*
 * Fills a parade setting cell from ParadeUIData and wires two events: DidChangeInputCell fires
 * with the input field's text on every edit, and DidSelectItemCell fires with the item when the
 * cell button is clicked. In non-local games the cell is set non-interactive.
 */
using System;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using UnityEngine.UI;

public class ParadeCellBinding : ListViewCellBinding {
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    DAS.Debug("ParadeCellBinding.OnBindListViewCell", "Begin binding data to cell");
    object paradeSetting = _DataSource.ObjectAtIndexPath(indexPath);
    if (paradeSetting == null) {
      DAS.Warn("ParadeCellBinding.OnBindListViewCell", "Failed to get paradeSetting item at index.  Object is null.");
      return;
    }

    ParadeListViewCell cell = listCell as ParadeListViewCell;
    ParadeUIData inputParade = (ParadeUIData)paradeSetting;

    // Name and description are assigned as stored, with no localization lookup.
    cell.settingName.text = inputParade.paradeNameKey;
    cell.settingDescription.text = inputParade.paradeDescriptionKey;
    cell.settingId = inputParade.paradeId;
    cell.settingInput.text = inputParade.inputText;
    cell.data = inputParade;
    cell.settingIcon.SetSpriteFromKey("Icons/" + inputParade.iconImage);

    if (!Context.Lobby.LobbyData.IsLocalGame) {
      cell.SetInteractable(false);
    }

    IndexPath path = indexPath;
    // The handler reads cell.settingInput.text rather than its argument, and it captures a copy of
    // the index path for later use.
    cell.settingInput.onValueChanged.AddListener((string s) => {
      if (DidChangeInputCell != null) {
        DidChangeInputCell(cell.settingInput.text, path);
      }
    });

    cell.cellButton.onClick.AddListener(() => {
      if (DidSelectItemCell != null) {
        DidSelectItemCell(paradeSetting, path);
      }
    });

  }
  /// <summary>
  /// Needed because each bind adds new listeners; otherwise a reused cell would also fire handlers
  /// from items it showed before.
  /// </summary>
  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    ParadeListViewCell cell = listCell as ParadeListViewCell;
    // Button and input listeners are cleared here.
    cell.cellButton.onClick.RemoveAllListeners();
    cell.settingInput.onValueChanged.RemoveAllListeners();
  }

  public event Action<object, IndexPath> DidSelectItemCell;
  public event Action<string, IndexPath> DidChangeInputCell;
}
