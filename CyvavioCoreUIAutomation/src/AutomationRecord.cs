/*
 * Base for recorders that are polled with elapsed time and a file writer, and return whether they
 * recorded or began an event.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Cyvavio.Core.UI.Automation {
  public abstract class AutomationRecord {
    public abstract bool InvokeRecord(float TimePassedSinceLast, AutomationFileIO FileRecorder, UnityEngine.Object obj = null, string path = null);
  }
}
