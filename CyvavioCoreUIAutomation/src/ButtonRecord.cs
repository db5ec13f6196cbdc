/*
 * Records button presses as timed events. Each poll looks for a fresh left-click on a selected
 * object that carries an AutomationIdComponent. It saves the elapsed time and the moment of the
 * press, then attaches a temporary PointerUp trigger. On release, the handler writes one event
 * holding that elapsed time and the hold duration in seconds, then detaches its entry. The
 * singleton keeps this state between calls. Because GetMouseButtonDown is true only in the frame
 * of the press, InvokeRecord has to be polled every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation {
  public class ButtonRecord : AutomationRecord {

    public ButtonRecord () { }

    public static ButtonRecord Instance {
      get {
        if (_Instance == null) {
          _Instance = new ButtonRecord ();
        }
        return _Instance;
      }
    }
    
    public override bool InvokeRecord (float TimePassedSinceLast, AutomationFileIO FileRecorder, UnityEngine.Object obj = null, string path = null) {
      _FileRecorder = FileRecorder;
      return RecordButtonIfClicked (TimePassedSinceLast);
    }

    private const float NOTIME = -1;
    private AutomationIdComponent _PrevSelectedId = null;
    private float _Time = NOTIME;
    private float _PressedTime = NOTIME;
    private AutomationFileIO _FileRecorder = null;
    private EventTrigger _CurrentTrigger = null;
    private EventTrigger.Entry _CurrentEntry = null;
    private static ButtonRecord _Instance = null;
    /// <summary>
    /// Set by a mouse-down and cleared only when a new tagged selection is recorded, so the click
    /// and the selection can arrive in different frames.
    /// </summary>
    private bool _UserClicked = false;

    public bool RecordButtonIfClicked (float TimePassedSinceLast) {
      if (EventSystem.current == null) {
        return false;
      }

      if (Input.GetMouseButtonDown (0)) {
        _UserClicked = true;
      }
      GameObject currentComponent = EventSystem.current.currentSelectedGameObject;
      if (currentComponent != null) { // when clicking on something that's not UI. (Interactable = false)
        AutomationIdComponent id = currentComponent.GetComponent<AutomationIdComponent>();
        if (id != null ) {
          // Comparing with the previous id keeps a button that stays selected from being recorded
          // again on every poll. PointerUpHandler resets the id, so the same button is recorded
          // again on its next press.
          if (id != _PrevSelectedId && _UserClicked) {
            _PrevSelectedId = id;
            _Time = TimePassedSinceLast;
            _PressedTime = Time.realtimeSinceStartup;
            _UserClicked = false;
            AddEventListener (id, EventTriggerType.PointerUp, PointerUpHandler);
            return true;
          }
        }
      }
      return false;
    }

    public void AddEventListener (AutomationIdComponent obj, EventTriggerType type, Action<AutomationIdComponent> action) {
      // Each call adds a new EventTrigger component to the GameObject. Later only the entry is
      // removed, not the component.
      _CurrentTrigger = obj.gameObject.AddComponent<EventTrigger> ();
      _CurrentEntry = new EventTrigger.Entry ();
      _CurrentEntry.eventID = type;
      // The lambda captures obj, so the handler receives the tagged component whatever event data
      // the trigger passes.
      _CurrentEntry.callback.AddListener ((e) => action (obj));
      _CurrentTrigger.triggers.Add (_CurrentEntry);
    }

    public void PointerUpHandler (AutomationIdComponent obj) {
      _PrevSelectedId = null;
      // Without a pending press there is no trigger, so nothing is written.
      if (_CurrentTrigger != null) {
        _CurrentTrigger.triggers.Remove (_CurrentEntry);
        _CurrentEntry.callback.RemoveAllListeners ();
        // Example: pressed at realtime 12.25 and released at 12.75, this writes "0.5" as the data,
        // paired with the elapsed time saved at the press.
        _FileRecorder.WriteEvent (_Time, obj, Convert.ToString (Time.realtimeSinceStartup - _PressedTime));
        _Time = NOTIME;
      }
      _CurrentTrigger = null;
    }
  }
}
