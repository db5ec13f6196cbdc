/*
 * Lazily created singleton that writes a text-verification step for a given object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Cyvavio.Core.UI.Automation
{
  public class TextRecord : AutomationRecord
  {
    private static TextRecord _Instance = null;
    public TextRecord() {
    }

    public static TextRecord Instance {
      get {
        if (_Instance == null) {
          _Instance = new TextRecord();
        }
        return _Instance;
      }
    }

    /// <summary>
    /// Returns true whether or not WriteEvent wrote a line, so the recorder resets its timer either
    /// way.
    /// </summary>
    public override bool InvokeRecord(float TimePassedSinceLast, AutomationFileIO FileRecorder, UnityEngine.Object obj = null, string path = null) {
      FileRecorder.WriteEvent(TimePassedSinceLast, obj);
      return true;
    }
  }
}
