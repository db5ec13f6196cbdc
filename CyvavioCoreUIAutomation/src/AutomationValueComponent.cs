/*
 * Marks a GameObject with an Id and the object whose reflected "value" property is recorded and
 * replayed.
 */
using UnityEngine;
using System;


namespace Cyvavio.Core.UI.Automation {
  public class AutomationValueComponent : MonoBehaviour {
    public string Id = null;
    public UnityEngine.Object ValueBasedObj = null;   
  }
}
