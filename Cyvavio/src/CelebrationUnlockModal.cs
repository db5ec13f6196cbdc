/*
 * Plays a sequence of celebration views inside a modal, one entry at a time, then dismisses the
 * modal. ShowUnlocks stores the list and starts one coroutine. The coroutine waits until
 * DidTransitionIn sets the ready flag. For each entry, it then shows either a directed-task view
 * and waits for its dismiss flag, or a generic unlock view that stays up for a fixed number of
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

public class CelebrationUnlockData {
  public string Text;
  public string IconKey;
  /// <summary>
  /// Overridden by subclasses so the modal can choose which view to build for an entry.
  /// </summary>
  public virtual CelebrationDataType DataType
  {
    get
    {
      return CelebrationDataType.Default;
    }
  }
}

public class CelebrationDirectedTaskData : CelebrationUnlockData {
  public DirectedTaskContainer Container;

  public override CelebrationDataType DataType
  {
    get
    {
      return CelebrationDataType.DirectedTask;
    }
  }
}

public class CelebrationUnlockModal : ViewController
{
  private Coroutine _UnlockCoroutine;
  private List<CelebrationUnlockData> _Data;
  private float _Seconds;
  private bool _IsReadyToShowUnlocks;

  public void ShowUnlocks(List<CelebrationUnlockData> data, float seconds)
  {
    _Data = data;
    _Seconds = seconds;

    // Only one coroutine runs at a time. The running coroutine keeps the list and duration it was
    // started with, so a later call only overwrites the fields. A null list starts nothing.
    if(_UnlockCoroutine == null && _Data != null)
    {
      _UnlockCoroutine = StartCoroutine(UnlockCoroutine(_Data, _Seconds));
    }
  }

  override protected void DidTransitionIn()
  {
    _IsReadyToShowUnlocks = true;
  }

  private IEnumerator UnlockCoroutine(List<CelebrationUnlockData> data, float durationSeconds)
  {
    yield return new WaitUntil(() => _IsReadyToShowUnlocks);

    for (int i = 0; i < data.Count; i++)
    {
      // Clears the previous entry's view so only one celebration is visible at a time.
      View.RemoveAllSubviews();

      var dataType = data[i].DataType;
      switch (dataType) {
      case CelebrationDataType.DirectedTask:
        // Show directed task celebration
        var dtView = View.AddSubview("directedtask_celebration_view", null) as CelebrationDirectedTaskView;
        // Relies on every entry reporting DirectedTask being a CelebrationDirectedTaskData.
        dtView.Initialize((data[i] as CelebrationDirectedTaskData).Container);
        yield return new WaitUntil(() => dtView.DismissTapped);
        // Skips the generic view and the timed wait, moving straight to the next entry.
        continue;
      }

      var unlockView = View.AddSubview("unlock_celebration_view", null) as CelebrationUnlockView;

      // An empty IconKey hides the icon. Any other key shows the icon and loads its sprite from
      // that key.
      if(data[i].IconKey == string.Empty) {
        unlockView.Icon.gameObject.SetActive(false);
      } else {
        unlockView.Icon.gameObject.SetActive(true);
        unlockView.Icon.SetSpriteFromKey(data[i].IconKey);
      }

      unlockView.UnlockLabel.text = data[i].Text;

      yield return new WaitForSeconds(durationSeconds);
    }
    // Runs after the last entry, or right after the ready wait when the list is empty.
    NavigationController.DismissModal("unlock_celebration_modal");
  }
}
