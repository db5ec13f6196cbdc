/*
 * Lets the user pick the avatar body color from a list. On entry it loads the local profile's
 * paper doll, shows it on the preview, and gives the list binding the current color index. Once
 * the list has laid out, the stored selection is highlighted and scrolled into view. Picking a
 * cell recolors the preview and writes the cell's row index into color1 of the paper doll data;
 * nothing here saves it.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI;
using Cyvavio;

public class sb_AvatarColor_ViewController : ViewController {

  [SerializeField]
  private ListView _BodyColorListView;
  [SerializeField]
  private AvatarPaperDollController _Paperdoll;

  private Color _SelectedColor;
  private AvatarPaperDoll _CurrentAvatar;
  private AvatarColorListCellBinding _Binding;

  protected override void WillTransitionIn() {
    _CurrentAvatar = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);

    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).DidSelectItemCell += ReceivedDidSelectBodyCell;
    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).profileColor = _CurrentAvatar.color1;
    DAS.Event("ui.profile.customize.color_picker", string.Empty);

    _Binding = _BodyColorListView.CellBinding as AvatarColorListCellBinding;
    ((AvatarColorListDatasource)_BodyColorListView.DataSource).UpdateData();

    _BodyColorListView.OnLayoutListView += HandleLayoutComplete;

  }

  private void HandleLayoutComplete() {
    _BodyColorListView.SelectItemAtIndexPath(_Binding.SelectedIndex);
    _BodyColorListView.ScrollToIndex(_Binding.SelectedIndex, 40f);
  }

  void ReceivedDidSelectBodyCell(object color, IndexPath path) {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    _SelectedColor = (Color)color;
    _Paperdoll.ChangeBodyColor(_SelectedColor, AvatarPaperDollController.AvatarRigType.FullBody);
    // color1 stores the list row, not the color. sb_AvatarDetail_ViewController looks the color up
    // again with AvatarColorData.Colors[color1].
    _CurrentAvatar.color1 = (ushort)path.Item;
    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).profileColor = _CurrentAvatar.color1;
    _BodyColorListView.SelectItemAtIndexPath(path);
    DAS.Event("ui.profile.customize.color_picker.select", _SelectedColor.ToString());
  }
}
