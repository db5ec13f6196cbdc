using System;
using System.Collections.Generic;

namespace Cyvavio {
  /// <summary>
  /// Actions queued from any thread, run in order on the main thread. The main-thread queue takes
  /// actions at any time; once Initialize has hooked it into the main run loop, each frame runs what
  /// was queued before that frame (actions queued while it drains run on the next frame).
  /// </summary>
  public class DispatchQueue : IRunLoopHandler {
    private static DispatchQueue _MainThreadDispatchQueue = new DispatchQueue();
    public static DispatchQueue MainThreadDispatchQueue { get { return _MainThreadDispatchQueue; } }

    private readonly object _Lock = new object();
    private List<Action> _Pending = new List<Action>();

    public void Initialize() {
      RunLoop.Initialize();
      RunLoop.MainThreadRunLoop.AddHandler(this);
    }

    public void Async(Action action) {
      if (action == null) {
        return;
      }
      lock (_Lock) {
        _Pending.Add(action);
      }
    }

    void IRunLoopHandler.Update() {
      List<Action> toRun;
      lock (_Lock) {
        if (_Pending.Count == 0) {
          return;
        }
        toRun = _Pending;
        _Pending = new List<Action>();
      }
      foreach (var action in toRun) {
        action();
      }
    }

    /// <summary>Drops what is queued and unhooks the queue from the run loop.</summary>
    public void DestroyAllInEditor() {
      lock (_Lock) {
        _Pending.Clear();
      }
      if (RunLoop.MainThreadRunLoop != null) {
        RunLoop.MainThreadRunLoop.RemoveHandler(this);
      }
    }
  }
}
