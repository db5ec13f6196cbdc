/*
 * Holds one template instance per step kind, keyed by its StepString, and converts between steps
 * and their one-line storage and result text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation {

  public class StepBuilder {
    private static Dictionary<string, AutomationStep> _StringToStep = new Dictionary<string, AutomationStep>();
    public static List<Type> SupportedObjectTypes = new List<Type>();

    /// <summary>
    /// Only the first constructor call fills the static registry. AutomationRecorder creates a
    /// StepBuilder as a field, so the registry is filled once an Automation component is
    /// constructed, before its Awake starts any playback.
    /// </summary>
    public StepBuilder() {
      if(_StringToStep.Count == 0) {
        ButtonStep button = new ButtonStep();
        _StringToStep.Add(button.StepString(), button);

        TextStep text = new TextStep();
        _StringToStep.Add(text.StepString(), text);
        
        ValueStep value = new ValueStep();
        _StringToStep.Add(value.StepString(), value);

        ScreenStep screen = new ScreenStep();
        _StringToStep.Add(screen.StepString(), screen);

        StepBuilder.SupportedObjectTypes.Clear();
        // Only TextStep's type is listed as a supported verify type.
        StepBuilder.SupportedObjectTypes.Add(text.GetType());
      }
    }

    public Dictionary<string, AutomationStep> StringToStep {
      get { return _StringToStep; }
    }

    /// <summary>
    /// Example: a click step with Time 1.5 and Info Play:0.5 is stored as "1.5:click:Play:0.5".
    /// </summary>
    public static string StorageString(AutomationStep aStep) {
      return aStep.Time + ":" + aStep.StepString() + ":" + aStep.Info();
    }

    public static string ResultString(AutomationStep aStep) {
      return String.Format("RanEvent: {0,-5} | System time: {1, -10} | {2} | Step Name: {3}", aStep.Passed(), aStep.SystemTime, aStep.ToResult(), aStep.IdInfo());
    }

    public static AutomationStep BuildFromStorage(string storageString) {
      // At most three parts are made, so colons inside Info survive: "1.5:click:Play:0.5" gives
      // 1.5, click and Play:0.5. An unregistered name throws at the lookup.
      string[] spl = storageString.Split(new[] { ":" }, 3, StringSplitOptions.None);
      AutomationStep aStep = _StringToStep[spl[1]];
      AutomationStep step = Activator.CreateInstance(aStep.GetType()) as AutomationStep;
      step.Time = float.Parse(spl[0]);
      step.FillFromString(spl[2]);
      return step;
    }
    public static AutomationStep BuildFromObj(float timePassed, object obj, string extraInfo = "") {
      Type stepType = null;
      // The first entry in dictionary order whose SupportedObj accepts obj decides the type;
      // TextStep's check fills the registered template as a side effect.
      foreach (AutomationStep aStep in _StringToStep.Values) {
        if (aStep.SupportedObj(obj)) {
          stepType = aStep.GetType();
          break; // only get one type per object
        }
      }
      if (stepType == null) {
        return null;
      }
      
      AutomationStep stepTemplate = Activator.CreateInstance(stepType) as AutomationStep;
      stepTemplate.Time = timePassed;
      if (stepTemplate.FillFromObj(obj, extraInfo)) {
        return stepTemplate;
      }
      return null;
    }
  }
}
