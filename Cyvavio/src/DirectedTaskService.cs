/*
 * Keeps a client-side copy of directed task state in step with the engine by sending request
 * messages through the external interface dispatcher and storing the replies it subscribes to.
 * Initialize must run first: it registers four message handlers and asks for task metadata, whose
 * reply sets IsDataRequestCompleted. When the local gamepad reports a game start, the service
 * requests a fresh task sync, and on that reply it records which tasks are Active. Completion
 * messages during the game then move matching recorded tasks into the completed-this-game list.
 * Listeners learn of syncs, completions and post-game events through three events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.UI.Navigation;

public class DirectedTaskService : Cyvavio.IService {

  /// <summary>
  /// Tasks that were Active when the game-start sync arrived. Only HandleDirectedTaskComplete reads
  /// it.
  /// </summary>
  private List<DirectedTaskContainer> _DirectedTasksUncompleted = new List<DirectedTaskContainer>();
  /// <summary>
  /// Tasks from the game-start snapshot whose completion arrived during the current game. It is
  /// cleared at each game start, and the property returns this same list object.
  /// </summary>
  private List<DirectedTaskContainer> _DirectedTasksCompletedThisGame = new List<DirectedTaskContainer>();
  /// <summary>
  /// Latest task array from the engine. It stays null until the first sync arrives, so
  /// DirectedTasks and ShowCelebrationModal depend on a sync having come in.
  /// </summary>
  private DirectedTaskContainer[] _DirectedTasksList;
  private ulong _RefreshTime;
  /// <summary>
  /// Set by the metadata reply, not by the task sync. The GetDirectedTaskBy lookups read
  /// _DirectedTaskMetas, which is null until that reply arrives.
  /// </summary>
  private bool _IsDataRequestCompleted;
  private DirectedTaskMeta[] _DirectedTaskMetas;

  public event Action OnReceiveDirectedTaskData;
  public event Action<ulong> OnDirectedTaskComplete;
  public event Action OnDirectedTaskPostGameEvent;

  public DirectedTaskContainer[] DirectedTasks { get { return _DirectedTasksList; } }
  public List<DirectedTaskContainer> DirectedTasksCompletedThisGame { get { return _DirectedTasksCompletedThisGame; } }

  public bool IsDataRequestCompleted { get { return _IsDataRequestCompleted; } }

  /// <summary>
  /// Feeds a fixed sync straight into the handler without an engine round trip. All three
  /// containers share one id and one event object and differ only in status, so lookups by id find
  /// the first one.
  /// </summary>
  public void DevPreloadDirectedTaskDataSync() {
    DirectedTaskContainer[] events = new DirectedTaskContainer[3];
    DirectedTaskEvent devEvent = new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.TestPrimaryEvent, 1), new DirectedTaskEventModifier[] { new DirectedTaskEventModifier(DirectedTaskSecondaryType.TestPrimaryToSecondarySecondaryEvent, 2), new DirectedTaskEventModifier(DirectedTaskSecondaryType.TestPrimaryToSecondaryTwoEvent, 3) });
    DirectedTaskContainer container1 = new DirectedTaskContainer(0xFFFF0001, devEvent, DirectedTaskStatus.Activatable, 0, 0, "", "");
    DirectedTaskContainer container2 = new DirectedTaskContainer(0xFFFF0001, devEvent, DirectedTaskStatus.Active, 0, 0, "", "");
    DirectedTaskContainer container3 = new DirectedTaskContainer(0xFFFF0001, devEvent, DirectedTaskStatus.Completed, 0, 0, "", "");
    events[0] = container1;
    events[1] = container2;
    events[2] = container3;

    FromEngineMessage message = new FromEngineMessage();
    message.directedTaskDataSync = new DirectedTaskDataSync(events, 10000000000000);
    HandleDirectedTaskDataSync(message);
  }

  public ulong RefreshTime { get { return _RefreshTime; } }

  public void Initialize() {
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.directedTaskDataSync, this, HandleDirectedTaskDataSync);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.onDirectedTaskComplete, this, HandleDirectedTaskComplete);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.onGetDirectedTaskMeta, this, HandleDirectedTaskMeta);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.onDirectedTaskGameEventsComplete, this, HandleDirectedTaskGameComplete);
    RequestTaskMeta();
  }

  /// <summary>
  /// Nothing is subscribed when the game service has no local gamepad yet. In that case game starts
  /// never rebuild the snapshot.
  /// </summary>
  public void RegisterForGamepadEvents() {
    if (Cyvavio.ApplicationServices.GameService.LocalGamepad != null) {
      Cyvavio.ApplicationServices.GameService.LocalGamepad.OnUserPromptGameStartEvent += OnGameStarted;
    }
  }

  public void UnregisterForGamepadEvents() {
    if (Cyvavio.ApplicationServices.GameService.LocalGamepad != null) {
      Cyvavio.ApplicationServices.GameService.LocalGamepad.OnUserPromptGameStartEvent -= OnGameStarted;
    }
  }

  private bool _IsRequestingDataForGameStart;

  /// <summary>
  /// The flag is set before the request so that the sync handler rebuilds the uncompleted snapshot.
  /// Both lists are emptied so completions from an earlier game do not carry over.
  /// </summary>
  private void OnGameStarted() {
    _IsRequestingDataForGameStart = true;
    RequestDirectedTasks();
    _DirectedTasksUncompleted.Clear();
    _DirectedTasksCompletedThisGame.Clear();
  }

  private void HandleDirectedTaskGameComplete(FromEngineMessage message) {
    if (OnDirectedTaskPostGameEvent != null) {
      OnDirectedTaskPostGameEvent();
    }
  }

  private void HandleDirectedTaskMeta(FromEngineMessage message) {
    _DirectedTaskMetas = message.onGetDirectedTaskMeta.taskMetas;
    _IsDataRequestCompleted = true;
  }

  /// <summary>
  /// Replaces the whole task array and the refresh time, then notifies listeners. Only the first
  /// sync after a game start builds the snapshot, because the flag is cleared here. For example, a
  /// sync with statuses Activatable, Active and Completed gives a one-entry snapshot.
  /// </summary>
  private void HandleDirectedTaskDataSync(FromEngineMessage message) {
    DirectedTaskDataSync directedTaskData = message.directedTaskDataSync;
    DirectedTaskContainer[] events = directedTaskData.tasks;
    _DirectedTasksList = events;
    _RefreshTime = directedTaskData.refreshTime;
    if (OnReceiveDirectedTaskData != null) {
      OnReceiveDirectedTaskData();
    }

    if (_IsRequestingDataForGameStart) {
      _IsRequestingDataForGameStart = false;
      _DirectedTasksUncompleted = events.Where(t => t.status == DirectedTaskStatus.Active).ToList();
    }
  }

  /// <summary>
  /// Listeners hear every completion id, but only ids in the game-start snapshot are recorded. The
  /// snapshot entry is marked CompletedNotClaimed and added to the completed list, and it stays in
  /// the snapshot as well.
  /// </summary>
  private void HandleDirectedTaskComplete(FromEngineMessage message) {
    if (OnDirectedTaskComplete != null) {
      OnDirectedTaskComplete(message.onDirectedTaskComplete.eventId);
    }
    if (_DirectedTasksUncompleted.Any(t => t.eventId == message.onDirectedTaskComplete.eventId)) {
      var task = _DirectedTasksUncompleted.First(t => t.eventId == message.onDirectedTaskComplete.eventId);
      task.status = DirectedTaskStatus.CompletedNotClaimed;
      _DirectedTasksCompletedThisGame.Add(task);
    }
  }

  public void ShowCelebrationModal(NavigationController navController, ulong id) {
    // Looks the task up through the application-wide service instance, not this object's own
    // field. It searches the full synced array, not the game snapshot.
    var task = Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks.FirstOrDefault(t => t.eventId == id);
    if (task != null) {
      task.status = DirectedTaskStatus.CompletedNotClaimed;
      var data = new List<CelebrationUnlockData>();
      var directedTaskData = new CelebrationDirectedTaskData();
      directedTaskData.Container = task;
      data.Add(directedTaskData);

      // Presents the modal and hands it a one-entry unlock list, with 3f as the second argument to
      // ShowUnlocks.
      var celebration = navController.PresentModal("unlock_celebration_modal") as CelebrationUnlockModal;
      celebration.ShowUnlocks(data, 3f);
    }
  }

  /// <summary>
  /// Returns the first metadata entry with a matching name, or the type's default when none
  /// matches.
  /// </summary>
  public DirectedTaskMeta GetDirectedTaskByName(string name) {
    return _DirectedTaskMetas.FirstOrDefault(d => d.name == name);
  }

  public DirectedTaskMeta GetDirectedTaskById(ulong id) {
    return _DirectedTaskMetas.FirstOrDefault(d => d.eventId == id);
  }

  /// <summary>
  /// Activate, deactivate, claim and skip each send a ToEngineMessage that sets one field keyed by
  /// event id. None of them change local lists, which change only through the handlers above.
  /// </summary>
  public void ActivateDirectedTask(ulong eventId) {
    var message = new ToEngineMessage();
    message.activateDirectedTask = new ActivateDirectedTask(eventId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void DeactivateDirectedTask(ulong eventId) {
    var message = new ToEngineMessage();
    message.deactivateDirectedTask = new DeactivateDirectedTask(eventId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestClaimTask(ulong eventId) {
    var message = new ToEngineMessage();
    message.claimDirectedTask = new ClaimDirectedTask(eventId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestSkipTask(ulong eventId) {
    var message = new ToEngineMessage();
    message.skipDirectedTask = new SkipDirectedTask(eventId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Wraps the primary event and its modifiers into one DirectedTaskEvent, the same shape
  /// DevPreloadDirectedTaskDataSync builds.
  /// </summary>
  public void RequestRaiseTask(DirectedTaskPrimaryEvent primaryEvent, DirectedTaskEventModifier[] secondaryEvents) {
    var message = new ToEngineMessage();
    var directedTaskEvent = new DirectedTaskEvent(primaryEvent, secondaryEvents);
    var raiseDirectedTaskEvent = new RaiseDirectedTaskEvent(directedTaskEvent);
    message.raiseDirectedTaskEvent = raiseDirectedTaskEvent;
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// The reply goes to HandleDirectedTaskDataSync. Called outside a game start, it refreshes
  /// DirectedTasks and leaves the snapshot alone.
  /// </summary>
  public void RequestDirectedTasks() {
    var message = new ToEngineMessage();
    message.requestDirectedTaskDataSync = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Sent from Initialize. Its reply sets IsDataRequestCompleted.
  /// </summary>
  private void RequestTaskMeta() {
    var message = new ToEngineMessage();
    message.getDirectedTaskMeta = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }
}
