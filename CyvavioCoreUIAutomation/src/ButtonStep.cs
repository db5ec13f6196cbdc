/*
 * Replays and records clicks on objects tagged with an AutomationIdComponent, identifying each by
 * that component's Id plus an extra string stored with it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Security.Cryptography;

namespace Cyvavio.Core.UI.Automation {
  public class ButtonStep : AutomationStep {

	private string _UniqueID;
    private string _Duration;

    public ButtonStep() {
    }

    public override Type ObjectType() {
      return typeof(Button);
    }

    public override string StepString() {
      return "click";
    }

    public override string ToResult() {
      return ToString();
    }

    public override string IdInfo() {
      return String.Format("{0}", _UniqueID);
    }

    /// <summary>
    /// The storage form is id:extra; for example, id Play and extra 0.5 give "Play:0.5", which
    /// StepBuilder prefixes with the time and "click".
    /// </summary>
    public override string Info() {
      return String.Format("{0}:{1}", _UniqueID, _Duration);
    }

    public override void FillFromString(string infoString) {
      // Splitting into at most two parts keeps any later colons in the second part; a string with
      // no colon yields one part, and reading spl[1] then throws.
      string[] spl = infoString.Split(new[] { ":" }, 2, StringSplitOptions.None);
      _UniqueID = spl[0];
      _Duration = spl[1];
    }

    public override bool FillFromObj(object obj, string extraInfo) {

      AutomationIdComponent ButtonTracker= obj as AutomationIdComponent;

      if (ButtonTracker== null)  {
        return false;
      }
      _UniqueID= ButtonTracker.Id;
      _Duration = extraInfo;
      return true;
    }

    /// <summary>
    /// ButtonVerify decides pass or fail; SystemTime is stamped in 12-hour form either way.
    /// </summary>
    public override bool InvokeStep() {
      if (ButtonVerify.Instance.InvokeVerify(_UniqueID, _Duration)) {
        _StepStatus = StepStatus.Passed;
        SystemTime = DateTime.Now.ToString("h:mm:ss tt");
        return true;
      }
      _StepStatus = StepStatus.Failed;
      SystemTime = DateTime.Now.ToString("h:mm:ss tt");
      return false;
    }

    public override UnityEngine.Object[] GetObjects() {
      return UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
    }

    public override string GetText(object obj) {
      FillFromObj(obj, "");
      return _UniqueID;
    }

    /// <summary>
    /// Accepts only an AutomationIdComponent whose interactable object implements
    /// IPointerUpHandler.
    /// </summary>
    public override bool SupportedObj(object obj) {
      AutomationIdComponent buttonTracker = obj as AutomationIdComponent;
      if (buttonTracker == null)
        return false;

      IPointerUpHandler button = buttonTracker.InteractableObj as IPointerUpHandler;
      return button != null;
    }

    /// <summary>
    /// Acts only on the recorder's per-frame poll, with no obj and no path, and lets ButtonRecord
    /// decide whether a click happened and write it.
    /// </summary>
    public override bool RecordClick(float timePassedSinceLast, AutomationFileIO fileRecord, UnityEngine.Object obj = null, string path = null) {
      bool wasRecorded = false;

      if (obj == null && path == null) {

        wasRecorded = ButtonRecord.Instance.InvokeRecord(timePassedSinceLast, fileRecord, null);
      }

      return wasRecorded; 
    }
  }
}
