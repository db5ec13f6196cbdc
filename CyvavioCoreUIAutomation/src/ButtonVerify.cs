/*
 * Replays a recorded button press. It finds the AutomationIdComponent whose Id matches, sends
 * pointer-enter and pointer-down to its GameObject, and after the recorded hold duration sends
 * pointer-up and click. The delay runs on a ButtonVerify attached to the button itself, which
 * stores that GameObject for ReleaseButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Cyvavio.Core.UI.Automation {
  public class ButtonVerify : AutomationVerify {
    
    public static ButtonVerify Instance {
      get {
        if (_Instance == null) {
          _Instance = new GameObject ("ButtonVerify").AddComponent<ButtonVerify> ();
        }
        return _Instance;
      }
    }

    public override bool InvokeVerify (string identify, string data = "") {
      // data is the hold time in seconds that ButtonRecord wrote. The default empty string makes
      // float.Parse throw a FormatException.
      float duration = float.Parse (data);
      return VerifyButton (identify, duration);
    }

    private static ButtonVerify _Instance = null;
    private GameObject _Button = null;

    public bool VerifyButton (string uniqueID, float duration) {      
      foreach (AutomationIdComponent comp in FindObjectsOfType (typeof(AutomationIdComponent))) {
        AutomationIdComponent id = comp.GetComponent<AutomationIdComponent> ();
        // The first matching component wins, and the search stops at it.
        if (id.Id.Equals (uniqueID)) {
          Debug.Log ("Found Button: " + id.gameObject.ToString ());
          ButtonVerify sg = id.gameObject.GetComponent<ButtonVerify> ();
          if (sg == null) {
            sg = id.gameObject.AddComponent<ButtonVerify> ();
            sg._Button = id.gameObject;  
          }
          
          ExecuteEvents.Execute (id.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerEnterHandler);
          ExecuteEvents.Execute (id.gameObject, new PointerEventData (EventSystem.current), ExecuteEvents.pointerDownHandler);
          
          // Invoke calls ReleaseButton by name on the button's own component after the given
          // number of seconds, for example half a second for "0.5".
          sg.Invoke ("ReleaseButton", duration);
          return true;
        }
      }
      Debug.Log ("Did not find the button " + uniqueID);
      return false;
    }

    public void ReleaseButton () {
      ExecuteEvents.Execute (_Button, new PointerEventData (EventSystem.current), ExecuteEvents.pointerUpHandler);
      ExecuteEvents.Execute (_Button, new PointerEventData (EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
  }
}
