/*
 * Provides a development screen for directed tasks. Its buttons send request, claim and skip calls
 * to the directed task service. When the service reports new data, the screen lists each task's
 * event id, slot and status. Button listeners are attached on transition in, and the data callback
 * is added and removed through the view controller's register and unregister hooks.
 */
using UnityEngine;
using static Cyvavio.ApplicationServices;
using UnityEngine.UI;

[DevFixture]
public class DirectedTaskDev : Cyvavio.Core.UI.Navigation.ViewController {

  [SerializeField]
  private Cyvavio.UI.OverdriveButton _CloseButton;

  [SerializeField]
  private Cyvavio.UI.OverdriveText _TaskList;

  [SerializeField]
  private Cyvavio.UI.OverdriveText _RefreshTime;

  [SerializeField]
  private UnityEngine.UI.Text _InputEventId;

  [SerializeField]
  private Button _RequestTasksButton;

  [SerializeField]
  private Button _ClaimTaskButton;

  [SerializeField]
  private Button _SkipTaskButton;

  [SerializeField]
  private Button _RaiseTaskEvent;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // Close destroys the whole GameObject that hosts this view, not only the component.
    _CloseButton.onClick.AddListener(() => { Destroy(this.gameObject); });
    // Claim and skip both read the event id typed into _InputEventId and parse it as a ulong, so
    // the same typed id drives either request.
    _ClaimTaskButton.onClick.AddListener(() => { Cyvavio.ApplicationServices.DirectedTaskService.RequestClaimTask(ulong.Parse(_InputEventId.text)); });
    _SkipTaskButton.onClick.AddListener(() => { Cyvavio.ApplicationServices.DirectedTaskService.RequestSkipTask(ulong.Parse(_InputEventId.text)); });
    _RequestTasksButton.onClick.AddListener(()=> { Cyvavio.ApplicationServices.DirectedTaskService.RequestDirectedTasks(); });
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += OnReceivedDirectedTaskData;
  }
  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= OnReceivedDirectedTaskData;
  }

  private void OnReceivedDirectedTaskData() {
    // The text is rebuilt from scratch on every notification, one line per task, and replaces the
    // previous list entirely.
    string taskList = string.Empty;
    for(int i = 0; i < Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks.Length; i++) {
      DirectedTaskContainer dtask = Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks[i];
      taskList += dtask.eventId.ToString() + " :: SlotID: " + dtask.slot.ToString() + "Status: " + dtask.status.ToString() + "\n";
    }
    _TaskList.text = taskList;
  }
}
