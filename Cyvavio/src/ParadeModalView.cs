/*
 * Modal for editing parade settings. Cell selections and input changes from the list binding are
 * routed here, and each edit is parsed into paradeConfig. Closing sends the whole config to the
 * game service and then destroys the modal.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class ParadeModalView : ViewController {
  [SerializeField]
  private ListView _paradeListView;
  [SerializeField]
  private OverdriveButton _closeButton;
  [SerializeField]
  private OverdriveText _gameModeText;

  public GameType gameMode;

  public ParadeConfig paradeConfig = new ParadeConfig();

  private void Start() {
    _gameModeText.text = "Parade";

    ((ParadeCellBinding)_paradeListView.CellBinding).DidSelectItemCell += ReceivedDidSelectParadeCell;
    ((ParadeCellBinding)_paradeListView.CellBinding).DidChangeInputCell += ReceivedDidChangeInputCell;
    _closeButton.onClick.AddListener(CloseModalView);
  }

  private void CloseModalView() {
    // Send Parade Info to Robot before closing
    Cyvavio.ApplicationServices.GameService.SendParadeConfig(
      paradeConfig.speedPrimary, paradeConfig.speedSecondary,
      paradeConfig.vertAccel, paradeConfig.lanePrimary,
      paradeConfig.laneSecondary, paradeConfig.horzSpeed,
      paradeConfig.secondaryTrigger, paradeConfig.secondaryDist);

    // Unity defers Destroy until the end of the frame, so the sound event after it still runs.
    Destroy(gameObject);
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);
  }

  private void ReceivedDidSelectParadeCell(object mutator, IndexPath path) {
    _paradeListView.SelectItemAtIndexPath(path);
  }

  private void ReceivedDidChangeInputCell(string text, IndexPath path) {
    ParadeListViewCell cell = (ParadeListViewCell)_paradeListView.VisibleCellAtIndexPath(path);

    ParadeUIData.UpdateData(paradeConfig, cell, text);
  }

}
