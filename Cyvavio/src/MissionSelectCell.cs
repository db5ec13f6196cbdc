/*
 * Presents one mission in a selectable list, showing the localized game type, the commander's star
 * rating and the lock state. It raises OnSelect with its mission when the select button is
 * pressed. Lock state comes from the local profile's stars, both for this mission's commander and
 * for the missions that unlock it, and SetLocked blanks the title while locked.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Audio;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

public class MissionSelectCell : ListViewCell {

  [SerializeField]
  private Text _GameModeText;
  [SerializeField]
  private OverdriveImage _CommanderImage;
  [SerializeField]
  private OverdriveButton _SelectButton;
  [SerializeField]
  private Button _CommanderImageButton;
  [SerializeField]
  private OverdriveImage _Star1;
  [SerializeField]
  private OverdriveImage _Star2;
  [SerializeField]
  private OverdriveImage _Star3;
  MissionData _Mission;
  [SerializeField]
  private GameObject _ScanLines;
  [SerializeField]
  private OverdriveImage _LockIcon;
  bool _Unlocked;
  /// <summary>
  /// Upper-cased localized title saved by SetupCell, so that SetLocked can restore it after
  /// clearing the label.
  /// </summary>
  string _origString;

  public void SetLocked(bool isLock)
  {
    _LockIcon.gameObject.SetActive(isLock);
    _Unlocked = !isLock;
    _SelectButton.interactable = _Unlocked;
    
    if (isLock)
    {
      _GameModeText.text = string.Empty;
    }
    else
    {
      _GameModeText.text = _origString;
    }
  }

  public event System.Action<MissionData> OnSelect;

  /// <summary>
  /// The title and _origString are set before UpdateCellState because that call runs SetLocked,
  /// which writes _origString back into the label.
  /// </summary>
  public void SetupCell(MissionData missionData) {
    _Mission = missionData;

    _GameModeText.text = Localization.Get(_Mission.GameType.Name).ToUpper();
    _origString = _GameModeText.text;

    UpdateCellState(_Mission);
    // Listeners are cleared first so that setting up the same cell again does not stack select
    // actions.
    _SelectButton.onClick.RemoveAllListeners();
    _SelectButton.onClick.AddListener(() => {
      if (OnSelect != null)
      {
        // The press is reported by the cell's GameObject name before OnSelect fires, and neither
        // happens when OnSelect has no subscribers.
        EventManager.Instance.LVC_IsSelected(this.name);
        OnSelect(_Mission);
      } 
    });

    if (_CommanderImageButton != null)
    {
      _CommanderImageButton.onClick.RemoveAllListeners();
      _CommanderImageButton.onClick.AddListener(() =>
      {
        // Pressing the commander picture acts as the select button while that button is
        // interactable, and otherwise plays the error sound.
        if (_SelectButton.IsInteractable()){
          _SelectButton.onClick.Invoke();
        }
        else {
          GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Error);
        }
      });
    }
  }

  void UpdateCellState(MissionData mission) 
  {
    uint starCount = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(mission.Commander.CommanderId);
    if (starCount > 0)
    {
      _CommanderImage.color = ColorHelper.StateColor(ColorHelper.ColorState.ENABLED);
      _ScanLines.SetActive(false);
      SetLocked(false);
      // Cases fall through with goto, so a count of 2 fills Star2 and then Star1. A count above 3
      // matches no case and leaves the stars as they were.
      switch (starCount)
      {
        case 3: _Star3.SetSpriteFromKey("Icons/ui_icon_star_earned");
        goto case 2;
        case 2: _Star2.SetSpriteFromKey("Icons/ui_icon_star_earned");
        goto case 1;
        case 1: _Star1.SetSpriteFromKey("Icons/ui_icon_star_earned");
        break;
      }
    }
    else
    {
      bool initialCompleted = false;
      bool initialAvailable = false;
      // initialCompleted is set when any unlocking mission has stars. While it is still false,
      // initialAvailable is set when an unlocking mission has no prerequisites or one of its own
      // prerequisites has stars.
      foreach (MissionData unlockingMission in _Mission.UnlockedByMission)
      {
        if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(unlockingMission.Commander.CommanderId) > 0)
        {
          initialCompleted = true;
        }
        if (!initialCompleted)
        { // if unlocked by a couple missions, and the first one isn't complete we check those further back.
          if (unlockingMission.UnlockedByMission.Count == 0)
          {
            initialAvailable = true;
          }
          foreach (MissionData unlockingLockedMission in unlockingMission.UnlockedByMission)
          {
            if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(unlockingLockedMission.Commander.CommanderId) > 0)
            {
              initialAvailable = true;
            }
          }
        }
      }

      if (initialCompleted || _Mission.UnlockedByMission.Count == 0)
      {  // If prior mission has been completed, or if this is the first mission
        _CommanderImage.color = ColorHelper.StateColor(ColorHelper.ColorState.ENABLED);
        _ScanLines.SetActive(false);
        SetLocked(false);
      }
      else
      {
        // Example: a mission unlocked by A, where A has no stars but A's own prerequisite does, is
        // locked with a faded picture. If nothing in that chain has stars, the picture is
        // disabled.
        _ScanLines.SetActive(true);
        SetLocked(true);
        if (initialAvailable)
        {
          _CommanderImage.color = ColorHelper.StateColor(ColorHelper.ColorState.FADED);
        }
        else
        {
          _CommanderImage.color = ColorHelper.StateColor(ColorHelper.ColorState.DISABLED);
        }
      }
    }
  }
} // end MissionSelectCell class
