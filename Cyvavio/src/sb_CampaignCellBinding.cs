/*
 * Binds campaign list cells to separator (null), chapter or mission data, and turns mission taps
 * into a single selection. SelectCell records the selection and queues zoom, unzoom and panel
 * requests in fields. Update applies each request only once the matching mission cell is bound,
 * and clears it then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class sb_CampaignCellBinding : Cyvavio.Core.UI.ListViewCellBinding {

  private CampaignMission _SelectedMission;
  /// <summary>
  /// -1 means nothing is selected, and SelectCell treats any negative old index as a first
  /// selection.
  /// </summary>
  private int _SelectedIndex = -1;
  public int SelectedIndex { get { return _SelectedIndex; } set { _SelectedIndex = value; } }
  public System.Action<CampaignMission, int> OnMissionSelected;
  public System.Action<CampaignChapter> OnChapterSelected;

  private CampaignMission _Zoom;
  private CampaignMission _Unzoom;

  /// <summary>
  /// While true, mission taps are ignored. It starts true.
  /// </summary>
  public bool ListIsAnimating = true;

  private int _ShowPanel = -1;
  private int _HidePanel = -1;

  private Dictionary<CampaignMission, sb_CampaignListViewCell> _MissionsDict = new Dictionary<CampaignMission, sb_CampaignListViewCell>();

  protected override void OnBindCell(Cyvavio.Core.UI.ListViewCell cell, int index, object dataForCell) {
    sb_CampaignListViewCell refCell = cell as sb_CampaignListViewCell;

    if (dataForCell == null) {
      refCell.InitializeSeparator(index);
    }
    else if (dataForCell is CampaignChapter) {
      CampaignChapter chapter = dataForCell as CampaignChapter;
      refCell.InitializeChapter(index, chapter);
      // Clearing the callback first drops the handler from the cell's previous binding, so a
      // reused cell reports only its current data.
      refCell.OnSelectCell = null;

      refCell.OnSelectCell += ((int i, bool selectable) => {
        if (OnChapterSelected != null) {
          OnChapterSelected(chapter);
        }
      });
    }
    else {
      CampaignMission mission = dataForCell as CampaignMission;
      _MissionsDict[mission] = refCell;
      // The cast needs _DataSource to be a sb_CampaignDataSource. Otherwise it yields null and
      // reading EndSize throws.
      refCell.InitializeMission(index, mission, mission == _SelectedMission, _SelectedIndex, (_DataSource as sb_CampaignDataSource).EndSize);
      refCell.OnSelectCell = null;

      refCell.OnSelectCell += ((int i, bool selectable) => {
        if (!ListIsAnimating) {
          SelectCell(mission, selectable);
        }
      });
    }
  }

  protected override void OnUnbindCell(Cyvavio.Core.UI.ListViewCell cell, int index, object dataForCell) {
    if (dataForCell is CampaignMission && _MissionsDict.ContainsKey(dataForCell as CampaignMission)) {
      _MissionsDict.Remove(dataForCell as CampaignMission);
    }
  }

  /// <summary>
  /// Selects the cell and returns its index.
  /// </summary>
  /// <returns>The index.</returns>
  public int SelectCell(CampaignMission mission, bool selectable) {
    int index = (_DataSource as sb_CampaignDataSource).IndexOf(mission);

    // Observers hear of every tap, but the selection changes only when selectable is true.
    if (OnMissionSelected != null) {
      OnMissionSelected(mission, index);
    }

    if (selectable) {
      CampaignMission oldMission = _SelectedMission;
      int oldIndex = _SelectedIndex;

      _SelectedMission = mission;
      _SelectedIndex = index;
      if (oldIndex != index) {
        // First selection, for example old -1 and new 4. This queues a panel show and zoom for
        // cell 4, asks the data source to show its panel, and reenables taps.
        if (oldIndex < 0) {
          ListIsAnimating = false;
          TrySetActiveForCell(index, true);

          _Unzoom = oldMission;
          _Zoom = mission;

          (_ListView.DataSource as sb_CampaignDataSource).ShowPanelForCell(index);
        }
        else { 
          // Switching, for example from 2 to 5, only hides panel 2 and blocks taps. No zoom or
          // show is queued here.
          ListIsAnimating = true;
          (_ListView.DataSource as sb_CampaignDataSource).HidePanelForCell(oldIndex);
        }
      }
      else {
        _Unzoom = null;
      }
    }

    return index;
  }

  public void SetZoom(int index) {
    // With no bound cell at that index, the default pair's Key is null, which clears the pending
    // zoom.
    _Zoom = _MissionsDict.FirstOrDefault((KeyValuePair<CampaignMission, sb_CampaignListViewCell> kvp) => kvp.Value.Index == index).Key;
  }

  public void TrySetActiveForCell(int index, bool active) {
    if (active) {
      _ShowPanel = index;
    }
    else {
      _HidePanel = index;
    }
  }

  /// <summary>
  /// Unzoom runs before zoom, and a request for an unbound cell stays pending until that cell is
  /// bound again.
  /// </summary>
  private void Update() {
    if (_Unzoom != null && _MissionsDict.ContainsKey(_Unzoom)) {
      _MissionsDict[_Unzoom].Unzoom();
      _Unzoom = null;
    }

    if (_Zoom != null && _MissionsDict.ContainsKey(_Zoom)) {
      _MissionsDict[_Zoom].Zoom();
      _Zoom = null;
    }

    sb_CampaignListViewCell cell;
    // The assignment is the test, so a missing cell leaves _ShowPanel pending.
    if (_ShowPanel != -1 && (cell = _MissionsDict.Values.FirstOrDefault((sb_CampaignListViewCell obj) => obj.Index == _ShowPanel))) {
      cell.ShowPanel();
      cell.SetTrophyPanelActive(false);
      _ShowPanel = -1;
    }

    if (_HidePanel != -1 && (cell = _MissionsDict.Values.FirstOrDefault((sb_CampaignListViewCell obj) => obj.Index == _HidePanel))) {
      cell.HidePanel();
      cell.SetTrophyPanelActive(true);
      _HidePanel = -1;
    }
  }
}
