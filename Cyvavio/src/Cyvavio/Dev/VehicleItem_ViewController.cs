/*
 * Runs an item audio soundboard: the user picks a game item from one list, then presses an item
 * event in a second list. That sends the event, the item's type and the AI toggle state to the
 * audio controller. The soundboard is loaded in Start and unloaded in OnUnload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.Audio;
using Cyvavio.DriveEngine.Audio.Soundboard;

namespace Cyvavio.Dev
{
  public class VehicleItem_ViewController : ViewController
  {
    [SerializeField]
    private Cyvavio.Core.UI.ListView _ItemList;

    [SerializeField]
    private Cyvavio.Core.UI.ListView _EventList;

    [SerializeField]
    private Toggle _AiToggle;

    private GameItem _SelectedItem;

    private IndexPath? _SelectedEventIdxPath;

    private void Start()
    {
      AudioController.PostSoundboardActionMessage(ActionType.LoadSoundboard);
      (this._ItemList.CellBinding as ItemList_CellBinding).DidPressCellAction = (item, idxPath) =>
      {
        this._ItemList.SelectItemAtIndexPath(idxPath);
        this._SelectedItem = item;
        // Choosing another item clears the highlighted event, so the event list marks at most one
        // event sent for the current item.
        if (!this._SelectedEventIdxPath.HasValue)
          return;
        this._EventList.DeselectItemAtIndexPath(this._SelectedEventIdxPath.Value);
        this._SelectedEventIdxPath = new IndexPath?();
      };
      (this._EventList.DataSource as Soundboard_Enum_DataSource).EnumType = typeof (ItemEventType);
      (this._EventList.CellBinding as Soundboard_Enum_CellBinding).DidPressCellAction = (enumEvent, idxPath) =>
      {
        // Event presses are ignored until an item has been chosen.
        if (this._SelectedItem == null)
          return;
        this._EventList.SelectItemAtIndexPath(idxPath);
        this._SelectedEventIdxPath = new IndexPath?(idxPath);
        // The toggle is read at press time, so changing it affects only later events.
        AudioController.PostSoundboardItemMessage((ItemEventType)enumEvent, this._SelectedItem.ItemType, this._AiToggle.isOn);
      };
    }

    protected override void OnUnload()
    {
      AudioController.PostSoundboardActionMessage(ActionType.UnloadSoundboard);
    }
  }
}
