/*
 * Step for value controls, stored as "Id:values" where values are space-separated samples.
 * FillFromString splits at the first colon only. InvokeStep replays through ValueVerify and marks
 * the step Passed or Failed according to whether a matching component was found, not whether the
 * values took effect. Recording is delegated to ValueRecord only when neither obj nor path is
 * given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation {
  public class ValueStep : AutomationStep {

    private string _UniqueID;
    private string _Values;

    public ValueStep() {
      
    }
    
    public override Type ObjectType() {
      return typeof(UnityEngine.UI.Slider);
    }
    
    public override string StepString() {
      return "value";
    }
    
    public override string ToResult() {
      return ToString();
    }
    
    public override string IdInfo() {
      return String.Format("{0}", _UniqueID);
    }
    
    public override string Info() {
      return String.Format("{0}:{1}", _UniqueID, _Values);
    }
    
    public override void FillFromString(string infoString) {
      // With the limit of 2, "s1:0.25 0.5" gives the id "s1" and the values "0.25 0.5". A string
      // without a colon makes stuffs[1] throw.
      string[] stuffs = infoString.Split(new char[] {':'}, 2);
      _UniqueID = stuffs[0];
      _Values = stuffs[1];
    }
    
    public override bool FillFromObj(object obj, string extraInfo) {
      var objx = obj as AutomationValueComponent;
      if (objx == null) {
        return false;
      }
      _UniqueID = objx.Id;
      _Values = extraInfo;
      return true;
    }
    
    public override bool InvokeStep() {
      // True here means only that the target was found and replay began. The values are applied
      // over the following frames.
      if (ValueVerify.Instance.InvokeVerify(_UniqueID, _Values)) {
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
    
    /// <summary>
    /// Has a side effect: it overwrites this step's Id and empties its values.
    /// </summary>
    public override string GetText(object obj) {
      this.FillFromObj (obj, "");
      return _UniqueID;
    }
    
    public override bool SupportedObj(object obj) {
      var objX = obj as AutomationValueComponent;
      if (objX == null) {
        return false;
      }
      return true;
    }

    public override bool RecordClick(float timePassedSinceLast, AutomationFileIO fileRecord, UnityEngine.Object obj = null, string path = null) {
      bool invoked = false;
      if (obj == null && path == null) {
        invoked = ValueRecord.Instance.InvokeRecord (timePassedSinceLast, fileRecord, null, null);
      }
      return invoked;
    }
  }
}
