/*
 * Directed-task screen. On entry it loads game mode data, requests tasks, subscribes to the task
 * data event and starts a countdown that redraws every second. Each arrival of task data resets
 * the countdown from the service, rebuilds the task items, stores the seen event ids in prefs and
 * wires each item's claim to a modal showing the coin reward. Confirming in that modal claims the
 * task and requests tasks again. Leaving the screen unsubscribes and stops the countdown.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using System;
using UnityEngine;
using Cyvavio;

[DevFixture]
public class sb_DirectedPlay_ViewController : ViewController
{
  [SerializeField] private GameObject _DirectedTaskItemPrefab;
  [SerializeField] private Transform _DirectedTaskContainer;
  [SerializeField] private GameObject _ClaimOverlayPrefab;
  [SerializeField] private OverdriveButton _CloseButton;
  [SerializeField] private OverdriveText _RefreshTimer;

  /// <summary>
  /// Interval of the repeating SetTimeText call, not the refresh period itself.
  /// </summary>
  private const int TIME_REFRESH_SECONDS = 1;

  /// <summary>
  /// Counted down by one on each SetTimeText call. Because it is unsigned, decrementing 0 wraps to
  /// ulong.MaxValue. The next Convert.ToInt32 then throws OverflowException, which is caught, so
  /// the timer keeps showing 00:00:00 until new data resets it.
  /// </summary>
  private ulong _SecondsTilRefresh;

  protected override void WillTransitionIn()
  {
    var gameModeFactory = new GameModeDataSource();
    gameModeFactory.LoadData();

    ApplicationServices.DirectedTaskService.RequestDirectedTasks();

    _CloseButton.onClick.AddListener(() => NavigationController.Pop());
    // The first call runs at once and then repeats every TIME_REFRESH_SECONDS. Before any task
    // data arrives the value is 0, so the display reads 00:00:00.
    InvokeRepeating("SetTimeText", 0f, TIME_REFRESH_SECONDS);

    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    CancelInvoke();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += HandleReceiveDirectedTaskData;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= HandleReceiveDirectedTaskData;
  }

  private void SetTimeText()
  {
    int time = 0;
    try
    {
      time = Convert.ToInt32(_SecondsTilRefresh);
    }
    catch
    {
      DAS.Debug("DirectedTask", "Seconds til refresh variable might be uninitialized: setting timer to 0");
    }
    // The seconds are split into hours, minutes and seconds, so 3725 becomes 01:02:05. Whole days
    // are not shown: 90000 seconds is one day and one hour and displays as 01:00:00.
    TimeSpan t = new TimeSpan(0, 0, 0, time);
    _RefreshTimer.text = (TimePrependZero(t.Hours) + ":" + TimePrependZero(t.Minutes) + ":" + TimePrependZero(t.Seconds));
    _SecondsTilRefresh--;
  }

  /// <summary>
  /// Pads to two digits, so 5 becomes "05" and 12 stays "12".
  /// </summary>
  private string TimePrependZero(int time)
  {
    return ((time >= 10) ? time.ToString() : "0" + time.ToString());
  }

  public void HandleReceiveDirectedTaskData()
  {
    _SecondsTilRefresh = ApplicationServices.DirectedTaskService.RefreshTime;

    SetTimeText();

    // Unity's Destroy takes effect at the end of the frame, so childCount and the child indices
    // stay fixed while this loop runs.
    for (int i = 0; i < _DirectedTaskContainer.childCount; i++)
    {
      Destroy(_DirectedTaskContainer.GetChild(i).gameObject);
    }

    DirectedTaskContainer[] containers = ApplicationServices.DirectedTaskService.DirectedTasks;

    //Get a string of all the recently seen tasks
    string t = "";
    // Each id is followed by a comma, so ids 3 and 7 give "3,7,".
    foreach (DirectedTaskContainer container in containers)
    {
      t += container.eventId.ToString() + ",";
    }

    //Store the string back
    CyvavioPrefs.SetString(CyvavioPrefs.Prefs.SeenDirectedTaskItems, t);

    for (int i = 0; i < containers.Length; i++)
    {
      DirectedTaskController item = DirectedTaskController.GenerateItem(containers[i]);
      item.transform.SetParent(_DirectedTaskContainer);
      item.transform.localScale = Vector3.one;
      // Each press presents the claim modal, clears any coin cards left in it and adds one card
      // for this task's reward, cast to int.
      item.OnClaimPressed += delegate (DirectedTaskContainer container)
      {
        var claimModal = NavigationController.PresentModal("directedplay_claim_modal") as sb_DirectedPlayClaim_Modal;

        for (int t2 = claimModal.CoinCardContainer.childCount - 1; t2 >= 0; t2--)
        {
          Destroy(claimModal.CoinCardContainer.GetChild(t2).gameObject);
        }

        ItemCard_View coinCard = ItemCard_View.GenerateCard((int)container.coinReward, true, false);
        coinCard.transform.SetParent(claimModal.CoinCardContainer);
        coinCard.transform.localScale = Vector3.one;
        coinCard.transform.localPosition = Vector3.zero;

        claimModal.ClaimOverlayButton.onClick.AddListener(delegate ()
        {
          // The claim is requested before the task list, so the list can be rebuilt through
          // HandleReceiveDirectedTaskData once new data arrives.
          ApplicationServices.DirectedTaskService.RequestClaimTask(container.eventId);
          ApplicationServices.DirectedTaskService.RequestDirectedTasks();
          GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim);
          NavigationController.DismissModal();
        });
      };
    }
  }
}
