/*
 * Checks that some loaded object currently shows a given string, reading it by reflection from a
 * public "DisplayText" or "text" property.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation
{

  public class TextVerify : AutomationVerify
  {
    public static TextVerify Instance {
      get {
        if (_Instance == null) {
          _Instance = new GameObject ("TextVerify").AddComponent<TextVerify> ();
        }
        return _Instance;
      }
    }
       
    public override bool InvokeVerify (string identify, string data = "") {
      return VerifyText (identify);
    }

    private static TextVerify _Instance = null;
    private string[] _Properties = new string[]{ "DisplayText", "text" };
    
    /// <summary>
    /// Properties are tried in array order. If "DisplayText" exists but is not a string, "text" is
    /// tried next. null means neither property yielded a string.
    /// </summary>
    public string  GetText(object obj) {
      foreach (string prop in _Properties) {
        var p = obj.GetType().GetProperty(prop);
        if (p != null) {
          var value = p.GetValue(obj, null);
          if (value is string && value.GetType() == "".GetType()) {
            return value as string;
          }
        }
      }
      return null;
    }
    
    public bool VerifyText (string checkText) {
      foreach (UnityEngine.Object var in FindObjectsOfType(typeof(UnityEngine.Object))) {
        // A null checkText matches the first object that has neither property, because GetText
        // returns null for it.
        if(GetText(var) == checkText) {
          return true;
        }
      }
      return false;
    }
  }
}
