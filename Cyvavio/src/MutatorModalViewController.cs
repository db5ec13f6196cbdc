using System;
using UnityEngine;
using DG.Tweening;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;

public class MutatorModalViewController : ViewController {
  [SerializeField]
  private ListView _mutatorListView;
  [SerializeField]
  private OverdriveButton _closeButton;
  [SerializeField]
  private OverdriveText _gameModeText;

  /// <summary>
  /// The game mode comes from whichever controller presented this modal. Any other presenter leaves
  /// it null.
  /// </summary>
  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    GameType gameMode = null;

    if (PresentingViewController is GameModeDetailVC) {
      GameModeDetailVC prevViewController = PresentingViewController as GameModeDetailVC;
      gameMode = prevViewController.GameMode;

    } else if (PresentingViewController is VehicleSelect_ViewController) {
      gameMode = Context.Lobby.GetGameType();
    }
    

    // The header is the upper-cased mode name plus the feature name. The select handler and the
    // data source's game mode are attached on every transition in; the list, built before the mode
    // was known, is rebuilt for it.
    _gameModeText.text = Localization.Get(gameMode.Name).ToUpper() + " " + Localization.Get("mutators.feature.name");
    (_mutatorListView.CellBinding as MutatorCellBinding).DidSelectItemCell += ReceivedDidSelectMutatorCell;
    (_mutatorListView.DataSource as MutatorDataSource).gameMode = gameMode;
    (_mutatorListView.DataSource as MutatorDataSource).UpdateData();

    _closeButton.onClick.AddListener(() => {
      DismissViewController();     
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);
    });
  }

  /// <summary>
  /// Received the did select item cell from mutator cell binding when an item is selected.
  /// </summary>
  /// <param name="mutator">Mutator data for cell.</param>
  /// <param name="path">Path of cell selected.</param>
  private void ReceivedDidSelectMutatorCell(object mutator, IndexPath path) {
    // Taps arrive through the cell button, so the toggle is flipped by hand. The same sound plays
    // for both states.
    MutatorListViewCell cell = _mutatorListView.VisibleCellAtIndexPath(path) as MutatorListViewCell;
    cell.mutatorToggle.isOn = !cell.mutatorToggle.isOn;
    if (cell.mutatorToggle.isOn) {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    } else {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    }

    // The analytics event carries the new state as "True" or "False", keyed by the displayed name.
    var context = new System.Collections.Generic.Dictionary<string, string>() {
      { "$data", cell.mutatorToggle.isOn.ToString() }
    };

    DAS.Event("lobby.open_play.toggle_mutator", cell.mutatorName.text, context);

    MutatorUIData data = (MutatorUIData)mutator;


    // The toggle flips locally at once. The lobby's mutator state changes only through this
    // request.
    GameService.SendSetMutatorState(data.mutatorData, cell.mutatorToggle.isOn);
    _mutatorListView.SelectItemAtIndexPath(path);
  }
}
