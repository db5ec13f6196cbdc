/*
 * Writes a screen event made of the elapsed time, a path and empty data, and reports it as
 * recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Cyvavio.Core.UI.Automation {
  public class ScreenRecord : AutomationRecord {

    public ScreenRecord() { }

    public static ScreenRecord Instance {
      get {
        if(_Instance == null) {
          _Instance = new ScreenRecord();
        }
        return _Instance;
      }
    }

    public override bool InvokeRecord(float TimePassedSinceLast, AutomationFileIO FileRecorder, UnityEngine.Object obj = null, string path = null) {
      // The path takes the place of the object argument. ScreenStep calls this only when a path is
      // given.
      FileRecorder.WriteEvent (TimePassedSinceLast, path, "");
      return true;
    }

    private static ScreenRecord _Instance = null;
  }
}
