using UnityEngine;
using UnityEngine.EventSystems;
#if UNITY_EDITOR
using UnityEngine.Experimental.EventSystems;
#endif

public class ManualLaneChanger_Dev : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
  private bool _ManualLanechangeActivated = false;

  public bool ManualLanechangeActivated 
  {
    get 
    {
      return _ManualLanechangeActivated;
    }
    set 
    {
      _ManualLanechangeActivated = value;
    }
  }
  
  public void OnPointerDown(PointerEventData eventData)
  {
    ManualLanechangeActivated = true;
    DAS.Debug("ManualLanechnageActivated", "OnPointerDown " + ManualLanechangeActivated);
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    ManualLanechangeActivated = false;
    DAS.Debug("ManualLanechnageActivated", "OnPointerUp " + ManualLanechangeActivated);
  }
}
