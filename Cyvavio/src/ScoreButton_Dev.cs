using System;
using UnityEngine;
using UnityEngine.EventSystems;
#if UNITY_EDITOR
using UnityEngine.Experimental.EventSystems;
#endif

public class ScoreButton_Dev : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public bool isEnabled = true;
  private Action<bool> _Action;

  public void OnPointerDown(PointerEventData eventData)
  {
    DAS.Info("ScoreButton", "Button Down");
    if (isEnabled)
    {
      _Action(true);
    }
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    DAS.Info("ScoreButton", "Button Up");
    if (isEnabled)
    {
      _Action(false);
    }
  }

  public void SetAction(Action<bool> action)
  {
    _Action = action;
  }
}
