/*
 * Reports pointer presses as a boolean, true on down and false on up, to the action given through
 * SetAction. While isEnabled is false, presses are logged but not forwarded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class ScoreButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
  private Action<bool> _Action;
  public bool isEnabled = true;

  #region Event Handlers
  public void OnPointerDown(PointerEventData eventData)
  {
    DAS.Info("ScoreButton", "Button Down");
    
    if(isEnabled)
    {
      _Action(true);
    }
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    DAS.Info("ScoreButton", "Button Up");
    
    if(isEnabled)
    {
      _Action(false);
    }
  }
  #endregion

  public void SetAction(Action<bool> action)
  {
    _Action = action;
  }
}
