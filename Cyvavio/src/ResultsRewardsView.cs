/*
 * Each transition in requests directed tasks and subscribes a handler. When the data arrives, the
 * handler asks the service to claim every listed task and passes on each task's coin reward.
 * OnViewUnloaded removes the subscription.
 */
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class ResultsRewardsView : Cyvavio.Core.UI.Navigation.View
{

  /// <summary>
  /// Anytime a screen is transitioned to, request the directed task data.
  /// </summary>
  protected override void WillTransitionIn()
  {
    // request refreshed data
    Cyvavio.ApplicationServices.DirectedTaskService.RequestDirectedTasks();

    // setup callback for data retrieval
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += HandleReceiveDirectedTaskData;
  }

  public void OnViewUnloaded()
  {
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= HandleReceiveDirectedTaskData;
  }

  public void HandleReceiveDirectedTaskData()
  {
    DirectedTaskContainer[] directedTasks = Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks;

    for (int index = 0; index < directedTasks.Length; index++)
    {
      // One claim request is sent per task, in array order, so an empty array claims nothing.
      Cyvavio.ApplicationServices.DirectedTaskService.RequestClaimTask(directedTasks[index].eventId);
      SetCoinReward(directedTasks[index].coinReward);
    }
  }

  private void SetCoinReward(uint coinReward)
  {
    
  }

}
