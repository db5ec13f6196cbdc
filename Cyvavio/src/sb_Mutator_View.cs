/*
 * Modal listing the mutators for the current game mode; tapping a row flips its toggle, logs the
 * change, and sends the new on/off state to the game service. The close button fires
 * OnDismissMutatorView before dismissing, so the presenter can refresh its display.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.Utilities;

public class sb_Mutator_View : ViewController {
  public delegate void DismissMutatorView();
  public DismissMutatorView OnDismissMutatorView;
  [SerializeField]
  ListView _mutatorListView;
  [SerializeField]
  OverdriveButton _closeButton;
  [SerializeField]
  OverdriveText _gameModeText;

  protected override void WillTransitionIn() {
    var type = ApplicationServices.GameConfig.GameType;
    _gameModeText.text = Localization.Get( type.Name ).ToUpper() + " " + Localization.Get( "mutators.feature.name" );
    ((MutatorCellBinding)_mutatorListView.CellBinding).DidSelectItemCell += ReceivedDidSelectMutatorCell;
    ((MutatorDataSource)_mutatorListView.DataSource).gameMode = type;

    _closeButton.onClick.AddListener(() => {
      if( OnDismissMutatorView != null ) { 
        OnDismissMutatorView.Invoke( );
      }
      NavigationController.DismissModal();
      GameAudioClient.PostUIEvent( Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back );
    });
  }

  private void ReceivedDidSelectMutatorCell( object mutator, IndexPath path ) {
    var cell = (MutatorListViewCell)_mutatorListView.VisibleCellAtIndexPath( path );
    // The toggle is flipped by hand here; the state after the flip is what gets logged and sent.
    cell.mutatorToggle.isOn = !cell.mutatorToggle.isOn;
    if( cell.mutatorToggle.isOn ) {
      GameAudioClient.PostUIEvent( Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny );
    } else {
      GameAudioClient.PostUIEvent( Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny );
    }

    // send DAS 
    string _event = "lobby.open_play.toggle_mutator";
    string _data = cell.mutatorName.text;
    Dictionary<string, string> extra_data = new Dictionary<string, string>();
    // Sends the new state as "True" or "False" text, with the row's label as the event data.
    extra_data.Add("$data", cell.mutatorToggle.isOn.ToString());
    DAS.Event( _event, _data, extra_data );
    // finished sending das

    MutatorUIData _data_temp = (MutatorUIData)mutator;
    ApplicationServices.GameService.SendSetMutatorState(_data_temp.mutatorData, cell.mutatorToggle.isOn);

    _mutatorListView.SelectItemAtIndexPath(path);
  }
}
