using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// The main thread's run loop: a hidden behaviour that survives scene loads and calls each added
  /// IRunLoopHandler once a frame, in the order they were added. DriveEngine.Initialize sets it up and
  /// adds the engine message handler; DriveEngine.Destroy tears it down.
  /// </summary>
  public class RunLoop : MonoBehaviour {
    private static RunLoop _MainThreadRunLoop;
    public static RunLoop MainThreadRunLoop { get { return _MainThreadRunLoop; } }

    private readonly List<IRunLoopHandler> _Handlers = new List<IRunLoopHandler>();

    public static void Initialize() {
      if (_MainThreadRunLoop != null) {
        return;
      }
      var go = new GameObject("MainThreadRunLoop");
      DontDestroyOnLoad(go);
      _MainThreadRunLoop = go.AddComponent<RunLoop>();
    }

    public static void DestroyAllInEditor() {
      if (_MainThreadRunLoop != null) {
        Destroy(_MainThreadRunLoop.gameObject);
      }
      _MainThreadRunLoop = null;
    }

    public void AddHandler(IRunLoopHandler handler) {
      if (!_Handlers.Contains(handler)) {
        _Handlers.Add(handler);
      }
    }

    public void RemoveHandler(IRunLoopHandler handler) {
      _Handlers.Remove(handler);
    }

    private void Update() {
      // a handler may add or remove handlers while it runs
      foreach (var handler in _Handlers.ToArray()) {
        handler.Update();
      }
    }

    private void OnDestroy() {
      if (_MainThreadRunLoop == this) {
        _MainThreadRunLoop = null;
      }
    }
  }
}
