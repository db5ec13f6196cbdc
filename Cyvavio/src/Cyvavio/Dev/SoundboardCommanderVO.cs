/*
 * Lets a developer pick a commander from a list and then trigger commander emotion VO events for
 * that commander. The data source loads the commander types sorted by DisplayOrder. The list
 * binding fills each cell and raises DidSelectCommanderCell when a cell is tapped, and the view
 * controller records that commander. The second list shows CommanderEmotionEvent values, and
 * pressing one posts it with the selected commander's id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

namespace Cyvavio.Dev {
  public class SoundBoard_CommanderVO_ViewController : ViewController {

    [SerializeField]
    private ListView _CommanderListView;
    [SerializeField]
    private ListView _VOEventListView;


    private CommanderType _SelectedCommanderType;

    /// <summary>
    /// The casts require the list views to carry these concrete binding and data source types; any
    /// other type throws InvalidCastException here.
    /// </summary>
    void Start() {

      ((SoundBoard_Commander_ListBinding)_CommanderListView.CellBinding).DidSelectCommanderCell += HandleCommanderSelected;

      ((Soundboard_Enum_DataSource)_VOEventListView.DataSource).EnumType = typeof(DriveEngine.EmotionService.CommanderEmotionEvent);
      ((Soundboard_Enum_CellBinding)_VOEventListView.CellBinding).DidPressCellAction = (object enumEvent, IndexPath idxPath) => {
        // Presses before any commander is chosen are ignored.
        if(_SelectedCommanderType != null) {
          ApplicationServices.EmotionService.PostCommanderEmotionEvent((ushort)_SelectedCommanderType.CommanderId, (DriveEngine.EmotionService.CommanderEmotionEvent)enumEvent);
        }
      };
    }

    private void HandleCommanderSelected(CommanderType commanderType, IndexPath indexPath) {
      _SelectedCommanderType = commanderType;
    }
  }

  public class SoundBoard_Commander_DataSource : DataSource {
    List<CommanderType> _CommanderList;

    protected override void OnLoad() {
      base.OnLoad();

      // Copies the commander types into a list and sorts them ascending by DisplayOrder, e.g.
      // orders 3, 1, 2 are shown as 1, 2, 3.
      _CommanderList = new List<CommanderType>(CommanderType.GetCommanderTypes().Values);
      _CommanderList.Sort((a, b) => {
        return a.DisplayOrder.CompareTo(b.DisplayOrder);
      });
    }

    /// <summary>
    /// Ignores the section, so every section reports the full commander count.
    /// </summary>
    public override uint NumberOfItems(uint section) {
      return (uint)(_CommanderList.Count);
    }

    public override object ObjectAtIndexPath(IndexPath indexPath) {
      return _CommanderList[(int)indexPath.Item];
    }
  }


  public class SoundBoard_Commander_ListBinding : ListViewCellBinding {

    public event System.Action<CommanderType, IndexPath> DidSelectCommanderCell;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
      CommanderType commanderType = (CommanderType)_DataSource.ObjectAtIndexPath(indexPath);

      ListViewDefaultCell c = (ListViewDefaultCell)cell;
      c.Title = commanderType.CommanderId + " - " + commanderType.Name;
      c.SetThumbnailSprite(commanderType.TorsoLargeImageResourceKey, commanderType.TorsoLargePlaceholderResourceKey);
      c.BackgroundColor = Color.white;
      c.SelectedBackgroundColor = Color.gray;

      // make a copy due to delegate implementation scope
      IndexPath ipRef = indexPath;
      // Clearing first stops repeated binds of the same cell from stacking listeners, which would
      // fire selections for earlier index paths too.
      c.CellButton.onClick.RemoveAllListeners();
      c.CellButton.onClick.AddListener(() => {
        // Highlights the row in the list before notifying listeners of the selected commander.
        _ListView.SelectItemAtIndexPath(ipRef); 
        if(DidSelectCommanderCell != null) {
          DidSelectCommanderCell(commanderType, ipRef);
        }
      });
    }

    /// <summary>
    /// Clearing on unbind stops an unbound cell from raising selections for the commander it last
    /// showed.
    /// </summary>
    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath) {
      ListViewDefaultCell c = (ListViewDefaultCell)cell;
      c.CellButton.onClick.RemoveAllListeners();
    }
  }

}
