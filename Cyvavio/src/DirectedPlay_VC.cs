/*
 * Shows the directed task list with a countdown to the next refresh, and opens a modal for
 * claiming a task's coin reward. On transition in it asks the service for tasks and starts a
 * once-per-second timer. The service's data event then drives HandleReceiveDirectedTaskData, which
 * resets the countdown, rebuilds the task rows, stores the current event ids as seen, and wires
 * each row's claim press to the overlay. Claiming sends the claim and requests tasks again, so the
 * same handler rebuilds the list. Transition out cancels the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[DevFixture] public class DirectedPlay_VC : Cyvavio.Core.UI.Navigation.ViewController {

  // PREFABS
  [SerializeField] private GameObject _DirectedTaskItemPrefab;

  // VARS
  [SerializeField] private Transform _DirectedTaskContainer;
  [SerializeField] private GameObject _ClaimOverlayPrefab;

  [SerializeField] private Cyvavio.UI.OverdriveButton _CloseButton;
  [SerializeField] private Cyvavio.UI.OverdriveText _RefreshTimer;

  private const int TIME_REFRESH_SECONDS = 1;
  /// <summary>
  /// Counts down by one on each SetTimeText call and is reset from the service whenever task data
  /// arrives.
  /// </summary>
  private ulong _SecondsTilRefresh;


  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    GameModeDataSource dataSource = new GameModeDataSource();
    dataSource.LoadData();

    Cyvavio.ApplicationServices.DirectedTaskService.RequestDirectedTasks();
    _CloseButton.onClick.AddListener(() => { PerformSegueWithIdentifier("Exit_Home_Pop"); } );

    // Fires at once and then every TIME_REFRESH_SECONDS. Unity finds the method by its name
    // string, so SetTimeText must keep this exact name.
    InvokeRepeating("SetTimeText", 0f, TIME_REFRESH_SECONDS);
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    // Stops the repeating SetTimeText started in WillTransitionIn, so the countdown does not run
    // while the view is away.
    CancelInvoke();
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += HandleReceiveDirectedTaskData;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= HandleReceiveDirectedTaskData;
  }

  private void SetTimeText() {
    int secondsTilRefresh = 0;
    try {
      // A value above int.MaxValue throws here and the catch leaves 0, so the label reads
      // 00:00:00. Because the field is unsigned, this includes the value reached by decrementing
      // past zero.
      secondsTilRefresh = Convert.ToInt32(_SecondsTilRefresh);
    } catch {
      DAS.Debug("DirectedTask", "Seconds til refresh variable might be uninitialized: setting timer to 0");
    }

    TimeSpan interval = new TimeSpan(0,0, 0, secondsTilRefresh);
    // Each part is padded to two digits, so 3725 seconds reads 01:02:05.
    _RefreshTimer.text = TimePrependZero(interval.Hours) + ":" + TimePrependZero(interval.Minutes) + ":" + TimePrependZero(interval.Seconds);

    _SecondsTilRefresh -= 1;
  }

  private string TimePrependZero(int time) {
    return (time >= 10)? time.ToString() : "0" + time.ToString();
  }

  public void HandleReceiveDirectedTaskData() {
    // Sets the timer and clears out items
    _SecondsTilRefresh = Cyvavio.ApplicationServices.DirectedTaskService.RefreshTime;
    SetTimeText();

    for(int sibling = 0; sibling < _DirectedTaskContainer.childCount; sibling++) {
      // Destroy is deferred to the end of the frame, so childCount stays fixed and forward
      // indexing reaches every old row.
      Destroy(_DirectedTaskContainer.GetChild(sibling).gameObject);
    }

    DirectedTaskContainer[] tasks = Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks;

    string eventIdList = string.Empty;
    foreach(var task in tasks) {
      // Every id is followed by a comma, so ids 5 and 7 are stored as "5,7,". DirectedPlay_Widget
      // parses this list to count unseen tasks.
      eventIdList = eventIdList + task.eventId + ",";
    }
    CyvavioPrefs.SetString(CyvavioPrefs.Prefs.SeenDirectedTaskItems, eventIdList);

    for(int ndx = 0; ndx < tasks.Length; ndx++) {
      DirectedTaskController controller = DirectedTaskController.GenerateItem(tasks[ndx]);
      controller.transform.SetParent(_DirectedTaskContainer);
      controller.transform.localScale = Vector3.one;

      // The lambda captures this row's container, so the overlay shows and claims that task's own
      // reward.
      controller.OnClaimPressed += (container) => {
        DirectedPlayClaimOverlay_VC _claimVc = PresentModalViewController(_ClaimOverlayPrefab) as DirectedPlayClaimOverlay_VC;
        // Removes any cards already under the overlay's container, in reverse, before adding the
        // single card for this reward.
        for(int sibling = _claimVc.CoinCardContainer.childCount - 1; sibling >= 0; sibling--) {
          Destroy(_claimVc.CoinCardContainer.GetChild(sibling).gameObject);
        }

        ItemCard_View card = ItemCard_View.GenerateCard((int)container.coinReward, true);
        card.transform.SetParent(_claimVc.CoinCardContainer);
        card.transform.localScale = Vector3.one;
        card.transform.localPosition = Vector3.zero;

        _claimVc.ClaimOverlayButton.onClick.AddListener(() => {
          Cyvavio.ApplicationServices.DirectedTaskService.RequestClaimTask(container.eventId);
          // Asking for tasks again leads back to HandleReceiveDirectedTaskData, which rebuilds the
          // rows with the new statuses and resets the countdown.
          Cyvavio.ApplicationServices.DirectedTaskService.RequestDirectedTasks();
          Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim);
          _claimVc.DismissViewController();
        });
      };
    }
  }

}
