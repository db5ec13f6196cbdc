/*
 * Modal for editing parade settings. On entry it sets the title and subscribes to the list's cell
 * binding, which must be a ParadeCellBinding or the casts throw. Selecting a cell selects it in
 * the list, and editing an input cell passes paradeConfig, that visible cell and the new text to
 * ParadeUIData.UpdateData. Closing sends all eight config fields to the game service, changed or
 * not, then dismisses the modal and plays the back sound.
 */
using UnityEngine;
using Cyvavio.Audio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class sb_ParadeModalView : ViewController
{
  [SerializeField] private Cyvavio.Core.UI.ListView _paradeListView;
  [SerializeField] private Cyvavio.UI.OverdriveButton _closeButton;
  [SerializeField] private Cyvavio.UI.OverdriveText _gameModeText;

  public GameType gameMode;
  public ParadeConfig paradeConfig = new ParadeConfig();

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    _gameModeText.text = "Parade";

    ((ParadeCellBinding)_paradeListView.CellBinding).DidSelectItemCell += ReceivedDidSelectParadeCell;
    ((ParadeCellBinding)_paradeListView.CellBinding).DidChangeInputCell += ReceivedDidChangeInputCell;

    _closeButton.onClick.AddListener(CloseModalView);
  }

  private void CloseModalView()
  {
    Cyvavio.ApplicationServices.GameService.SendParadeConfig(
      paradeConfig.speedPrimary,
      paradeConfig.speedSecondary,
      paradeConfig.vertAccel,
      paradeConfig.lanePrimary,
      paradeConfig.laneSecondary,
      paradeConfig.horzSpeed,
      paradeConfig.secondaryTrigger,
      paradeConfig.secondaryDist
    );

    NavigationController.DismissModal();

    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);
  }

  private void ReceivedDidSelectParadeCell(object mutator, IndexPath path)
  {
    _paradeListView.SelectItemAtIndexPath(path);
  }

  private void ReceivedDidChangeInputCell(string text, IndexPath path)
  {
    ParadeListViewCell item = (ParadeListViewCell)_paradeListView.VisibleCellAtIndexPath(path);
    ParadeUIData.UpdateData(paradeConfig, item, text);
  }
}
