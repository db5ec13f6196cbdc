/*
 * Fills a mutator list cell from the data source's MutatorUIData: localized name and description,
 * toggle and accent state taken from whether the lobby has that mutator active, and its icon. In
 * non-local games the cell is made non-interactive. Each bind adds a click listener that raises
 * DidSelectItemCell with the item and its index path, and unbinding removes all click listeners so
 * reused cells don't pile up handlers.
 */
using System;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class MutatorCellBinding : ListViewCellBinding {
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    DAS.Debug("MutatorCellBinding.OnBindListViewCell", "Begin binding data to cell");
    object mutator = _DataSource.ObjectAtIndexPath(indexPath);
    if (mutator == null) {
      DAS.Warn("MutatorCellBinding.OnBindListViewCell", "Failed to get mutator item at index.  Object is null.");
      return;
    }

    
    MutatorListViewCell cell = listCell as MutatorListViewCell;
    MutatorUIData inputMutator = (MutatorUIData)mutator;

    cell.mutatorName.text = Localization.Get(inputMutator.mutatorNameKey);
    cell.mutatorDescription.text = Localization.Get(inputMutator.mutatorDescriptionKey);

    bool isLocalGame = false;
    isLocalGame = Context.Lobby.LobbyData.IsLocalGame;

    // Both branches set every visual, so a recycled cell carries no toggle, color or accent state
    // over from its last item.
    if (Context.Lobby.LobbyData.IsMutatorActive(inputMutator.mutatorData.mutatorType)) {
      cell.mutatorToggle.isOn = true;
      cell.mutatorName.color = new Color(.97f, .69f, .27f);
      cell.InactiveAccent.SetActive(false);
      cell.ActiveAccent.SetActive(true);
    } else {
      cell.mutatorToggle.isOn = false;
      cell.mutatorName.color = Color.white;
      cell.InactiveAccent.SetActive(true);
      cell.ActiveAccent.SetActive(false);
    } 

    cell.mutatorIcon.SetSpriteFromKey("Icons/" + inputMutator.iconImage);

    // Only switches interactivity off; nothing here turns it back on for a local game.
    if (!isLocalGame) {
      cell.SetInteractable(false);
    }

    IndexPath path = indexPath;
    cell.cellButton.onClick.AddListener(() => {
      if (DidSelectItemCell != null) {
        DidSelectItemCell(mutator, path);
      }
    });

  }
  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath) {
   MutatorListViewCell cell = listCell as MutatorListViewCell;
    cell.cellButton.onClick.RemoveAllListeners();
  }

  public event Action<object, IndexPath> DidSelectItemCell;
}
