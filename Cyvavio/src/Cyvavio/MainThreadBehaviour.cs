/*
 * Unity base behaviour whose static Dispatch and instance DispatchMain both queue an action
 * asynchronously on the main-thread queue; Update and Awake are empty hooks that subclasses can
 * override.
 */
using System;
using Cyvavio;

namespace Cyvavio {
  // Provides scheduling and dispatching for main thread dispatch queue.
  public class MainThreadBehaviour : UnityEngine.MonoBehaviour
  {
    public static void Dispatch( Action action )
    {
      DispatchQueue.MainThreadDispatchQueue.Async( action );
    }

    protected void DispatchMain( Action action )
    {
      DispatchQueue.MainThreadDispatchQueue.Async( action );
    }

    protected virtual void Update() {}
    protected virtual void Awake() {}
  }
}
