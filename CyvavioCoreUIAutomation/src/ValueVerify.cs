/*
 * Replays a recorded value sequence. It parses the space-separated numbers, finds the matching
 * AutomationValueComponent, and attaches or reuses a ValueVerify on that object. It loads the
 * values into a stack and sends pointer-enter and pointer-down. That component's Update then sets
 * one value per frame by reflection and, after the last one, sends pointer-up and click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cyvavio.Core.UI.Automation {
  public class ValueVerify : AutomationVerify {

    public ValueVerify() {}

    private static ValueVerify _Instance = null;
    private AutomationValueComponent _Obj = null;
    private Stack<float> _Values = new Stack<float>();

    public static ValueVerify Instance {
      get {
        if (_Instance == null) {
          _Instance = new GameObject ("ValueVerify").AddComponent<ValueVerify> ();
        }
        return _Instance;
      }
    }

    public override bool InvokeVerify (string identify, string data = "") {
      string[] stuffs = data.Split(new char[] {' '});
      // Each token goes through Convert.ToSingle, so the empty default data throws a
      // FormatException.
      var stuffsArr = new List<float>(Array.ConvertAll(stuffs, x => Convert.ToSingle(x)));
      return VerifyValue (identify, stuffsArr);
    }

    public bool VerifyValue (string uniqueID, List<float> values) {      
      foreach (AutomationValueComponent comp in FindObjectsOfType (typeof(AutomationValueComponent))) {
        AutomationValueComponent id = comp.GetComponent<AutomationValueComponent> ();
        if (id.Id.Equals (uniqueID)) {
          Debug.Log ("Found Slider: " + id.gameObject.ToString ());
          ValueVerify sg;
          if (id.gameObject.GetComponent<ValueVerify> () == null) {
            sg = id.gameObject.AddComponent<ValueVerify> ();
          }
          else {
            sg = id.gameObject.GetComponent<ValueVerify>();
          }
          // Reusing an existing component replaces any sequence it is still playing.
          sg._Obj = id;
          // The reversal puts the first recorded value on top. For 0.25, 0.5, 0.75 the pops come
          // in that same order.
          sg._Values = new Stack<float>(Enumerable.Reverse(values));
          ExecuteEvents.Execute (id.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerEnterHandler);
          ExecuteEvents.Execute (id.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerDownHandler);
          return true;
        }
      }
      Debug.Log ("Did not find the value based object " + uniqueID);
      return false;
    }

    /// <summary>
    /// On the singleton created by Instance, _Obj stays null, so its Update does nothing. Only the
    /// copies attached to targets play values.
    /// </summary>
    private void Update() {
      if (_Obj != null && _Values.Count != 0) {
        _Obj.ValueBasedObj.GetType ().GetProperty ("value").SetValue (_Obj.ValueBasedObj, _Values.Pop (), null);
        if (_Values.Count == 0) {
          ExecuteEvents.Execute (_Obj.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerUpHandler);
          ExecuteEvents.Execute (_Obj.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
      }
    }
  }
}
