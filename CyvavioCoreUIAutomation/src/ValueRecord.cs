/*
 * Records drags on value controls. A mouse-down on a selected object with an
 * AutomationValueComponent saves the elapsed time, reads the public "value" property by reflection
 * to start a list of samples, and attaches a PointerUp trigger. Every later poll appends the
 * current value while the list is non-empty, so the list holds one sample per call. On pointer-up,
 * one event is written whose data is the samples joined by spaces, and the list is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation {
  public class ValueRecord : AutomationRecord {

    public ValueRecord () { }

    public static ValueRecord Instance {
      get {
        if (_Instance == null) {
          _Instance = new ValueRecord ();
        }
        return _Instance;
      }
    }

    private const float NOTIME = -1;
    private List<float> _Values = new List<float> ();
    private float _Time = NOTIME;
    private AutomationFileIO _FileRecorder = null;
    private EventTrigger _CurrentTrigger = null;
    private EventTrigger.Entry _CurrentEntry = null;
    private static ValueRecord _Instance = null;
    private UnityEngine.Object _curPInfo = null;

    public override bool InvokeRecord (float TimePassedSinceLast, AutomationFileIO FileRecorder, UnityEngine.Object obj = null, string path = null) {
      _FileRecorder = FileRecorder;
      return RecordValueIfClicked (TimePassedSinceLast);
    }

    /// <summary>
    /// Unlike ButtonRecord there is no latch or previous-selection check. Every mouse-down on a
    /// tagged selection starts a sample and adds another trigger.
    /// </summary>
    public bool RecordValueIfClicked (float TimePassedSinceLast) {
      if (EventSystem.current == null) {
        return false;
      }
      GameObject currentComponent = EventSystem.current.currentSelectedGameObject;
      if (currentComponent != null) { // when clicking on something that's not UI. (Interactable = false)
        AutomationValueComponent id = currentComponent.GetComponent<AutomationValueComponent> ();
        if (id != null ) {
          if (Input.GetMouseButtonDown (0)) {
            _Time = TimePassedSinceLast;
            _curPInfo = id.ValueBasedObj;
            // The cast unboxes, so the "value" property has to be a float.
            _Values.Add((float)_curPInfo.GetType ().GetProperty ("value").GetValue (_curPInfo, null));
            AddEventListener (id, EventTriggerType.PointerUp, PointerUpHandler);
            return true;
          }
        }
      }
      // dragging has no click up event, so it's prolly only guaranteed to happen in a sequence.
      if (_Values.Count != 0) {
        // Example: a value of 0.25 at the press, then 0.5 and 0.75 on later polls, gives the list
        // 0.25, 0.5, 0.75.
        _Values.Add((float)_curPInfo.GetType ().GetProperty ("value").GetValue (_curPInfo, null));
      }
      return false;
    }

    public void AddEventListener (AutomationValueComponent obj, EventTriggerType type, Action<AutomationValueComponent> action) {
      _CurrentTrigger = obj.gameObject.AddComponent<EventTrigger> ();
      _CurrentEntry = new EventTrigger.Entry ();
      _CurrentEntry.eventID = type;
      _CurrentEntry.callback.AddListener ((e) => action (obj));
      _CurrentTrigger.triggers.Add (_CurrentEntry);
    }

    public void PointerUpHandler (AutomationValueComponent obj) {
      if (_CurrentTrigger != null) {
        _CurrentTrigger.triggers.Remove (_CurrentEntry);
        _CurrentEntry.callback.RemoveAllListeners ();
        // That list is written as "0.25 0.5 0.75", the format ValueVerify splits on spaces.
        _FileRecorder.WriteEvent (_Time, obj, string.Join (" ", _Values.Select (x => Convert.ToString (x)).ToArray ()));
        _Values.Clear();
        _Time = NOTIME;
      }
      _CurrentTrigger = null;
    }
  }
}
