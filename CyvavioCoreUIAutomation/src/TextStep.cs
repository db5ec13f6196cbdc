/*
 * Records and replays checks on displayed text. Recording stores the text that TextVerify reads
 * from an object, and replay passes that text to TextVerify, whose answer sets pass or fail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation
{
  public class TextStep : AutomationStep
  {

    private string _Text;

    public TextStep() {
    }

    public override Type ObjectType() {
      return typeof(Text);
    }

    public override string StepString() {
      return "text";
    }

    public override string ToResult() {
      return ToString();
    }

    public override string IdInfo() {
      return String.Format("{0}", _Text);
    }

    public override string Info() {
      return String.Format("{0}", _Text);
    }

    public override void FillFromString(string infoString) {
      _Text = infoString;
    }

    /// <summary>
    /// A null result from TextVerify means obj carries no readable text; on success the text
    /// replaces _Text.
    /// </summary>
    public override bool FillFromObj(object obj, string extraInfo = "") {
      if (obj == null) return false;

      string returnvalue = TextVerify.Instance.GetText(obj);
      if(returnvalue != null) {
        _Text = returnvalue;
        return true;
      }
      else {
        return false;
      }
    }

    public override bool InvokeStep() {
      if (TextVerify.Instance.InvokeVerify(_Text, "")) {
        _StepStatus = StepStatus.Passed;
        SystemTime = DateTime.Now.ToString("h:mm:ss tt");
        return true;
      }
      _StepStatus = StepStatus.Failed;
      SystemTime = DateTime.Now.ToString("h:mm:ss tt");
      return false;
    }

    public override UnityEngine.Object[] GetObjects() {
      // Scans every loaded UnityEngine.Object and keeps those that TextVerify can read; _Text is
      // left holding the last match.
      UnityEngine.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object));
      List<UnityEngine.Object> textObjs = new List<UnityEngine.Object>();
      foreach (UnityEngine.Object anObj in objs) {
        if (FillFromObj(anObj, "")) {
          textObjs.Add(anObj);
        }
      }
      UnityEngine.Object[] objArray = new UnityEngine.Object[textObjs.Count];
      textObjs.CopyTo(objArray);
      return objArray;
    }

    public override string GetText(object obj) {
      FillFromObj(obj, "");
      return _Text;
    }

    /// <summary>
    /// Checking for support also fills _Text, since it is the same call.
    /// </summary>
    public override bool SupportedObj(object obj) {
      return FillFromObj(obj, "");
    }

    /// <summary>
    /// Acts only when an object is passed, as from RecordVerifyObject; the per-frame poll passes
    /// none.
    /// </summary>
    public override bool RecordClick(float timePassedSinceLast, AutomationFileIO fileRecord, UnityEngine.Object obj = null, string path = null) {
      bool wasRecorded = false;
      if (obj != null) {
        wasRecorded = TextRecord.Instance.InvokeRecord(timePassedSinceLast, fileRecord, obj);
      }
      return wasRecorded;
    }
  }
}
