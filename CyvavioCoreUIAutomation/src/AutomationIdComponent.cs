/*
 * Marks a GameObject with a string Id that button recording and replay match against.
 */
using UnityEngine;
using System;

namespace Cyvavio.Core.UI.Automation {
  public class AutomationIdComponent : MonoBehaviour {
    public string Id = null;
    public UnityEngine.Object InteractableObj = null;   
  }
}
