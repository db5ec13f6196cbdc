/*
 * Supplies the campaign list as a flat list of missions, chapter entries and null separators, with
 * cell sizes and snap rules for each index. It also animates one cell between START_SIZE and
 * END_SIZE to open or close its panel. ReloadData builds the list and installs the size and snap
 * delegates. ShowPanelForCell and HidePanelForCell start a ValueAnimation whose updates write
 * _AnimatingPanelSize and refresh the list view, and completion is reported through
 * OnChangeCellSizeComplete. _IsAnimatingPanel lets only one such animation run at a time.
 */
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;

public class sb_CampaignDataSource : Cyvavio.Core.UI.DataSource {
  [SerializeField] float START_SIZE;
  [SerializeField] float END_SIZE;
  bool _IsAnimatingPanel;
  const object SPACING = null;
  List<CampaignMission> _Missions = new List<CampaignMission>();
  List<object> _CampaignObjects = new List<object>();
  /// <summary>
  /// -1 means no cell has been animated yet. After an animation finishes the index stays set, so
  /// that cell keeps the last animated size.
  /// </summary>
  int _AnimatingIndex = -1;
  float _AnimatingPanelSize;
  /// <summary>
  /// Stays true until the first completion callback reaches a subscriber.
  /// </summary>
  bool _InitialSelect = true;

  public int EndSize { get { return (int)END_SIZE; } }
  float _MissionCellSize { get { return START_SIZE; } }
  public System.Action<int, bool, bool> OnChangeCellSizeComplete;
  [SerializeField] float _ChapterCellSize;
  [SerializeField] float _SeparatorCellSize;
  [SerializeField] int _SlideAnimationMilliseconds;
  AnimationController _Controller;

  public void Awake() {
    ReloadData ();

    _Controller = GameObject.FindObjectOfType<AnimationController>();
  }

  public void ReloadData () {
    _Missions.Clear();
    _CampaignObjects.Clear();

    // Index 0 is a leading separator, and the size delegate gives it the mission size.
    _CampaignObjects.Add (null);
    // Example: chapter A is unlocked with missions a1 and a2, then chapter B is locked; this
    // yields [null, a1, a2, null, B]. The first locked chapter is added as a single entry and the
    // loop stops there. _Missions still receives the locked chapter's missions, because they are
    // added before the check.
    for (int i = 0; i < ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length; i++) {
      _Missions.AddRange (ApplicationServices.CampaignService.CurrentCampaign.Chapters [i].Missions);

      if (ApplicationServices.CampaignService.CurrentCampaign.Chapters [i].IsUnlocked) {
        _CampaignObjects.AddRange (ApplicationServices.CampaignService.CurrentCampaign.Chapters [i].Missions);
      } else {
        _CampaignObjects.Add(ApplicationServices.CampaignService.CurrentCampaign.Chapters [i]);
        break;
      }

      // No trailing separator is added after the final chapter.
      if (i < ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length - 1) {
        _CampaignObjects.Add (null);
      }
    }

    // Checked in order: index 0, then the animating index, then the item type. Anything else,
    // meaning the null separators, gets _SeparatorCellSize.
    SetSizeForCellDelegate (i => {
      if (i == 0) {
        return _MissionCellSize;
      } else if (i == _AnimatingIndex) {
        return _AnimatingPanelSize;
      } else if (_CampaignObjects [i] is CampaignMission) {
        return _MissionCellSize;
      } else if (_CampaignObjects [i] is CampaignChapter) {
        return _ChapterCellSize;
      }

      return _SeparatorCellSize;
    });

    // Only missions and chapters are snap targets, never separators.
    SetSnapForCellDelegate (i => _CampaignObjects [i] is CampaignMission || _CampaignObjects [i] is CampaignChapter);
   }

  public int IndexOf(object obj) {
    return _CampaignObjects.IndexOf (obj);
  }

  public override object GetItemAtIndex (int i) {
    return _CampaignObjects [i];
  }

  public override int GetNumberOfItems () {
    return _CampaignObjects.Count;
  }

  public void ShowPanelForCell (int i) {
    // Requests made while any panel is animating are dropped, not queued.
    if (!_IsAnimatingPanel) {
      _AnimatingIndex = i;
      _IsAnimatingPanel = true;

      ValueAnimation anim = new ValueAnimation(START_SIZE, END_SIZE);
      anim.DurationMilliseconds = _SlideAnimationMilliseconds;
      anim.OnAnimationUpdate += HandleValueChanged;
      anim.OnAnimationCompleted += (animation) => HandleAnimationComplete(i, true);

      _Controller.StartAnimation(anim);
    }
  }

  public void HidePanelForCell (int i) {
    if (!_IsAnimatingPanel) {
      _AnimatingIndex = i;
      _IsAnimatingPanel = true;

      ValueAnimation anim = new ValueAnimation(END_SIZE, START_SIZE);
      anim.DurationMilliseconds = _SlideAnimationMilliseconds;
      anim.OnAnimationUpdate += HandleValueChanged;
      anim.OnAnimationCompleted += (animation) => HandleAnimationComplete(i, false);

      // Closes the star panel mask of the cell if the list view is currently showing that cell.
      Cyvavio.Core.UI.ListViewCell cell = ListView.Get(i);
      if (cell) {
        (cell as sb_CampaignListViewCell).UnexpandMask();
      }


      _Controller.StartAnimation(anim);
    }
  }

  void HandleValueChanged(Cyvavio.Core.UI.Navigation.Animation anim, float time) {
    ValueAnimation value = anim as ValueAnimation;
    // Truncates the value to a whole number before the list view asks for sizes again.
    _AnimatingPanelSize = (int)(value.Value);
    ListView.RefreshView(false);
  }

  void HandleAnimationComplete(int i, bool growing) {
    // Clears the flag first, so the callback can start the next animation.
    _IsAnimatingPanel = false;

    if (OnChangeCellSizeComplete != null) {
      OnChangeCellSizeComplete(i, growing, _InitialSelect);
      _InitialSelect = false;
    }
  }

  /// <summary>
  /// Per-frame coroutine that steps 20 units each frame, starting from start. The end value only
  /// sets the direction; clamping uses START_SIZE and END_SIZE. For example, with START 200 and END
  /// 270 growing, it goes 220, 240, 260, then 280 clamped to 270, and stops.
  /// </summary>
  System.Collections.IEnumerator ChangeCellSize(int i, float start, float end) {
    _IsAnimatingPanel = true;
    _AnimatingPanelSize = start;
    bool growing = end > start;

    while (true) {
      if (growing) {
        _AnimatingPanelSize += 20.0f;
        ListView.RefreshView(false);
        if (_AnimatingPanelSize >= END_SIZE) {
          _AnimatingPanelSize = END_SIZE;
          break;
        }
      } else {
        _AnimatingPanelSize -= 20.0f;
        ListView.RefreshView(false);
        if (_AnimatingPanelSize <= START_SIZE) {
          _AnimatingPanelSize = START_SIZE;
          break;
        }
      }
      
      yield return null;
    }

    _IsAnimatingPanel = false;

    if (OnChangeCellSizeComplete != null) {
      OnChangeCellSizeComplete(i, growing, _InitialSelect);
      _InitialSelect = false;
    }
  }
}
